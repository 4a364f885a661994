/*
 * Checks, encodes and maps the time-delay property as an unsigned integer. Whether the property
 * must exist is decided by VerifyIsRequiredIfSupportIr. A present literal value is compiled as an
 * unsigned value and mapped in the Write direction.
 */
using System.Collections.Generic;
using SolviNor;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class time_delay: BaseProperty
    {

        public time_delay(BaseObject parentObject)
            : base(BacnetPropertyIdentifier.PROP_TIME_DELAY, "time-delay", parentObject)
        {
        }

        /// <summary>
        /// The requirement test comes first, so a missing property can still fail with 1. After it,
        /// an absent, empty or media-bound property passes with 0. Only a present literal value
        /// must parse as an unsigned integer; if it doesn't, one error goes to the report and 1 is
        /// returned.
        /// </summary>
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, this.Id);
            if (!PropertyCheck.VerifyIsRequiredIfSupportIr(bntObject, ref strReport, bntProperty, Name)) { return 1; }
            if (bntProperty == null || bntProperty.IsEmpty) { return 0; }
            if (PropertyValue.isMedia(bntProperty)) { return 0; }

            string err;
            if (!PropertyValue.GetUint(bntProperty, out err).HasValue) { strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, err)); return 1; }
            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileUnsignedValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Write direction, unlike the read-only properties in this folder, lets the mapped
            // value flow into this property.
            PropertyUtils.MappingUnsignedValue(this.Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Write, symbolTable, mappingList, output);
        }
    }
}
