/*
 * Handles the minimum-value property on both the server side and the client side. On the server,
 * CheckSrv requires the property and counts a read-only violation. It then accepts either a value
 * for which isMedia holds or one that parses as a real. CompileSrv encodes the value as a real,
 * and Map links it to controller memory in the Read direction. On the client, CheckCli only
 * demands a mapping when the property is present, and CompileCli emits code only when isMedia
 * holds.
 */
using System.Collections.Generic;
using Lanverex.Bacnet;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetObjects;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;
using SolviNor;

namespace DalmeVio.BACnetProperties
{
    public class minimum_value : BaseProperty
    {
        public minimum_value(BaseObject parentObject) :
            base(BacProp.MINIMUM_VALUE, "minimum-value", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);
            int nb = 0;
            // A missing required property stops checking at once with one error; the later steps
            // assume bntProperty is set.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
            {
                return 1;
            }

            // Not fatal: nb is raised and checking goes on to the value.
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty))
            {
                ++nb;
            }

            // A value for which isMedia is true is not parsed as a real, so only the read-only
            // result is counted.
            if (PropertyValue.isMedia(bntProperty))
            {
                return nb;
            }

            string descr;
            // GetReal returns null on failure and puts the reason in descr, which becomes the
            // report text.
            if (PropertyValue.GetReal(bntProperty, out descr) == null)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, descr));
                return 1;
            }
            // Returns nb, so a read-only error found earlier still counts once a real value has
            // been accepted.
            return nb;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);

            return PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, bntProperty, Name) ? 0 : 1;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileRealValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            if (PropertyValue.isMedia(bntProperty))
            {
                // Read-only
                CliPropertyUtils.CompileRealValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
            }
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Read direction, like maximum-value: controller memory feeds the server object's value.
            PropertyUtils.MappingRealValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Read, symbolTable, mappingList, output);
        }
    }
}
