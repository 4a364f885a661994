/*
 * Handles total-record-count on the server and client sides, matching record_count except for the
 * access direction. The server check requires the property and requires it to be read-only. It
 * then parses a literal, non-media value as unsigned, counting up to two errors. The client check
 * requires a present value to be mapped. CompileCli emits only media-bound values, and Map
 * registers a reading mapping, where record_count registers a writing one.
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
    public class total_record_count : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public total_record_count(BaseObject parentObject)
            : base(BacPropertyEnum.TotalRecordCount, "total-record-count", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
            {
                return 1;
            }
            int ec = 0;
            // Unlike record_count, the access rule here is read-only. A writable property adds one
            // error, but checking continues.
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty))
            {
                ec++;
            }
            // A media-bound value has no literal to parse, so only the access result is returned.
            if (PropertyValue.isMedia(bntProperty))
            {
                return ec;
            }

            String ErrorMsg;
            // Example: text that GetUint rejects on a read-only property returns 1, and on a
            // writable one returns 2.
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
            // Gives 0 when the helper accepts the property and 1 otherwise.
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
            // A literal value adds nothing to the client object block; only media-bound values are
            // compiled here.
            if (PropertyValue.isMedia(bntProperty))
            {
                CliPropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
            }
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber,
            BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Uses the reading direction, in line with the read-only access required in CheckSrv.
            PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty,
                PcdDataDirection.E_FOR_READING_MAPPING, symbolTable, mappingList, output);
        }
    }
}
