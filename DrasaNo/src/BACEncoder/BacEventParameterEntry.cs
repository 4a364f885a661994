/*
 * Turns an event parameter object into bytes: a four-byte event code followed by a payload whose
 * layout depends on that code. BacEventParameterEntry.BacEncode switches on EventCode and hands
 * the object, cast to its subclass, to that subclass's static BacEncode. Each subclass constructor
 * fixes the code for its own type, which keeps the switch and the cast in step. Scalar fields go
 * through the supplied IEncoder, bit strings through BacBitStringEntry, and device/object/property
 * references through BacDevObjPropRefEntry, joined with LINQ Concat in a fixed field order per
 * type.
 */
using DrasaNo.DataEncoding;
using System;
using System.Linq;

namespace DrasaNo.BACEncoder
{
    public class BacEventParameterEntry
    {
        /// <summary>
        /// Returns null, not an empty array, for a code with no case here, so callers must check
        /// the result. The 'as' cast yields null if a plain BaseEventParameter carries one of the
        /// handled codes, and the subclass encoder then fails when it reads the fields.
        /// </summary>
        public static byte[] BacEncode(BaseEventParameter param, IEncoder encoder)
        {
            byte[] paramIndexBuffer = BitConverter.GetBytes((uint)param.EventCode);
            byte[] parameterBuffer = new byte[0];
            // BitConverter follows host byte order; reversing puts the most significant byte first
            // on a little-endian host, so a code of 5 becomes 00 00 00 05.
            Array.Reverse(paramIndexBuffer);

            switch (param.EventCode)
            {
                case ValidEventCode.ChangeOfBitstring:
                    parameterBuffer = EventParameterChangeOfBitstring.BacEncode(param as EventParameterChangeOfBitstring, encoder);
                    break;
                case ValidEventCode.ChangeOfState:
                    parameterBuffer = EventParameterChangeOfState.BacEncode(param as EventParameterChangeOfState, encoder);
                    break;
                case ValidEventCode.ChangeOfValue:
                    parameterBuffer = EventParameterChangeOfValue.BacEncode(param as EventParameterChangeOfValue, encoder);
                    break;
                case ValidEventCode.CommandFailure:
                    parameterBuffer = EventParameterCommandFailure.BacEncode(param as EventParameterCommandFailure, encoder);
                    break;
                case ValidEventCode.FloatingLimit:
                    parameterBuffer = EventParameterFloatingLimit.BacEncode(param as EventParameterFloatingLimit, encoder);
                    break;
                case ValidEventCode.OutOfRange:
                    parameterBuffer = EventParameterOutOfRange.BacEncode(param as EventParameterOutOfRange, encoder);
                    break;
                case ValidEventCode.BufferReady:
                    parameterBuffer = EventParameterBufferReady.BacEncode(param as EventParameterBufferReady, encoder);
                    break;
                case ValidEventCode.UnsignedRange:
                    parameterBuffer = EventParameterUnsignedRange.BacEncode(param as EventParameterUnsignedRange, encoder);
                    break;
                default:
                    return null;
            }

            return paramIndexBuffer.Concat(parameterBuffer).ToArray();

        }
    }

    /// <summary>
    /// Holds only the event code; each subclass below adds its own fields and passes its fixed code
    /// to this constructor.
    /// </summary>
    public class BaseEventParameter
    {
        public ValidEventCode EventCode { get; private set; }
        public BaseEventParameter(ValidEventCode eventCode)
        {
            EventCode = eventCode;
        }

    }
    public class EventParameterUnsignedRange : BaseEventParameter
    {
        public uint TimeDelay { get; private set; }
        public uint LowLimit { get; private set; }
        public uint HighLimit { get; private set; }

        public EventParameterUnsignedRange(uint timeDelay, uint lowLimit, uint highLimit) : base(ValidEventCode.UnsignedRange)
        {
            TimeDelay = timeDelay;
            LowLimit = lowLimit;
            HighLimit = highLimit;
        }


        /// <summary>
        /// Layout: time delay, low limit, high limit, each as produced by the uint overload of
        /// encoder.Encode.
        /// </summary>
        public static byte[] BacEncode(EventParameterUnsignedRange param, IEncoder encoder)
        {
            return encoder.Encode(param.TimeDelay).Concat(encoder.Encode(param.LowLimit)).Concat(encoder.Encode(param.HighLimit)).ToArray();
        }

    }

