/*
 * Turns a typed value into the byte payload of a BACnet server property and writes it as a
 * header-and-data record. The constructor runs FormatProperty once and stores the result in Data.
 * Write later prefixes the property id and data type and frames the payload with a header and
 * CRC-32. FormatProperty is static and shared with BacSimpleClientPropertyBlock. It picks an
 * encoder call from the data type, or from the element type for lists and arrays, and returns null
 * when the type is unsupported, the value does not fit, or encoding throws. A null Data still
 * yields a record holding just the id and type.
 */
using System;
using System.IO;
using log4net;
using SolviNor;
using DrasaNo.BACEncoder;
using DrasaNo.DataEncoding;
using ElveRo.PG5;

namespace DrasaNo {
    /// <summary>
    /// One property record. BacServerObjectBlock writes these into its own payload through Write.
    /// </summary>
    public class BacServerPropertyBlock : BacBasePropertyBlock {
        //########################### Local Helpers ##################################
        #region local variables
        protected readonly ILog Log = LogManager.GetLogger(typeof(BacServerPropertyBlock));
        #endregion

        //########################### Constructor ##################################
        #region Constructor
        public BacServerPropertyBlock(IEncoder dataEncoder,  uint propertyID, BacDataType datatype, PropertySrvFlags flags,
                                      object value, ushort bufferSize, BacDataType listElementDataType) : base(dataEncoder, propertyID, datatype,((uint) flags), listElementDataType) {
            // The value is logged as "null" when it is absent, so that the log line shows a
            // visible marker rather than an empty field.
            Log.DebugFormat("Create: propertyID={0} datatype={1} ({5}) flags={2} value={3} buffer={4}", 
                propertyID, datatype, FlagsExtensions.ToString(flags), value ?? "null", bufferSize, listElementDataType);
            // Encoding happens only here, because Write just copies Data. A conversion error
            // therefore shows up as a log line at construction and as a record with no value bytes
            // later.
            Data = FormatProperty(value, datatype, listElementDataType, dataEncoder, Log, bufferSize);
        }



