/*
 * Validates, encodes and maps valid-samples on both the server side and the client side. On the
 * server, CheckSrv requires the property, reports a writable flag, skips media values, and
 * otherwise demands a parsable unsigned value equal to zero. On the client, CheckCli only requires
 * that a present property be mapped, and CompileCli emits an unsigned entry only for media
 * properties. Map passes PcdDataDirection.Bnt2Pcd to the unsigned mapping helper, where the other
 * properties in this group pass 0.
 */
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DrasaNo;
using System.Collections.Generic;

namespace DalmeVio.BACnetProperties
{
    public class valid_samples : BaseProperty
    {
        /// <summary>
        /// Reported when the parsed value is anything but 0. Unlike the Msg1 in the other classes,
        /// it is a readonly instance field rather than a const.
        /// </summary>
        private readonly string Msg1 = "Only a value of zero can be written";

        public valid_samples(BACnetObjects.BaseObject parentObject)
            : base((uint)SBacs.PropertyType.valid_samples //146
                   , "valid-samples"
                   , parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects,
                                     BACnetBntObject bntObject,
                                     List<string> strReport)
        {
            BACnetBntProperty bntProperty = bntObject.getProperty(Id);

            int errCount = 0;

            // A requirement failure returns 1 immediately; nothing has been counted yet at this
            // point.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
                return 1;

            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty))
                errCount++;

            // A media value stops here, returning 0 or 1 depending on the readonly check.
            if (bntProperty.isMedia())
                return errCount;

            string errMsg;
            uint? valueProperty = bntProperty.GetUint(out errMsg);
            // A parse failure returns 1 even if the readonly check above already added a message.
            if (valueProperty == null)
            {
                strReport.Add(Saia.SpmReport.ErrorStr(bntObject.FileName
                                                     , bntObject.ToString()
                                                     , bntProperty.Name
                                                     , errMsg
                                                     ));
                return 1;
            }
            // For example, "0" passes this test, while "5" parses but is reported with Msg1.
            if ((valueProperty == null) || (valueProperty != 0))
            {
                strReport.Add(Saia.SpmReport.ErrorStr(bntObject.FileName
                                                     , bntObject.ToString()
                                                     , bntProperty.Name
                                                     , Msg1
                                                     ));
                return 1;
            }

            return 0;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects,
                                     BACnetBntObject bntObject,
                                     List<string> strReport)
        {
            //if it is present it must be mapped
            BACnetBntProperty bntProperty = bntObject.getProperty(Id);
            // The helper receives the possibly null property and the name. A true result means no
            // error, so CheckCli returns 0 or 1.
            if (PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, bntProperty, Name))
                return 0;

            return 1;
        }

        public override void CompileSrv(BACnetBntObject bntObject,
                               BACnetBntProperty bntProperty,
                               BacServerObjectBlock objectBlock,
                               List<string> output)
        {
            PropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject,
                               BACnetBntProperty bntProperty,
                               BacClientObjectBlock objectBlock,
                               List<string> output)
        {
            // A non-media property adds nothing to the client block.
            if (bntProperty.isMedia())
                CliPropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject,
                        uint serverDeviceInstanceNumber,
                        uint clientDeviceInstanceNumber,
                        BACnetBntProperty bntProperty,
                        Saia.SymbolTable symbolTable,
                        List<Mapping.BaseMapping> mappingList,
                        List<string> output)
        {

            // This is the only property in this group mapped with an explicit direction value
            // instead of 0.
            PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber,
                                               bntProperty, PcdDataDirection.Bnt2Pcd, symbolTable, mappingList, output);
       }
    }
}
