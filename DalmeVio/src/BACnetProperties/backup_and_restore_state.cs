/*
 * Validates, compiles and maps the optional backup-and-restore-state property (id 338) as an
 * enumeration. CheckSrv accepts an absent, empty or media-sourced value. Otherwise the value must
 * parse through PropertyValue.GetEnumOrUint against the BACnetBackupStateRev table. CompileSrv
 * encodes it with that same table and Map builds a read-direction enum mapping, both through the
 * parent's DataEncoder.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using DalmeVio.Parser;
using DalmeVio.Parser.BacTypes;
using DrasaNo;
using DrasaNo.Mapping;
using DrasaNo.PCD;
using SolviNor;

namespace DalmeVio.BACnetProperties
{
    public class backup_and_restore_state : BaseProperty
    {
        const string Msg1 = "Property contain invalid value {0}";

        public backup_and_restore_state(BaseObject parentObject) 
            : base(338, "backup-and-restore-state", parentObject)
        { }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var property = PropertyValue.getProperty(bntObject, Id);

            if (property == null || property.IsEmpty)
            {
                return 0;
            }

            // Verify: Check sourc media

            if (PropertyValue.isMedia(property))
            {
                return 0;
            }

            // Check: Check enum
            string strError;
            var tryParseValue = PropertyValue.GetEnumOrUint(property, BacPropertyEnum.BACnetBackupStateRev, out strError);
            if (tryParseValue == null)
            {
                // The message text here comes from the parser's strError, not from a fixed string
                // in this class.
                var err = SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), this.Name, strError);
                strReport.Add(err);
                return 1;
            }
            return 0;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            throw new System.NotImplementedException();
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileEnumValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, BacPropertyEnum.BACnetBackupStateRev, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new System.NotImplementedException();
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // The mapping is created with direction PcdDataDirection.Read, unlike the WriteRead
            // mapping used for change-of-state-count.
            PropertyUtils.MappingEnumValue(this.Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Read,
                symbolTable, mappingList, output);
        }


    }
}
