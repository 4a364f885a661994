/*
 * Checks and compiles the fault-type property of a server object as an enumerated value. CheckSrv
 * requires it, rejects a mapped value, demands read-only access, and then resolves the text
 * through the BACnetFaultTypeRev table or as an unsigned number. CompileSrv encodes the value
 * through the same table, so what passes the check compiles the same way. Map only reports an
 * error.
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
    public class fault_type : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        /// <summary>
        /// Gives BaseProperty the identifier 359 and the name fault-type.
        /// </summary>
        public fault_type(BACnetObjects.BaseObject parentObject)
            : base(359, "fault-type", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject,
                                     List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            // Each check returns one error at once, so at most one problem is reported for this
            // property.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
            { return 1; }
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            { return 1; }
            // The property must be read-only, checked before the value itself is read.
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty))
            { return 1; }
            string errorNotValid;

            // GetEnumOrUint returns null on failure and puts the reason in errorNotValid. The
            // number it returns is not kept; the call only decides pass or fail.
            double? value =
                PropertyValue.GetEnumOrUint(bntProperty, BacPropertyEnum.BACnetFaultTypeRev,out errorNotValid);
            if (value == null)
            {
                // The reason from GetEnumOrUint is reported as is.
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, errorNotValid));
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
            // Uses the same BACnetFaultTypeRev table as CheckSrv, so a checked value compiles the
            // same way.
            PropertyUtils.CompileEnumValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock,BacPropertyEnum.BACnetFaultTypeRev, output);
        }
        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new NotImplementedException();
        }
        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber,uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> Output)
        {
            // Calls the inherited MapErrorReport, so a mapping request for this property only adds
            // an error.
            MapErrorReport(bntObject, bntProperty, Output);
        }


    }
}
