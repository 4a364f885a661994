/*
 * Validation helpers for property CheckSrv methods. Each one inspects one property of a parsed
 * object. On failure it adds one error string to the report and returns false; the string is built
 * from the file name, the object and a property name. The value checks leave parsing to
 * PropertyValue and pass its error text through unchanged. WarnAndFixMustBePersistent is the only
 * helper that writes to the property, and it returns nothing.
 */
namespace DalmeVio.BACnetProperties._utils
{
  using System.Collections.Generic;
  using System.Linq;
  using DalmeVio.Lanverex;
  using SolviNor;

    public static class PropertyCheck
    {
        /// <summary>
        /// Fails when the value cannot be read as a uint, reporting the parser's message, or when
        /// it exceeds maxVal; the lower bound of 0 holds by the uint type itself. With maxVal 100,
        /// 100 passes and 101 fails.
        /// </summary>
        public static bool Verify_maxuint(BACnetBntObject bntObject, ref List<string> strReport, BACnetBntProperty prop, uint maxVal)
        {
            string strError;
            uint? result = PropertyValue.GetUint(prop, out strError);
            if (!result.HasValue)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), prop.Name, strError));
                return false;
            }

            if (result > maxVal)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), prop.Name, string.Format("property must be >= 0 and <= {0}", maxVal)));
                return false;
            }
            return true;
        }


        /// <summary>
        /// Both bounds are inclusive: with minVal 1 and maxVal 10, the values 1 and 10 pass, while
        /// 0 and 11 fail with the same range message.
        /// </summary>
        public static bool Verify_minmaxuint(BACnetBntObject bntObject, ref List<string> strReport, BACnetBntProperty prop, uint minVal, uint maxVal)
        {
            string strError;
            uint? result = PropertyValue.GetUint(prop, out strError);
            if (!result.HasValue)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), prop.Name, strError));
                return false;
            }

            if ((result > maxVal) || (result < minVal))
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), prop.Name, string.Format("property must be >= {0} and <= {1}", minVal, maxVal)));
                return false;
            }
            return true;
        }

        public static bool Verify_maxstrlen(this BACnetBntObject bntObject, ref List<string> strReport, BACnetBntProperty prop, int maxLen)
        {
            return true;
        }

        public static bool Verify_minmaxstrlen(BACnetBntObject bntObject, ref List<string> strReport, BACnetBntProperty prop, int minLen, int maxLen)
        {
            // The length is measured after RemoveQuotes; a value shorter than minLen fails, and
            // one of exactly minLen characters passes.
            string value = prop.Value.RemoveQuotes();
            if (value.Length < minLen)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), prop.Name, string.Format("property must be > {0} characters long", minLen)));
                return false;
            }
            return true;
        }

        public static bool VerifyIsNotMapped(this BACnetBntObject bntObject,  ref List<string> strReport, BACnetBntProperty prop)
        {
            // Passes whenever isMedia is false; a property for which it is true is an error here,
            // the reverse of VerifyIfPresentMustBeMapped.
            if (!PropertyValue.isMedia(prop))
            {
                return true;
            }

            strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), prop.Name, "property cannot be mapped to PCD media"));
            return false;
        }

        public static bool VerifyOptionalUnlessPresent(this BACnetBntObject bntObject, BACnetBntProperty prop, string checkName, ref List<string> strReport, string propName)
        {
            // A present, non-empty property always passes. An absent or empty one passes only
            // while the object has no property named checkName: weekly-schedule may be left out
            // unless exception-schedule is defined. The error is filed under propName because prop
            // may be null.
            if (prop == null || prop.IsEmpty)
            {
                if (PropertyValue.getProperty(bntObject, checkName) == null)
                {
                    return true;
                }
                else
                {
                    strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), propName, "is required when " + checkName + " is defined"));
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Looks only at the writable flag, not the value; VerifyMustBeReadonly below checks
        /// ReadonlyFlag, which is a separate flag.
        /// </summary>
        public static bool VerifyMustBeWritable(BACnetBntObject bntObject, ref List<string> strReport, BACnetBntProperty prop)
        {
            if (prop.Flags.WritableFlag)
            {
                return true;
            }

            strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), prop.Name, "property must be writable"));
            return false;
        }

        public static bool VerifyMustBeReadonly(this BACnetBntObject bntObject, ref List<string> strReport, BACnetBntProperty prop)
        {
            if (prop.Flags.ReadonlyFlag)
            {
                return true;
            }

            strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), prop.Name, "property must be read-only"));
            return false;
        }

        public static void WarnAndFixMustBePersistent(BACnetBntObject bntObject, ref List<string> strReport, BACnetBntProperty prop, decimal defaultValue = 0)
        {
            // A persistent flag that is already present, whatever its value, is left alone.
            // Otherwise the flag is set with defaultValue on the property object itself, so later
            // use of that property sees the change. A warning rather than an error is reported,
            // and no result is returned, so the caller's issue count is unaffected.
            if (prop.Flags.PersistentFlag.HasValue)
            {
                return;
            }
            prop.Flags.PersistentFlag.HasValue = true;
            prop.Flags.PersistentFlag.Value = defaultValue;
            strReport.Add(SpmReport.WarningStr(bntObject.FileName, bntObject.ToString(), prop.Name, "property forced to be persitent"));
        }

        public static bool VerifyIsRequired(this BACnetBntObject bntObject, ref List<string> strReport, BACnetBntProperty prop, string name)
        {
            // Null and IsEmpty both count as missing, and the caller-supplied name goes into the
            // message because prop may be null.
            if ((prop != null) && (!prop.IsEmpty))
            {
                return true;
            }

            strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), name, "property must be defined"));
            return false;
        }

        public static bool VerifyIsRequiredIfSupportIr(this BACnetBntObject bntObject, ref List<string> strReport, BACnetBntProperty prop, string name)
        {
            // Passes when the property is present or when the object does not support intrinsic
            // reporting; only a missing property on an object that supports it fails.
            if ((prop != null && !prop.IsEmpty) || (!bntObject.SupportsIntrinsicReporting()))
            {
                return true;
            }

            strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), name, "must be defined for intrinsic reporting"));
            return false;
        }

        public static bool VerifyIsRequiredIfSupportCov(BACnetBntObject bntObject, ref List<string> strReport, BACnetBntProperty prop, string name)
        {
            if ((prop != null && !prop.IsEmpty))
            {
                return true;
            }

            strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), name, "must be defined for intrinsic reporting"));
            return false;
        }

        public static bool VerifyIsBool(BACnetBntObject bntObject, ref List<string> strReport, BACnetBntProperty prop)
        {
            string strError;
            // A non-null result from PropertyValue.getBool means the value parsed; otherwise its
            // error text is reported unchanged. VerifyIsReal below works the same way with
            // GetReal.
            if (PropertyValue.getBool(prop, out strError).HasValue)
            {
                return true;
            }

            strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), prop.Name, strError));
            return false;
        }

        public static bool VerifyIsReal(BACnetBntObject bntObject, ref List<string> strReport, BACnetBntProperty prop)
        {
            string strError;
            if (PropertyValue.GetReal(prop, out strError).HasValue)
            {
                return true;
            }

            strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), prop.Name, strError));
            return false;
        }

        public static bool VerifyIfPresentMustBeMapped(BACnetBntObject bntObject, ref List<string> strReport, BACnetBntProperty prop, string name)
        {
            // Absent or empty properties pass; a present one must have isMedia true.
            if ((prop == null) || (prop.IsEmpty))
            {
                return true;
            }

            if (PropertyValue.isMedia(prop))
            {
                return true;
            }

            strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), name, "property must be mapped to PCD media"));
            return false;
        }


        public static bool VerifyAnyValue(BACnetBntObject bntObject, ref List<string> strReport, BACnetBntProperty prop)
        {
            string strError;
            float val;
            uint longVal;

            string[] anyValues = new[] { "inactive", "active" };
            bool exprVal = false;

            // The tagged-value parse runs first for every object type. Its tag decides the NULL
            // cases below, and its success flag is the only test for short names not listed in the
            // switch.
            exprVal = Parser.BntTaggedValueParser.TryParse(prop.Value, out var TagVal, out strError);

            // The accepted form depends on the parent object's short name. For SC-A the text 12.5
            // passes through float.TryParse; for SC-B only a NULL tag, or inactive or active in
            // any letter case, passes. float.TryParse and uint.TryParse use the current culture.
            switch (prop.ParentObject.ObjectInfo.ShortName)
            {
                case "SC-A":
                    if (TagVal != null && TagVal.tag == TagType.NULL)
                    {
                        return true;
                    }
                    else if (float.TryParse(prop.Value, out val))
                    {
                        return true;
                    }
                    else
                    {
                        strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), prop.Name, $"Value {prop.Value} must by a valid float"));
                        return false;
                    }

                case "SC-B":
                    if (TagVal != null && TagVal.tag == TagType.NULL)
                    {
                        return true;
                    }
                    else if (anyValues.Contains(prop.Value.ToLower()))
                    {
                        return true;
                    }
                    else
                    {
                        strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), prop.Name, $"Value {prop.Value} must by a valid binary"));
                        return false;
                    }

                case "SC-M":
                    if (TagVal != null && TagVal.tag == TagType.NULL)
                    {
                        return true;
                    }
                    else if (uint.TryParse(prop.Value, out longVal))
                    {
                        return true;
                    }
                    else
                    {
                        strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), prop.Name, $"Value {prop.Value} must by a valid float"));
                        return false;
                    }

                // Unlike the other cases there is no NULL-tag branch, and a value matching none of
                // the forms breaks out to the tagged-parse fallback instead of failing at once.
                // For example, 42 passes via uint.TryParse and 1.5 via float.TryParse.
                case "SC":
                    if (anyValues.Contains(prop.Value.ToLower()))
                    {
                        return true;
                    }
                    else if (uint.TryParse(prop.Value, out longVal))
                    {
                        return true;
                    }
                    else if (float.TryParse(prop.Value, out val))
                    {
                        return true;
                    }
                    break;

            }
            // Reached only for SC and for short names not listed in the switch, because the SC-A,
            // SC-B and SC-M cases return on every path.
            if (!exprVal)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), prop.Name, string.Format("property contains invalid value: \"{0}\"", prop.Value)));
                return false;
            }

            return true;
        }
    }
}
