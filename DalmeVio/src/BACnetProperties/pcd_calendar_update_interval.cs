/*
 * Checks and encodes the update interval of a calendar object, whose presence is tied to the
 * master-reference and slave-references properties. CheckSrv first settles the absent case: a
 * missing interval passes only when both references are missing too. A present value flagged as
 * media is accepted without parsing; any other value must parse as an unsigned integer. CompileSrv
 * encodes the value as unsigned. Unlike the two reference properties, Map passes the value to the
 * unsigned mapping helper instead of only reporting an error.
 */
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DrasaNo;
using System.Collections.Generic;

namespace DalmeVio.BACnetProperties
{
    public class pcd_calendar_update_interval : BaseProperty
    {
        public pcd_calendar_update_interval(BACnetObjects.BaseObject parentObject)
            : base((uint)SBacs.PropertyType.pcd_calendar_update_interval //65558
                   , "pcd-calendar-update-interval"
                   , parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects,
                                     BACnetBntObject bntObject,
                                     List<string> strReport)
        {
            BACnetBntProperty bntProperty = bntObject.getProperty(Id);
            bool noMasterReference = bntObject.getProperty("pcd-calendar-master-reference") == null;
            bool noSlaveReference = bntObject.getProperty("pcd-calendar-slave-references") == null;

            if (bntProperty == null)
            {
                // With no interval, any case where at least one of the two references exists
                // is reported.
                if (noMasterReference && noSlaveReference)
                    return 0;

                // Reached when one or both references exist; the check ends here with a report.
                if (!noMasterReference || !noSlaveReference)
                {
                    strReport.Add(Saia.SpmReport.ErrorStr(bntObject.FileName
                                                         , bntObject.ToString()
                                                         , Name
                                                         , "must be defined when pcd-calendar-master-reference or pcd-calendar-slave-references are defined"
                                                         ));
                    return 1;
                }
            }

            // Only a non-null property gets here, because the null branch above returns in every
            // case. A property flagged as media is accepted without parsing its value.
            if (bntProperty.isMedia())
                return 0;

            string errMsg;
            // GetUint returns null on failure and fills errMsg, which is reported unchanged. Zero
            // is not rejected here, unlike in cov_int_process_id.
            if (bntProperty.GetUint(out errMsg) == null)
            {
                strReport.Add(Saia.SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errMsg));
                return 1;
            }

            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject,
                               BACnetBntProperty bntProperty,
                               BacServerObjectBlock objectBlock,
                               List<string> output)
        {
            PropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject,
                        uint serverDeviceInstanceNumber,
                        uint clientDeviceInstanceNumber,
                        BACnetBntProperty bntProperty,
                        Saia.SymbolTable symbolTable,
                        List<Mapping.BaseMapping> mappingList,
                        List<string> output)
        {
            // The fifth argument is 0 here, in the slot where valid_samples passes
            // PcdDataDirection.Bnt2Pcd.
            PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber,
                                               bntProperty, 0, symbolTable, mappingList, output);
        }
    }
}
