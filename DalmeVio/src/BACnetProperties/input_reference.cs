/*
 * Checks and compiles the input-reference property of a server object, an object-property
 * reference. CheckSrv accepts a missing or empty value. Otherwise it runs the required check,
 * rejects a mapped value, and parses the text with BntObjPropRefParser. CompileSrv passes the text
 * to PropertyUtils.CompileObjPropRefEntry. Map only reports an error.
 */
using System.Collections.Generic;
using SolviNor;
using DrasaNo;
using DrasaNo.PcdItems;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Parser.BacTypes;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class input_reference : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";
        /// <summary>
        /// Gives BaseProperty the identifier 181 and the name input-reference.
        /// </summary>
        public input_reference(BACnetObjects.BaseObject parentObject)
            : base(181, "input-reference",parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject,
                                     List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            // A missing or empty value returns 0 here, before VerifyIsRequired runs.
            if (bntProperty == null || bntProperty.IsEmpty) { return 0; }
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
            { return 1; }
            // A mapped value is rejected with one error before the text is parsed.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {return 1;}
            string err;
            BntObjPropRef objProp;
            // The parsed reference is not kept; only success or failure counts. The last argument,
            // false, is passed as is to the parser.
            if(!BntObjPropRefParser.TryParse(bntProperty.Value, out objProp, out err,false))
            {
                // This report uses the property's own Name, and the text comes from the parser.
                strReport.Add( SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, err));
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
             // Encodes the reference through the parent's DataEncoder; CheckSrv has already
             // checked that the text parses.
             PropertyUtils.CompileObjPropRefEntry(Parent.DataEncoder, bntObject, bntProperty, objectBlock,output);
        }
        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new System.NotImplementedException();
        }
        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber,uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Calls the inherited MapErrorReport, so a mapping request for this property only adds
            // an error.
            MapErrorReport(bntObject, bntProperty, output);
        }


    }
}
