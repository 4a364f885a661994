/*
 * Serializes priority array slots, each a data type tag with an optional value, behind a 12-byte
 * list header. Every slot starts with its type written as a swapped uint. NULL slots stop there,
 * REAL slots add the encoder's float bytes and ENUMERATED slots add the encoder's enumerated
 * bytes. Any other type is written as the tag uint.MaxValue with no value. Slots are written in
 * array order, so a slot's position in the input is its position in the output.
 */
using DrasaNo.DataEncoding;
using System;
using System.IO;
using System.IO.Ports;

namespace DrasaNo.BACEncoder
{
    public class BacPrioArrayValue
    {
        public BacDataType DataType { get; private set; }
        public object Value { get; private set; }

        public BacPrioArrayValue(BacDataType dataType, object value)
        {
            DataType = dataType;
            Value = value;
        }

        public static byte[] BacEncode(BacPrioArrayValue[] entries, uint bufferByteSize, IEncoder dataEncoder)
        {
            byte[] buffer;

            using (var s = new MemoryStream())
            {
                using (var bw = new BinaryWriter(s))
                {
                    //Write Free Buffer Size
                    bw.Write(Utils.Swap(bufferByteSize));
                    //Current List Size
                    bw.Write(Utils.Swap((UInt32)entries.Length));
                    //Firmware Requires this to point to the first entry past the internal header
                    bw.Write(Utils.Swap(0x100u));

                    foreach (var entry in entries)
                    {
                        switch (entry.DataType)
                        {
                            case BacDataType.DATA_TYPE_NULL:
                                bw.Write(Utils.Swap((uint)BacDataType.DATA_TYPE_NULL));
                                break;
                            case BacDataType.DATA_TYPE_REAL:
                                bw.Write(Utils.Swap((uint)BacDataType.DATA_TYPE_REAL));
                                // Value must be a boxed float; unboxing a boxed double or int here
                                // throws InvalidCastException.
                                bw.Write(dataEncoder.Encode((float)entry.Value));
                                break;
                            case BacDataType.DATA_TYPE_ENUMERATED:
                                bw.Write(Utils.Swap((uint)BacDataType.DATA_TYPE_ENUMERATED));
                                // Value must likewise be a boxed uint for this unbox to succeed.
                                bw.Write(dataEncoder.EncodeEnum((uint)entry.Value));
                                break;
                            // Unlisted types produce only the uint.MaxValue tag, so any Value they
                            // carry is not written.
                            default:
                                bw.Write(Utils.Swap(uint.MaxValue));
                                break;
                        }
                    }

                    bw.Flush();

                    buffer = s.GetBuffer();
                    Array.Resize(ref buffer, (int)s.Length);
                }
            }

            return buffer;

        }
    }
}
