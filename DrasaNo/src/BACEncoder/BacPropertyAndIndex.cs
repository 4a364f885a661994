/*
 * Pairs a property id with an array index, where the default index of -1 means no index; the read
 * access list encoder writes that -1 as 0xFFFFFFFF.
 */
namespace DrasaNo.BACEncoder
{
    public class BacPropertyAndIndex
    {
        public uint PropertyId { get; private set; }
        public int PropertyIndex { get; private set; }

        public BacPropertyAndIndex(uint propertyId, int propertyIndex = -1)
        {
            PropertyId = propertyId;
            PropertyIndex = propertyIndex;
        }
    }
}
