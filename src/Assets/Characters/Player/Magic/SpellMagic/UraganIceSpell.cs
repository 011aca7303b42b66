/*
 * Spell with an inspector-set attribute behind AttributeSpell; activating it only logs a fixed
 * message naming UraganIce.
 */
using UnityEngine;

namespace Assets.Characters.Player.Magic.SpellMagic
{
  public class UraganIceSpell : Spells
  {
    [Header("Атрибут магии")]
    [SerializeField] private AttributeSpell attributeSpell;

    #region Init
    public override AttributeSpell AttributeSpell { get => attributeSpell; set => attributeSpell = value; }
    #endregion

    public override void Activate()
    {
      Debug.Log("Активация UraganIce");
    }
  }
}
