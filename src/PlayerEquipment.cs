/*
 * Global equipment state: an attack and a defense value, each with its equipped item.
 * DataPlayerEquipmentSerialized saves a null item as a null id.
 */
using UnityEngine;

public static class PlayerEquipment
{
  public static int Attack;
  public static ItemInfo itemAttack;
  public static int Defense;
  public static ItemInfo itemDefense;
}
