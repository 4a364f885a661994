/*
 * Works out, once and in the constructor, the numbers CreateBlock needs from a property's flags,
 * with a fixed fallback for each flag that is absent.
 */
namespace DalmeVio.BACnetProperties._utils
{
  using System;

  using DrasaNo;


  /// <summary>
  /// Make flag parameters
  /// </summary>
  internal class FlagParam
  {
    internal UInt32 PollInterval { get; private set; }

    internal UInt32 SubscriptionInterval { get; private set; }

    internal Single PlcIncrement { get; private set; }

    internal Byte HasPlcIncrement { get; private set; }

    internal Byte EnableWrite { get; private set; }



    internal FlagParam(BACnetBntProperty bntProperty)
    {
      PollInterval = (bntProperty.Flags.PollingFlag.HasValue ? Convert.ToUInt32(bntProperty.Flags.PollingFlag.Value) : 0);
      // A missing COV flag gives UInt32.MaxValue rather than 0, unlike the poll interval;
      // Convert.ToUInt32 throws OverflowException for flag values outside the uint range.
      SubscriptionInterval = (bntProperty.Flags.CovFlag.HasValue ? Convert.ToUInt32(bntProperty.Flags.CovFlag.Value) : UInt32.MaxValue);
      PlcIncrement = (bntProperty.Flags.ThresholdFlag.HasValue ? Convert.ToSingle(bntProperty.Flags.ThresholdFlag.Value) : 0.0f);
      HasPlcIncrement = (bntProperty.Flags.ThresholdFlag.HasValue ? (Byte)1 : (Byte)0);
      EnableWrite = (bntProperty.Flags.WritableFlag ? (Byte)1 : (Byte)0);
    }
  }
}
