/*
 * Holds an immutable description of one logged series: a name, a format, a unit, an RGB colour and
 * optional Y-axis limits, all set once by the constructor. Comparison only tests equality, since
 * CompareTo gives 0 when every field matches and 1 otherwise, so it gives no ordering between
 * entries.
 */
using System;

namespace DalmeVio.Parser.BacTypes
{
  public class HdLogEntry : IComparable
  {
    public string Name { get; private set; }
    public string Format { get; private set; }
    public string Unit { get; private set; }
    public byte ColorR { get; private set; }
    public byte ColorG { get; private set; }
    public byte ColorB { get; private set; }
    public decimal? Ymin { get; private set; }
    public decimal? Ymax { get; private set; }

    public HdLogEntry(string name, string format, string unit, byte colorR, byte colorG, 
      byte colorB, decimal? ymin, decimal? ymax)
    {
      Name = name;
      Format = format;
      Unit = unit;
      ColorR = colorR;
      ColorG = colorG;
      ColorB = colorB;
      Ymin = ymin;
      Ymax = ymax;
    }

    #region IComparable Members
    /// <summary>
    /// Returns -1 for null or a non-HdLogEntry argument, 1 when any of the eight fields differ, and
    /// 0 when all match; the nullable limits compare equal when both are null.
    /// </summary>
    public int CompareTo(object obj)
    {
      HdLogEntry hd = obj as HdLogEntry;

      if (hd == null) {
        return -1;
      }

      if (hd.Name != Name || hd.Format != Format || hd.Unit != Unit || hd.ColorB != ColorB ||
        hd.ColorG != ColorG || hd.ColorR != ColorR || hd.Ymax != Ymax || hd.Ymin != Ymin)
        return 1;

      return 0;
    }
    #endregion
  }
}
