/*
 * One saved chest list: the source list's IDLIST as Id, plus its entry records.
 */
using System;
using System.Collections.Generic;

namespace Assets.BinarySerializer.ModelsSave
{
  [Serializable]
  public class DataListSerialized
  {
    public int Id;
    public List<DataItemInfoSerialized> items = new List<DataItemInfoSerialized>();
  }
}
