/*
 * Keeps three static spell slots shared by every PlayerSpell instance. Awake restores them from
 * the saved player data by finding spell objects by name under the magic object. SlotBy buys a
 * spell after checking its requirements, level and money. SlotUse toggles a spell in or out of the
 * first free slot and updates the MagicSlot display. IsSlotOccupied gives UI code a color and slot
 * number without needing an instance.
 */
using System.Collections.Generic;
using Assets.Characters.Player.Magic;
using UnityEngine;

public class PlayerSpell : MonoBehaviour
{
    [SerializeField]
    private Canvas magicCanvas;
    [SerializeField]
    private GameObject magic;
    public static Spells Slot1 { get;  set; }
    public static Spells Slot2 { get; set; }
    public static Spells Slot3 { get; set; }

    
    private void Awake() {
        var data = BinarySerializer.DeserializePlayer();
        magicCanvas.gameObject.SetActive(true);
        // Only Slot1 is looked up while the magic canvas is active. A name that is not found
        // leaves the slot null.
        if(data.Slot1 != null)
            Slot1 = magic.transform.Find(data.Slot1)?.GetComponent<Spells>();
        magicCanvas.gameObject.SetActive(false);
        if(data.Slot2 != null)
            Slot2 = magic.transform.Find(data.Slot2)?.GetComponent<Spells>();
        if(data.Slot3 != null)
            Slot3 = magic.transform.Find(data.Slot3)?.GetComponent<Spells>();
        // A restored slot's spell counts as bought and in use.
        foreach (Spells spell in new[] { Slot1, Slot2, Slot3 })
            if (spell != null) spell.AttributeSpell.IsBy = spell.AttributeSpell.IsUse = true;
    }

    /// <summary>
    /// Checks run in order, and the first failure returns false with its message: every required
    /// spell must be bought, then the level, then the money. The level check allows one level
    /// early, so with ConditionLevel 5, level 4 passes. Money is deducted only on success.
    /// </summary>
    public (bool,string) SlotBy(Spells spell)
    {
        List<AttributeSpell> requirements = spell.AttributeSpell.Requirements;
        (bool, string) result = (false, "Разблокируйте, предыдущую магию!");
        foreach (var req in requirements)
            if (!req.IsBy)
                return result;
        result.Item2 = "Недостаточный уровень!";
        if (PlayerCharacter.Level < spell.AttributeSpell.ConditionLevel - 1)
            return result;
        bool canAfford = PlayerCharacter.Money >= spell.AttributeSpell.Price;
        string message = "Недостаточно средств";
        if (canAfford)
        {
            PlayerCharacter.Money -= spell.AttributeSpell.Price;
            spell.AttributeSpell.IsBy = true;
            message = "Покупка, произошла успешно";
        }
        // Both assignments write the result fields and form the returned tuple: (true, success
        // message) or (false, insufficient-funds message).
        return (result.Item1 = canAfford, result.Item2 = message);
    }

    public string SlotUse(Spells spell)
    {
        // Calling this on a spell already in use unequips it, so the same button toggles.
        if (spell.AttributeSpell.IsUse)
            return SlotNotUse(spell);
        // Fills the lowest-numbered empty slot. When all three are full, nothing changes.
        if (Slot1 == null)
        {
            Slot1 = spell;
            spell.AttributeSpell.IsUse = true;
            MagicSlot.Instance.UpdateSlot(1, Slot1);
            return "Первый слот занят!";
        }
        if (Slot2 == null)
        {
            Slot2 = spell;
            spell.AttributeSpell.IsUse = true;
            MagicSlot.Instance.UpdateSlot(2, Slot2);
            return "Второй слот занят!";
        }
        if (Slot3 == null)
        {
            Slot3 = spell;
            spell.AttributeSpell.IsUse = true;
            MagicSlot.Instance.UpdateSlot(3, Slot3);
            return "Третий слот занят!";
        }
        return "Нет свободного слота";
    }
    
    /// <summary>
    /// Clears every slot holding this spell, not just the first, and always marks it unused.
    /// </summary>
    private string SlotNotUse(Spells spell)
    {
        if(Slot1 == spell)
        {
            Slot1 = null;
            MagicSlot.Instance.UpdateSlot(1,Slot1);
        }
        if(Slot2 == spell)
        {
            Slot2 = null;
            MagicSlot.Instance.UpdateSlot(2,Slot2);
        }
        if(Slot3 == spell)
        {
            Slot3 = null;
            MagicSlot.Instance.UpdateSlot(3,Slot3);
        }
        spell.AttributeSpell.IsUse = false;
        return "Предмет снят";
    }
    
    public static (Color,int) IsSlotOccupied (Spells spell)
    {
        if(Slot1 == spell)
            return (Color_UI.ColorMagicSlotIsOccupied,1);
        if(Slot2 == spell)
            return (Color_UI.ColorMagicSlotIsOccupied,2);
        if(Slot3 == spell)
            return (Color_UI.ColorMagicSlotIsOccupied,3);
        // A spell marked in use but found in no slot still shows the occupied color, with index
        // -1.
        if(spell.AttributeSpell.IsUse)
            return (Color_UI.ColorMagicSlotIsOccupied,-1);
        return (Color_UI.ColorMagicSlotIsNotOccupied,-1);
    }
}
