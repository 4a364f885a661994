/*
 * Pairs a tag, a raw value and the BACnet data type it is meant to be encoded as. The setters are
 * private, so all three are fixed at construction.
 */
using SolviNor;

namespace DrasaNo {
    public class BacTaggedValue {
        public TagType tag { get; private set; }
        public object value { get; private set; }
        public BacDataType bacDataType { get; private set; }

        public BacTaggedValue(TagType tag, object value, BacDataType bacDataType) {
            this.tag = tag;
            this.value = value;
            this.bacDataType = bacDataType;
        }
    }
}
