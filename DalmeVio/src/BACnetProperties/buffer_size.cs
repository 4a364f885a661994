/*
 * Describes property 126, "buffer-size", for server objects. The check requires the property,
 * rejects a mapped value and limits the unsigned value to the bounds 10 and 100000. The check
 * stops at the first failure. Compilation writes the value as an unsigned number through the
 * parent's encoder. Any mapping attempt is reported as an error.
 */
using System;
using System.Collections.Generic;
using DalmeVio.BACnetProperties._utils;
using DrasaNo;
using DrasaNo.Mapping;
using Lanverex;
using BaseProperty = DalmeVio.BACnetProperties._utils.BaseProperty;
using DalmeVio.BACnetObjects;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class buffer_size : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public buffer_size(BaseObject parentObject)
          : base(126, "buffer-size", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            // Looks the property up on the object by this property's id.
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, this.Id);

            // Each check returns 1 at its first failure, so this method never counts more than one
            // error.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, this.Name))
            {
                return 1;
            }

            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                return 1;
            }

            // The bounds 10 and 100000 are passed to Verify_minmaxuint, which decides whether the
            // value is an unsigned number in range.
            if (!PropertyCheck.Verify_minmaxuint(bntObject, ref strReport, bntProperty, 10, 100000))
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
            // The encoder comes from the parent object, so every property of one object is encoded
            // the same way.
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
        /// buffer-size cannot be mapped; any call adds an error through MapErrorReport.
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
