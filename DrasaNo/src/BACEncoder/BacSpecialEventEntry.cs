/*
 * Represents one special-event entry: a calendar entry or an object identifier, with a priority
 * and a list of time values. It encodes that into binary. The single-entry BacEncode writes the
 * type byte, the type's body, then the priority and the time values through BacTimeValueEntry. The
 * array overload writes a three-word header and joins those encodings.
 */
using System;
using System.IO;

namespace DrasaNo.BACEncoder
{
    public class BacSpecialEventEntry
    {
        /// <summary>
        /// The ET_ names alias the first two values, so both spellings encode to the same byte.
        /// </summary>
        public enum EntryType
        {
            Calendar = 0,
            ObjectIdentifier = 1,
            ET_calendar = Calendar,
            ET_schedule = ObjectIdentifier
        }

        public EntryType type { get; private set; }
        public int priority { get; private set; }
        public BacTimeValue[] timeValues { get; private set; }
        public BacCalendarEntry calendarEntry { get; private set; }
        public UInt32 objectType { get; private set; }
        public UInt32 objectId { get; private set; }

        public BacSpecialEventEntry(EntryType type, int priority, BacTimeValue[] timeValues, 
            BacCalendarEntry calendarEntry, UInt32 objectType, UInt32 objectId)
        {
            this.type = type;
            this.priority = priority;
            this.timeValues = timeValues;
            this.calendarEntry = calendarEntry;
            this.objectType = objectType;
            this.objectId = objectId;
        }

        public static Byte[] BacEncode(BacSpecialEventEntry entry)
        {
            Byte[] dummy = new Byte[8];
            Byte[] result = null;

            using (MemoryStream fo = new MemoryStream())
            {
                using (BinaryWriter fw = new BinaryWriter(fo))
                {
                    fw.Write((byte)entry.type);
                    fw.Write(dummy, 0, 3);

                    // Only the Calendar type reads calendarEntry. Every other type writes
                    // objectType and objectId as an identifier followed by eight zero bytes.
                    if (entry.type == EntryType.Calendar)
                        fw.Write(BacCalendarEntry.BacEncode(entry.calendarEntry));

                    else
                    {
                        fw.Write(BacObjectIndentifierEnty.BacEncode(entry.objectType,
                            entry.objectId));
                        fw.Write(dummy);
                    }

                    // priority is cast to uint without a check, so a negative value such as -1 is
                    // written as 0xFFFFFFFF.
                    fw.Write(Utils.Swap((uint)entry.priority));
                    // timeValues must not be null. An empty array writes a count of 0 and nothing
                    // after it.
                    fw.Write(Utils.Swap((uint)entry.timeValues.Length));
                    foreach(BacTimeValue timeValue in entry.timeValues)
                        fw.Write(BacTimeValueEntry.BacEncode(timeValue));
                    fw.Flush();

                    result = fo.GetBuffer();
                    Array.Resize(ref result, (int)fo.Length);
                }
            }

            return result;
        }

        public static Byte[] BacEncode(BacSpecialEventEntry[] entries, uint bufferByteSize)
        {
            Byte[] result;

            using (MemoryStream fo = new MemoryStream())
            {
                using (BinaryWriter fw = new BinaryWriter(fo))
                {
                    fw.Write(Utils.Swap(bufferByteSize));
                    fw.Write(Utils.Swap((UInt32)entries.Length));
                    // The header is the buffer size, the count and the constant 266.
                    fw.Write(Utils.Swap((UInt32)266));

                    foreach (BacSpecialEventEntry entry in entries)
                    {
                        fw.Write(BacEncode(entry));
                    }

                    fw.Flush();
                    result = fo.GetBuffer();
                    Array.Resize(ref result, (int)fo.Length);
                }
            }
            return result;

        }
    }

}
