/*
 * Captures the static PlayerEquipment values. The item ids are nullable, so an empty slot is saved
 * as null instead of an id.
 */
using UnityEngine;
using System;

namespace Assets.BinarySerializer.ModelsSave
{
  [Serializable]
  public class DataPlayerEquipmentSerialized
  {
    public int Attack { get; set; }
    public int? ItemInfoAttackId { get; set; }
    public int Defense { get; set; }
    public int? ItemInfoDefenseId { get; set; }
    public void Save()
    {
      Attack = PlayerEquipment.Attack;
      ItemInfoAttackId = PlayerEquipment.itemAttack?.Id;
      Defense = PlayerEquipment.Defense;
      ItemInfoDefenseId = PlayerEquipment.itemDefense?.Id;
    }
  }
}