        #endregion
        #region Format Property
        /// <summary>
        /// Maps a value to bytes according to dataType. The value must already have the CLR type
        /// each case expects: as-casts give null on a mismatch, while direct casts and Convert
        /// calls throw, and the catch below turns those into null. bufferSize defaults to 0 for
        /// callers that do not pass one.
        /// </summary>
        static public byte[] FormatProperty(object value, BacDataType dataType, BacDataType listElementDataType, IEncoder dataEncoder, ILog log, 
                                            UInt32 bufferSize = 0) {
            byte[] data = null;
            try {
                switch (dataType) {
                    // NULL and INVALID carry no payload, so data stays null and Write emits only
                    // the id and type.
                    case BacDataType.DATA_TYPE_NULL:
                    case BacDataType.DATA_TYPE_INVALID:
                        break;
                    case BacDataType.DATA_TYPE_BOOLEAN:
                        // Convert.ToBoolean gives false for null and true for a nonzero number,
                        // and it parses "True"/"False" strings. Any other string throws
                        // FormatException and ends in the catch.
                        data = dataEncoder.Encode(Convert.ToBoolean(value));
                        break;
                    case BacDataType.DATA_TYPE_REAL:
                        // Strings are parsed with the current culture, and null gives 0.
                        data = dataEncoder.Encode(Convert.ToSingle(value));
                        break;
                    case BacDataType.DATA_TYPE_UNSIGNED:
                        // Convert.ToUInt32 throws OverflowException for negatives such as -1 and
                        // for anything above 4294967295, and it gives 0 for null.
                        data = dataEncoder.Encode(Convert.ToUInt32(value));
                        break;
                    case BacDataType.DATA_TYPE_SIGNED:
                        // Same rules as the unsigned case, with the Int32 range instead.
                        data = dataEncoder.Encode(Convert.ToInt32(value));
                        break;
                    case BacDataType.DATA_TYPE_ENUMERATED:
                        // Same conversion as UNSIGNED, but it goes through the separate EncodeEnum
                        // call.
                        data = dataEncoder.EncodeEnum(Convert.ToUInt32(value));
                        break;
                    case BacDataType.DATA_TYPE_CHAR_STRING:
                        // Only a ready-made BacString is accepted. A plain string fails the
                        // as-cast and leaves data null without any log line, so callers build the
                        // value with BacString.Create.
                        var bacstring = value as BacString;
                        if (bacstring == null) {
                            break;
                        }
                        data = dataEncoder.Encode(bacstring);
                        break;
                    case BacDataType.DATA_TYPE_BIT_STRING:
                        // The direct cast throws InvalidCastException for a wrong type (caught
                        // below), while null passes through the cast to the encoder. bufferSize is
                        // forwarded as a UInt32.
                        data = dataEncoder.Encode((bool[])value, Convert.ToUInt32(bufferSize));
                        break;
                    case BacDataType.DATA_TYPE_OCTET_STRING:
                        data = dataEncoder.Encode((byte[])value, Convert.ToUInt32(bufferSize));
                        break;
                    case BacDataType.DATA_TYPE_CALENDAR_ENTRY:
                        // A top-level calendar entry uses the same array call as a list of
                        // calendar entries.
                        data = BacCalendarEntry.BacEncode(value as BacCalendarEntry[], bufferSize);
                        break;
                    case BacDataType.DATA_TYPE_DESTINATION:
                        // Identical to the list-of-destinations case below, so either declaration
                        // produces the same bytes.
                        data = BacDestinationEntry.BacEncode(value as BacDestinationEntry[], bufferSize, dataEncoder);
                        break;
                    case BacDataType.DATA_TYPE_DATE_TIME:
                        // As with strings, a value of the wrong type leaves data null with no log
                        // line.
                        var bacDateTime = value as BacDateTime;
                        if (bacDateTime == null) {
                            break;
                        }
                        data = dataEncoder.Encode(bacDateTime);
                        break;
                    case BacDataType.DATA_TYPE_DATE_RANGE:
                        var bacDates = value as BacDate[];
                        // Exactly two dates are required and are passed in array order. Any other
                        // count, or a null value, leaves data null silently.
                        if(bacDates == null || bacDates.Length != 2) {
                            break;
                        }
                        data = dataEncoder.EncodeDateRange(bacDates[0], bacDates[1]);
                        break;
                    case BacDataType.DATA_TYPE_DEV_OBJ_REFERENCE:
                        // A single reference goes to the one-argument overload. The list and array
                        // cases use the overload that takes an array plus bufferSize.
                        data = BacDevObjRefEntry.BacEncode(value as BacDevObjRefEntry);
                        break;
                    case BacDataType.DATA_TYPE_DEV_OBJ_PROP_REFERENCE:
                        data = BacDevObjPropRefEntry.BacEncode(value as BacDevObjPropRefEntry);
                        break;
                    case BacDataType.DATA_TYPE_OBJECT_IDENTIFIER:
                        // Uses the same Encode(UInt32) call as UNSIGNED, so the caller supplies
                        // the identifier already as one 32-bit number.
                        data = dataEncoder.Encode(Convert.ToUInt32(value));
                        break;
                    case BacDataType.DATA_TYPE_OBJ_PROP_REFERENCE:
                        data = BacObjPropRefEntry.BacEncode(value as BacObjPropRefEntry);
                        break;
                    case BacDataType.DATA_TYPE_CLIENT_COV:
                        // The nullable cast unboxes a boxed float or passes null through. A boxed
                        // double or int throws InvalidCastException, which is caught below.
                        data = dataEncoder.Encode((float?)value);

                        break;
                    case BacDataType.DATA_TYPE_EVENT_PARAMETER:
                        // The as-cast accepts any BaseEventParameter subclass. Anything else
                        // arrives at the encoder as null.
                        data = BacEventParameterEntry.BacEncode(value as BaseEventParameter, dataEncoder);
                        break;
                    case BacDataType.DATA_TYPE_SCALE:
                        data = BacScaleEntry.BacEncode(value as BacScaleEntry, dataEncoder);
                        break;
                    case BacDataType.DATA_TYPE_PRESCALE:
                        data = dataEncoder.Encode(value as uint[]);
                        break;
                    case BacDataType.DATA_TYPE_SETPOINT_REFERENCE:
                        data = BacSetpointRefEntry.BacEncode(value as BacSetpointRefEntry);
                        break;
                    case BacDataType.DATA_TYPE_ADDRESS:
                        data = BacAddressEntry.BacEncode(value as BacAddressEntry);
                        break;
                    case BacDataType.DATA_TYPE_FAULT_PARAMETER:
                        data = BacFaultParameterEntry.BacEncode(value as BaseFaultParameter, dataEncoder);
                        break;
                    case BacDataType.DATA_TYPE_LIST:
                        // A list is encoded by element type. RECIPIENT, ADDRESS_BINDING,
                        // READ_ACCESS_SPEC and ACTION_LIST are handled only here.
                        switch (listElementDataType) {
                            case BacDataType.DATA_TYPE_RECIPIENT:
                                data = BacRecipientEntry.BacEncode(value as BacRecipientEntry[], bufferSize);
                                break;
                            case BacDataType.DATA_TYPE_DESTINATION:
                                data = BacDestinationEntry.BacEncode(value as BacDestinationEntry[], bufferSize, dataEncoder);
                                break;
                            case BacDataType.DATA_TYPE_DEV_OBJ_PROP_REFERENCE:
                                data = BacDevObjPropRefEntry.BacEncode(value as BacDevObjPropRefEntry[], bufferSize);
                                break;
                            case BacDataType.DATA_TYPE_DEV_OBJ_REFERENCE:
                                data = BacDevObjRefEntry.BacEncode(value as BacDevObjRefEntry[], bufferSize);
                                break;
                            case BacDataType.DATA_TYPE_OBJECT_IDENTIFIER:
                                data = BacObjectIndentifierEnty.BacEncode(value as BacObjectIndentifierEnty[], bufferSize);
                                break;
                            case BacDataType.DATA_TYPE_ADDRESS_BINDING:
                                data = BacAddressBindingEnty.BacEncode(value as BacAddressBindingEnty[], bufferSize);
                                break;
                            case BacDataType.DATA_TYPE_CALENDAR_ENTRY:
                                data = BacCalendarEntry.BacEncode(value as BacCalendarEntry[], bufferSize);
                                break;
                            case BacDataType.DATA_TYPE_READ_ACCESS_SPEC:
                                // Note the element type: the value must be a BacReadAccessRef
                                // array, not an array of the entry class.
                                data = BacReadAccessListEntry.BacEncode(value as BacReadAccessRef[], bufferSize);
                                break;
                            case BacDataType.DATA_TYPE_ACTION_LIST:
                                // The value is an array of arrays, and unlike most list encoders
                                // this one also receives the data encoder.
                                data = BacActionRefEntry.BacEncode(value as BacActionRefEntry[][], bufferSize, dataEncoder);
                                break;
                            default:
                                // Unsupported element types are logged and leave data null.
                                log.ErrorFormat("*** Cannot encode list of {0} (BacServerPropertyBlock)", listElementDataType);
                                break;
                        }
                        break;
                    case BacDataType.DATA_TYPE_ARRAY:
                        // An array is encoded by element type as well. The object identifier and
                        // the two device-object reference types call the same encoders as their
                        // list counterparts.
                        switch (listElementDataType) {
                            case BacDataType.DATA_TYPE_BOOLEAN:
                                data = BacBooleanArrayEntry.BacEncode(value as bool[], bufferSize);
                                break;
                            case BacDataType.DATA_TYPE_UNSIGNED:
                                data = BacUnsignedArrayEntry.BacEncode(value as uint[], bufferSize);
                                break;
                            case BacDataType.DATA_TYPE_CHAR_STRING:
                                data = BacCharStringArray.BacEncode(value as BacString[], bufferSize, dataEncoder);
                                break;
                            case BacDataType.DATA_TYPE_OBJECT_IDENTIFIER:
                                data = BacObjectIndentifierEnty.BacEncode(value as BacObjectIndentifierEnty[], bufferSize);
                                break;
                            case BacDataType.DATA_TYPE_TIME_STAMP:
                                data = BacTimeStampEntry.BacEncode(value as BacTimeStampEntry[], bufferSize);
                                break;
                            case BacDataType.DATA_TYPE_DAILY_SCHEDULE:
                                // A daily schedule is an array of BacTimeValue arrays.
                                data = BacTimeValueEntry.BacEncode(value as BacTimeValue[][], bufferSize);
                                break;
                            case BacDataType.DATA_TYPE_SPECIAL_EVENT:
                                data = BacSpecialEventEntry.BacEncode(value as BacSpecialEventEntry[], bufferSize);
                                break;
                            case BacDataType.DATA_TYPE_PRI_ARRAY_ITEM:
                                // Priority array items need the data encoder, like the
                                // character-string array above.
                                data = BacPrioArrayValue.BacEncode(value as BacPrioArrayValue[], bufferSize, dataEncoder);
                                break;
                            case BacDataType.DATA_TYPE_DEV_OBJ_PROP_REFERENCE:
                                data = BacDevObjPropRefEntry.BacEncode(value as BacDevObjPropRefEntry[], bufferSize);
                                break;
                            case BacDataType.DATA_TYPE_DEV_OBJ_REFERENCE:
                                data = BacDevObjRefEntry.BacEncode(value as BacDevObjRefEntry[], bufferSize);
                                break;
                            default:
                                log.ErrorFormat("*** Cannot encode array of {0} (BacServerPropertyBlock)", listElementDataType);
                                break;
                        }
                        break;
                    default:
                        // Any other top-level type is logged and gives null. This includes element
                        // types such as RECIPIENT that are valid only inside a list.
                        log.ErrorFormat("*** Cannot encode {0} (BacServerPropertyBlock)", dataType);
                        break;
                }
            } catch (Exception e) {
                // Each assignment to data happens only after its call returns, so an exception
                // from a cast, a conversion or an encoder leaves data null and is reduced to this
                // log line.
                log.Error($"*** Cannot convert {dataType} {e.Message} (BacServerPropertyBlock)");
            }
            // The hex dump is built only when debug logging is on, since it formats the whole
            // payload.
            if (data != null && log.IsDebugEnabled) {
                log.DebugFormat("Format: Type={0}\n{1}", dataType, Utils.HexDump(data, 16));
            }
            return data;
        }
        #endregion
        //############################## Interface ##############################
        #region Interface Methods


