/*
 * Describes property 127, "client-cov-increment", for server objects. The property is optional,
 * and an absent or empty one passes. A present one must not be mapped and must read as a real
 * number or NULL. Compilation goes through CompileClientCov on the parent's encoder. Mapping is
 * reported as an error.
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
    public class client_cov_increment : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public client_cov_increment(BaseObject parentObject)
          : base(127, "client-cov-increment", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, this.Id);

            // An absent or empty property passes with no message.
            if (bntProperty == null || bntProperty.IsEmpty)
            {
                return 0;
            }

            // A mapped value fails at once with 1, and the value check below is skipped.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {
                return 1;
            }

            string error;
            // The parsed value is discarded here; only the error text is used.
            PropertyValue.GetRealOrNull(bntProperty, out error);
            // Any error text other than the empty string counts as a failure.
            if (error != string.Empty)
            {
                // The report names the file, the object as its ObjectInfo text and the property,
                // and quotes the raw value through Msg1.
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, string.Format(Msg1, bntProperty.Value)));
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
            // Uses CompileClientCov rather than a plain real encoder, so a NULL value that passed
            // the check above can also be compiled.
            PropertyUtils.CompileClientCov(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject,
                                        BACnetBntProperty bntProperty,
                                        BacClientObjectBlock objectBlock,
                                        List<string> output)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// client-cov-increment cannot be mapped; any call adds an error.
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
