/*
 * Saved graphics settings: two integer indices and a full-screen flag that defaults to true.
 */
using System;

namespace Assets.BinarySerializer.ModelsSave
{
  [Serializable]
  public class DataGraphicsSerializer
  {
    public int QualityIndex { get; set; }
    public int ResolutionIndex { get; set; }
    public bool IsFullScreen { get; set; } = true;
  }
}
