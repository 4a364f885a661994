/*
 * Holds one property assignment read from a .bnt file: device instance, object short name, object
 * instance, property name and value. Equality and hashing ignore Value, so two entries for the
 * same property of the same object are equal even when their values differ. The second constructor
 * keeps that identity and swaps in a new value.
 */
using System.Diagnostics;

namespace SolviNor
{
    [DebuggerDisplay("{DeviceInst}, {ObjectShortName}, {ObjInst}")]
    public class BntEntry
    {
        public readonly uint DeviceInst;
        public readonly string ObjectShortName;
        public readonly uint ObjInst;
        public readonly string PropertyName;
        public readonly string Value;

        public BntEntry(
                uint deviceInst,
                string objectShortName,
                uint objInst,
                string propertyName,
                string value)
        {
            this.DeviceInst = deviceInst;
            this.ObjectShortName = objectShortName;
            this.ObjInst = objInst;
            this.PropertyName = propertyName;
            this.Value = value;
        }

        /// <summary>
        /// other must not be null, since its fields are read directly.
        /// </summary>
        public BntEntry(BntEntry other, string value)
        {
            this.DeviceInst = other.DeviceInst;
            this.ObjectShortName = other.ObjectShortName;
            this.ObjInst = other.ObjInst;
            this.PropertyName = other.PropertyName;
            this.Value = value;
        }

        /// <summary>
        /// Value is not compared, and the string comparisons are ordinal and case-sensitive.
        /// </summary>
        public bool IsSame(BntEntry other)
        {
            return this.DeviceInst == other.DeviceInst
                    && this.ObjInst == other.ObjInst
                    && this.ObjectShortName == other.ObjectShortName
                    && this.PropertyName == other.PropertyName;
        }

        public override bool Equals(object obj)
        {
            var other = obj as BntEntry;
            return other != null && this.IsSame(other);
        }

        public override int GetHashCode()
        {
            // The hash uses exactly the fields IsSame compares, so equal entries hash alike;
            // DeviceInst 4399 formats as "0000112F".
            string src = string.Format(
                    "{0:X8}{1}{2:X8}{3}",
                    this.DeviceInst,
                    this.ObjectShortName,
                    this.ObjInst,
                    this.PropertyName);
            return src.GetHashCode();
        }
    }
}
