/*
 * Holds the identifiers that address one property, where the client device and the object instance
 * may each be given as a number or as a BacString name.
 */
using log4net;
using log4net.Config;
using DrasaNo;
using DrasaNo.DataEncoding;

namespace DrasaNo.Mapping
{
    public class MappingObjectInfo
    {
        public uint ServerDeviceInstanceNumber { get; private set; }
        public uint ClientDeviceInstanceNumber { get; private set; }
        public BacString ClientDeviceInstanceName { get; private set; }
        public uint ObjectType { get; private set; }
        public uint ObjectInstanceNumber { get; private set; }
        public BacString ObjectInstanceName { get; private set; }
        public uint PropertyId { get; private set; }

        /// <summary>
        /// A BacString argument sets the name and sets the number to uint.MaxValue. Anything else
        /// is unboxed as uint, so it must be a boxed uint, and an int or null there throws.
        /// BaseMapping picks its record layout by which names are null.
        /// </summary>
        public MappingObjectInfo(uint serverDeviceInstanceNumber, object clientDeviceInstance, uint objectType, object objectInstance, uint propertyId)
        {
            BacString clientInstanceName = clientDeviceInstance as BacString;
            if (clientInstanceName != null)
            {
                ClientDeviceInstanceName = clientInstanceName;
                ClientDeviceInstanceNumber = uint.MaxValue;
            }
            else
            {
                ClientDeviceInstanceNumber = (uint) clientDeviceInstance;
                ClientDeviceInstanceName = null;
            }
            BacString instanceName = objectInstance as BacString;
            if (instanceName != null)
            {
                ObjectInstanceName = instanceName;
                ObjectInstanceNumber = uint.MaxValue;
            }
            else
            {
                ObjectInstanceNumber = (uint) objectInstance;
                ObjectInstanceName = null;
            }

            ObjectType = objectType;
            PropertyId = propertyId;
            ServerDeviceInstanceNumber = serverDeviceInstanceNumber;
        }
    }
}
