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
    /// Property 148, window-samples. It has the same rules as window-interval: required, writable,
    /// persistent and unsigned, mapped with write direction.
    /// </summary>
    public class window_samples : BaseProperty
    {
        /// <summary>
        /// Intialise Property base..
        /// </summary>
        /// <param name="parentObject">BaseObject that contains this object.</param>
        public window_samples(BaseObject parentObject)
            : base(148, "window-samples", parentObject)
        {
        }

        #region "Server Functions"

        /// <summary>
        /// Same check sequence as window-interval. The error count is returned, but an unparsable
        /// value returns 1 alone.
        /// </summary>
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            int issue = 0;
            
            BACnetBntProperty prop = PropertyValue.getProperty(bntObject, Id);
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, prop, Name))
            {
                 return 1;
            }
            // This fills in persistent = 0 on the property itself when the flag is absent, and
            // emits a warning rather than an error.
            PropertyCheck.WarnAndFixMustBePersistent(bntObject, ref strReport, prop, 0);
            if (!PropertyCheck.VerifyMustBeWritable(bntObject, ref strReport, prop))
            {
                issue++;
            }

            if (PropertyValue.isMedia(prop))
            {
                return issue; //cannot be checked
            }

            
            string strError;
            if (!PropertyValue.GetUint(prop, out strError).HasValue)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), prop.Name, strError));
                return 1;
            }

            return issue;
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
            PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.NM_PCD_WRITE, symbolTable,  mappingList, output);
        }

    }
}
