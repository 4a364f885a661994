/*
 * Holds a reference to an object by type id and instance, with a device instance that stays null
 * when the reference names no device.
 */
namespace DalmeVio.Parser.BacTypes
{
    using global::System;

    public class BntDevObjRef
    {
        public BntDevObjRef(uint objectId, uint objectInst, uint? deviceId = null)
        {
            this.DeviceId = deviceId;

            this.ObjectId = objectId;
            this.ObjectInst = objectInst;
        }

        public uint? DeviceId { get; private set; }

        public uint ObjectId { get; private set; }

        public uint ObjectInst { get; private set; }
    }
}
