/*
 * One saved entry: its IdInventory, its Count and the Id of its ItemObject.
 */
using System;

namespace Assets.BinarySerializer.ModelsSave
{
  [Serializable]
  public class DataItemInfoSerialized
  {
    public int Id { get; set; }
    public int Count { get; set; }
    public int ItemInfoId { get; set; }
  }
}
