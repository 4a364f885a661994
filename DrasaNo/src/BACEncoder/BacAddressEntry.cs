/*
 * Packs network addresses and object-to-address bindings into fixed byte records.
 * BacAddressEntry.BacEncode builds one address record. BacAddressBindingEnty.BacEncode puts an
 * encoded object identifier in front of that record. The array overload writes a three-word header
 * and then each binding record in array order. Multi-byte integers pass through Utils.Swap before
 * they are written, and each method builds its output in a MemoryStream and then trims the
 * stream's buffer to the written length.
 */
using System;
using System.IO;

namespace DrasaNo.BACEncoder
{
    public class BacAddressEntry
    {
		#region Public Properties

        public UInt16 NetworkNumber { get; private set; }
        public byte[] MacAddress { get; private set; }

		#endregion Public Properties

		#region Constructors

		public BacAddressEntry(UInt16 networkNumber, byte[] macAddress)
        {
            this.NetworkNumber = networkNumber;
            this.MacAddress = macAddress;
        }

		#endregion Constructors

		#region Public Methods

		public static byte[] BacEncode(BacAddressEntry entry)
        {
            byte[] retArray = null;

            // Eight zero bytes serve as the whole MAC field when none is given, and as the source
            // of padding for short MACs.
            byte[] macbuff = new byte[8];

            using (MemoryStream retStream = new MemoryStream())
            using (BinaryWriter retStreamWriter = new BinaryWriter(retStream))
            {
                retStreamWriter.Write(Utils.Swap(entry.NetworkNumber));
                // A null MAC still yields a 12-byte record: two bytes of network, a zero length,
                // and eight zero bytes.
                if (entry.MacAddress == null)
                {
                    retStreamWriter.Write((UInt16) 0x00);
                    retStreamWriter.Write(macbuff);
                }
                else
                {
                    retStreamWriter.Write(Utils.Swap((UInt16)entry.MacAddress.Length));
                    retStreamWriter.Write(entry.MacAddress);
                    // Pads the MAC field to eight bytes, so a 6-byte MAC gets 2 zeros and the
                    // record is 2+2+6+2 = 12 bytes. A MAC longer than eight bytes is written whole
                    // with no padding, which makes that record longer than 12 bytes.
                    if (entry.MacAddress.Length < 8)
                    {
                        retStreamWriter.Write(macbuff, 0, 8 - entry.MacAddress.Length);
                    }
                }

                retStreamWriter.Flush();
                // GetBuffer returns the stream's internal array, which can be larger than the data
                // written; the resize cuts it to the stream length.
                retArray = retStream.GetBuffer();
                Array.Resize(ref retArray, (int) retStream.Length);
            }
            return retArray;
        }
		#endregion Public Methods
	}

    public class BacAddressBindingEnty
    {
		#region Public Properties

        public uint ObjId { get; private set; }
        public uint ObjInst { get; private set; }
        public UInt16 Network { get; private set; }
		#endregion Public Properties

		#region Public Properties

		/// <summary>
		/// Unlike the other members, Mac can be replaced after construction, and BacEncode reads
		/// whatever array it holds at call time.
		/// </summary>
		public byte[] Mac { get; set; }

		#endregion Public Properties

		#region Constructors

		public BacAddressBindingEnty(uint objId, uint objInst, UInt16 network, byte[] mac)
        {
            this.ObjId = objId;
            this.ObjInst = objInst;
            this.Mac = mac;
            this.Network = network;
        }
		#endregion Constructors

		#region Public Methods

		public static byte[] BacEncode(BacAddressBindingEnty entry)
        {
            byte[] retArray = null;

            using (MemoryStream retStream = new MemoryStream())
            using (BinaryWriter retStreamWriter = new BinaryWriter(retStream))
            {
                retStreamWriter.Write(BacObjectIndentifierEnty.BacEncode(entry.ObjId, entry.ObjInst));
				
				var addEntry = new BacAddressEntry(entry.Network, entry.Mac);
                
				retStreamWriter.Write(BacAddressEntry.BacEncode(addEntry));

                retStreamWriter.Flush();
                retArray = retStream.GetBuffer();
                Array.Resize(ref retArray, (int)retStream.Length);
            }
            return retArray;
        }

        public static byte[] BacEncode(BacAddressBindingEnty[] entries, uint bufferByteSize)
        {
            byte[] retArray;
            using (MemoryStream retStream = new MemoryStream())
            using (BinaryWriter retStreamWriter = new BinaryWriter(retStream))
            {
                // The header is the caller's buffer size, the entry count and the fixed value 274,
                // each as a swapped 32-bit word. An empty array gives just this 12-byte header,
                // and a null array throws on entries.Length.
                retStreamWriter.Write(Utils.Swap(bufferByteSize));
                retStreamWriter.Write(Utils.Swap((uint) entries.Length));

                retStreamWriter.Write(Utils.Swap(274u));
                foreach (var addressBindingEnty in entries)
                {
                    retStreamWriter.Write(BacEncode(addressBindingEnty));
                }

                retStreamWriter.Flush();
                retArray = retStream.GetBuffer();
                Array.Resize(ref retArray, (int)retStream.Length);
            }
            return retArray;
        }

		#endregion Public Methods
	}
}