    public class EventParameterBufferReady : BaseEventParameter
    {

        public uint NotificationThreshold { get; private set; }
        public uint PreviousNotificationCount { get; private set; }

        public EventParameterBufferReady(uint notificationThreshold, uint previousNotificationCount) : base(ValidEventCode.BufferReady)
        {
            NotificationThreshold = notificationThreshold;
            PreviousNotificationCount = previousNotificationCount;
        }


        /// <summary>
        /// Threshold comes first, then the previous notification count.
        /// </summary>
        public static byte[] BacEncode(EventParameterBufferReady param, IEncoder encoder)
        {
            return encoder.Encode(param.NotificationThreshold).Concat(encoder.Encode(param.PreviousNotificationCount)).ToArray();
        }

    }

    public class EventParameterOutOfRange : BaseEventParameter
    {

        public uint TimeDelay { get; private set; }
        public float LowLimit { get; private set; }
        public float HighLimit { get; private set; }
        public float DeadBand { get; private set; }

        public EventParameterOutOfRange(uint timeDelay, float lowLimit, float highLimit, float deadBand) : base(ValidEventCode.OutOfRange)
        {
            TimeDelay = timeDelay;
            LowLimit = lowLimit;
            HighLimit = highLimit;
            DeadBand = deadBand;
        }

        /// <summary>
        /// The time delay goes through the uint overload of Encode and the three limits through the
        /// float overload, in that order.
        /// </summary>
        public static byte[] BacEncode(EventParameterOutOfRange param, IEncoder encoder)
        {
            return encoder.Encode(param.TimeDelay).Concat(encoder.Encode(param.LowLimit)).Concat(encoder.Encode(param.HighLimit)).Concat(encoder.Encode(param.DeadBand)).ToArray();
        }

    }

    public class EventParameterChangeOfBitstring : BaseEventParameter
    {

        public uint TimeDelay { get; private set; }
        public bool[] Bitmask { get; private set; }
        public bool[][] ListOfBitStringValue { get; private set; }

        public EventParameterChangeOfBitstring(uint timedelay, bool[] bitmask, bool[][] listOfBitStringValue) : base(ValidEventCode.ChangeOfBitstring)
        {
            TimeDelay = timedelay;
            Bitmask = bitmask;
            ListOfBitStringValue = listOfBitStringValue;
        }

        /// <summary>
        /// Layout: time delay, bitmask bit string, count of listed bit strings, then each bit
        /// string in array order. An empty list writes a count of 0 and nothing after it; a null
        /// list throws in SelectMany.
        /// </summary>
        public static byte[] BacEncode(EventParameterChangeOfBitstring param, IEncoder encoder)
        {
            // SelectMany is lazy, so these bit strings are only encoded when ToArray runs below.
            var refs = param.ListOfBitStringValue.SelectMany(x => BacBitStringEntry.BacEncode(x, encoder));

            return encoder.Encode(param.TimeDelay).
                Concat(BacBitStringEntry.BacEncode(param.Bitmask, encoder)).
                Concat(encoder.Encode((uint)param.ListOfBitStringValue.Length)).
                Concat(refs).
                ToArray();
        }
    }

    public class EventParameterChangeOfState : BaseEventParameter
    {

        public uint TimeDelay { get; private set; }
        public uint PropertyStateType { get; private set; }
        public uint[] ListOfvalues { get; private set; }

        public EventParameterChangeOfState(uint timedelay, uint propertyStateType, uint[] listOfvalues) : base(ValidEventCode.ChangeOfState)
        {
            TimeDelay = timedelay;
            PropertyStateType = propertyStateType;
            ListOfvalues = listOfvalues;
        }

        /// <summary>
        /// The value count is written before PropertyStateType, so the byte order differs from the
        /// constructor's parameter order. The count comes from the array length, so it always
        /// matches the values that follow.
        /// </summary>
        public static byte[] BacEncode(EventParameterChangeOfState param, IEncoder encoder)
        {
            // List entries use EncodeEnum rather than Encode, so the encoder's enumerated format
            // applies only to them.
            var refs = param.ListOfvalues.SelectMany(x => encoder.EncodeEnum(x));
            return encoder.Encode(param.TimeDelay).
                Concat(encoder.Encode((uint)param.ListOfvalues.Length)).
                Concat(encoder.Encode(param.PropertyStateType)).
                Concat(refs).
                ToArray();
        }
    }

