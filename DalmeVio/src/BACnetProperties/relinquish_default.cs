/*
 * Checks, compiles and maps the relinquish-default property of a BACnet object, and the object's
 * short type name decides what happens. CheckSrv first decides whether the property has to be
 * present. It then limits BO and BV values to a fixed set. CheckCli only requires that a present
 * value be mapped. CompileSrv hands the value to the present-value compiler, and CompileCli writes
 * client code only for media values. Map picks a real, boolean or unsigned mapping by type and
 * reports any other type as an error.
 */
using System.Collections.Generic;
using System.Linq;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;
using SolviNor;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class relinquish_default : BaseProperty
    {
        /// <summary>
        /// Reported when an AV, BV or MV object is commandable but has no relinquish-default value.
        /// </summary>
        const string Msg1 = "Property is required, because object is commandable";

        public relinquish_default(BACnetObjects.BaseObject parentObject) : base(104, "relinquish-default", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);

            // Objects other than AV, BV and MV need the property in every case. Those three need
            // it only when IsCommandable is true, so a non-commandable AV with no value passes.
            if (!(new[] { "AV", "BV", "MV" }).Contains(bntObject.ObjectInfo.ShortName))
            {
                if (bntProperty == null || bntProperty.IsEmpty)
                {
                    strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, "property must be defined"));
                    return 1;
                }
            }
            else
            {
                if (bntObject.IsCommandable() && (bntProperty == null || bntProperty.IsEmpty))
                {
                    strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, Msg1));
                    return 1;
                }
            }

            // Once the presence rules are met, an absent or empty value is accepted, and a media
            // value is not inspected any further.
            if (bntProperty == null || bntProperty.IsEmpty) return 0;
            if (PropertyValue.isMedia(bntProperty)) return 0;

            if (new[] { "BO", "BV" }.Contains(bntObject.ObjectInfo.ShortName))
            {
                // The lowercased value is compared, so "Active" and "INACTIVE" pass, while "2" or
                // "on" is reported with the value quoted.
                var AllowedValues = new[] { "inactive", "active", "0", "1" };
                if (!AllowedValues.Contains(bntProperty.Value.ToLower()))
                {
                    strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name,
                        $"property contains invalid value: \"{bntProperty.Value}\""));
                    return 1;
                }
            }

            return 0;
        }


        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            // Returns 1 when VerifyIfPresentMustBeMapped fails and 0 otherwise.
            if (!PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, bntProperty, Name)) return 1;
            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // All encoding goes to PropertyUtils.CompilePresentValue with the parent's
            // DataEncoder; there is no type-specific branch on the server side.
            PropertyUtils.CompilePresentValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, ref output);
        }


        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            // A non-media value, or a media value on a type outside AO/AV, BO/BV and MO/MV, writes
            // nothing to output.
            if (PropertyValue.isMedia(bntProperty))
            {
                if ((new[] { "AO", "AV" }).Contains(bntObject.ObjectInfo.ShortName))
                {
                    CliPropertyUtils.CompileRealValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
                }
                else if ((new[] { "BO", "BV" }).Contains(bntObject.ObjectInfo.ShortName))
                {
                    CliPropertyUtils.CompileEnumValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
                }
                else if ((new[] { "MO", "MV" }).Contains(bntObject.ObjectInfo.ShortName))
                {
                    CliPropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
                }
            }
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Every branch maps in the Output direction, and only the BO/BV branch passes the
            // extra true flag to MappingBooleanValue.
            if ((new[] { "AO", "AV" }).Contains(bntObject.ObjectInfo.ShortName))
            {
                PropertyUtils.MappingRealValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Output, symbolTable, mappingList, output);
            }
            else if ((new[] { "BO", "BV" }).Contains(bntObject.ObjectInfo.ShortName))
            {
                PropertyUtils.MappingBooleanValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Output, symbolTable, mappingList, output, true);
            }
            else if ((new[] { "MO", "MV" }).Contains(bntObject.ObjectInfo.ShortName))
            {
                PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Output, symbolTable, mappingList, output);
            }
            else
            {
                // A type outside the three pairs gets an error line from MapErrorReport instead of
                // a mapping.
                MapErrorReport(bntObject, bntProperty, output);
            }
        }
    }
}
