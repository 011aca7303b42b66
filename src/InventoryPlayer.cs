using System;
using System.Collections.Generic;
using System.Linq;
using Assets;
using Assets.BinarySerializer.ModelsSave;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The inventory window: the player's slots (the Inventory asset), followed by an open chest's
/// slots once Keyboard's I has put the player's slots in front of the chest's list. The lists are
/// the truth; the cells only show them.
/// Scene: cells — the window's cell objects in order, the player's 20 first, then the chest's;
/// each has an Image and a TextMeshProUGUI child for the count. movingObject — the image (with an
/// Image) that shows the held item.
/// </summary>
public class InventoryPlayer : MonoBehaviour
{
    [Header("Фон сундука: I работает, только пока он показан")]
    public GameObject backGroundChest;
    [Header("Номер списка открытого сундука")]
    public int IDLIST;
    public ItemInventoryList[] allItemInventoryList;
    [Header("Ячеек в окне (по числу cells)")]
    public int maxCount;
    [Header("Ячеек игрока")]
    public int maxCountPlayer = 20;

    [Header("Ячейки окна: сначала игрока, затем сундука")]
    [SerializeField] private GameObject[] cells;
    [Header("Изображение взятого предмета")]
    [SerializeField] private GameObject movingObject;

    private Inventory inventory;
    private ItemInfo[] itemInfos;
    private List<ItemInventoryObject> items = new List<ItemInventoryObject>();
    // Список, из которого нарисованы ячейки
    private List<ItemInventoryInfo> shownList;

    // Номер взятой ячейки, -1 — ничего не взято
    private int currentID = -1;
    private ItemInventoryObject currentItem;

    private void Awake()
    {
        inventory = Resources.Load<Inventory>("Inventory/Inventory");
        itemInfos = Resources.LoadAll<ItemInfo>("Item");
        allItemInventoryList = Resources.LoadAll<ItemInventoryList>("Item/ItemInventory");

        LoadInventory();

        maxCount = cells.Length;

        // Ячейки окна: нажатие берёт или кладёт предмет
        for (int i = 0; i < cells.Length; i++)
        {
            items.Add(new ItemInventoryObject { itemGameObject = cells[i] });
            int index = i;
            cells[i].AddComponent<Button_UI>().ClickFunc = () => SelectObject(index);
        }
    }

    private void Start()
    {
        InventoryUpdateVisual();
    }

    private void Update()
    {
        // Взятый предмет следует за курсором
        if (currentID != -1 && movingObject != null)
            movingObject.transform.position = Input.mousePosition;
    }

    /// <summary>
    /// Reads the saved inventory into the asset, each slot's item by its ItemInfoId. With no save
    /// the asset keeps its slots.
    /// </summary>
    private void LoadInventory()
    {
        DataInventorySerialized data = BinarySerializer.DeserializePlayerInventory();
        for (int i = 0; i < data.items.Count; i++)
        {
            DataItemInfoSerialized saved = data.items[i];
            ItemInventoryInfo slot = inventory.InventoryList[i];
            slot.IdInventory = saved.Id;
            slot.Count = saved.Count;
            slot.ItemObject = GetItemInfo(saved.ItemInfoId);
        }
    }

    #region Отрисовка

    /// <summary>
    /// Draws every cell from the list the window shows; cells past its end are drawn empty. Nothing
    /// stays held afterwards.
    /// </summary>
    public void InventoryUpdateVisual()
    {
        List<ItemInventoryInfo> list = shownList = GetShownList();
        ReleaseCurrent();
        for (int i = 0; i < items.Count; i++)
        {
            ReadSlot(i, list);
            DrawCell(i);
        }
    }

    /// <summary>
    /// Writes the cells back into the list they were drawn from; drawn from a chest's list, the first
    /// 20 slots also go back to the player's Inventory.
    /// </summary>
    public void UpdateInventory()
    {
        ItemInventoryList chestList = GetFilledChestList();
        if (chestList != null && chestList.ItemInventoryLists == shownList)
        {
            for (int i = 0; i < items.Count && i < chestList.ItemInventoryLists.Count; i++)
                chestList.UpdateValues(i, items[i], itemInfos);
            inventory.FillingInventory(chestList.ItemInventoryLists);
            return;
        }

        for (int i = 0; i < items.Count && i < inventory.InventoryList.Count; i++)
        {
            ItemInventoryInfo slot = inventory.InventoryList[i];
            slot.IdInventory = items[i].idInventory;
            slot.Count = items[i].count;
            slot.ItemObject = GetItemInfo(items[i].idInventory);
        }
    }

