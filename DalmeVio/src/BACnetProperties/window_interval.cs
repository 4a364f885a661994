namespace DalmeVio.BACnetProperties
{
  using System.Collections.Generic;

  using DalmeVio.Lanverex;
  using DalmeVio.BACnetProperties._utils;
  using DalmeVio.BACnetObjects;

  using DrasaNo;
  using DrasaNo.Mapping;
  using SolviNor;

    /// <summary>
    /// Property 147, window-interval. It is required, writable and persistent, holds an unsigned
    /// value and maps with write direction.
    /// </summary>
    public class window_interval : BaseProperty
    {
        /// <summary>
        /// Intialise Property base..
        /// </summary>
        /// <param name="parentObject">BaseObject that contains this object.</param>
        public window_interval(BaseObject parentObject)
            : base(147, "window-interval", parentObject)
        {
        }

        #region "Server Functions"

        /// <summary>
        /// A missing property returns 1 at once. A missing persistent flag is only warned about and
        /// filled in with 0. A missing writable flag is counted but checking goes on.
        /// </summary>
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            int issue = 0;
            
            BACnetBntProperty prop = PropertyValue.getProperty(bntObject, Id);
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, prop, Name))
            {
                 return 1;
            }
            // This changes the property's flags in place, so later compile and map steps see it as
            // persistent even though only a warning was reported.
            PropertyCheck.WarnAndFixMustBePersistent(bntObject, ref strReport, prop, 0);
            if (!PropertyCheck.VerifyMustBeWritable(bntObject, ref strReport, prop))
            {
                issue++;
            }

            // Mapped values skip the unsigned parse, since there is no literal.
            if (PropertyValue.isMedia(prop))
            {
                return issue; //cannot be checked
            }

           
            string strError;
            // A parse failure returns 1, replacing any writable-flag count already gathered.
            if (!PropertyValue.GetUint(prop, out strError).HasValue)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), prop.Name, strError));
                return 1;
            }

            return 0;
        }


        /// <summary>
        /// Compile property to BacServerObjectBlock.
        /// </summary>
        /// <param name="bntObject">BACnet object that contains the property.</param>
        /// <param name="bntProperty">BACnet property to compile.</param>
        /// <param name="objectBlock">BacServerObjectBlock containing the block.</param>
        /// <param name="output">SBLogic symbol table.</param>
        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileUnsignedValue((Parent.DataEncoder), bntObject,  bntProperty, objectBlock, output);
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
        /// <param name="output">Syntax errors messages.</param>
        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // NM_PCD_WRITE direction, matching the writable rule enforced in CheckSrv.
            PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.NM_PCD_WRITE, symbolTable, mappingList, output);
        }

    }
}
