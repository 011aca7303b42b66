using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's pick-up zone: remembers the items on the ground that the player stands on. The
/// last one entered is offered first; destroyed ones are dropped.
/// </summary>
public class ZoneItem : MonoBehaviour
{
    // Предметы на земле, в зоне которых стоит игрок
    private List<ItemWorld> itemWorlds = new List<ItemWorld>();

    private void OnTriggerEnter2D(Collider2D col)
    {
        ItemWorld itemWorld = col.GetComponent<ItemWorld>();
        if (itemWorld != null && !itemWorlds.Contains(itemWorld))
            itemWorlds.Add(itemWorld);
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        ItemWorld itemWorld = col.GetComponent<ItemWorld>();
        if (itemWorld != null)
            itemWorlds.Remove(itemWorld);
    }

    /// <summary>
    /// True while an item the player stands on still exists; a destroyed item compares equal to
    /// null and is forgotten.
    /// </summary>
    public bool isItemWorldEnter()
    {
        itemWorlds.RemoveAll(itemWorld => itemWorld == null);
        return itemWorlds.Count > 0;
    }

    public ItemWorld GetItemWorld()
    {
        return isItemWorldEnter() ? itemWorlds[itemWorlds.Count - 1] : null;
    }
}
