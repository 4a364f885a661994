/*
 * Validates and compiles the optional backup-failure-timeout property (id 153) as a 16-bit
 * unsigned value. CheckSrv skips an absent or empty value and rejects mapping. It then checks the
 * bounds 1 and 65535, warns about and fixes persistence, and requires writability. CompileSrv uses
 * CompileUnsigned16Value, whose width matches the 65535 upper bound, and Map only reports an
 * error.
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
    public class backup_failure_timeout : BaseProperty
    {
        public backup_failure_timeout(BaseObject parentObject) 
            : base(153, "backup-failure-timeout", parentObject)
        { }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var property = PropertyValue.getProperty(bntObject, Id);

            if (property == null || property.IsEmpty)
            {
                return 0;
            }

            // Verify: Property is not mapping
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, property))
            {
                return 1;
            }

            // Range and writability failures each add 1, so the method can return 2. The
            // persistence warning and fix happen between those checks and never change res.
            int res = 0;
            if (!PropertyCheck.Verify_minmaxuint(bntObject, ref strReport, property, 1, 65535))
            {
                res++;
            }

            // The persistence fix is applied even when the range check has already failed.
            PropertyCheck.WarnAndFixMustBePersistent(bntObject, ref strReport, property, 0);

            if (!PropertyCheck.VerifyMustBeWritable(bntObject, ref strReport, property))
            {
                res++;
            }
            return res;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            throw new System.NotImplementedException();
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileUnsigned16Value(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new System.NotImplementedException();
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            BaseProperty.MapErrorReport(bntObject, bntProperty, output);
        }


    }
}
