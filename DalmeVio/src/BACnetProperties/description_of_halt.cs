/*
 * Checks and compiles the description-of-halt property of a server object. CheckSrv first applies
 * a presence rule tied to reason-for-halt, then checks the text if there is one. CompileSrv
 * encodes the text as a string through the parent object's DataEncoder. Map builds no mapping and
 * only reports an error.
 */
using System.Collections.Generic;
using SolviNor;
using DrasaNo;
using DrasaNo.PcdItems;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class description_of_halt : BaseProperty
    {
        /// <summary>
        /// Gives BaseProperty the identifier 29 and the name description-of-halt; CheckSrv later
        /// finds the property through Id.
        /// </summary>
        public description_of_halt(BACnetObjects.BaseObject parentObject)
            : base(29, "description-of-halt",parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject,
                                     List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            // Whether the property may be absent depends on reason-for-halt; if that rule fails,
            // one error is returned and no other check runs.
            if(!PropertyCheck.VerifyOptionalUnlessPresent(bntObject,bntProperty, "reason-for-halt",ref strReport,Name)){ return 1; }
            // Once the presence rule has passed, a missing or empty description is accepted as is.
            if (bntProperty == null || bntProperty.IsEmpty) { return 0; }
            // The two checks below both run and their failures add up, so a value that fails both
            // gives 2.
            int errorcount = 0;
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)){ errorcount++; }
            // The text may be at most 64 characters long.
            if (!PropertyCheck.Verify_maxstrlen(bntObject, ref strReport, bntProperty, 64)){ errorcount++; }
            return errorcount;
        }
        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject,
                                     List<string> strReport)
        {
            throw new System.NotImplementedException();
        }
        //#############################################################################################
        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileStringValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }
        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new System.NotImplementedException();
        }
        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber,uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> Output)
        {
            // Calls the inherited MapErrorReport, so any try to map this property ends up as an
            // error in Output.
            MapErrorReport(bntObject, bntProperty, Output);
        }


    }
}
