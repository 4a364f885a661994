/*
 * Parses one property entry of a BACnet object from its name and its raw value text. The result is
 * a numeric Id, a trimmed Value and Flags read from an optional "||" suffix. Names are resolved
 * through BACnetPropertyMap.LongName2Id, and a priority-array-N name is folded into priority-array
 * with N kept in Instance. IsEmpty ends true when the name cannot be resolved, when the flags fail
 * to parse or when the value is "---"; these problems are logged rather than thrown. Copy builds a
 * field-for-field duplicate without running the parsing again.
 */
using System;
using System.Text.RegularExpressions;
using log4net;
using SolviNor;
using DalmeVio.BACnetProperties;
using DalmeVio.BACnetProperties._utils;

namespace DalmeVio
{
    public class BACnetBntProperty
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(BACnetBntProperty));
        /// <summary>
        /// Matches the literal two-character "||" separator; each pipe is escaped because a bare |
        /// means alternation in a regex.
        /// </summary>
        private static readonly Regex flagSeparator = new Regex(@"\|\|");

        public BACnetBntObject ParentObject { get; private set; }
        public string Name { get; private set; }
        public string Value { get; set; }
        public Flags Flags { get; set; }
        public uint Id { get; private set; }
        /// <summary>
        /// Stays -1 unless the name carried a priority-array slot suffix.
        /// </summary>
        public int Instance { get; set; }
        public bool IsEmpty { get; private set; }

        public BACnetBntProperty(BACnetBntObject parentObject, string name, string value)
        {
            ParentObject = parentObject;
            // fix for compiler where is should log-enable but is hard wired in CAL/CBL...
            Name = name == "log-enable" ? "enable" : name;
            Instance = -1;

            IsEmpty = false;
            if (BACnetPropertyMap.LongName2Id.ContainsKey(Name))
            {
                Id = BACnetPropertyMap.LongName2Id[Name];
            }
            else
            {
                IsEmpty = true;
                // Example: if "priority-array-12" is not a map key, Name becomes priority-array
                // and the two characters after the 15-character prefix, "12", become Instance.
                // Only two digits are read, so "priority-array-123" also yields 12, while
                // "priority-array-" leaves an empty substring and the parse fails.
                if (name.StartsWith("priority-array-"))
                {
                    Name = "priority-array";
                    if (BACnetPropertyMap.LongName2Id.ContainsKey(Name))
                    {
                        Id = BACnetPropertyMap.LongName2Id[Name];
                    }
                    else
                    {
                        log.ErrorFormat("No defintion found for {0}:{1}", parentObject.ObjectInfo.ShortName, name);
                        // This return and the ones below leave Value and Flags unassigned with
                        // IsEmpty true, so callers must check IsEmpty before reading them.
                        return;
                    }
                    int instance;
                    if (!int.TryParse(name.Substring(15, Math.Min(2, name.Length - 15)), out instance))
                    {
                        log.ErrorFormat("Incorrect property sufix for {0}:{1}", parentObject.ObjectInfo.ShortName,
                                        name);
                        return;
                    }
                    Instance = instance;
                }
                else
                {
                    log.ErrorFormat("No defintion found for {0}:{1}", parentObject.ObjectInfo.ShortName, name);
                    return;
                }
            }

            // Example: "12.5 || <flags>" splits into "12.5 " and " <flags>". Value becomes "12.5"
            // and Flags is parsed from the untrimmed second part. Any parts after a second "||"
            // are ignored.
            var keyValueSplit = flagSeparator.Split(value);

            if (keyValueSplit.Length > 1)
            {
                try
                {
                    // If the flag text cannot be parsed, the error is logged and the property is
                    // left empty (not added) with no Value and default flags.
                    Flags = new Flags(keyValueSplit[1]);
                }
                catch (Exception ex)
                {
                    log.ErrorFormat("{0} {1}:{2}", ex.Message, parentObject.ObjectInfo.ShortName, name);
                    Flags = new Flags();
                    IsEmpty = true;
                    return;
                }
                Value = keyValueSplit[0].Trim();
            }
            else
            {
                Value = value.Trim();
                Flags = new Flags();
            }
            // Used only for the debug log lines below.
            var flags = Flags.HasFlags() ? string.Format(" || {0}", Flags) : string.Empty;

            // A value of "---" after trimming marks an explicit empty entry; the property keeps
            // its Id and Flags but is flagged IsEmpty.
            if (Value == "---")
            {
                log.DebugFormat("Skip empty {0} {1}{2}", Name, Value, flags);
                IsEmpty = true;
            }
            else
            {
                IsEmpty = false;
                log.DebugFormat("Create {0} {1}", this, flags);
            }
        }

        /// <summary>
        /// Example: Name present-value, Id n and Value 12.5 give "[present-value n] 12.5".
        /// </summary>
        public override string ToString()
        {
            return String.Format("[{0} {1}] {2}", Name, Id, Value);
        }

        #region Dorky method to copy property. important for SPM approval algorithm

        // needs to be private to do Copy() in such a way IsEmpty must be set to false!
        private BACnetBntProperty()
        {
        }

        /// <summary>
        /// Assigns every field from this instance through the private constructor, so no name
        /// lookup, flag parsing or logging runs and IsEmpty is carried over as it is.
        /// </summary>
        public BACnetBntProperty Copy()
        {
            var newProp = new BACnetBntProperty
                              {
                                  Flags = Flags,
                                  Id = Id,
                                  Instance = Instance,
                                  IsEmpty = IsEmpty,
                                  Name = Name,
                                  ParentObject = ParentObject,
                                  Value = Value
                              };
            return newProp;
        }

        #endregion
    }
}
