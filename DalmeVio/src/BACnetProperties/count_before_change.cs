/*
 * Describes the count-before-change property (id 178), a required, read-only unsigned value that
 * may not be mapped. CheckSrv keeps checking after each failure and returns the total. CompileSrv
 * encodes the value, and Map only reports an error. GetSramSize gives 4 for a literal and 0 for a
 * mapped entry.
 */
using System.Collections.Generic;
using SolviNor;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;
using DrasaNo.Blocks;
using DrasaNo;
using DrasaNo.Mapping;
using PropertyV = DalmeVio.BACnetProperties._utils.PropertyValue;

namespace DalmeVio.BACnetProperties
{
    public class count_before_change : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";
        public count_before_change(BaseObject parentObject)
            : base(178, "count-before-change", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyV.getProperty(bntObject, Id);
            // A missing entry returns 1 at once, so the other checks run only on a present entry.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name)) return 1;
            int errorCount = 0;
            // Mapped and writable errors each add one, so a mapped, writable entry already counts
            // 2 before the parse.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) errorCount++;
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty)) errorCount++;
            string errorMsg;
            // Unlike count, the parse runs whatever the mapping state is; each failure adds one,
            // so the largest result is 3.
            if (!PropertyV.GetUint(bntProperty, out errorMsg).HasValue)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errorMsg));
                errorCount++;
            }
            return errorCount;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber,
            BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Mapping is refused: Map only reports an error, which matches the not-mapped check in
            // CheckSrv.
            MapErrorReport(bntObject, bntProperty, output);
        }

        /// <summary>
        /// Same size rule as count: 4 for a literal and 0 for a mapped entry.
        /// </summary>
        public override uint GetSramSize(BACnetBntObject bntObject, BACnetBntProperty bntProperty)
        {
            if (PropertyV.isMedia(bntProperty)) return 0;
            return 4;
        }
    }
}
