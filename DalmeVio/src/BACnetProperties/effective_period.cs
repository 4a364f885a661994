/*
 * Checks and compiles the effective-period property, a range of two dates on a server object.
 * CheckSrv requires the property, rejects a mapped value, parses it with BntDateRangeParser and
 * insists on exactly two dates. CompileSrv hands the same text to PropertyUtils.CompileDateRange
 * with the parent's DataEncoder. Map builds no mapping and only reports an error.
 */
using System.Collections.Generic;
using SolviNor;
using DrasaNo;
using DrasaNo.PcdItems;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class effective_period : BaseProperty
    {
        /// <summary>
        /// Report text used when the value parses but does not give exactly two dates.
        /// </summary>
        private const string Msg1 = "Property must contain 2 date entries";
        public effective_period(BACnetObjects.BaseObject parentObject)
            : base(32, "effective-period", parentObject)
        {
        }
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject,
                                     List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            // Each check returns at once on failure, so CheckSrv never reports more than one error
            // for this property.
            if(!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
            { return 1; }
            if(!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
            {return 1;}
            string err;
            BacDate[] daylist;
            // On a parse failure the parser's own message goes into the report, not Msg1.
            if(! BntDateRangeParser.TryParse(bntProperty.Value, out daylist, out err))
            {
                strReport.Add( SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, err));
                return 1;
            }
            // A value that parses to one date or to three dates fails here. Only a start and an
            // end date pass.
            if(daylist.Length !=2  )
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, Msg1));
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
            // CheckSrv makes sure the text parses to two dates; output is passed by ref here,
            // unlike the other compile helpers.
            PropertyUtils.CompileDateRange(Parent.DataEncoder,bntObject,bntProperty,objectBlock,ref output);
        }
        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            throw new System.NotImplementedException();
        }
        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber,uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> Output)
        {
            // Calls the inherited MapErrorReport, so a mapping request for this property only adds
            // an error.
            MapErrorReport(bntObject, bntProperty, Output);
        }

    }
}
