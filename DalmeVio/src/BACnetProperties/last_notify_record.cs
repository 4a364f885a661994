/*
 * Describes property 173, "last-notify-record", for server objects. It is required only when the
 * object supports intrinsic reporting. When it is present it must be read-only and must parse as
 * an unsigned 32-bit value. Compilation writes it as an unsigned number. Mapping is reported as an
 * error. Its SRAM use is 4 bytes unless the value is media.
 */
using System;
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;
using BaseProperty = DalmeVio.BACnetProperties._utils.BaseProperty;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class last_notify_record : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public last_notify_record(BaseObject parentObject)
          : base(173, "last-notify-record", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);

            // Property must exist if device supports IR
            if (!PropertyCheck.VerifyIsRequiredIfSupportIr(bntObject, ref strReport, bntProperty, this.Name))
            {
                return 1;
            }

            // Skip test if not present
            if (bntProperty == null || bntProperty.IsEmpty)
            {
                return 0;
            }

            int errorCount = 0;

            // When present, must the property be ReadOnly
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty))
            {
                errorCount++;
            }

            // Must be an unsigned value present in file
            string error;
            // A null result means parsing failed; the error text from GetUint32 goes straight into
            // the report.
            if (PropertyValue.GetUint32(bntProperty, out error) == null)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, error));
                errorCount++;
            }

            return errorCount;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            throw new NotImplementedException();
        }

        public override void CompileSrv(BACnetBntObject bntObject,
                                        BACnetBntProperty bntProperty,
                                        BacServerObjectBlock objectBlock,
                                        List<string> output)
        {
            // The value is written with the same unsigned encoder used for buffer-size.
            PropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject,
                                        BACnetBntProperty bntProperty,
                                        BacClientObjectBlock objectBlock,
                                        List<string> output)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// last-notify-record cannot be mapped; any call adds an error.
        /// </summary>
        public override void Map(BACnetBntObject bntObject,
                                 uint serverDeviceInstanceNumber,
                                 uint clientDeviceInstanceNumber,
                                 BACnetBntProperty bntProperty,
                                 SymbolTable symbolTable,
                                 List<BaseMapping> mappingList,
                                 List<string> output)
        {
            // No mapping exist
            MapErrorReport(bntObject, bntProperty, output);
        }

        /// <summary>
        /// Media values take no SRAM; any other value takes 4 bytes. BACnet_TR lists this id among
        /// its SRAM properties.
        /// </summary>
        public override uint GetSramSize(BACnetBntObject bntObject, BACnetBntProperty bntProperty)
        {
            if (PropertyValue.isMedia(bntProperty))
            {
                return 0;
            }

            return 4;
        }
    }
}
