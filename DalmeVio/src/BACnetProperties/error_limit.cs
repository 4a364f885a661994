/*
 * Checks, compiles and maps the error-limit property as a real number on a server object. CheckSrv
 * applies a rule that makes the property required only under a support condition, accepts an
 * absent or media value, and otherwise needs the text to parse as a real. CompileSrv encodes the
 * real through the parent's DataEncoder. Map binds it with the CPI_SENSOR direction.
 */
using System;
using System.Collections.Generic;
using SolviNor;
using DrasaNo;
using DrasaNo.PcdItems;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class error_limit : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";
        public error_limit(BACnetObjects.BaseObject parentObject)
            : base(34, "error-limit",parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject,
                                     List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            // VerifyIsRequiredIfSupportIr decides whether a missing value is an error for this
            // object; on failure one error is returned.
            if (!PropertyCheck.VerifyIsRequiredIfSupportIr(bntObject, ref strReport, bntProperty, Name))
            { return 1; }
            // If the requirement check passed, a missing or empty value needs no further checks.
            if (bntProperty == null || bntProperty.IsEmpty) { return 0; }
            // A value for which isMedia holds skips the real-number parse.
            if(PropertyValue.isMedia(bntProperty)){ return 0;}
            string errorNotValid;
            // GetReal returns null on failure and puts the reason in errorNotValid; a value such
            // as 2.5 passes, while text that is not a number gives one error.
            double? inputValue = PropertyValue.GetReal(bntProperty, out errorNotValid);
            if (inputValue == null)
            {
                // This report uses the property's own Name, not the handler's Name.
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errorNotValid));
                return 1;
            }
            return 0;
        }
        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject,
                                     List<string> strReport)
        {
            throw new System.NotImplementedException();
        }
        //#############################################################################################
        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // Encodes the value as a real through the parent object's DataEncoder.
            PropertyUtils.CompileRealValue(Parent.DataEncoder,bntObject, bntProperty, objectBlock, output);
        }
        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new System.NotImplementedException();
        }
        public override void Map(BACnetBntObject bntObject,uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Unlike most handlers here, this property can be mapped. The server device instance
            // number and the CPI_SENSOR direction go to MappingRealValue, which adds entries to
            // mappingList and messages to output.
            PropertyUtils.MappingRealValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty,PcdDataDirection.CPI_SENSOR, symbolTable,mappingList,output);
        }

    }
}
