using System.Collections.Generic;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    /// <summary>
    /// This property, of type REAL, denotes the smallest recognizable value for presentvalue of an analog object that is changeable. 
    /// The purpose of this property is to enable the user interface to present the value with all useful digits to the right of the decimal point.
    /// </summary>
    public class resolution : BaseProperty
    {
        /// <summary>
        /// Конструктор свойства.
        /// </summary>
        /// <param name="parentObject">Объект, которому принадлежит свойство.</param>
        public resolution(BACnetObjects.BaseObject parentObject) : base(106, "resolution", parentObject)
        {
        }

        /// <summary>
        /// An absent value is accepted; a present one must be read-only and, unless it is a media
        /// reference, parse as a REAL.
        /// </summary>
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            if (bntProperty == null || bntProperty.IsEmpty) return 0;
            // The read-only rule is checked before the media test, so it applies to media-bound
            // values too.
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty)) return 1;
            if (PropertyValue.isMedia(bntProperty)) return 0;

            string errMessage;
            float? Res = PropertyValue.GetReal(bntProperty, out errMessage);
            if (Res == null)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errMessage));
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
            PropertyUtils.CompileRealValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new System.NotImplementedException();
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Mapped in the output direction, the same as relinquish-default for analog objects.
            PropertyUtils.MappingRealValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Output, symbolTable, mappingList, output);
        }
    }
}
