/*
 * Handles record-count on both the server and the client side. The server check requires the
 * property to be present and writable. Unless the value is bound to media, it must also be an
 * unsigned number, and each failure is counted, so one call can return 2. The client check only
 * requires that a present value be mapped. Server compilation always encodes the value, client
 * compilation only when it is media-bound, and Map registers a writing mapping.
 */
using System;
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetCliProperties;
using DalmeVio.Parser;
using DrasaNo;
using SolviNor;
using DalmeVio.Lanverex;
using DalmeVio.BACnetProperties._utils;

namespace DalmeVio.BACnetProperties
{
    public class record_count : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public record_count(BaseObject parentObject)
            : base(BacPropertyEnum.RecordCount, "record-count", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
            {
                return 1;
            }
            // ec counts independent problems, and both the writability check and the value check
            // run. Example: a read-only property holding "abc" returns 2, and both errors are
            // added to the report.
            int ec = 0;
            if (!PropertyCheck.VerifyMustBeWritable(bntObject, ref strReport, bntProperty))
            {
                ec++;
            }
            // A media-bound value has no literal text to parse, so the method returns early with
            // only the writability result.
            if (PropertyValue.isMedia(bntProperty))
            {
                return ec;
            }

            String ErrorMsg;
            if (PropertyValue.GetUint(bntProperty, out ErrorMsg) == null)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, ErrorMsg));
                ec++;
            }

            return ec;
        }

        //------------------------------------------------------------
        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            // Turns the helper's answer into a single pass (0) or fail (1) for the client side.
            if (PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, bntProperty, Name))
            {
                return 0;
            }
            return 1;
        }

        //------------------------------------------------------------
        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        //------------------------------------------------------------
        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            // Only a media-bound value is compiled for the client; a literal value adds nothing to
            // the client object block.
            if (PropertyValue.isMedia(bntProperty))
            {
                CliPropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
            }
        }

        //------------------------------------------------------------
        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber,
            BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Registered as a writing mapping, in line with the writability CheckSrv demands.
            // total_record_count, which must be read-only, uses the reading direction instead.
            PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty,
                PcdDataDirection.E_FOR_WRITING_MAPPING, symbolTable, mappingList, output);
        }
    }
}