    /// <summary>
    /// Writes item into cell first + id and redraws that cell.
    /// </summary>
    public void InventoryElementVisualAdd(int first, int id, ItemInventoryObject item)
    {
        int index = first + id;
        items[index].idInventory = item.idInventory;
        items[index].count = item.count;
        DrawCell(index);
    }

    private void ReadSlot(int index, List<ItemInventoryInfo> list)
    {
        ItemInventoryObject cell = items[index];
        if (index < list.Count && !IsEmpty(list[index]))
        {
            cell.idInventory = list[index].IdInventory;
            cell.count = list[index].Count;
        }
        else
        {
            cell.idInventory = 0;
            cell.count = 0;
        }
    }

    /// <summary>
    /// The held cell is drawn empty: its item is on the moving image.
    /// </summary>
    private void DrawCell(int index)
    {
        ItemInventoryObject cell = items[index];
        bool isEmpty = cell.idInventory == 0 || index == currentID;

        cell.itemGameObject.GetComponent<Image>().sprite = isEmpty ? GetEmptySprite() : GetSprite(cell.idInventory);

        TextMeshProUGUI textCount = cell.itemGameObject.GetComponentInChildren<TextMeshProUGUI>(true);
        if (textCount != null)
        {
            bool isCount = !isEmpty && cell.count > 1;
            textCount.text = isCount ? cell.count.ToString() : string.Empty;
            textCount.gameObject.SetActive(isCount);
        }
    }

    #endregion

    #region Перемещение

    /// <summary>
    /// A click on a cell: with nothing held, picks its item up; with an item held, puts it there,
    /// swapping with what lies there.
    /// </summary>
    private void SelectObject(int index)
    {
        List<ItemInventoryInfo> list = GetShownList();
        if (index >= list.Count)
            return;

        if (currentID == -1)
        {
            if (IsEmpty(list[index]))
                return;
            ReadSlot(index, list);
            currentID = index;
            currentItem = CopyInventoryItem(items[index]);
            SetMovingSprite(GetSprite(items[index].idInventory));
            DrawCell(index);
            return;
        }

        int held = currentID;
        if (held < list.Count && held != index)
            SwapSlots(list[held], list[index]);
        ReleaseCurrent();

        ReadSlot(index, list);
        DrawCell(index);
    }

    private void SwapSlots(ItemInventoryInfo first, ItemInventoryInfo second)
    {
        // Меняем значения, а не сами ячейки: первые 20 ячеек сундука — это ячейки инвентаря
        int idInventory = first.IdInventory;
        int count = first.Count;
        ItemInfo itemObject = first.ItemObject;

        first.IdInventory = second.IdInventory;
        first.Count = second.Count;
        first.ItemObject = second.ItemObject;

        second.IdInventory = idInventory;
        second.Count = count;
        second.ItemObject = itemObject;
    }

    private void ReleaseCurrent()
    {
        int held = currentID;
        currentID = -1;
        currentItem = null;
        SetMovingSprite(GetEmptySprite());
        if (held >= 0 && held < items.Count)
        {
            ReadSlot(held, GetShownList());
            DrawCell(held);
        }
    }

    private void SetMovingSprite(Sprite sprite)
    {
        if (movingObject != null)
            movingObject.GetComponent<Image>().sprite = sprite;
    }

    public int GetCurrentID()
    {
        return currentID;
    }

    /// <summary>
    /// Releases the held cell (a trader or item cell has moved its item through the lists), then holds id.
    /// </summary>
    public void InitCurrentID(int id)
    {
        ReleaseCurrent();
        currentID = id;
    }

    public ItemInventoryObject GetCurrentItem()
    {
        return currentItem;
    }

    public void SetCurrentItem(ItemInventoryObject item)
    {
        currentItem = item;
    }

    public List<ItemInventoryObject> GetItemInventory()
    {
        return items;
    }

    public ItemInventoryObject CopyInventoryItem(ItemInventoryObject old)
    {
        return new ItemInventoryObject
        {
            idInventory = old.idInventory,
            count = old.count,
            itemGameObject = old.itemGameObject,
        };
    }

    #endregion

    #region Слоты игрока

