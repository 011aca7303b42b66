/*
 * Tests the player inventory window's stacking and sorting, and the skills tooltip's unlocking and
 * display. Items registers an empty item with id 0, a coin stacking to 10 and a sword stacking to
 * 1. It also registers a 20-slot Inventory asset whose slots all hold the empty item. Window
 * builds 20 cells, each with a count text, and the InventoryPlayer that works on that asset. Slots
 * reads the same list back from Resources, so the test sees and edits what the window changes. The
 * tooltip test drives a ToolTipManager on an inactive panel that has name, description and price
 * texts.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Characters.Player;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The inventory window's stacking and sorting, and the skills tooltip.</summary>
public class InventoryAndToolTipTests
{
    private static ItemInfo[] Items()
    {
        var items = new[]
        {
            Kit.Asset<ItemInfo>("Empty", ("id", 0), ("img", Kit.Sprite("FillWhiteRectangle"))),
            Kit.Asset<ItemInfo>("Coin", ("id", 1), ("img", Kit.Sprite("Coin")), ("maxCountObject", 10)),
            Kit.Asset<ItemInfo>("Sword", ("id", 2), ("img", Kit.Sprite("Sword")), ("maxCountObject", 1)),
        };
        // Registered under "Item/" plus the asset name, the path the inventory loads items from by
        // name.
        foreach (ItemInfo item in items) Engine.AddAsset("Item/" + item.name, item);
        var inventory = Kit.Asset<Inventory>("Inventory", ("inventoryList",
            Enumerable.Range(0, 20).Select(_ => new ItemInventoryInfo { ItemObject = items[0] }).ToList()));
        Engine.AddAsset("Inventory/Inventory", inventory);
        return items;
    }

    private static InventoryPlayer Window()
    {
        InventoryPlayer inv = null;
        Engine.Build(() =>
        {
            GameObject[] cells = Enumerable.Range(0, 20).Select(i =>
            {
                Image cell = Kit.Image("Cell" + i, null);
                Kit.Text("Count", cell.gameObject);
                return cell.gameObject;
            }).ToArray();
            // The cells array length 20 matches the Inventory asset's 20 slots, one cell per slot.
            inv = Kit.Add<InventoryPlayer>(Kit.Obj("Player"), ("cells", cells), ("movingObject", Kit.Image("Moving", null).gameObject));
        });
        // One frame lets the component start up before the test calls it.
        Engine.Frame();
        return inv;
    }

    private static TextMeshProUGUI Text(GameObject panel, string name) => panel.transform.Find(name).GetComponent<TextMeshProUGUI>();

    private static List<ItemInventoryInfo> Slots() => Resources.Load<Inventory>("Inventory/Inventory").InventoryList;

    [Fact]
    public void InventoryStacksFillsFreeSlotsRefusesWithoutRoomAndSorts()
    {
        Game.Start(false);
        ItemInfo[] items = Items();
        InventoryPlayer inv = Window();
        List<ItemInventoryInfo> slots = Slots();

        Assert.True(inv.AddInventoryItemFreeSlot(items[1], 7));
        Assert.True(inv.AddInventoryItemFreeSlot(items[2], 1));
        Assert.True(inv.AddInventoryItemFreeSlot(items[1], 5));
        // Trace: 7 coins go to slot 0 and the sword takes slot 1. The next 5 coins top slot 0 up
        // to its maximum of 10, and the remaining 2 go to the first free slot, 2.
        Assert.Equal(new[] { (1, 10), (2, 1), (1, 2), (0, 0) }, slots.Take(4).Select(s => (s.IdInventory, s.Count)));
        // The cell shows the stack count as text and the item's sprite, whose name is the item's
        // sprite name.
        Assert.Equal("10", inv.GetItemInventory()[0].itemGameObject.GetComponentInChildren<TextMeshProUGUI>(true).text);
        Assert.Equal("Sword", inv.GetItemInventory()[1].itemGameObject.GetComponent<Image>().sprite.name);

        // Slots 3 to 19 each get one sword, leaving no empty slot. Eight more coins still fit
        // because slot 2 holds only 2 of 10.
        for (int i = 3; i < 20; i++) Assert.True(inv.AddInventoryItemFreeSlot(items[2], 1));
        Assert.True(inv.AddInventoryItemFreeSlot(items[1], 8));
        // Once every coin stack is full and no slot is free, a further coin or sword is refused.
        Assert.False(inv.AddInventoryItemFreeSlot(items[1], 1));
        Assert.False(inv.AddInventoryItemFreeSlot(items[2], 1));

        // Leaves a partial coin stack in slot 0 and a gap in slot 1 for the sort to handle.
        slots[0].Count = 4;
        slots[1].IdInventory = 0;
        slots[1].Count = 0;
        inv.InventorySorting();
        // Coin stacks come first, the full one ahead of the partial one, then the swords. The two
        // coin stacks are not merged, and the one empty slot moves to the end with the empty item.
        Assert.Equal(new[] { (1, 10), (1, 4), (2, 1) }, slots.Take(3).Select(s => (s.IdInventory, s.Count)));
        Assert.Equal((0, 0, "Empty"), (slots[19].IdInventory, slots[19].Count, slots[19].ItemObject.name));
        Assert.Equal(1, slots.Count(s => s.IdInventory == 0));
    }

    [Fact]
    public void ToolTipUnlocksByNameAndShowsAndHides()
    {
        Game.Start(false);
        // Unlocked skills and the skill point count are static, so each test sets them itself.
        PlayerSkills.SetUnlockedPlayer(new List<PlayerSkills.SkillType>());
        PlayerSkills.SkillsCount = 1;
        var skills = new PlayerSkills();
        var panel = Kit.Obj("ToolTip", active: false);
        ToolTipManager manager = Kit.Add<ToolTipManager>(panel, ("textName", Kit.Text("Name", panel)),
            ("textDescription", Kit.Text("Description", panel)), ("textPrice", Kit.Text("Price", panel)));
        manager.SetPlayerSkills(skills, new List<PlayerSkills.SkillType> { PlayerSkills.SkillType.MaxHP_1, PlayerSkills.SkillType.MaxHP_2 });

        // Unlocking by the skill's name records MaxHP_1 and spends its price of 1 from the single
        // point.
        manager.ValidateUnlocked("MaxHP_1", 1);
        Assert.Equal(new[] { PlayerSkills.SkillType.MaxHP_1 }, PlayerSkills.GetUnlockedSkillTypeList());
        Assert.Equal(0, PlayerSkills.SkillsCount);

        // The image's name selects the skill. MaxHP_1 is unlocked, so the texts get the active
        // colour, while MaxHP_2 is still locked and gets the not-active colour.
        manager.SetAndShowToolTip(Kit.Image("MaxHP_1", null), "HP", "More HP", 1);
        Assert.True(panel.activeSelf);
        Assert.Equal(("HP", "1"), (Text(panel, "Name").text, Text(panel, "Price").text));
        Assert.Equal(Color_UI.ColorToolTipActive, Text(panel, "Name").color);
        manager.SetAndShowToolTip(Kit.Image("MaxHP_2", null), "HP2", "", 2);
        Assert.Equal(Color_UI.ColorToolTipNotActive, Text(panel, "Description").color);
        manager.HideToolTip();
        Assert.False(panel.activeSelf);
    }
}
