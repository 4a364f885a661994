/*
 * Validates and encodes the subordinate list as a device/object reference list. CheckSrv skips
 * absent or empty properties and then stops at the first failed rule, in this order: required, not
 * mapped, and parsable by the device/object list parser. It therefore returns 0 or 1. CompileSrv
 * uses the same list encoder and flag as pcd-calendar-slave-references, and Map only reports an
 * error.
 */
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DrasaNo;
using System.Collections.Generic;

namespace DalmeVio.BACnetProperties
{
    public class subordinate_list : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public subordinate_list(BACnetObjects.BaseObject parentObject)
            : base((uint)SBacs.PropertyType.subordinate_list //211
                   , "subordinate-list"
                   , parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects,
                                     BACnetBntObject bntObject,
                                     List<string> strReport)
        {
            BACnetBntProperty bntProperty = bntObject.getProperty(Id);

            // Because this returns first, VerifyIsRequired only ever sees a present, non-empty
            // property.
            if (bntProperty == null || bntProperty.IsEmpty)
                return 0;
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
                return 1;
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
                return 1;

            //value must be a device/obj expression
            if (!BntDevObjListParser.IsValid(bntProperty.Value))
            {
                // For example, a rejected value is reported as "Property contain invalid value "
                // followed by the raw text.
                string msg = string.Format(Msg1, bntProperty.Value);
                strReport.Add(Saia.SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, msg));
                return 1;
            }
            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject,
                               BACnetBntProperty bntProperty,
                               BacServerObjectBlock objectBlock,
                               List<string> output)
        {
            PropertyUtils.CompileDevObjRefEntryList(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output, true);
        }

        public override void Map(BACnetBntObject bntObject,
                        uint serverDeviceInstanceNumber,
                        uint clientDeviceInstanceNumber,
                        BACnetBntProperty bntProperty,
                        Saia.SymbolTable symbolTable,
                        List<Mapping.BaseMapping> mappingList,
                        List<string> Output)
        {
            MapErrorReport(bntObject, bntProperty, Output);
        }
    }
}
