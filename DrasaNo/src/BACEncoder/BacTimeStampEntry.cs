/*
 * Builds a fixed binary layout for time stamps, where each entry is one of three kinds: time of
 * day, sequence number, or full date and time. The array encoder writes a 12-byte header and then
 * one 12-byte record per entry. Each record is a kind byte, three zero bytes and an 8-byte
 * payload, zero-padded to the same size whatever the kind. Encoding an entry of kind none first
 * rewrites that entry in place into an all-unspecified date and time, so the caller's object
 * changes.
 */
using System;
using System.IO;

namespace DrasaNo.BACEncoder
{
    public class BacTimeStampEntry
    {

        /// <summary>
        /// Values run 1 to 3, and the encoder writes the value minus one. So time, sequence and
        /// dateTime become type bytes 0, 1 and 2, and none is never written as such.
        /// </summary>
        public enum EntryType
        {

            none = 0,
            time = 1,
            sequence = 2,
            dateTime = 3,

        }

        public EntryType Entry { get; private set; }
        public int Day { get; private set; }
        public int Month { get; private set; }
        public int Year { get; private set; }
        public int DayOfWeek { get; private set; }
        public int Hour { get; private set; }
        public int Minute { get; private set; }
        public int Second { get; private set; }
        public int Hundredths { get; private set; }
        public ushort Sequence { get; private set; }

        /// <summary>
        /// Convert.ToUInt16 throws OverflowException when Seq is negative or above 65535, even for
        /// entries that are not of the sequence kind.
        /// </summary>
        public BacTimeStampEntry(int E, int H, int M, int S, int Hs, int Y, int Mon, int D, int Wd, int Seq)
        {
            Entry = (EntryType)E;
            Year = Y;
            Month = Mon;
            Day = D;
            DayOfWeek = Wd;
            Sequence = Convert.ToUInt16(Seq);
            Hour = H;
            Minute = M;
            Second = S;
            Hundredths = Hs;
        }

        /// <summary>
        /// The header is bufferSize, the entry count and the fixed value 272, each a 4-byte uint
        /// passed through Swap. Entries follow in array order, so two entries give 12 + 2 × 12 = 36
        /// bytes.
        /// </summary>
        public static byte[] BacEncode(BacTimeStampEntry[] entries, uint bufferSize)
        {
            byte[] bytes;
            using (var stream = new MemoryStream()) {
                using (var writer = new BinaryWriter(stream)) {
                    writer.Write(bufferSize.Swap());
                    writer.Write(((uint)entries.Length).Swap());
                    writer.Write(272u.Swap());
                    foreach (BacTimeStampEntry entry in entries) {
                        writer.Write(BacEncode(entry));
                    }
                    writer.Flush();
                    // GetBuffer returns the whole internal buffer, which can be longer than what
                    // was written; resizing to stream.Length trims the unused tail.
                    bytes = stream.GetBuffer();
                    System.Array.Resize(ref bytes, (int) stream.Length);
                }
            }
            return bytes;
        }

        public static byte[] BacEncode(BacTimeStampEntry e)
        {
            byte[] z = new byte[] { 0, 0, 0, 0, 0, 0 };
            byte[] bytes;
            using (var stream = new MemoryStream()) {
                using (var writer = new BinaryWriter(stream)) {
                    if (e.Entry == EntryType.none)
                    {
                        // This mutates the argument: afterwards the entry reports dateTime with
                        // every field -1. The byte casts below write that as 255 in each of the
                        // eight payload bytes.
                        e.Entry = EntryType.dateTime;
                        e.Year = -1;
                        e.Month = -1;
                        e.Day = -1;
                        e.DayOfWeek = -1;
                        e.Hour = -1;
                        e.Minute = -1;
                        e.Second = -1;
                        e.Hundredths = -1;
                    }
                    writer.Write((byte) (e.Entry - 1));
                    writer.Write(z, 0, 3);
                    switch (e.Entry)
                    {

                        case EntryType.time:
                            writer.Write((byte) e.Hour);
                            writer.Write((byte) e.Minute);
                            writer.Write((byte) e.Second);
                            writer.Write((byte) e.Hundredths);
                            writer.Write(z, 0, 4);
                            break;
                        case EntryType.sequence:
                            writer.Write(e.Sequence.Swap());
                            writer.Write(z, 0, 6);
                            break;
                        case EntryType.dateTime:
                            // Year is stored as an offset from 1900, so 2024 becomes 124; -1 is
                            // kept as 255 to mark an unspecified year.
                            writer.Write(e.Year == -1 ? (byte) 255 : (byte) (e.Year - 1900));
                            writer.Write((byte) e.Month);
                            writer.Write((byte) e.Day);
                            writer.Write((byte) e.DayOfWeek);
                            writer.Write((byte) e.Hour);
                            writer.Write((byte) e.Minute);
                            writer.Write((byte) e.Second);
                            writer.Write((byte) e.Hundredths);
                            break;
                    }
                    writer.Flush();
                    bytes = stream.GetBuffer();
                    System.Array.Resize(ref bytes, (int)stream.Length);
                }
            }
            return bytes;
        }

    }
}
