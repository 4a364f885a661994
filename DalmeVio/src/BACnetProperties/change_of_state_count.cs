/*
 * Validates, compiles and maps the change-of-state-count property (id 15) as an unsigned counter.
 * CheckSrv requires it whenever time-of-state-count-reset or change-of-state-time is defined on
 * the same object. A media-sourced value is accepted unchecked; any other value must parse with
 * PropertyValue.GetUint. CompileSrv and Map go through the parent's DataEncoder, with Map building
 * a WriteRead mapping. GetSramSize reports 4 unless the value comes from media.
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
    public class change_of_state_count : BaseProperty
    {
        const string Msg1 = "Property is required, because time-of-state-count-reset and/or change-of-state-time are defined";

        public change_of_state_count(BaseObject parentObject) : base(15, "change-of-state-count", parentObject)
        { }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var property = PropertyValue.getProperty(bntObject, Id);

            // On the missing-value path, the related properties are found with
            // bntObject.GetPropertyByName rather than PropertyValue.getProperty, and only a null
            // result counts as absent.
            BACnetBntProperty propertyTimeOfStateCountReset, propertyChangeOfStateTime;
            if (property == null || property.IsEmpty)
            {
                propertyTimeOfStateCountReset = bntObject.GetPropertyByName("time-of-state-count-reset");
                propertyChangeOfStateTime = bntObject.GetPropertyByName("change-of-state-time");
                if (propertyTimeOfStateCountReset != null || propertyChangeOfStateTime != null)
                {
                    strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), this.Name, Msg1));
                    return 1;
                }
                return 0;
            }

            // A media value returns res, still 0, before parsing, so it is never checked as an
            // unsigned number.
            int res = 0;
            if (PropertyValue.isMedia(property))
            {
                return res;
            }

            string strError;
            var tryParseValue = PropertyValue.GetUint(property, out strError);
            if (tryParseValue == null)
            {
                // The error is tagged with property.Name from the parsed entry rather than
                // this.Name.
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), property.Name, strError));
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
            PropertyUtils.CompileUnsignedValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new System.NotImplementedException();
        }


        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // This counter can be mapped in both directions, and CheckSrv accordingly has no
            // not-mapped check for it.
            PropertyUtils.MappingUnsignedValue(this.Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.WriteRead, symbolTable, mappingList, output);
        }

        /// <summary>
        /// Returns 0 for a media-sourced value and 4 otherwise. For example, a literal count such
        /// as 12 reports 4 whatever its magnitude.
        /// </summary>
        public override uint GetSramSize(BACnetBntObject bntObject, BACnetBntProperty bntProperty)
        {
            bool isMedia = PropertyValue.isMedia(bntProperty);
            if (isMedia)
            {
                return 0;
            }
            return 4;
        }
    }
}
