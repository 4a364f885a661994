/*
 * Turns parsed BACnet properties into client property blocks and adds them to a caller-supplied
 * object block. Each public Compile method picks a BacDataType and hands off to CreateBlock, which
 * reads its settings through FlagParam. BACnet address values are parsed first and go through
 * CreateBlockSpecial instead. Problems never throw; they are added to the output list as warning
 * or error strings, and the property is skipped.
 */
namespace DalmeVio.BACnetProperties._utils
{
  using System.Collections.Generic;
  using DalmeVio.Parser;
  using DalmeVio.Lanverex;
  using DrasaNo;
  using DrasaNo.BACEncoder;
  using DrasaNo.DataEncoding;
  using DrasaNo.Mapping;

    public static class CliPropertyUtils
    {
        /// <summary>
        /// Starts from an empty flag byte and sets only ClientReadFlag, so every block built by
        /// CreateBlock carries the read flag and no other, whatever the property holds.
        /// </summary>
        private static PropertyCliFlags SetFlags(BACnetBntProperty bntProperty)
        {
          byte flg = 0;
          flg |= (byte)PropertyCliFlags.ClientReadFlag;   // Read access.
          return (PropertyCliFlags)flg;
        }


        private static void CreateBlock(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, BacDataType dataType, byte priority, List<string> output)
        {
          // A property for which PropertyValue.isMedia is false gets a warning and no block, and
          // the caller is not told, so the object block just ends up one entry shorter.
          if (!PropertyValue.isMedia(bntProperty))
          {
            output.Add(SpmReport.WarningStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, "Cannot compile unmapped values"));
            return;
          }

          // FlagParam's fallbacks apply when a flag is absent: no polling flag gives a poll
          // interval of 0, and no COV flag gives UInt32.MaxValue.
          FlagParam fp = new FlagParam(bntProperty);
          // The same dataType fills both the block type and the media read type, so the two always
          // agree; HasPlcIncrement, which is 1 only when a threshold flag exists, fills the
          // force-COV-resolution slot.
          BacClientPropertyBlock propertyBlock = new BacClientPropertyBlock(
            dataEncoder,      // encoding.
            bntProperty.Id,          // property identifier from BACnet
            dataType,      // BacDataType
            SetFlags(bntProperty), // Flags
            fp.PollInterval,        // Poll interval
            fp.SubscriptionInterval,        // Subscription interval
            fp.PlcIncrement,       // PLC resolution
            fp.EnableWrite, // Enable write
            fp.HasPlcIncrement, // Force COV resolution
            dataType,      // NM_PCD_ media read type.
            priority);       // priority.
          objectBlock.AddBlock(propertyBlock);
        }


        /// <summary>
        /// The Compile wrappers differ only in the BacDataType they pass, and all of them use
        /// priority 0; only CompilePrioArrayEntry passes any other priority.
        /// </summary>
        public static void CompileUnsignedValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
          CreateBlock(dataEncoder, bntObject, bntProperty, objectBlock, BacDataType.DT_UNSIGNED_VALUE, 0, output); //compile as unsigned        
        }


        public static void CompileEnumValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
          CreateBlock(dataEncoder, bntObject, bntProperty, objectBlock, BacDataType.DT_ENUMERATED_VALUE, 0, output); //compile as enumerated
        }


        public static void CompileRealValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
          CreateBlock(dataEncoder, bntObject, bntProperty, objectBlock, BacDataType.DT_FLOAT_VALUE, 0, output); //compile as float
        }


        public static void CompileBooleanValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
          CreateBlock(dataEncoder, bntObject, bntProperty, objectBlock, BacDataType.DT_BOOLEAN_VALUE, 0, output); //compile as bool
        }


        public static void CompileBooleanArrayValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
          CreateBlock(dataEncoder, bntObject, bntProperty, objectBlock, BacDataType.DT_BOOLEAN_ARRAY, 0, output); //compile as bool array
        }


        public static void CompileInvalidValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
          CreateBlock(dataEncoder, bntObject, bntProperty, objectBlock, BacDataType.DT_ANY_VALUE, 0, output); //compile as invalid
        }


        public static void CompileAnyValueEntry(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
          CreateBlock(dataEncoder, bntObject, bntProperty, objectBlock, BacDataType.DT_STRING_VALUE, 0, output); //compile as string
        }



        /// <summary>
        /// Compiles priority array enries.
        /// </summary>
        public static void CompilePrioArrayEntry(IEncoder dataEncoder, BACnetBntObject bntObject, BacClientObjectBlock objectBlock, List<string> output)
        {
          // Adds one string-typed block per PrioArray entry, with the priority taken from that
          // entry's Instance: Instance 8 gives priority 8. An entry that fails the media check
          // only adds a warning, and the loop moves on.
          foreach (BACnetBntProperty prop in bntObject.PrioArray)
          {
            CreateBlock(dataEncoder, bntObject, prop, objectBlock, BacDataType.DT_STRING_VALUE, (byte)prop.Instance, output); //virtual write property
          }
        }

        public static void CompileBacNetAddressValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
          BacAddressEntry entry;
          string strError;
          // On a parse failure the parser's own message is reported as an error and no block is
          // added; on success the parsed entry becomes the block's fixed value.
          if (!BntAddressParser.TryParse(bntProperty.Value, out entry, out strError))
          {
            output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, strError));
            return;
          }

          CreateBlockSpecial(dataEncoder, bntObject, bntProperty, objectBlock,  BacDataType.DT_BACNETADDRESS_VALUE, entry, 0, output); //compile as address value
        }

        /// <summary>
        /// This is the reverse of CreateBlock's check: a property for which isMedia is true gets a
        /// warning and no block. Otherwise the block holds the given value and type, with no
        /// FlagParam settings or priority.
        /// </summary>
        private static void CreateBlockSpecial(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, BacDataType dataType, object value, int i, List<string> output)
        {
          if (PropertyValue.isMedia(bntProperty))
          {
            output.Add(SpmReport.WarningStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, "Cannot compile mapped values"));
            return;
          }

          var propertyBlock = new BacSimpleClientPropertyBlock(dataEncoder, bntProperty.Id, dataType, value, dataType);
          objectBlock.AddBlock(propertyBlock);
        }

    }
}
