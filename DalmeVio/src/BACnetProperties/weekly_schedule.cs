namespace DalmeVio.BACnetProperties
{
  using System.Collections.Generic;

  using DalmeVio.Lanverex;
  using DalmeVio.BACnetProperties._utils;
  using DalmeVio.BACnetObjects;
  using DalmeVio.Parser;

  using DrasaNo;
  using DrasaNo.Mapping;
  using SolviNor;

  /// <summary>
  /// Property 123, weekly-schedule. It must be a literal list of seven daily time-value lists. It
  /// is never mapped, so Map only reports an error.
  /// </summary>
  public class weekly_schedule : BaseProperty
  {
        /// <summary>
        /// Intialise Property base..
        /// </summary>
        /// <param name="parentObject">BaseObject that contains this object.</param>
        public weekly_schedule(BaseObject parentObject)
            : base(123, "weekly-schedule", parentObject)
        {
        }

        private const string Msg1 = "Property contain invalid value {0}";

        #region "ServerFunctions"

        /// <summary>
        /// The order matters. The dependency check runs first, because an absent weekly-schedule is
        /// an error only when exception-schedule is present. After that, absence is accepted.
        /// </summary>
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            int issue = 0;
            
            BACnetBntProperty prop = PropertyValue.getProperty(bntObject, Id);
            if (PropertyCheck.VerifyOptionalUnlessPresent(bntObject, prop, "exception-schedule", ref strReport, this.Name) == false)
            {
                return 1;
            }

            if (prop == null || prop.IsEmpty)
            {
                return issue;
            }

            // Mapping is rejected before parsing, because a mapped value has no literal list to
            // parse.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, prop))
            {
                return 1;
            }

            //parse object property
            BacTimeValue[][] timedValues;
            string strError;
            // The false argument is passed through to the parser unchanged. Any parse failure
            // reports the parser's own message under this property's name.
            if (!BntTimeValueListArrayParser.TryParse(prop.Value, out timedValues, out strError, false))
            {             
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, strError));
                return 1;
            }

            // One entry per weekday, so any other count fails even when each entry parses. For
            // example, six parsed lists give an error.
            if (timedValues.Length != 7)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, "property must contain 7 daily-schedule entries"));
                return 1;
            }

            return 0;
        }


        /// <summary>
        /// Compile property to BacServerObjectBlock.
        /// </summary>
        /// <param name="bntObject">BACnet object that contains the property.</param>
        /// <param name="bntProperty">BACnet property to compile.</param>
        /// <param name="objectBlock">BacServerObjectBlock containing the block</param>
        /// <param name="output">SBLogic symbol table.</param>
        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileWeeklySchedule((Parent.DataEncoder), bntObject,  bntProperty, objectBlock,  ref output);
        }

        #endregion

        /// <summary>
        /// Map PCD syblo to logic symbol - referance to PCD media stored in the logic symbol.
        /// </summary>
        /// <param name="bntObject">BACnet object that contains the property.</param>
        /// <param name="serverDeviceInstanceNumber">Server Device Instance Number</param>
        /// <param name="clientDeviceInstanceNumber">Client Device Instance Number</param>
        /// <param name="bntProperty">BACnet property to map.</param>
        /// <param name="symbolTable">Project symboltable.</param>
        /// <param name="mappingList">>List of mapping.</param>
        /// <param name="Output">Syntax errors messages.</param>
        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> Output)
        {
            // Any mapping request for this property yields an error report, consistent with
            // VerifyIsNotMapped in CheckSrv.
            MapErrorReport(bntObject, bntProperty, Output);
        }   
  }
}
