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
    /// Property 151, variance-value. It must be read-only, holds a real value and maps with read
    /// direction into controller memory.
    /// </summary>
    public class variance_value : BaseProperty
    {

        /// <summary>
        /// Intialise Property base..
        /// </summary>
        /// <param name="parentObject">Parent object.</param>
        public variance_value(BaseObject parentObject)
            : base(151, "variance-value", parentObject)
        {
        }


        #region "Server Functions"


        /// <summary>
        /// Returns the error count. Only a missing read-only flag is counted before the mapped
        /// check. An unparsable real returns 1 and drops that count, so a property with both faults
        /// reports two messages but returns 1.
        /// </summary>
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            int issue = 0;

            BACnetBntProperty prop = PropertyValue.getProperty(bntObject, Id);

            // A missing or empty property is accepted with no report, so it is optional here.
            if (prop ==  null || prop.IsEmpty)
            {
                return issue;
            }

            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, prop))
            {
                issue++;
            }

            // A value mapped to controller media has no literal to parse, so only the flag check
            // applies.
            if (PropertyValue.isMedia(prop))
            {
                return issue; //cannot be checked
            }

            string strError;
            if (!PropertyValue.GetReal(prop, out strError).HasValue)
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
        /// <param name="output">SBLOGIC symbol table.</param>
        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileRealValue((Parent.DataEncoder), bntObject, bntProperty, objectBlock, output);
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
            // NM_PCD_READ direction, matching the read-only rule enforced in CheckSrv.
            PropertyUtils.MappingRealValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.NM_PCD_READ, symbolTable, mappingList,  output);
        }

    }
}
