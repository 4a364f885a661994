/*
 * Holds one read access request: an object type and instance plus the properties to read.
 * Properties starts as null and must be set before BacReadAccessListEntry encodes the request.
 */
using System;

namespace DrasaNo.BACEncoder
{
    public class BacReadAccessRef
    {
        public UInt32 ObjectType { get; private set; }
        public UInt32 ObjectId { get; private set; }

        public BacPropertyAndIndex[] Properties { get; set; }

        public BacReadAccessRef(uint objectType, uint objectId)
        {
            ObjectType = objectType;
            ObjectId = objectId;

            Properties = null;
        }
    }
}
