/*
 * Checks and compiles the status-flags property as a four-flag boolean array on both the server
 * and the client side. CheckSrv requires the property and requires it to be read-only. For a
 * non-media value it also demands a parenthesised list of four flags. CheckCli only requires a
 * present value to be mapped. CompileSrv encodes every value, while CompileCli writes code only
 * for media values.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class status_flags : BaseProperty
    {
        // Invalid {0} {1}
        private const string Msg1 = "Invalid {0} {1}";


        public status_flags(BACnetObjects.BaseObject parentObject) : base(111, "status-flags", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);

            // The required and read-only checks come before the media shortcut, so even a media
            // value must pass both.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name)) return 1;
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty)) return 1;
            if (PropertyValue.isMedia(bntProperty)) return 0;

            // Check for valid value
            var regEx = new Regex(@"\([01TF],[01TF],[01TF],[01TF]\)", RegexOptions.IgnoreCase);
            // Each flag is 0, 1, T or F in either case, separated by commas with no spaces.
            // "(1,0,t,F)" matches, while "(1, 0, 0, 0)" and "(1,0,0)" do not.
            if (!regEx.IsMatch(bntProperty.Value))
            {
                var errMessage = string.Format(Msg1, Name, bntProperty.Value);
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, errMessage));
                return 1;
            }

            return 0;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);
            // Gives the same result as relinquish-default's CheckCli, written the other way round:
            // 0 when the mapping check passes and 1 when it fails.
            if (PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, bntProperty, Name)) return 0;
            return 1;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileBoolArraylValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            // A non-media value writes nothing to client output.
            if (PropertyValue.isMedia(bntProperty))
            {
                CliPropertyUtils.CompileBooleanArrayValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
            }
        }
    }
}
