/*
 * Describes property 131, "log-buffer", for server objects. It is optional, and an absent or empty
 * property passes. A present one must not be mapped and must be at most 64 characters long. The
 * check stops at the first failure. Compilation writes the value as a string through the parent's
 * encoder, and mapping is reported as an error.
 */
using System;
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class log_buffer : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public log_buffer(BaseObject parentObject)
          : base(131, "log-buffer", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            // Looks the property up on the object by this property's id.
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, this.Id);

            // Nothing to check when the property is absent or empty.
            if (bntProperty == null || bntProperty.IsEmpty)
            {
                return 0;
            }

            // A mapped value fails at once with 1, and the length check is skipped.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                return 1;
            }

            // The limit 64 is passed to Verify_maxstrlen, which reports a value that is too long.
            if (!PropertyCheck.Verify_maxstrlen(bntObject, ref strReport, bntProperty, 64))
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
            // Encoded as a string value, in contrast to the unsigned numbers used for buffer-size
            // and the other sizes.
            PropertyUtils.CompileStringValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject,
                                        BACnetBntProperty bntProperty,
                                        BacClientObjectBlock objectBlock,
                                        List<string> output)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// log-buffer cannot be mapped; any call adds an error through MapErrorReport.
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
