/*
 * Holds a reference to one property of an object, given as object type id and instance, with an
 * optional array index and an optional device instance. The constructor is the only code shown
 * that sets these values.
 */
namespace DalmeVio.Parser.BacTypes
{
    public class BntDevObjPropRef
    {
        public BntDevObjPropRef(uint objectId, uint objectInst, uint propertyId, uint? index = null, uint? deviceId = null)
        {
            this.DeviceId = deviceId;
            this.PropertyId = propertyId;
            this.ObjectId = objectId;
            this.ObjectInst = objectInst;
            this.Index = index;
        }

        public uint? DeviceId { get; private set; }

        public uint ObjectId { get; private set; }

        public uint ObjectInst { get; private set; }

        public uint PropertyId { get; private set; }

        /// <summary>
        /// Null when no array index was given.
        /// </summary>
        public uint? Index { get; private set; }
    }
}
