/*
 * Sets up the reference object for type number 20 with short name "TR". It fills the server or the
 * client property list, depending on the role in the block info. A server object also records
 * which of its properties belong to intrinsic reporting and which take SRAM. The check adds the
 * base result to DoCheck over both lists, and compilation is left to the base class. SRAM for the
 * object is a fixed size that is reserved only when intrinsic reporting is supported.
 */
using System.Collections.Generic;
using log4net;
using DrasaNo;
using Lanverex;
using DrasaNo.Mapping;
using BaseObject = DalmeVio.BACnetObjects.BaseObject;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetObjects
{
    public class BACnet_TR : BaseObject
    {
        #region Constructor
        /// <summary>
        /// blockInfo.IsServer decides which list InitProperties fills: SrvPropertyList for a
        /// server, CliPropertyList for a client.
        /// </summary>
        public BACnet_TR(Parser.BntObjectInfo blockInfo)
          : base(20, "TR", blockInfo)
        {
            Log = LogManager.GetLogger(typeof(BACnet_TR));

            if (blockInfo.IsServer)
            {
                // Among these ids, 126, 127, 128, 131, 133 and 173 are the ids given by
                // buffer_size, client_cov_increment, cov_resubscription_interval, log_buffer,
                // enable and last_notify_record.
                uint[] userserver =
                {
                    0,
                    17,
                    28,
                    35,
                    36,
                    72,
                    75,
                    77,
                    79,
                    103,
                    111,
                    126, // Buffer Size
                    127, // Client Cov Increment
                    128, // Cov Resubscription Interval
                    130,
                    131, // Log Buffer
                    132,
                    133, // Enable
                    134,
                    137,
                    140,
                    141,
                    142,
                    143,
                    144,
                    145,
                    168,
                    173, // Last Notify Record
                    193,
                    195,
                    197,
                    205,
                    351,
                    352,
                    353,
                    354,
                    355,
                    357,
                    65537,
                    65555,
                    65556,
                };

                InitProperties(userserver, this, SrvPropertyList, Log);

                // Make IR properties to respective list
                this.IntrisicReportingProperties = new uint[]
                {
                    0,
                    17,
                    35,
                    72,
                    130,
                    137,
                    140,
                    173, // last-notify-record
                    351,
                    352,
                    353,
                    354,
                    355,
                    65556,
                };

                // 173 here is last_notify_record, whose GetSramSize reports 4 bytes unless its
                // value is media.
                this.SramProperties = new uint[]
                {
                    0,
                    130,
                    140,
                    173 // last-notify-record
                };

            }
            else  // Client
            {
                // A client gets a much shorter list; enable (133) is in it and has a client check
                // and compile of its own.
                uint[] userclient =
                {
                    111,
                    36,
                    133, // Enable
                    141,
                    145,
                };

                InitProperties(userclient, this, CliPropertyList, Log);
            }
        }
        #endregion

        #region Check
        /// <summary>
        /// Errors from the base check and from DoCheck over both property lists are added into one
        /// count.
        /// </summary>
        public override uint Check(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            uint errorCount = base.Check(allBntobjects, bntObject, strReport);
            errorCount += DoCheck(allBntobjects, bntObject, strReport, SrvPropertyList, CliPropertyList);

            return errorCount;
        }
        #endregion

        #region Compile

        public override void Compile(BACnetBntObject bntObject, BacServerDeviceBlock serverBlock, Dictionary<object, BacClientDeviceBlock> clientDeviceBlock, uint serverDeviceId, List<string> output)
        {
            base.Compile(bntObject, serverBlock, clientDeviceBlock, serverDeviceId, output);
        }
        #endregion


   /// <summary>
   /// Returns 36 bytes only when the object supports intrinsic reporting; otherwise it returns 0.
   /// </summary>
   public override uint GetSramSize(BACnetBntObject bntObject)
        {
            if (!bntObject.SupportsIntrinsicReporting())
            {
                return 0;
            }

            return 36;
        }
    }
}
