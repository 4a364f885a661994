/*
 * Holds one action-reference entry parsed from text fields and turns it into binary, either as a
 * single entry, as a list of entries or as a list of lists. Each set* method parses one string
 * into one field and reports whether the string was accepted. Most of them share the two
 * setUintValue overloads, which accept a number or a name looked up in a map. Optional fields use
 * null to mean absent. BacEncode reads the fields directly, so every setter must run before
 * encoding. The two-dimensional BacEncode writes a header and hands each row to the
 * one-dimensional form, which hands each entry to the single-entry form.
 */
using DrasaNo.DataEncoding;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace DrasaNo.BACEncoder
{
    public class BacActionRefEntry
    {
        #region Enums

        /// <summary>
        /// Flag bits written as the first word of each encoded entry; a device and a post delay
        /// together give 1 | 2 = 3.
        /// </summary>
        [Flags]
        private enum Options : uint
        {
            None = 0,
            HasDevice = 1,
            HasPostdelay = 2
        }

        #endregion

        #region Fields

        /// <summary>
        /// Null means no device: HasDevice then stays clear and four zero bytes take the device
        /// identifier's place in the encoding.
        /// </summary>
        public UInt32? deviceInst = null;
        internal UInt32 objType = 0;
        internal UInt32 objInst = 0;
        internal UInt32 propType = 0;
        internal UInt32? propIndex = null;
        internal UInt32? prio = null;
        internal UInt32? postDelay = null;
        internal Boolean quit = false;
        internal Boolean writeSucess = false;
        public BacTaggedValue taggedValue;

        #endregion

        #region Methodes

        /// <summary>
        /// Tries a plain unsigned parse first and only then a lookup of the lowercased text in map,
        /// so map keys must be lowercase; for example "12" gives 12 without touching map, and "Foo"
        /// looks up "foo". result is null when both steps fail, and the return value is simply
        /// whether result was set. If a map is given and value is null, the ToLower call throws.
        /// </summary>
        public static Boolean setUintValue(String value, out UInt32? result,
                                           Dictionary<String, UInt32> map = null)
        {
            UInt32 intValue;

            if (UInt32.TryParse(value, out intValue))
                result = intValue;
            else
            {
                result = null;
                if (map == null) return false;

                String objTypString = value.ToLower();
                if (map.ContainsKey(objTypString))
                    result = map[objTypString];
            }

            return result != null;
        }

        /// <summary>
        /// Uses the same lookup order as the nullable overload, but failure leaves result at 0, so
        /// callers must check the return value to tell a real 0 from a rejected string.
        /// </summary>
        public static Boolean setUintValue(String value, out UInt32 result,
                                           Dictionary<String, UInt32> map = null)
        {
            if (UInt32.TryParse(value, out result))
                return true;

            result = 0;
            if (map == null)
                return false;

            String objTypString = value.ToLower();
            if (!map.ContainsKey(objTypString))
                return false;

            result = map[objTypString];
            return true;
        }

        public Boolean setDeviceInst(String value)
        {
            // A null or empty string clears the device and counts as success, whereas the other
            // optional setters treat "-" as empty.
            if (String.IsNullOrEmpty(value))
            {
                deviceInst = null;
                return true;
            }
            // No map is passed, so a device instance is accepted only as a number.
            return setUintValue(value, out deviceInst);
        }

        public Boolean setObjType(String value, Dictionary<String, UInt32> map)
        {
            return setUintValue(value, out this.objType, map);
        }

        public Boolean setObjInst(String value)
        {
            return setUintValue(value, out this.objInst);
        }

        public Boolean setPropType(String value, Dictionary<String, UInt32> map)
        {
            return setUintValue(value, out propType, map);
        }

        public Boolean setPropIndex(String value)
        {
            // A lone "-", with surrounding whitespace allowed, marks the index as absent. value
            // must not be null because Trim runs first.
            if (value.Trim() == "-")
            {
                propIndex = null;
                return true;
            }
            return setUintValue(value, out propIndex);
        }

        public Boolean setPrio(String value)
        {
            if (value.Trim() == "-")
            {
                prio = null;
                return true;
            }
            return setUintValue(value, out prio);
        }

        public Boolean setPostDelay(String value)
        {
            if (value.Trim() == "-")
            {
                postDelay = null;
                return true;
            }
            return setUintValue(value, out postDelay);
        }

        /// <summary>
        /// The match ignores case but not whitespace. Only "1", "t", "true", "0", "f" and "false"
        /// are accepted; any other text sets quit to false and returns false.
        /// </summary>
        public Boolean setQuit(String value)
        {
            String s_value = value.ToLower();
            if (new String[] { "1", "t", "true" }.Contains(s_value))
            {
                quit = true;
                return true;
            }
            else if (new String[] { "0", "f", "false" }.Contains(s_value))
            {
                quit = false;
                return true;
            }
            else
            {
                quit = false;
                return false;
            }
        }

        /// <summary>
        /// Accepts the same strings and falls back the same way as setQuit.
        /// </summary>
        public Boolean setWriteSucess(String value)
        {
            String s_value = value.ToLower();
            if (new String[] { "1", "t", "true" }.Contains(s_value))
            {
                writeSucess = true;
                return true;
            }
            else if (new String[] { "0", "f", "false" }.Contains(s_value))
            {
                writeSucess = false;
                return true;
            }
            else
            {
                writeSucess = false;
                return false;
            }
        }

        /// <summary>
        /// Writes fields in this order: options, the device identifier or four zero bytes, the
        /// object identifier, the property, the index, the priority, the post delay, the quit and
        /// writeSucess bytes, two zero bytes, and finally the tagged value from dataEncoder. An
        /// absent index or priority is written as UInt32.MaxValue, and an absent post delay as 0.
        /// </summary>
        public static Byte[] BacEncode(BacActionRefEntry entry, IEncoder dataEncoder)
        {
            Byte[] result = null;

            Options options = Options.None;
            Byte[] deviceInst = new Byte[4];
            UInt32 postDelay = 0;

            if (entry.deviceInst != null)
            {
                options |= Options.HasDevice;
                // Object type 8 is paired with the device instance when the device identifier is
                // encoded.
                deviceInst = BacObjectIndentifierEnty.BacEncode((uint)8, entry.deviceInst.Value);
            }

            if (entry.postDelay != null)
            {
                options |= Options.HasPostdelay;
                postDelay = Utils.Swap(entry.postDelay.Value);
            }

            using (MemoryStream fo = new MemoryStream())
            {
                using (BinaryWriter fw = new BinaryWriter(fo))
                {
                    fw.Write(Utils.Swap((UInt32)options));
                    fw.Write(deviceInst);
                    fw.Write(BacObjectIndentifierEnty.BacEncode(entry.objType, entry.objInst));

                    fw.Write(Utils.Swap(entry.propType));

                    // UInt32.MaxValue has every bit set, so it reads the same in either byte order
                    // without a swap.
                    fw.Write(entry.propIndex != null ? Utils.Swap(entry.propIndex.Value) : UInt32.MaxValue);

                    fw.Write(entry.prio != null ? Utils.Swap(entry.prio.Value) : UInt32.MaxValue);

                    fw.Write(postDelay);

                    fw.Write(entry.quit ? (byte)1 : (byte)0);
                    fw.Write(entry.writeSucess ? (byte)1 : (byte)0);

                    // These two zero bytes make the quit and writeSucess group four bytes long.
                    fw.Write(new Byte[] { 0, 0 });

                    fw.Write(dataEncoder.Encode(entry.taggedValue));
                    fw.Flush();

                    // GetBuffer returns the stream's whole internal buffer, which can be longer
                    // than the data written, so the array is cut to fo.Length.
                    result = fo.GetBuffer();
                    Array.Resize(ref result, (int)fo.Length);
                }
            }

            return result;
        }

        /// <summary>
        /// Writes the entry count, then each entry's encoding back to back with no per-entry
        /// length. bufferSize is not written at this level.
        /// </summary>
        public static Byte[] BacEncode(BacActionRefEntry[] entries,
                                       UInt32 bufferSize,
                                       IEncoder dataEncoder)
        {
            Byte[] result = null;

            using (MemoryStream fo = new MemoryStream())
            {
                using (BinaryWriter fw = new BinaryWriter(fo))
                {
                    fw.Write(Utils.Swap((UInt32)entries.Length));
                    foreach (BacActionRefEntry entry in entries)
                    {
                        fw.Write(BacEncode(entry, dataEncoder));
                    }
                    fw.Flush();

                    result = fo.GetBuffer();
                    Array.Resize(ref result, (int)fo.Length);
                }
            }

            return result;
        }

        /// <summary>
        /// Writes a three-word header (bufferSize, the row count and the constant 283), then each
        /// row as its own count followed by its entries.
        /// </summary>
        public static Byte[] BacEncode(BacActionRefEntry[][] entries, 
                                       UInt32 bufferSize, 
                                       IEncoder dataEncoder)
        {
            Byte[] result = null;

            using (MemoryStream fo = new MemoryStream())
            {
                using (BinaryWriter fw = new BinaryWriter(fo))
                {
                    fw.Write(Utils.Swap(bufferSize));
                    fw.Write(Utils.Swap((UInt32)entries.Length));
                    fw.Write(Utils.Swap((UInt32)283));

                    foreach (BacActionRefEntry[] entry in entries)
                    {
                        fw.Write(BacEncode(entry, bufferSize, dataEncoder));
                    }
                    fw.Flush();

                    result = fo.GetBuffer();
                    Array.Resize(ref result, (int)fo.Length);
                }
            }

            return result;
        }
        #endregion
    }
}
