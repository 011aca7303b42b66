using TMPro;
using UnityEngine;

/// <summary>
/// An item lying on the ground: its sprite, a label with the count, and a trigger that the
/// player's ZoneItem notices. Built in code, as there is no prefab for it.
/// </summary>
public class ItemWorld : MonoBehaviour
{
    // Слой предметов: по нему Keyboard не даёт махать мечом при клике на вещь
    private const int LAYER_ITEM = 8;

    private ItemInfo item;
    private TextMeshPro textCount;

    /// <summary>
    /// Puts the item on the ground at position. The object is named ItemWorld_{Id}. Its label shows
    /// the count only above one, so a single item has an empty label that reads as one.
    /// </summary>
    public static ItemWorld SpawnItemWorld(Vector3 position, ItemInfo item, int count)
    {
        GameObject itemObject = new GameObject($"ItemWorld_{item.Id}");
        itemObject.layer = LAYER_ITEM;
        itemObject.transform.position = position;

        // Изображение предмета
        SpriteRenderer spriteRenderer = itemObject.AddComponent<SpriteRenderer>();
        spriteRenderer.sprite = item.Img;

        // Зона, в которой игрок может поднять предмет
        CircleCollider2D collider = itemObject.AddComponent<CircleCollider2D>();
        collider.isTrigger = true;

        // Надпись с количеством
        GameObject textObject = new GameObject("TextCount");
        textObject.layer = LAYER_ITEM;
        textObject.transform.SetParent(itemObject.transform, false);
        TextMeshPro textCount = textObject.AddComponent<TextMeshPro>();
        textCount.text = count > 1 ? count.ToString() : string.Empty;

        ItemWorld itemWorld = itemObject.AddComponent<ItemWorld>();
        itemWorld.item = item;
        itemWorld.textCount = textCount;
        return itemWorld;
    }

    public ItemInfo GetItem()
    {
        return item;
    }

    public string GetText()
    {
        return textCount.text;
    }

    public void DestroySelf()
    {
        Destroy(gameObject);
    }
}
