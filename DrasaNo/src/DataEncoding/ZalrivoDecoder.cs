using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Text;
using log4net;
using SolviNor;

namespace DrasaNo.DataEncoding
{
    /// <summary>
    /// This class provides methods to decode a BACnet primitive from a series of bytes. This class is the edge
    /// between the ObjectPropertyRef used in blockfile and BACnet.
    /// </summary>
    public class ZalrivoDecoder : IDecoder
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ZalrivoDecoder));

        /// <summary>
        /// Decodes an unsigned int (32 bit). The BACnet encoding is in Big-endian format.
        /// </summary>
        /// <param name="data">Encoded data. The data is assumed to be four bytes. This method does not check the count of bytes.</param>
        /// <returns>String representation of the decoded value.</returns>
        public string Decode_uint(byte[] data)
        {
            // Array.Reverse works in place, so the caller's buffer is left byte-swapped; callers
            // that decode a slice pass a copy made with ToArray.
            Array.Reverse(data, 0, 4); // swap endianess
            return BitConverter.ToUInt32(data, 0).ToString();
        }

        /// <summary>
        /// Decodes a signed int (32 bit). The BACnet encoding is in Big-endian format.
        /// </summary>
        /// <param name="data">Encoded data. The data is assumed to be four bytes. This method does not check the count of bytes.</param>
        /// <returns>String representation of the decoded value.</returns>
        public string Decode_int(byte[] data)
        {
            Array.Reverse(data, 0, 4); // swap endianess
            return BitConverter.ToInt32(data, 0).ToString();
        }

        /// <summary>
        /// Decodes a float (32 bit). A float is represented in IEEE 754 format. The BACnet encoding is in Big-endian format.
        /// </summary>
        /// <param name="data">Encoded data. The data is assumed to be four bytes.This method does not check the count of bytes.</param>
        /// <returns>String representation of the decoded value.</returns>
        public string Decode_float(byte[] data)
        {
            Array.Reverse(data, 0, 4); // swap endianess
            float f = BitConverter.ToSingle(data, 0);
            return f.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Decodes a double (64 bit). A double is represented in IEEE 754 format. The BACnet encoding is in Big-endian format.
        /// </summary>
        /// <param name="data">Encoded data. The data is assumed to be eight bytes. This method does not check the count of bytes.</param>
        /// <returns>String representation of the decoded value.</returns>
        public string Decode_double(byte[] data)
        {
            Array.Reverse(data, 0, 8);
            double d = BitConverter.ToDouble(data, 0);
            return d.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// WARNING: PARTLY TESTED ONLY! Decodes an octet string into a comma separated list of byte values.
        /// </summary>
        /// <param name="data">Encoded data. The array contains the buffer length, the content length, and then the values.</param>
        /// <param name="bufferSize">Length of the buffer.</param>
        /// <param name="size">Length of the content.</param>
        /// <returns>String representation of the decoded value.</returns>
        public string Decode_octetstring(byte[] data, out uint bufferSize, out uint size)
        {
            bufferSize = Utils.Swap(BitConverter.ToUInt32(data, 0));
            uint strlength = Utils.Swap(BitConverter.ToUInt32(data, 4));
            // The out value size is the 8 header bytes plus the content padded to a four-byte
            // boundary, so that a caller can step past this value in the block file.
            size = 8 + strlength + ((uint)(-strlength) & 0x03);
            string octet = String.Join(",", data.Skip(8).Take((int)strlength).Select(x => x.ToString()));
            return "(" + octet + ")";
        }

        /// <summary>
        /// Decodes an enum (Ex: Object type - 5) into an unsigned int.
        /// </summary>
        /// <param name="data">Encoded data. The data is assumed to be four bytes.This method does not check the count of bytes.</param>
        /// <returns>String representation of the decoded value.</returns>
        public string Decode_enum(byte[] data)
        {
            Array.Reverse(data, 0, 4); // swap endianess
            return BitConverter.ToUInt32(data, 0).ToString();
        }

        /// <summary>
        /// Always decodes to NULL.
        /// </summary>
        /// <param name="data">Unsused.</param>
        /// <returns>NULL.</returns>
        public string Decode_null(byte[] data)
        {
            return "NULL";
        }

        /// <summary>
        /// Decodes a bool. The BACnet encoding is in Big-endian format.
        /// </summary>
        /// <param name="data">Encoded data. The data is assumed to be one byte.This method does not check the count of bytes.</param>
        /// <returns>String representation of the decoded value.</returns>
        public string Decode_bool(byte[] data)
        {
            // Any non-zero byte reads as true; the output is upper-case TRUE or FALSE.
            return BitConverter.ToBoolean(data, 0).ToString().ToUpper();
        }

        /// <summary>
        /// WARNING: PARTLY TESTED ONLY! Decodes a character string. The first four bytes contain the buffer length,
        /// the next four the content length and the next four the encoding format. The rest is the encoded text.
        /// </summary>
        /// <param name="data">Encoded data. The data is asumed to be at least 12 bytes.</param>
        /// <param name="bufferSize">Length of the buffer.</param>
        /// <param name="size">Length of the content.</param>
        /// <returns>String representation of the decoded string.</returns>
        public string Decode_characterstring(byte[] data, out uint bufferSize, out uint size)
        {
            bufferSize = Utils.Swap(BitConverter.ToUInt32(data, 0));
            uint strlength = Utils.Swap(BitConverter.ToUInt32(data, 4));
            uint encoding = Utils.Swap(BitConverter.ToUInt32(data, 8));

            Encoding enc = Encoding.UTF8; // UTF-8 is default

            // The out value size is the 12 header bytes plus the text and its terminator, padded
            // to a four-byte boundary, so that a caller can step past this value in the block file.
            size = 12 + strlength + 1 + ((uint)(-(strlength + 1)) & 0x03);

            switch ((BacStringEncoding)encoding)
            {
                case BacStringEncoding.STRING_ANSI_X34:
                    enc = Encoding.UTF8;
                    break;
                case BacStringEncoding.STRING_ISO_8859_1:
                    enc = Encoding.GetEncoding("ISO-8859-1");
                    break;
                default:
                    log.ErrorFormat("Encoding {0} is not supported", encoding);
                    return "";
            }

            return enc.GetString(data, 12, (int)strlength);
        }

        /// <summary>
        /// Decodes a bit string. The first four byte contain the buffer length, the next four the bit count.
        /// </summary>
        /// <param name="data">Encoded data. The array contains the buffer length, the content length, and then the values.</param>
        /// <param name="bufferSize">Length of the buffer.</param>
        /// <param name="size">Length of the content.</param>
        /// <returns>String representation of the decoded bit string.</returns>
        public string Decode_bitstring(byte[] data, out uint bufferSize, out uint size)
        {
            bufferSize = Utils.Swap(BitConverter.ToUInt32(data, 0));
            uint strlength = Utils.Swap(BitConverter.ToUInt32(data, 4));
            uint bytelength = (strlength + 7) / 8;
            // Example: 10 bits take 2 bytes, 2 more pad them to a four-byte boundary, and 8 header
            // bytes follow, giving a size of 12. Bits are turned into bytes by rounding up, so 1
            // to 8 bits take one byte.
            size = bytelength + (uint)((-bytelength) & 0x03) + 8; // plus four byte for the bit count + bit alignment (the stored buffer length does not include the padding)
            // BitArray reads the lowest bit of each byte first, while the first bit of the string
            // is the highest bit of its byte, so each byte is bit-reversed before it is read.
            byte[] bits = data.Skip(8).Select(Utils.BitReverse).ToArray();
            BitArray b = new BitArray(bits);
            bool[] barray = new bool[bits.Length * 8];
            b.CopyTo(barray, 0);
            // Only the first strlength bits are listed, which drops the padding bits of the last
            // byte.
            return String.Join(",", barray.Take((int)strlength).Select(x => x ? "1" : "0"));
        }


        /// <summary>
        /// Decodes a time of day. BACnet encoding is 1 byte for hour, one for minutes, one for seconds and one for hundreds of seconds.
        /// </summary>
        /// <param name="data">Encoded time.</param>
        /// <returns>Formated string.</returns>
        public string Decode_time(byte[] data)
        {
            // A byte of 0xFF marks an unspecified field and prints as "?". The fields are printed
            // in their stored order: hour, minute, second and hundredths.
            return String.Format("{0}:{1}:{2}.{3}",
                data[0] == 0xFF ? "?" : data[0].ToString("d2"),
                data[1] == 0xFF ? "?" : data[1].ToString("d2"),
                data[2] == 0xFF ? "?" : data[2].ToString("d2"),
                data[3] == 0xFF ? "?" : data[3].ToString("d2"));
        }

        /// <summary>
        /// Decodes a date. BACnet encoding is 1 byte for year, one for month, one for day and one for day of week.
        /// </summary>
        /// <param name="data">Encoded date.</param>
        /// <returns>Formated string.</returns>
        public string Decode_date(byte[] data)
        {
            // The year byte counts from 1900, so 0x7A gives 2022. Any field equal to 0xFF means
            // unspecified and prints as "?". The day of week is printed first, then the day, month
            // and year.
            return String.Format("{3},{2}-{1}-{0}",
                data[0] == 0xFF ? "?" : (data[0] + 1900).ToString("d4"),
                data[1] == 0xFF ? "?" : data[1].ToString("d2"),
                data[2] == 0xFF ? "?" : data[2].ToString("d2"),
                data[3] == 0xFF ? "?" : data[3].ToString("d"));
        }

        /// <summary>
        /// Decodes an ObjectId. This first 10 bit of the unsigned int are the BACnet object type.
        /// </summary>
        /// <param name="data">Encoded data.</param>
        /// <returns>String representation of the decoded ObjectId.</returns>
        public string Decode_objectId(byte[] data)
        {
            // The four bytes are big-endian; they are reversed in place on the given slice.
            Array.Reverse(data, 0, 4);
            uint objId = BitConverter.ToUInt32(data, 0);
            // The top 10 bits hold the object type and the low 22 bits hold the instance. Example:
            // 0x00C00001 gives type 3 (0x00C00001 >> 22) and instance 1.
            string objType = BACnetObjectMap.GetLongNamefromId(objId >> 22);
            return String.Format("({0},{1})", objType, objId & 0x003FFFFF);
        }

        /// <summary>
        /// Decodes a DateTime (a date followed by a time).
        /// </summary>
        /// <param name="data">Buffer with the encoded date and time.</param>
        /// <returns>Decoded date and time.</returns>
        public string Decode_DateTime(byte[] data)
        {
            String date = Decode_date(data.Take(4).ToArray()); // first four bytes are date
            String time = Decode_time(data.Skip(4).Take(4).ToArray()); // second four are time
            return String.Format("({0}),{1}", date, time);
        }

        /// <summary>
        /// Decodes a DateRange (two dates)
        /// </summary>
        /// <param name="data">Buffer with the encoded start and end date.</param>
        /// <returns>Decoded date range.</returns>
        public string Decode_DateRange(byte[] data)
        {
            String start = Decode_date(data.Take(4).ToArray()); // first four bytes are start date
            String end = Decode_date(data.Skip(4).Take(4).ToArray()); // second four are end date
            return String.Format("({0}),({1})", start, end);
        }

        /// <summary>
        /// Decodes a TimeValue (a time followed by a BACnet ApplicationTag).
        /// </summary>
        /// <param name="data">Buffer with the encoded time and application tag.</param>
        /// <param name="size">Byte size of the decoded TimeValue.</param>
        /// <returns>String representation of the decoded TimeValue.</returns>
        public string Decode_timevalue(byte[] data, out uint size)
        {
            // Layout: 4 bytes of time, 4 bytes of primitive type, then the primitive value.
            uint primContLength = 0, primBufLength = 0;
            string time = Decode_time(data);
            uint primtype = Utils.Swap(BitConverter.ToUInt32(data, 4));
            // The last out parameter takes the primitive's byte size, which becomes the size of
            // this TimeValue.
            string prim = Decode_primitive(data.Skip(8).ToArray(), (BacDataType)primtype, out primContLength, out primBufLength);
            // The size is the value's bytes plus the 8-byte time and type header. Example: a REAL
            // takes 4 bytes, so the size is 12.
            size = primBufLength + 8;

            // The size is set before the tag lookup, so it is still filled when the lookup fails
            // and null is returned.
            TagType tag;
            if (!BACnetTypeMap.Type2Tag.TryGetValue(primtype, out tag))
            {
                log.ErrorFormat("Cannot handle {0}", primtype);
                return null;
            }

            return string.Format("(({0}),[{1}] {2})", time, (uint)tag, prim);
        }

        /// <summary>
        /// Decodes a timestamp.
        /// </summary>
        /// <param name="data">Buffer with the encoded Timestamp.</param>
        /// <returns>String representation of the decoded timestamp.</returns>
        public string Decode_timestamp(byte[] data)
        {
            // Only the first byte of the leading four-byte word selects the choice; the value
            // starts at offset 4.
            byte caseIdentifier = data[0];
            byte[] valueData = data.Skip(4).ToArray();
            string decText;
            switch (caseIdentifier)
            {
                case 0: // time
                    string time = Decode_time(valueData);
                    decText = String.Format("([0] ({0}))", time);
                    break;
                case 1:
                    string sequence = Decode_uint(valueData);
                    decText = String.Format("([1] {0})", sequence);
                    break;
                case 2: // datetime
                    string dt = Decode_DateTime(valueData);
                    decText = String.Format("([2] ({0}))", dt);
                    break;
                // An unknown choice prints as "()" rather than failing.
                default:
                    decText = "()";
                    break;
            }
            return decText;
        }

        /// <summary>
        /// Decodes a property into string.
        /// </summary>
        /// <param name="data">Buffer with the encoded property.</param>
        /// <returns>String representation of the property.</returns>
        public string Decode_property(byte[] data)
        {
            string property = PropertyValue(Utils.Swap(BitConverter.ToUInt32(data, 0)));
            uint index = Utils.Swap(BitConverter.ToUInt32(data, 4));
            // The index 0xFFFFFFFF means no array index, and then only the property name is
            // printed.
            if (index != 0xFFFFFFFF) // not null
            {
                return String.Format("{0},{1}", property, index);
            }
            return property;
        }

        /// <summary>
        /// Decodes object-property-ref.
        /// </summary>
        /// <param name="data">Buffer with the encoded ObjectPropertyRef.</param>
        /// <returns>String representation of the decoded ObjectPropertyRef.</returns>
        public string Decode_objectproperty(byte[] data)
        {
            // Layout: a flag word, the object id at offset 4, the property id at offset 8, and the
            // array index at offset 12.
            bool hasIndex = (data[0] & 0x01) == 0x01;
            return DecodeObjectProperty(data, hasIndex); // first bit contains the index flag
        }

        /// <summary>
        /// Decodes setpoint-ref.
        /// </summary>
        /// <param name="data">Buffer with the encoded setpointRef.</param>
        /// <returns>String representation of the decoded setpointRef.</returns>
        public string Decode_setpoint(byte[] data)
        {
            // Bit 0 says whether the reference is present at all; the index flag sits in bit 1
            // here, not in bit 0.
            bool present = (data[0] & 0x01) == 0x01;
            if (!present)
            {
                return "()"; // null
            }
            bool hasIndex = (data[0] & 0x02) == 0x02;
            return DecodeObjectProperty(data, hasIndex); // second bit contains the index flag
        }

        /// <summary>
        /// Decodes device-object-property-ref. 
        /// </summary>
        /// <param name="data">Buffer with the encoded device-object-property-ref.</param>
        /// <returns>String representation of the decoded device-object-property-ref.</returns>
        public string Decode_deviceobjectproperty(byte[] data)
        {
            // Bit 1 flags the optional device id, which sits at offset 16 after the
            // object-property part.
            bool hasDevice = (data[0] & 0x02) == 0x02;
            string objProp = Decode_objectproperty(data);
            if (hasDevice)
            {
                string devOpt = Decode_objectId(data.Skip(16).Take(4).ToArray());
                // The closing parenthesis is removed and added back after the device, so the
                // device shows up inside the same tuple.
                objProp = objProp.TrimEnd(')');
                objProp = String.Format("{0},{1})", objProp, devOpt);
            }
            return objProp;
        }

        /// <summary>
        /// Decodes a device-object-ref.
        /// </summary>
        /// <param name="data">Buffer with the encoded device-object-ref.</param>
        /// <returns>String representation of the decoded device-object-ref.</returns>
        public string Decode_deviceobject(byte[] data)
        {
            // The device id always sits at offset 4 and the object at offset 8. The device is only
            // printed when bit 0 of the first byte is set.
            bool hasDevice = (data[0] & 0x01) == 0x01;
            string device = Decode_objectId(data.Skip(4).Take(4).ToArray());
            string obj = Decode_objectId(data.Skip(8).ToArray());
            string text = obj;
            if (hasDevice)
            {
                text = String.Format("{0},{1}", text, device);
            }
            return "(" + text + ")";
        }

        /// <summary>
        /// Decodes a scale ref.
        /// </summary>
        /// <param name="data">Buffer with the encoded scale.</param>
        /// <returns>String representation of the decoded scale.</returns>
        public string Decode_scale(byte[] data)
        {
            // A flag of zero means the scale is a float, and any other value means it is an
            // integer. Both are read from offset 4.
            uint intFlag = Utils.Swap(BitConverter.ToUInt32(data, 0));
            string scale = intFlag == 0 ? Decode_float(data.Skip(4).ToArray()) : Decode_int(data.Skip(4).ToArray());
            return scale;
        }

        /// <summary>
        /// Decodes a pre-scale ref
        /// </summary>
        /// <param name="data">Buffer with the encoded prescale.</param>
        /// <returns>String representation of the decoded scale.</returns>
        public string Decode_prescale(byte[] data)
        {
            uint multiplier = Utils.Swap(BitConverter.ToUInt32(data, 0));
            uint moduloDivide = Utils.Swap(BitConverter.ToUInt32(data, 4));
            return String.Format("({0},{1})", multiplier, moduloDivide);
        }

        /// <summary>
        /// Decodes an address.
        /// </summary>
        /// <param name="data">Buffer with the encoded address.</param>
        /// <returns>String representation of the decoded address.</returns>
        public string Decode_address(byte[] data)
        {
            // Both the network number and the length are big-endian 16-bit values. Example: 00 05
            // 00 02 C0 A8 decodes to "(5,0xC0A8)".
            ushort net = Utils.Swap(BitConverter.ToUInt16(data, 0));
            ushort len = Utils.Swap(BitConverter.ToUInt16(data, 2));
            byte[] addr = data.Skip(4).Take(len).ToArray(); // the rest of the bytes
            var hex = addr.Select(x => x.ToString("X2")); // convert bytes into hex string
            // An empty address prints with no "0x", for example "(5,)".
            string prefix = len != 0 ? "0x" : String.Empty;
            return String.Format("({0},{1}{2})", net, prefix, String.Join("", hex)); // convert string list into one string
        }

        /// <summary>
        /// Decodes a Recipient.
        /// </summary>
        /// <param name="data">Buffer containig the encoded Recipient.</param>
        /// <returns>String representation of the decoded Recipient.</returns>
        public string Decode_recipient(byte[] data)
        {
            // Choice 0 is a device object id and choice 1 is an address. Any other choice prints
            // the tag followed by an empty text.
            byte tag = data[0];
            string text = string.Empty;
            switch (tag)
            {
                case 0:
                    text = Decode_objectId(data.Skip(4).Take(4).ToArray());
                    break;
                case 1:
                    text = Decode_address(data.Skip(4).ToArray());
                    break;
            }
            return String.Format("[{0}] {1}", tag, text);
        }

        /// <summary>
        /// Decodes an address binding.
        /// </summary>
        /// <param name="data">Buffer containing the encoded address binding.</param>
        /// <returns>String representation of the address binding.</returns>
        public string Decode_addressbinding(byte[] data)
        {
            var id = Decode_objectId(data.Take(4).ToArray());
            var addr = Decode_address(data.Skip(4).ToArray());
            return String.Format("({0},{1})", id, addr);
        }

        /// <summary>
        /// Decodes a destination.
        /// </summary>
        /// <param name="data">Buffer containing the encoded destination.</param>
        /// <returns>String representation of the destination.</returns>
        public string Decode_destination(byte[] data)
        {
            // Only the first 7 bits of the day byte are used, one per weekday, with the highest
            // bit first.
            string validDays = decodeSimpleBitString(new byte[] { data[0] }, 7); //day of week
            string fromTime = Decode_time(data.Skip(4).ToArray()); // from time	Time
            string toTime = Decode_time(data.Skip(8).ToArray()); // to time Time
            string recipient = Decode_recipient(data.Skip(12).Take(16).ToArray()); // recipient	Recipient
            // From offset 28 on: a process id (4 bytes), a confirm byte, then a transitions byte
            // of which only the first 3 bits are read.
            byte[] end = data.Skip(28).ToArray();
            uint pid = Utils.Swap(BitConverter.ToUInt32(end, 0)); // process id	Unsigned32
            byte confirm = end[4];
            string transitions = decodeSimpleBitString(new byte[] { end[5] }, 3); // transitions
            return String.Format("({0},{1},{2},{3},{4},{5},{6})", validDays, fromTime, toTime, recipient,
                pid, confirm, transitions);
        }

        public string Decode_calendarentry(byte[] data)
        {
            byte tag = data[0];
            string text = string.Empty;

            // The choice tag fills a four-byte word; the value follows it at offset 4.
            data = data.Skip(4).ToArray();
            switch (tag)
            {
                case 0:
                    text = Decode_date(data);
                    break;
                case 1:
                    text = Decode_DateRange(data);
                    break;
                case 2:
                    text = Decode_weeknday(data);
                    break;
            }
            return String.Format("([{0}] ({1}))", tag, text);
        }

        /// <summary>
        /// Decodes a weeknday.
        /// </summary>
        /// <param name="data">Buffer with the encoded weeknday.</param>
        /// <returns>Decodes string representation.</returns>
        public string Decode_weeknday(byte[] data)
        {
            // Each field of 0xFF means any value and prints as "?".
            string month = (data[0] == 0xFF) ? "?" : data[0].ToString();
            string weekOfMonth = (data[1] == 0xFF) ? "?" : data[1].ToString();
            string dayOfWeek = (data[2] == 0xFF) ? "?" : data[2].ToString();
            return String.Format("{0}-{1}-{2}", month, weekOfMonth, dayOfWeek);
        }

        /// <summary>
        /// Decodes a specialevent.
        /// </summary>
        /// <param name="data">Buffer with the encoded specialevent.</param>
        /// <param name="size">Byte size of the encoded specialevent.</param>
        /// <returns>Decodes specialevent as string representation.</returns>
        public string Decode_specialevent(byte[] data, out uint size)
        {
            byte tag = data[0];
            string text = string.Empty;
            uint priority;
            string _event;
            data = data.Skip(4).ToArray();
            switch (tag)
            {
                case 0:
                    text = Decode_calendarentry(data);
                    break;
                case 1:
                    text = Decode_objectId(data.Take(4).ToArray());
                    break;
            }
            // The choice area after the tag word has a fixed length of 12 bytes whatever the tag
            // is, so the priority is always at offset 12 and the daily schedule at offset 16. The
            // size adds the tag word, the choice area and the priority: 4 + 12 + 4 bytes.
            priority = Utils.Swap(BitConverter.ToUInt32(data, 12));
            _event = Decode_dailySchedule(data.Skip(16).ToArray(), out size);
            size += 20;
            return String.Format("([{0}] {1},{2},{3})", tag, text, _event, priority);
        }

        /// <summary>
        /// Decodes a faultparameter.
        /// </summary>
        /// <param name="data">Buffer with the encoded faultparameter.</param>
        /// <param name="byteSize">Byte size of the encoded faultparameter.</param>
        /// <returns>Decodes faultparameter as string representation.</returns>
        public string Decode_faultparameter(byte[] data, out uint byteSize)
        {
            uint tag= Utils.Swap(BitConverter.ToUInt32(data, 0));
            string text = string.Empty;
            byteSize = 0;
            data = data.Skip(4).ToArray();
            switch (tag)
            {
                case 0: // FaultNull
                    text = "()";
                    break;
                case 4: // FaultOutOfRange
                    text = DecodeFaultState(data, out byteSize);
                    break;
                case 5: // FaultStatusFlags
                    text = DecodeFaultStatusFlags(data, out byteSize);
                    break;
            }
            // The 4 bytes of the choice tag are added. For tag 0, or for an unknown tag, the size
            // is just these 4 bytes.
            byteSize += 4;
            return String.Format("([{0}] {1})", tag, text);
        }

        /// <summary>
        /// Decodes an eventparameter.
        /// </summary>
        /// <param name="data">Buffer with the encoded eventparameter.</param>
        /// <param name="byteSize">Byte size of the encoded eventparameter.</param>
        /// <returns>Decodes eventparameter as string representation.</returns>
        public string Decode_eventparameter(byte[] data, out uint byteSize)
        {
            uint tag = Utils.Swap(BitConverter.ToUInt32(data, 0));
            string text = string.Empty;
            byteSize = 0;
            data = data.Skip(4).ToArray();
            switch (tag)
            {
                case 0: // ChangeOfBitString
                    text = DecodeChangeOfBitString(data, out byteSize);
                    break;
                case 1: // ChangeOfState
                    text = DecodeChangeOfState(data, out byteSize);
                    break;
                case 2: // ChangeOfValue
                    text = DecodeChangeOfValue(data, out byteSize);
                    break;
                case 3: // CommandFailure
                    text = DecodeCommandFailue(data, out byteSize);
                    break;
                case 4: // FloatingLimit
                    text = DecodeFloatingLimit(data, out byteSize);
                    break;
                case 5: // OutOfRange
                    text = DecodeOutOfRange(data, out byteSize);
                    break;
                case 10: // BufferReady
                    text = DecodeBufferReady(data, out byteSize);
                    break;
                case 11: // UnsignedRange
                    text = DecodeUnsignedRange(data, out byteSize);
                    break;
                case 20: // NoAlarmConfigured
                    text = "()";
                    break;
            }
            // An unknown tag leaves the text empty and the byte size at zero.
            return String.Format("([{0}] {1})", tag, text);
        }

        /// <summary>
        /// Decodes an actionlist.
        /// </summary>
        /// <param name="data">Buffer with the encoded actionlist.</param>
        /// <param name="byteSize">Byte size of the encoded actionlist.</param>
        /// <returns>Decodes actionlist as string representation.</returns>
        public string Decode_actionlist(byte[] data, out uint byteSize)
        {
            uint actionCount = Utils.Swap(BitConverter.ToUInt32(data, 0));
            data = data.Skip(4).ToArray();
            // Each action command takes at least 36 bytes, its fixed part before the primitive
            // value.
            CheckCount(actionCount, data.Length, 36);
            byteSize = 4;
            string[] actionCommand = new string[actionCount];
            for (int i = 0; i < actionCount; i++)
            {
                uint actionSize;
                actionCommand[i] = DecodeActionCommand(data, out actionSize);
                // Commands vary in length, so each one is decoded from the front of what is left
                // after the bytes already used.
                data = data.Skip((int)actionSize).ToArray();
                byteSize += actionSize;
            }
            return String.Format("({0})", String.Join(",", actionCommand));
        }

        /// <summary>
        /// Decodes readaccessreference.
        /// </summary>
        /// <param name="data">Buffer with the encoded readaccessreference.</param>
        /// <param name="byteSize">Byte size of the encoded readaccessreference.</param>
        /// <returns>Decodes readaccessreference as string representation.</returns>
        public string Decode_readaccessreference(byte[] data, out uint byteSize)
        {
            string obj = Decode_objectId(data);
            uint propCount = Utils.Swap(BitConverter.ToUInt32(data, 4));
            // Layout: an object id, a count at offset 4, then 8 bytes (property id and index) for
            // each property.
            CheckCount(propCount, data.Length - 8, 8);
            string[] ret = new string[propCount];
            for (int i = 0; i < propCount; i++)
            {
                ret[i] = "(" + Decode_property(data.Skip(8 + (i * 8)).ToArray()) + ")";
            }
            // Example: 3 properties take 8 + 3 * 8 = 32 bytes.
            byteSize = 8 + (8 * propCount);
            return String.Format("({0},{1})", obj, "(" + String.Join(",", ret) + ")");
        }

        /// <summary>
        /// Decodes priorityarrayitem.
        /// </summary>
        /// <param name="data">Buffer with the encoded priorityarrayitem.</param>
        /// <param name="size">Byte size of the encoded priorityarrayitem.</param>
        /// <returns>Decodes priorityarrayitem as string representation.</returns>
        public string Decode_priorityarrayitem(byte[] data, out uint size)
        {
            uint primContLength = 0;
            uint primPrimaryType = Utils.Swap(BitConverter.ToUInt32(data, 0));
            // The last out parameter receives the primitive's byte size; 4 bytes for the type word
            // are added to it.
            string prim = Decode_primitive(data.Skip(4).ToArray(), (BacDataType) primPrimaryType, out primContLength, out size);
            size = size + 4;
            return prim;
        }

        #region PrivateMethods

        private string DecodeUnsignedRange(byte[] data, out uint byteSize)
        {
            uint flags = Utils.Swap(BitConverter.ToUInt32(data, 0));
            uint minValue = Utils.Swap(BitConverter.ToUInt32(data, 4));
            uint maxValue = Utils.Swap(BitConverter.ToUInt32(data, 8));
            byteSize = 12;
            return string.Format("({0},{1},{2})", flags, minValue, maxValue);
        }

        private string DecodeBufferReady(byte[] data, out uint byteSize)
        {
            uint bufferSize = Utils.Swap(BitConverter.ToUInt32(data, 0));
            uint previousNotificationCount = Utils.Swap(BitConverter.ToUInt32(data, 4));
            byteSize = 8;
            return string.Format("({0},{1})", bufferSize, previousNotificationCount);
        }

        private string DecodeOutOfRange(byte[] data, out uint byteSize)
        {
            uint timeDelay = Utils.Swap(BitConverter.ToUInt32(data, 0));
            string[] array = new string[3];
            for(int i = 0; i < 3; i++)
            {
                array[i] = Decode_float(data.Skip(4 + i*4).ToArray());
            }
            // A time delay and three floats, 4 bytes each.
            byteSize = 16;
            return String.Format("({0},{1})", timeDelay, String.Join(",", array));
        }

        private string DecodeFloatingLimit(byte[] data, out uint byteSize)
        {
            uint timeDelay = Utils.Swap(BitConverter.ToUInt32(data, 0));
            // The device-object-property reference takes 20 bytes (offsets 4 to 23), so the three
            // floats start at offset 24.
            string setpoint = Decode_deviceobjectproperty(data.Skip(4).ToArray());
            string[] array = new string[3];
            for (int i = 0; i < 3; i++)
            {
                array[i] = Decode_float(data.Skip(24 + i*4).ToArray());
            }
            byteSize = 36;
            return String.Format("({0},{1},{2})", timeDelay, setpoint, String.Join(",", array));
        }

        private string DecodeCommandFailue(byte[] data, out uint byteSize)
        {
            uint timeDelay = Utils.Swap(BitConverter.ToUInt32(data, 0));
            string feedbackRef = Decode_deviceobjectproperty(data.Skip(4).ToArray());
            // A time delay and a 20-byte device-object-property reference.
            byteSize = 24;
            return String.Format("({0},{1})", timeDelay, feedbackRef);
        }

        private string DecodeChangeOfValue(byte[] data, out uint byteSize)
        {
            uint timeDelay = Utils.Swap(BitConverter.ToUInt32(data, 0));
            byte caseIdentifier = data[4];
            string change = string.Empty;
            // Choice 0 is a bit string, whose size depends on its bit count. Any other choice is a
            // 4-byte float.
            if (caseIdentifier == 0) // CHANGE_BITS
            {
                uint lengthBit, lengthBuffer;
                change = "(" + Decode_bitstring(data.Skip(8).ToArray(), out lengthBit, out lengthBuffer)  + ")";
                // The 8 bytes cover the time delay and the choice word.
                byteSize = lengthBuffer + 8;
            }
            else
            {
                change = Decode_float(data.Skip(8).ToArray());
                byteSize = 12;
            }
            return String.Format("({0},[{1}] {2})", timeDelay, caseIdentifier, change);
        }

        private string DecodeChangeOfState(byte[] data, out uint byteSize)
        {
            uint delay = Utils.Swap(BitConverter.ToUInt32(data, 0));
            uint count = Utils.Swap(BitConverter.ToUInt32(data, 4));
            uint identifier = Utils.Swap(BitConverter.ToUInt32(data, 8));
            // Layout: a delay, a count and an enum tag identifier (4 bytes each), then one 4-byte
            // enum per value. Every value is printed with the same identifier.
            CheckCount(count, data.Length - 12, 4);
            byteSize = 12;
            string[] value = new string[count];
            for (int i = 0; i < count; i++)
            {
                value[i] = string.Format("([{0}] {1})", identifier, Decode_enum(data.Skip(12+i*4).ToArray()));
                byteSize += 4;
            }
            return String.Format("({0},({1}))", delay, String.Join(",", value));
        }

        private string DecodeChangeOfBitString(byte[] data, out uint byteSize)
        {
            uint length;
            uint size;
            uint delay = Utils.Swap(BitConverter.ToUInt32(data, 0));
            string bitstr = Decode_bitstring(data.Skip(4).ToArray(), out length, out size);
            // The bit string's size already includes its own 8-byte header; the extra 4 bytes skip
            // the leading delay word, and the count follows.
            uint count = Utils.Swap(BitConverter.ToUInt32(data, (int)size + 4));
            // The 8 bytes cover the delay and the count.
            byteSize = size + 8;
            data = data.Skip((int)byteSize).ToArray();
            CheckCount(count, data.Length, 8);
            string[] value = new string[count];
            for (int i = 0; i < count; i++)
            {
                value[i] = "(" + Decode_bitstring(data, out length, out size) + ")";
                byteSize += size;
                data = data.Skip((int) size).ToArray();
            }
            return String.Format("({0},({1}),({2}))", delay, bitstr, String.Join(",", value));
        }
        #endregion

        /// <summary>
        /// Decodes a clientCovIncrement.
        /// </summary>
        /// <param name="data">Buffer containing the encoded clientCovIncrement.</param>
        /// <returns>Decoded clientCovIncrement.</returns>
        public string Decode_clientcov(byte[] data)
        {
            uint tag = Utils.Swap(BitConverter.ToUInt32(data, 0));
            // Tag 0 selects the null choice; any other tag reads a float at offset 4.
            if (tag == 0)
            {
                return "[0] NULL";
            }
            return Decode_float(data.Skip(4).ToArray());
        }

        public string Decode_dailySchedule(byte[] data, out uint size)
        {
            uint count = Utils.Swap(BitConverter.ToUInt32(data, 0));
            size = 4;
            // An empty schedule takes only its 4-byte count word.
            if (count == 0)
            {
                return "()";
            }
            data = data.Skip(4).ToArray();
            // Each time-value takes at least 8 bytes.
            CheckCount(count, data.Length, 8);
            string[] text = new string[count];
            for (int i = 0; i < count; i++)
            {
                uint size0;
                text[i] = Decode_timevalue(data, out size0);
                size += size0;
                data = data.Skip((int)size0).ToArray();
            }
            return "(" + String.Join(",", text) + ")";
        }

        /// <summary>
        /// Decodes a primitive type into a string.
        /// </summary>
        /// <param name="data">A series of encoded bytes.</param>
        /// <param name="primitiveType">One of the BACnet primitives.</param>
        /// <param name="bufferSize">Length of the buffer.</param>
        /// <param name="size">Length of the content.</param>
        /// <returns>String representation of the decoded value.</returns>
        public string Decode_primitive(byte[] data, BacDataType primitiveType, out uint bufferSize, out uint size)
        {
            bufferSize = 0;
            // Fixed-width primitives take 4 bytes by default. NULL takes 0 bytes and DOUBLE takes
            // 8. String types set the size themselves through their out parameters.
            size = 4;

            switch (primitiveType)
            {
                case BacDataType.DATA_TYPE_NULL:
                    size = 0;
                    return Decode_null(data);
                case BacDataType.DATA_TYPE_BOOLEAN:
                    return Decode_bool(data);
                case BacDataType.DATA_TYPE_UNSIGNED:
                    return Decode_uint(data);
                case BacDataType.DATA_TYPE_SIGNED:
                    return Decode_int(data);
                case BacDataType.DATA_TYPE_REAL:
                    return Decode_float(data);
                case BacDataType.DATA_TYPE_DOUBLE:
                    size = 8;
                    return Decode_double(data);
                case BacDataType.DATA_TYPE_OCTET_STRING:
                    return Decode_octetstring(data, out bufferSize, out size);
                case BacDataType.DATA_TYPE_CHAR_STRING:
                    return Decode_characterstring(data, out bufferSize, out size);
                case BacDataType.DATA_TYPE_BIT_STRING:
                    return Decode_bitstring(data, out bufferSize, out size);
                case BacDataType.DATA_TYPE_ENUMERATED:
                    return Decode_enum(data);
                case BacDataType.DATA_TYPE_DATE:
                    return Decode_date(data);
                case BacDataType.DATA_TYPE_TIME:
                    return Decode_time(data);
                case BacDataType.DATA_TYPE_OBJECT_IDENTIFIER:
                    return Decode_objectId(data);
                // An unknown type decodes as "INV" with a size of zero, so a caller cannot step
                // past it.
                default:
                    size = 0;
                    return "INV";
            }
        }

        /// <summary>
        /// Each byte is bit-reversed so that the highest bit comes first; only the first "bits"
        /// bits are printed.
        /// </summary>
        private string decodeSimpleBitString(byte[] data, int bits)
        {
            byte[] bytes = data.Select(Utils.BitReverse).ToArray();
            var b = new BitArray(bytes);
            var barray = new bool[bytes.Length * 8];
            b.CopyTo(barray, 0);
            return "(" + String.Join(",", barray.Take(bits).Select(x => x ? "1" : "0")) + ")";
        }

        private string DecodeObjectProperty(byte[] data, bool hasIndex)
        {
            string obj = Decode_objectId(data.Skip(4).Take(4).ToArray());
            uint propId = Utils.Swap(BitConverter.ToUInt32(data.Skip(8).Take(4).ToArray(), 0));
            var sb = new StringBuilder();
            string prop = PropertyValue(propId);
            sb.AppendFormat("({0},{1}", obj, prop);
            if (hasIndex)
            {
                string index = Decode_uint(data.Skip(12).Take(4).ToArray());
                sb.AppendFormat(",{0}", index);
            }
            sb.Append(")");
            return sb.ToString();
        }

        private string DecodeFaultState(byte[] data, out uint size)
        {
            size = 8;

            uint count = Utils.Swap(BitConverter.ToUInt32(data, 0));
            uint propId = Utils.Swap(BitConverter.ToUInt32(data, 4));

            data = data.Skip(8).ToArray();
            // Layout: a count, a property id, then one 4-byte enum per value.
            CheckCount(count, data.Length, 4);
            string[] values = new string[count];
            for (int i = 0; i < count; i++)
            {
                values[i] = Decode_enum(data.Skip(i * 4).Take(4).ToArray());
                size += 4;
            }
            return String.Format("({0}, ({1}))", propId, string.Join(",", values));
        }

        private string DecodeFaultStatusFlags(byte[] data, out uint size)
        {
            // Decodes as a device-object-property reference, which has a fixed size of 20 bytes.
            size = 20;
            return Decode_deviceobjectproperty(data);
        }

        private string DecodeActionCommand(byte[] data, out uint size)
        {
            uint lengthBit, lengthBuffer;
            // Bit 0 of the field word flags the device id at offset 4, and bit 1 flags the index.
            uint fields = Utils.Swap(BitConverter.ToUInt32(data, 0));
            bool hasDevice = ((fields & 0x01) == 0x01);
            bool hasIndex = ((fields & 0x02) == 0x02);

            // The object id is always read from offset 8, even when no device is flagged.
            string device = hasDevice ? Decode_objectId(data.Skip(4).ToArray()) : string.Empty;
            string obj = Decode_objectId(data.Skip(8).ToArray());
            uint prop = Utils.Swap(BitConverter.ToUInt32(data, 12));
            uint arrayIndex = Utils.Swap(BitConverter.ToUInt32(data, 16));
            uint value = Utils.Swap(BitConverter.ToUInt32(data, 20));
            uint priority = Utils.Swap(BitConverter.ToUInt32(data, 24));
            byte postDelay = data[28];
            byte quitOnFailure = data[29];
            // Fixed part: the property at offset 12, the array index at 16, the value at 20, the
            // priority at 24, the post-delay and quit-on-failure bytes at 28 and 29, and the
            // primitive type at 32. The primitive value starts at offset 36.
            uint primitiveType = Utils.Swap(BitConverter.ToUInt32(data, 32));
            string prim = Decode_primitive(data.Skip(36).ToArray(), (BacDataType) primitiveType, out lengthBit,
                out lengthBuffer);
            // The primitive's byte size is taken from the last out parameter. Example: a REAL
            // value gives 36 + 4 = 40 bytes.
            size = 36 + lengthBuffer;
            TagType tag;
            if (!BACnetTypeMap.Type2Tag.TryGetValue(primitiveType, out tag))
            {
                log.ErrorFormat("Cannot handle {0}", primitiveType);
                return null;
            }

            var sb = new StringBuilder("(");

            if (hasDevice)
            {
                sb.AppendFormat("{0},", device);
            }

            sb.AppendFormat("{0},{1},{2},", obj, PropertyValue(prop), Defaultvalue(arrayIndex));
            sb.AppendFormat("[{0}] {1},", (uint)tag, prim);
            // The priority is printed only when the index flag (bit 1) is set, and "-" otherwise.
            // The two bytes are shown as T or F.
            sb.AppendFormat("{0},{1},{2},{3})", Defaultvalue(value), Defaultvalue(hasIndex, priority), Defaultvalue(postDelay != 0), Defaultvalue(quitOnFailure != 0));

            return sb.ToString();
        }

        /// <summary>
        /// Rejects a count that could not fit in the remaining bytes, even with every element at
        /// its smallest size. This stops a corrupt count from allocating a huge array or reading
        /// past the end. Example: 40 bytes left at 8 bytes each allow at most 5 elements. A
        /// negative length counts as zero bytes.
        /// </summary>
        private static void CheckCount(uint count, int available, int minElementSize)
        {
            // The division rounds down, so a partial trailing element is not counted.
            if (count > (uint)(Math.Max(available, 0) / minElementSize))
            {
                throw new ArgumentException(String.Format("Element count {0} exceeds the encoded data", count));
            }
        }

        private static string Defaultvalue(uint value)
        {
            // 0xFFFFFFFF marks an absent value and prints as "-".
            if (value == 0xFFFFFFFF)
            {
                return "-";
            }
            return value.ToString();
        }

        private static string Defaultvalue(bool condition, uint value)
        {
            if (!condition)
            {
                return "-";
            }
            return value.ToString();
        }

        private static string Defaultvalue(bool value)
        {
            return value ? "T" : "F";
        }

        private static string PropertyValue(uint propId)
        {
            return BACnetPropertyMap.GetLongNameFromId(propId);
        }

        private static string PropertyEnumValue(string property, uint enumValue)
        {
            string sEnumValue;
            if (!Valuelist.TryGetValue(property, enumValue, out sEnumValue))
            {
                sEnumValue = enumValue.ToString();
            }

            return sEnumValue;
        }
    }
}