    /// <summary>
    /// Adds to the player's slots: onto stacks of the same item while its MaxCountObject allows,
    /// the rest into the first empty slots. Nothing changes and false is returned when it does not
    /// all fit.
    /// </summary>
    public bool AddInventoryItemFreeSlot(ItemInfo item, int count)
    {
        List<ItemInventoryInfo> slots = inventory.InventoryList;
        int max = GetMaxCount(item);

        // Хватит ли места
        int room = 0;
        foreach (ItemInventoryInfo slot in slots)
        {
            if (IsEmpty(slot))
                room += max;
            else if (slot.IdInventory == item.Id)
                room += Math.Max(0, max - slot.Count);
        }
        if (room < count)
            return false;

        int rest = count;
        // Сначала в стопки того же предмета
        foreach (ItemInventoryInfo slot in slots)
        {
            if (rest <= 0)
                break;
            if (!IsEmpty(slot) && slot.IdInventory == item.Id && slot.Count < max)
            {
                int add = Math.Min(max - slot.Count, rest);
                slot.Count += add;
                rest -= add;
            }
        }
        // Затем в первые пустые ячейки
        foreach (ItemInventoryInfo slot in slots)
        {
            if (rest <= 0)
                break;
            if (IsEmpty(slot))
            {
                int add = Math.Min(max, rest);
                slot.IdInventory = item.Id;
                slot.Count = add;
                slot.ItemObject = item;
                rest -= add;
            }
        }

        InventoryUpdateVisual();
        return true;
    }

    /// <summary>
    /// Merges stacks of one item in the player's slots up to its MaxCountObject, then moves the
    /// empty slots last, keeping the order of the rest.
    /// </summary>
    public void InventorySorting()
    {
        List<ItemInventoryInfo> slots = inventory.InventoryList;

        // Объединение стопок
        for (int i = 0; i < slots.Count; i++)
        {
            if (IsEmpty(slots[i]))
                continue;
            int max = GetMaxCount(GetItemInfo(slots[i].IdInventory));
            for (int j = i + 1; j < slots.Count && slots[i].Count < max; j++)
            {
                if (IsEmpty(slots[j]) || slots[j].IdInventory != slots[i].IdInventory)
                    continue;
                int move = Math.Min(max - slots[i].Count, slots[j].Count);
                slots[i].Count += move;
                slots[j].Count -= move;
            }
        }

        // Пустые ячейки в конец
        List<(int id, int count, ItemInfo item)> filled = slots
            .Where(slot => !IsEmpty(slot))
            .Select(slot => (slot.IdInventory, slot.Count, slot.ItemObject))
            .ToList();
        ItemInfo empty = GetItemInfo(0);
        for (int i = 0; i < slots.Count; i++)
        {
            if (i < filled.Count)
            {
                slots[i].IdInventory = filled[i].id;
                slots[i].Count = filled[i].count;
                slots[i].ItemObject = filled[i].item;
            }
            else
            {
                slots[i].IdInventory = 0;
                slots[i].Count = 0;
                slots[i].ItemObject = empty;
            }
        }

        InventoryUpdateVisual();
    }

    #endregion

    #region Помощники

    /// <summary>
    /// The chest's list while Keyboard's I has put the player's slots in front of it, else null.
    /// </summary>
    private ItemInventoryList GetFilledChestList()
    {
        if (allItemInventoryList == null || IDLIST < 0 || IDLIST >= allItemInventoryList.Length)
            return null;
        ItemInventoryList chestList = allItemInventoryList[IDLIST];
        List<ItemInventoryInfo> list = chestList.ItemInventoryLists;
        if (list != null && inventory.InventoryList.Count > 0 && list.Count > inventory.InventoryList.Count
            && ReferenceEquals(list[0], inventory.InventoryList[0]))
            return chestList;
        return null;
    }

    private List<ItemInventoryInfo> GetShownList()
    {
        ItemInventoryList chestList = GetFilledChestList();
        return chestList != null ? chestList.ItemInventoryLists : inventory.InventoryList;
    }

    // Пустая ячейка: пустой предмет или ничего не осталось
    private static bool IsEmpty(ItemInventoryInfo slot)
    {
        return slot.IdInventory == 0 || slot.Count <= 0;
    }

    private static int GetMaxCount(ItemInfo item)
    {
        return item != null ? Math.Max(1, item.MaxCountObject) : 1;
    }

    private ItemInfo GetItemInfo(int id)
    {
        return itemInfos.FirstOrDefault(x => x.Id == id);
    }

    private Sprite GetSprite(int id)
    {
        ItemInfo item = GetItemInfo(id);
        return item != null ? item.Img : GetEmptySprite();
    }

    private Sprite GetEmptySprite()
    {
        ItemInfo empty = GetItemInfo(0);
        return empty != null ? empty.Img : ImageUI.GetEmptySprite();
    }

    #endregion
}
