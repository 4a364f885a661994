/*
 * Serializable list of ignored properties, keyed by type and property joined by a dot, tagged with
 * the standard it was made for.
 */
namespace ElveRo.PG5.DDC_Add_On.Common
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;

    [DataContract]
    public class BlackListData
    {
        [DataMember]
        public string BacnetStandard
        {
            get;
            set;
        }

        [DataMember]
        public Dictionary<string, bool> BlackList
        {
            get;
            set;
        }

        public BlackListData()
        {
            // Data contract deserialization skips this constructor, so BlackList can be null after
            // reading.
            BlackList = new Dictionary<string, bool>();
        }

    }
}
