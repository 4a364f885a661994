using System;
using System.Linq;
using System.Text;
using DalmeVio.Parser;
using DalmeVio.BACnetProperties._utils;

namespace DalmeVio
{
    /// <summary>
    /// A flagged value.  Includes a value and a boolean indicating whether the flag has been set.
    /// </summary>
    public class FlagValue
    {
        /// <summary>
        /// True if there is a value set
        /// </summary>
        public bool HasValue { get; set; }
        /// <summary>
        /// Value of flag
        /// </summary>
        public Decimal Value { get; set; }

        /// <summary>
        ///  Constructor defaults false to value false, zero value
        /// </summary>
        public FlagValue()
        {
            HasValue = false;
            Value = 0;
        }
    }
    /// <summary>
    /// Container class for all possible flags.
    /// </summary>
    public class Flags
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Flags"/> class specified by an expression.
        /// </summary>
        public Flags(string expression)
            : this() // this calls the default constructor
        {
            // Any BaCnetPropertyException from the flag parsers is rethrown with the whole
            // expression added to the message.
            try
            {
                ReadonlyFlag = BntFlagsParser.IsReadonly(expression);
                WritableFlag = BntFlagsParser.IsWritable(expression);

                // we check for presence first because zero is a valid value for some of those flags
                decimal value;
                // HasValue comes from whether the flag is present, not from its value, because 0
                // can be a real setting.
                ScaleFlag.HasValue = BntFlagsParser.GetScale(expression, out value);
                ScaleFlag.Value = value;

                PersistentFlag.HasValue = BntFlagsParser.GetPersistance(expression, out value);
                PersistentFlag.Value = value;

                CovFlag.HasValue = BntFlagsParser.GetClientCOV(expression, out value);
                CovFlag.Value = value;

                PollingFlag.HasValue = BntFlagsParser.GetClientPoll(expression, out value);
                PollingFlag.Value = value;

                ThresholdFlag.HasValue = BntFlagsParser.GetClientThreshold(expression, out value);
                ThresholdFlag.Value = value;

                BufferSizeFlag.HasValue = BntFlagsParser.GetBufferSize(expression, out value);
                BufferSizeFlag.Value = value;

                // Validations
                if (ReadonlyFlag && WritableFlag) // both cannot be yes
                {
                    ReadonlyFlag = false;
                }
                
                // Read-only always ends up as the inverse of writable, so the check above has no
                // effect on the result.
                ReadonlyFlag = !WritableFlag; // both cannot be yes

                // Persistence size and buffer size cannot both be non-zero; when one is zero the
                // other is folded into PersistentFlag and the buffer flag is cleared.
                if (PersistentFlag.HasValue && BufferSizeFlag.HasValue)
                {
                    if (PersistentFlag.Value != 0 && BufferSizeFlag.Value != 0)
                    {
                        throw new BaCnetPropertyException("cannot specify persistance size and buffer size");
                    }

                    // Example: P(0) with buffer size 20 becomes P(20), and the buffer-size flag is
                    // dropped.
                    decimal buffersize = PersistentFlag.Value != 0 ? PersistentFlag.Value : BufferSizeFlag.Value;
                    PersistentFlag.Value = buffersize;
                    BufferSizeFlag.HasValue = false;
                }
            }
            catch (BaCnetPropertyException ex)
            {
                var msg = string.Format("Invalid {0} in {1}", ex.Message, expression);
                throw new BaCnetPropertyException(msg);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Flags"/> class.
        /// </summary>
        public Flags()
        {
            // A flag set with nothing in it is read-only and not writable, so HasFlags returns
            // true even then.
            ReadonlyFlag = true;
            WritableFlag = false;
            ScaleFlag = new FlagValue();
            PersistentFlag = new FlagValue();
            CovFlag = new FlagValue();
            PollingFlag = new FlagValue();
            ThresholdFlag = new FlagValue();
            BufferSizeFlag = new FlagValue();
        }

        /// <summary>
        /// Indicates whether any flag is set.
        /// </summary>
        public bool HasFlags()
        {
            bool[] x = new bool[] {ReadonlyFlag, WritableFlag, ScaleFlag.HasValue, PersistentFlag.HasValue,
                BufferSizeFlag.HasValue, CovFlag.HasValue, PollingFlag.HasValue, ThresholdFlag.HasValue}; 
            return x.Any(f => f);
        }

        /// <summary>
        /// Gets the size of the buffer.
        /// </summary>
        public UInt16 GetBufferSize()
        {
            if (PersistentFlag.HasValue && (PersistentFlag.Value != 0))
            {
                // Persistence size wins over buffer size; Convert.ToUInt16 throws
                // OverflowException for values outside 0 to 65535.
                return Convert.ToUInt16(PersistentFlag.Value);
            }
            if (BufferSizeFlag.HasValue)
            {
                return Convert.ToUInt16(BufferSizeFlag.Value);
            }
            return 0;
        }
        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            if (ReadonlyFlag)
            {
                sb.Append('R');
            }

            if (WritableFlag)
            {
                sb.Append('W');
            }

            if (ScaleFlag.HasValue)
            {
                sb.AppendFormat("S({0})",ScaleFlag.Value);
            }

            if (PersistentFlag.HasValue)
            {
                if (PersistentFlag.Value == 0)
                {
                    // A bare "P" keeps the size open, to be filled in later from defaults or
                    // device data.
                    sb.Append('P'); //overriden by defaults and device name/instance
                }
                else
                {
                    sb.AppendFormat("P({0})", PersistentFlag.Value);
                }
            }

            if (CovFlag.HasValue)
            {
                sb.AppendFormat("C({0})", CovFlag.Value);
            }

            if (PollingFlag.HasValue)
            {
                sb.AppendFormat("I({0})", PollingFlag.Value);
            }

            if (ThresholdFlag.HasValue)
            {
                sb.AppendFormat("T({0})", ThresholdFlag.Value);
            }

            // Buffer size is not written out, so this text does not preserve it on its own.
            return sb.ToString();
        }

        /// <summary>
        /// Read-only flag as seen in B3.
        /// </summary>
        public bool ReadonlyFlag { get; set; }

        /// <summary>
        /// If is writable (and therefore not read only).
        /// </summary>
        public bool WritableFlag { get; set; }

        /// <summary>
        /// Scaler flag with optional value.
        /// </summary>
        public FlagValue ScaleFlag { get; set; }
        /// <summary>
        /// Persistent flag with optional value
        /// </summary>
        public FlagValue PersistentFlag { get; private set; }
        /// <summary>
        /// Change of Value polling frequency
        /// </summary>
        public FlagValue CovFlag { get; private set; }
        /// <summary>
        /// Polling frequency for all COV types changes
        /// </summary>
        public FlagValue PollingFlag { get; private set; }
        /// <summary>
        /// Out time out polling
        /// </summary>
        public FlagValue ThresholdFlag { get; private set; }
        /// <summary>
        /// Size of circularbuffer for schedules
        /// </summary>
        public FlagValue BufferSizeFlag { get; private set; }
    }
}
