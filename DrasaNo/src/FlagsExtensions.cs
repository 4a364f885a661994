/*
 * Turns several flag and enum types into display text of the form "<numeric value>:<description>".
 * The two flag-set methods test named bits with HasFlag and join the matching names with '|',
 * while the mode and direction methods match the whole value in a switch. Because every enum
 * already has an instance ToString(), a call written as value.ToString() binds to that instance
 * method; these run only when called as FlagsExtensions.ToString(value).
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DrasaNo
{
    public static class FlagsExtensions
    {
        public static string ToString(this PropertySrvFlags me)
        {
            var sb = new StringBuilder();

            sb.AppendFormat("{0}:", (uint)me);

            // Zero prints "None"; a nonzero value with neither listed bit gives only the number
            // and colon, with no text after.
            if ((uint)me == 0)
                sb.Append("None");
            else
            {
                var feats = new List<string>();

                // Each known bit adds one name in a fixed order, so a value with both bits reads
                // "<n>:Persistant|Readonly".
                if (me.HasFlag(PropertySrvFlags.PROP_ATTR_PERSISTENT))
                    feats.Add("Persistant");

                if (me.HasFlag(PropertySrvFlags.PROP_ATTR_RD_ONLY))
                    feats.Add("Readonly");

                if (feats.Count > 0)
                    sb.Append(string.Join("|", feats));
            }

            return sb.ToString();
        }

        public static string ToString(this ObjectSrvFlags me)
        {
            var sb = new StringBuilder();

            sb.AppendFormat("{0}:", (uint)me);

            if ((uint)me == 0)
                sb.Append("None");
            else
            {
                var feats = new List<string>();

                // The bits are tested independently, so all three names can appear together, in
                // this order.
                if (me.HasFlag(ObjectSrvFlags.OBJ_OPT_COMMANDABLE))
                    feats.Add("Commandable");

                if (me.HasFlag(ObjectSrvFlags.OBJ_OPT_INTRINSIC_REPORTING))
                    feats.Add("Intr-reporting");

                if (me.HasFlag(ObjectSrvFlags.OBJ_OPT_COV_REPORTING))
                    feats.Add("COV-reporting");

                if (feats.Count > 0)
                    sb.Append(string.Join("|", feats));
            }

            return sb.ToString();
        }

        public static string ToString(this DeviceCliFlags me)
        {
            var sb = new StringBuilder();

            sb.AppendFormat("{0}:", (uint)me);

            // The switch needs an exact match, so a value combining both members, or neither,
            // prints "Cov Mode Unknown".
            switch (me)
            {
                case DeviceCliFlags.COV_MODE_OPT_UNCONFIRMED:
                    sb.Append("Cov Mode Unconfirmed");
                    break;
                case DeviceCliFlags.COV_MODE_OPT_CONFIRMED:
                    sb.Append("Cov Mode Confirmed");
                    break;
                default:
                    sb.Append("Cov Mode Unknown");
                    break;
            }
            return sb.ToString();
        }

        public static string ToString(this PropertyCliFlags me)
        {
            var sb = new StringBuilder();

            sb.AppendFormat("{0}:", (uint)me);

            // Same exact-match rule as the device flags, with an extra case for inheriting from
            // the device.
            switch (me)
            {
                case PropertyCliFlags.COV_MODE_OPT_UNCONFIRMED:
                    sb.Append("Cov Mode Unconfirmed");
                    break;
                case PropertyCliFlags.COV_MODE_OPT_CONFIRMED:
                    sb.Append("Cov Mode Confirmed");
                    break;
                case PropertyCliFlags.COV_MODE_OPT_INHERIT_FROM_DEVICE:
                    sb.Append("Cov Mode Inherited from Device");
                    break;
                default:
                    sb.Append("Cov Mode Unknown");
                    break;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Ignores the value and, unlike the other methods, adds no numeric prefix.
        /// </summary>
        public static string ToString(this ObjectCliFlags me)
        {
            return "None";
        }

        public static string ToString(this PcdDataDirection me)
        {
            var sb = new StringBuilder();

            sb.AppendFormat("{0}:", (uint)me);

            // The arrows show data flow: INPUT is BACnet to PCD, OUTPUT is PCD to BACnet and
            // INPUT_OUTPUT is both ways; any other value prints "Invalid Direction".
            switch(me)
            {
                case PcdDataDirection.INPUT_OUTPUT:
                    sb.Append("BACNET <> PCD");
                    break;
                case PcdDataDirection.INPUT:
                    sb.Append("BACNET > PCD");
                    break;
                case PcdDataDirection.OUTPUT:
                    sb.Append("BACNET < PCD");
                    break;
                default:
                    sb.Append("Invalid Direction");
                    break;
            }

            return sb.ToString();
        }
    }
}