    public class EventParameterChangeOfValue : BaseEventParameter
    {
        public uint TimeDelay { get; private set; }
        public bool[] bitStringValue { get; private set; }
        public float RealValue { get; private set; }
        public byte CovCriteria { get; private set; }

        public EventParameterChangeOfValue(uint timedelay, byte covCriteria, bool[] bitStringValue, float realValue) : base(ValidEventCode.ChangeOfValue)
        {
            TimeDelay = timedelay;
            CovCriteria = covCriteria;
            this.bitStringValue = bitStringValue;
            RealValue = realValue;
        }

        /// <summary>
        /// CovCriteria chooses the payload: 0 selects the bit-string form and any other value the
        /// real-value form; e.g. CovCriteria 2 still writes selector 01 00 00 00 followed by
        /// RealValue. The field belonging to the other form is not written.
        /// </summary>
        public static byte[] BacEncode(EventParameterChangeOfValue param, IEncoder encoder)
        {
            if (param.CovCriteria == 0)
            {
                var bs1 = encoder.Encode(param.TimeDelay);
                // The four-byte selector is written raw, not through the encoder, here as 00 00 00
                // 00.
                byte[] zeroBuff = new byte[4];
                return bs1.Concat(zeroBuff).Concat(BacBitStringEntry.BacEncode(param.bitStringValue, encoder)).ToArray();
            }
            else
            {
                var bs1 = encoder.Encode(param.TimeDelay);
                byte[] oneBuff = new byte[4];
                // Only the first byte is set, giving 01 00 00 00.
                oneBuff[0] = 1;
                return bs1.Concat(oneBuff).Concat(encoder.Encode(param.RealValue)).ToArray();
            }
        }
    }

    public class EventParameterCommandFailure : BaseEventParameter
    {

        public uint TimeDelay { get; private set; }

        public BacDevObjPropRefEntry DevObjProp { get; private set; }

        public EventParameterCommandFailure(uint timedelay, BacDevObjPropRefEntry devObjProp) : base(ValidEventCode.CommandFailure)
        {
            TimeDelay = timedelay;
            DevObjProp = devObjProp;
        }

        /// <summary>
        /// The reference bypasses the IEncoder, so its byte format is set by BacDevObjPropRefEntry
        /// whatever encoder is passed.
        /// </summary>
        public static byte[] BacEncode(EventParameterCommandFailure param, IEncoder encoder)
        {
            return encoder.Encode(param.TimeDelay).Concat(BacDevObjPropRefEntry.BacEncode(param.DevObjProp)).ToArray();
        }
    }

    public class EventParameterFloatingLimit : BaseEventParameter
    {
        public uint TimeDelay { get; private set; }
        public BacDevObjPropRefEntry DevObjProp { get; private set; }
        public float LowDiffLimit { get; private set; }
        public float HighDiffLimit { get; private set; }
        public float DeadBand { get; private set; }


        public EventParameterFloatingLimit(uint timedelay, BacDevObjPropRefEntry devObjProp, float lowDiffLimit, float highDiffLimit, float deadBand) : base(ValidEventCode.FloatingLimit)
        {
            TimeDelay = timedelay;
            DevObjProp = devObjProp;
            LowDiffLimit = lowDiffLimit;
            HighDiffLimit = highDiffLimit;
            DeadBand = deadBand;
        }

        /// <summary>
        /// Layout: time delay, reference, low difference limit, high difference limit, dead band;
        /// only the reference bypasses the encoder.
        /// </summary>
        public static byte[] BacEncode(EventParameterFloatingLimit param, IEncoder encoder)
        {
            return encoder.Encode(param.TimeDelay).Concat(BacDevObjPropRefEntry.BacEncode(param.DevObjProp)).Concat(encoder.Encode(param.LowDiffLimit)).Concat(encoder.Encode(param.HighDiffLimit)).Concat(encoder.Encode(param.DeadBand)).ToArray();
        }
    }
}