        public override bool Write(BinaryWriter fp, ref Exception retException) {
            // The payload is the swapped PropertyId, the swapped data type code, then Data. It is
            // built in memory first so that its length and CRC can go into the header ahead of it.
            byte[] data;
            using (var memStream = new MemoryStream()) {
                using (var memwriter = new BinaryWriter(memStream)) {
                    memwriter.Write(PropertyId.Swap());
                    memwriter.Write(((uint)Datatype).Swap());
                    // When Data is null, the record still holds the id and type, with no value
                    // bytes.
                    if (Data != null) {
                        memwriter.Write(Data);
                    }
                    memwriter.Flush();
                    data = memStream.GetBuffer();
                    Array.Resize(ref data, (int)memStream.Length);
                }
            }
            // The CRC covers the payload only.
            var crc = LanverexLib.Crc32(data, data.Length);

            var hdr = new Header(RecType.BACNET_SERVER_PROPERTY_BLOCK_DESCRIPTOR, Flags, (uint)data.Length, crc);
            // Local placeholder so that a failing header write can report its exception through
            // ThrowOrReturn.
            var dummy = new Exception();
            if (!hdr.write(fp, ref dummy)) {
                return Utils.ThrowOrReturn(ref retException, dummy, "Write header failed", Log);
            }
            try {
                fp.Write(data);
                fp.Flush();
            } catch (IOException e) {
                return Utils.ThrowOrReturn(ref retException, e, "Write data failed", Log);
            }
            if (Log.IsDebugEnabled) {
                Log.Debug(hdr.ToString());
                // At debug level, the full payload is also dumped in hex, 16 bytes per line.
                Log.Debug(Utils.HexDump(data, 16));
            }
            return true;
        }

        public static BacBasePropertyBlock Read(BinaryReader fp, ref Exception retException) {
            return null;
        }
        #endregion
    }
}
