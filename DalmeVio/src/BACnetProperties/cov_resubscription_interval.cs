/*
 * Describes property 128, "cov-resubscription-interval", for server objects. It is optional, and
 * an absent or empty property passes. A present one must not be mapped. CheckSrv makes no check of
 * the value itself. Compilation writes it as an unsigned number through the parent's encoder, and
 * mapping is reported as an error.
 */
using System;
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;
using BaseProperty = DalmeVio.BACnetProperties._utils.BaseProperty;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class cov_resubscription_interval : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public cov_resubscription_interval(BaseObject parentObject)
          : base(128, "cov-resubscription-interval", parentObject)
        {
        }

        /// <summary>
        /// Returns 0 or 1; the only failure counted is a mapped value.
        /// </summary>
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, this.Id);

            // An absent or empty property needs no check, so it passes.
            if (bntProperty == null || bntProperty.IsEmpty)
            {
                return 0;
            }

            // VerifyIsNotMapped adds its own report line, so this method writes no message.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                return 1;
            }

            return 0;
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
            // The same unsigned encoding is used for buffer-size and last-notify-record.
            PropertyUtils.CompileUnsignedValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject,
                                        BACnetBntProperty bntProperty,
                                        BacClientObjectBlock objectBlock,
                                        List<string> output)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// cov-resubscription-interval cannot be mapped; any call adds an error through
        /// MapErrorReport.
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
    }
}
