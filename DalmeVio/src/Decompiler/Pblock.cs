using System;

namespace DalmeVio.Decompiler
{
	using DrasaNo;
	using System.IO;
	using System.Text;

	/// <summary>
	/// Stores a parameterblock
	/// </summary>
	public class Pblock
	{
		/// <summary>
		/// Gets the index of the device
		/// </summary>
		public uint DeviceInstanceNumber { get; private set; }

		/// <summary>
		/// Gets the object id
		/// </summary>
		public uint ObjectId { get; private set; }
		/// <summary>
		/// Gets the property id
		/// </summary>
		public uint PropertyId { get; private set; }
		/// <summary>
		/// Gets the data type
		/// </summary>
		public BacDataType DataType { get; private set; }
		/// <summary>
		/// Gets the flags
		/// </summary>
		public uint Flags { get; private set; }
		/// <summary>
		/// Gets the byte array of the programfile
		/// </summary>
		public byte[] Data { get; private set; }
		/// <summary>
		/// Method to read in block
		/// </summary>
		/// <param name="buffer">Byte array to read from</param>
		/// <param name="flags"></param>
		/// <returns></returns>
		public bool init(byte[] buffer, uint flags)
		{
			// Buffer layout: four big-endian uint32 fields (device instance, object id, property
			// id, data type) and then the value bytes.
			using (var reader = new BinaryReader(new MemoryStream(buffer)))
			{
				DeviceInstanceNumber = DrasaNo.Utils.Swap(reader.ReadUInt32());
				ObjectId = DrasaNo.Utils.Swap(reader.ReadUInt32());
				PropertyId = DrasaNo.Utils.Swap(reader.ReadUInt32());
				DataType = (BacDataType)DrasaNo.Utils.Swap(reader.ReadUInt32());
				Flags = flags;

				// The value is everything after the 16 header bytes; a remainder of 0 or 1 byte
				// gives an empty array.
				var lengthminusnullterminatinghper = buffer.Length - 16;// 4 * 4;
				Data = lengthminusnullterminatinghper > 1 ? reader.ReadBytes(lengthminusnullterminatinghper) : new byte[0];
			}

			return true;
		}

		public bool initObjectOnly(byte[] buffer, uint flags)
		{
			// Reads only device instance and object id; property id is set to MaxValue and the
			// type to Invalid to mark an object-only block.
			using (var reader = new BinaryReader(new MemoryStream(buffer)))
			{
				DeviceInstanceNumber = DrasaNo.Utils.Swap(reader.ReadUInt32());
				ObjectId = DrasaNo.Utils.Swap(reader.ReadUInt32());
				PropertyId = UInt32.MaxValue;
				DataType = BacDataType.Invalid;
				Flags = flags;

				Data = new byte[0];
			}

			return true;
		}

		/// <summary>
		/// Method to write to a stream
		/// </summary>
		/// <param name="fp"></param>
		public void dump(TextWriter fp)
		{
			try
			{
				fp.WriteLine("Dev {0} Object={1}:{2} Property={3} Flags={4} Datatype={5}\n{6}",
					DeviceInstanceNumber, GetType(ObjectId), GetInstance(ObjectId), PropertyId, Flags, DataType, DrasaNo.Utils.HexDump(Data, 16));
				fp.Flush();
			}
			catch (IOException) { }
		}
		/// <summary>
		/// Method to return the dump information as a string
		/// </summary>
		/// <returns></returns>
		public string dump()
		{
			byte[] dataBuffer;
			using (var ms = new MemoryStream())
			{
				using (var sw = new StreamWriter(ms))
				{
					dump(sw);
					// GetBuffer may be longer than the written data, so it is cut to ms.Length.
					// The returned text is ASCII-decoded.
					dataBuffer = ms.GetBuffer();
					Array.Resize(ref dataBuffer, (int)ms.Length);
				}
			}
			return Encoding.ASCII.GetString(dataBuffer);
		}
        /// <summary>
        /// Object id packing: type in the upper 10 bits, instance in the lower 22. For example,
        /// 0x00400005 gives type 1 and instance 5.
        /// </summary>
        public static uint GetType(uint x) { return x >> 22; }
        public static uint GetInstance(uint x) { return x & ((1 << 22) - 1); }
	}
}
