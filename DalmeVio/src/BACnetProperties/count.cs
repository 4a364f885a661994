/*
 * Describes the count property (id 177), an unsigned value that the server checks require to be
 * present and read-only. CheckSrv counts read-only and parse errors. CompileSrv encodes the value,
 * and GetSramSize gives its storage size. Map picks the mapping direction according to whether the
 * object also has property 181.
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
    public class count : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";
        public count(BaseObject parentObject)
            : base(177, "count", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyV.getProperty(bntObject, Id);
            // A missing entry stops here with one error.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name)) return 1;
            int errorCount = 0;
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty)) errorCount++;
            if (PropertyV.isMedia(bntProperty)) return 0;
            string errorMsg;
            // An unparsable literal adds one error on top of any read-only error, so a writable
            // entry holding non-numeric text gives 2.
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
            // Output is chosen when the object has property 181 and InOut otherwise, so the same
            // count property can map differently on different objects.
            PcdDataDirection dataDirection = bntObject.GetPropertyById(181) != null ? PcdDataDirection.Output : PcdDataDirection.InOut;
            PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, dataDirection, symbolTable, mappingList, output);
        }
        /// <summary>
        /// A mapped value takes no space in this size, while a literal takes 4; the choice follows
        /// isMedia, as in CheckSrv.
        /// </summary>
        public override uint GetSramSize(BACnetBntObject bntObject, BACnetBntProperty bntProperty)
        {
            if (PropertyV.isMedia(bntProperty)) return 0;
            return 4;
        }
    }
}
