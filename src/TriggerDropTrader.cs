/*
 * Drives one trade cell that exchanges items with the player inventory by clicking. If an
 * inventory slot is selected, a click moves that slot's item into an empty cell or swaps it with
 * the item already there. With no selection, a click returns the cell's item to the inventory.
 * Item data lives in the Inventory asset loaded from Resources; ItemInfo assets are matched to
 * cells by sprite name. The cell's sprite and count text serve as its state, and isChangeTrader
 * records the last action for other code to read.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TriggerDropTrader : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private GameObject movingObject;
    [SerializeField]
    private TextMeshProUGUI textCell;
    [SerializeField]
    private Sprite cellEmpty;
    [SerializeField]
    private InventoryPlayer inventoryPlayer;

    private Inventory inventory;
    private ItemInfo[] itemInfo;
    private ItemInventoryInfo itemInfoInventory;
    private ItemInventoryObject itemObject;

    /// <summary>
    /// Starts at -2 before any action, then becomes 1 after placing an item, 0 after returning it
    /// and -1 after a swap.
    /// </summary>
    private int isChangeTrader = -2;
    /// <summary>
    /// Static, so every cell shares it; it holds the inventory slot index used by the last move
    /// into a cell.
    /// </summary>
    private static int lastMovedSlot = -1;

    public int GetIsChangeTrader()
    {
        return isChangeTrader;
    }

    public void IsChangeTrader(int i)
    {
        isChangeTrader = i;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // -1 means no inventory slot is selected.
        if (inventoryPlayer.GetCurrentID() != -1)
        {
            itemInfoInventory = GetItemInventoryInfo(inventoryPlayer.GetCurrentID());
            if (eventData.pointerClick.GetComponent<Image>().sprite != cellEmpty)
            {
                // The cell's count is read from its text; int.Parse throws if that text is not a
                // number.
                InventoryEnchangeBetween(int.Parse(textCell.text), GetComponent<Image>().sprite.name);
                return;
            }
            // Order matters: the cell is filled from the slot before InventoryEnchangeOn clears
            // that slot.
            InitCellTrader(itemInfoInventory.ItemObject.Img, itemInfoInventory.Count);
            InventoryEnchangeOn(inventoryPlayer.GetCurrentID());
            return;
        }

        if (eventData.pointerClick.GetComponent<Image>().sprite != cellEmpty)
        {
            int count = 1;
            if (int.TryParse(textCell.text, out int parsed))
            {
                count = parsed;
            }
            // Slot 0 is tried first; Off moves to the first free slot when slot 0 is taken.
            InventoryEnchangeOff(0, count, GetComponent<Image>().sprite.name);
        }
    }

    private void InitCellTrader(Sprite sprite, int count)
    {
        GetComponent<Image>().sprite = sprite;
        textCell.text = count.ToString();
        textCell.gameObject.SetActive(count > 1);
    }

    /// <summary>
    /// Empties the selected slot by zeroing its id and count and giving it the ItemInfo whose
    /// sprite matches the empty cell sprite, then clears the selection. If no such ItemInfo exists
    /// in Resources/Item, the slot keeps its object and the selection stays.
    /// </summary>
    private void InventoryEnchangeOn(int id)
    {
        inventory = GetInventories();
        itemInfo = Resources.LoadAll<ItemInfo>("Item");
        inventory.InventoryList[id].IdInventory = 0;
        inventory.InventoryList[id].Count = 0;
        foreach (ItemInfo item in itemInfo)
        {
            if (item.Img.name == cellEmpty.name)
            {
                inventory.InventoryList[id].ItemObject = item;
                movingObject.GetComponent<Image>().sprite = item.Img;
                lastMovedSlot = inventoryPlayer.GetCurrentID();
                inventoryPlayer.InitCurrentID(-1);
                break;
            }
        }
        isChangeTrader = 1;
    }

    /// <summary>
    /// An IdInventory of 0 marks a free slot; for example, ids [5, 0, 0] return 1, and a full
    /// inventory returns -1.
    /// </summary>
    public int InventoryAddInEmpty()
    {
        inventory = GetInventories();
        for (int i = 0; i < inventory.InventoryList.Count; i++)
        {
            if (inventory.InventoryList[i].IdInventory == 0)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// The cell is cleared only when Off found room; otherwise the item stays and isChangeTrader is
    /// unchanged.
    /// </summary>
    public void InventoryEnchangeOff(int id, int count, string img)
    {
        if (!Off(id, count, img))
        {
            return;
        }
        InitCellTrader(cellEmpty, 0);
        isChangeTrader = 0;
    }

    /// <summary>
    /// Chooses a target slot: the given id if it is free, else the first free slot, else the first
    /// free slot after InventorySorting runs; returns false if none is found.
    /// </summary>
    public bool Off(int id, int count, string img)
    {
        inventory = GetInventories();
        itemInfo = Resources.LoadAll<ItemInfo>("Item");
        if (inventory.InventoryList[id].IdInventory != 0)
        {
            id = InventoryAddInEmpty();
            if (id == -1)
            {
                inventoryPlayer.InventorySorting();
                id = InventoryAddInEmpty();
                if (id == -1)
                {
                    return false;
                }
            }
        }
        foreach (ItemInfo item in itemInfo)
        {
            if (item.Img.name == img)
            {
                UpdateVisualInventory(count, id, item);
                break;
            }
        }
        return true;
    }

    private void InventoryEnchangeBetween(int count, string img)
    {
        inventory = GetInventories();
        itemInfo = Resources.LoadAll<ItemInfo>("Item");
        // The cell's old count and sprite name were passed in before this overwrites them, so both
        // sides of the swap keep their values.
        InitCellTrader(itemInfoInventory.ItemObject.Img, itemInfoInventory.Count);
        int currentId = inventoryPlayer.GetCurrentID();
        foreach (ItemInfo item in itemInfo)
        {
            if (item.Img.name == img)
            {
                movingObject.GetComponent<Image>().sprite = cellEmpty;
                UpdateVisualInventory(count, currentId, item);
                lastMovedSlot = inventoryPlayer.GetCurrentID();
                inventoryPlayer.InitCurrentID(-1);
                break;
            }
        }
        isChangeTrader = -1;
    }

    /// <summary>
    /// Writes id, count and item into the data slot, then builds a copy of that slot's visual
    /// object carrying the new id and count, makes it current and redraws the slot from it.
    /// </summary>
    private void UpdateVisualInventory(int count, int id, ItemInfo item)
    {
        inventory.InventoryList[id].IdInventory = item.Id;
        inventory.InventoryList[id].Count = count;
        inventory.InventoryList[id].ItemObject = item;
        List<ItemInventoryObject> items = inventoryPlayer.GetItemInventory();
        itemObject = inventoryPlayer.CopyInventoryItem(items[id]);
        itemObject.idInventory = inventory.InventoryList[id].IdInventory;
        itemObject.count = inventory.InventoryList[id].Count;
        inventoryPlayer.SetCurrentItem(itemObject);
        inventoryPlayer.InventoryElementVisualAdd(0, id, inventoryPlayer.GetCurrentItem());
    }

    private ItemInventoryInfo GetItemInventoryInfo(int id)
    {
        inventory = GetInventories();
        return inventory.InventoryList[id];
    }

    /// <summary>
    /// Drops the cell's item into the world near the player; an empty cell never matches, and an
    /// unreadable count stops before anything spawns.
    /// </summary>
    public void InventoryExitItem()
    {
        System.Random random = new System.Random();
        ItemInfo[] items = GetItemsInfo();
        string spriteName = GetComponent<Image>().sprite.name;
        foreach (ItemInfo item in items)
        {
            if (item.Img.name == spriteName && item.Img.name != cellEmpty.name)
            {
                if (!int.TryParse(textCell.text, out int count))
                {
                    Debug.Log("Возникла проблема с количеством!!!");
                    return;
                }
                Debug.Log("Вы удалили = " + item.Name);
                // Each offset falls in [-0.2, 0.2); for example, NextDouble 0.75 gives 0.75 * 0.4
                // - 0.2 = 0.1.
                float offsetX = (float)random.NextDouble() * 0.4f - 0.2f;
                float offsetY = (float)random.NextDouble() * 0.4f - 0.2f;
                ItemWorld.SpawnItemWorld(inventoryPlayer.transform.position + new Vector3(offsetX, offsetY, 0f), item, count);
                GetComponent<Image>().sprite = cellEmpty;
                textCell.gameObject.SetActive(false);
            }
        }
    }

    public void InventoryEnterItem()
    {
        ItemInfo[] items = GetItemsInfo();
        string spriteName = GetComponent<Image>().sprite.name;
        foreach (ItemInfo item in items)
        {
            if (item.Img.name == spriteName && item.Img.name != cellEmpty.name)
            {
                Debug.Log("Вы используете = " + item.Name);
                UseItem(item);
            }
        }
    }

    /// <summary>
    /// Only Mana and Health items are consumed, one a use; other types leave the cell as it is.
    /// </summary>
    private void UseItem(ItemInfo item)
    {
        switch (item.TypeHelp)
        {
            case ItemInfo.TypeHelps.Mana:
                // Restoring is capped at the maximum; for example, mana 25 with help 10 and a
                // maximum of 30 ends at 30.
                PlayerCharacter.Mana += item.Help;
                if (PlayerCharacter.Mana > PlayerCharacter.ManaMax)
                {
                    PlayerCharacter.Mana = PlayerCharacter.ManaMax;
                }
                break;
            case ItemInfo.TypeHelps.Health:
                PlayerCharacter.Health += item.Help;
                if (PlayerCharacter.Health > PlayerCharacter.HealthMax)
                {
                    PlayerCharacter.Health = PlayerCharacter.HealthMax;
                }
                break;
            default:
                Debug.Log("Ничего не применилось!!");
                return;
        }
        // A stack above one loses one item, so text 3 becomes 2, and at 1 the count text is
        // hidden; a single or unreadable count empties the cell.
        if (int.TryParse(textCell.text, out int count) && count > 1)
        {
            InitCellTrader(item.Img, count - 1);
            return;
        }
        GetComponent<Image>().sprite = cellEmpty;
        textCell.gameObject.SetActive(false);
    }

    /// <summary>
    /// Every call reads the same asset path, so all cells work on one Inventory asset.
    /// </summary>
    private Inventory GetInventories()
    {
        return Resources.Load<Inventory>("Inventory/Inventory");
    }

    private ItemInfo[] GetItemsInfo()
    {
        return Resources.LoadAll<ItemInfo>("Item");
    }
}
