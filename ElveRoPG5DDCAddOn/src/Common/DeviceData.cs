/*
 * Holds settings kept for one device. The constructor gives each collection an empty value and
 * turns id reassignment on.
 */
namespace ElveRo.PG5.DDC_Add_On.Common
{
    using System.Collections.Generic;
    using System.Runtime.Serialization.Json;
    using Bacnet;

    public class DeviceData
    {
        public string DocuPath
        {
            get;
            set;
        }

        public bool ReassignIds
        {
            get;
            set;
        }

        /// <summary>
        /// Private setter: the dictionary is always the one created in the constructor and is
        /// filled in place.
        /// </summary>
        public Dictionary<BacnetId, BacnetId> RelationTable
        {
            get;
            private set;
        }

        public Dictionary<string, uint> TranslatedIndices
        {
            get;
            set;
        }

        public BlackListData BlackList
        {
            get;
            set;
        }

        public DeviceData()
        {
            RelationTable = new Dictionary<BacnetId, BacnetId>();
            TranslatedIndices = new Dictionary<string, uint>();
            BlackList = new BlackListData();

            ReassignIds = true;
        }
    }
}
