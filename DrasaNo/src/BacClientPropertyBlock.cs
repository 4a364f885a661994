/*
 * Serializes one client property setting as a block. The fields are packed into a 24-byte payload
 * and a CRC32 is taken over it. A Header carrying the record type, the flags, the payload length
 * and the CRC is then written to the output ahead of the payload. Failures while writing the
 * header or payload go to Utils.ThrowOrReturn together with retException, and the method returns
 * its result.
 */
using System;
using System.IO;

using log4net;
using ElveRo.PG5;

namespace DrasaNo
{
	#region class BacClientPropertyBlock

	public class BacClientPropertyBlock : BacBasePropertyBlock
	{
		#region Private Properties

		/// <summary>
		/// This logger is named after this class, and the constructor and Write log through it.
		/// </summary>
		protected readonly ILog Log = LogManager.GetLogger(typeof(BacClientPropertyBlock));

		#endregion Private Properties

		#region Public Properties

		public uint PollInterval { get; private set; }

		public uint ResubInterval { get; private set; }

		public float PlcIncrement { get; private set; }

		public byte EnableWrite { get; private set; }

		public byte UsePlcIncrement { get; private set; }

		public byte Priority { get; private set; }
		#endregion Public Properties

		#region Constructors

		public BacClientPropertyBlock(DrasaNo.DataEncoding.IEncoder dataEncoder, uint propertyId, BacDataType datatype, PropertyCliFlags flags, UInt32 pollInterval, UInt32 resubInterval, Single plcIncrement, byte enableWrite, byte usePlcIncrement, BacDataType listElementDataType, byte priority)
			: base(dataEncoder, propertyId, datatype, (uint)flags, listElementDataType)
		{
			Log.DebugFormat("Create: propertyID={0} datatype={1} flags={2} poll={3} resub={4} usePlcInc={5} plcInc={6} enableWrite={7} listDatatype={8} priority={9}", propertyId, datatype, FlagsExtensions.ToString(flags), pollInterval, resubInterval, usePlcIncrement, plcIncrement, enableWrite, listElementDataType, priority);
			this.PollInterval = pollInterval;
			this.ResubInterval = resubInterval;
			this.PlcIncrement = plcIncrement;
			this.EnableWrite = enableWrite;
			this.UsePlcIncrement = usePlcIncrement;
			this.Priority = priority;
		}

		#endregion Constructors

		#region Public Methods

		public override bool Write(BinaryWriter fp, ref Exception retException)
		{
		    byte[] bytebuffer;
            using (var blockStream = new MemoryStream())
            {
                using (var memwriter = new BinaryWriter(blockStream))
                {
                    // Payload layout: property id, data type, poll interval and resubscription
                    // interval as four swapped 32-bit words. Then come the enable-write,
                    // use-increment and priority bytes, one zero pad byte, and the 4-byte float,
                    // 24 bytes in all.
                    memwriter.Write(Utils.Swap(this.PropertyId));
                    memwriter.Write(Utils.Swap((UInt32)this.Datatype));

                    memwriter.Write(Utils.Swap(this.PollInterval));
                    memwriter.Write(Utils.Swap(this.ResubInterval));

                    memwriter.Write(this.EnableWrite);
                    memwriter.Write(this.UsePlcIncrement);
                    memwriter.Write(this.Priority);
                    // new byte() is 0; this pad byte makes the float start at offset 20.
                    memwriter.Write(new byte());

                    var floatbytes = BitConverter.GetBytes(this.PlcIncrement);
                    // BitConverter yields the float in machine byte order, and reversing the array
                    // flips that order before it is written.
                    Array.Reverse(floatbytes);
                    memwriter.Write(floatbytes);

                    memwriter.Flush();

                    bytebuffer = blockStream.GetBuffer();
                    Array.Resize(ref bytebuffer, (int)blockStream.Length);
                }
            }

		    // The CRC covers only the payload bytes, not the header.
		    var blockCrc = LanverexLib.Crc32(bytebuffer, bytebuffer.Length);

			Header blockHeader = new Header(RecType.BACNET_CLIENT_PROPERTY_BLOCK_DESCRIPTOR, this.Flags, (uint)bytebuffer.Length, blockCrc);

			Exception myException = new Exception();

			if (!blockHeader.write(fp, ref myException))
			{
				return Utils.ThrowOrReturn(ref retException, myException, "Write header failed", Log);
			}

			// Only IOException is caught here; any other exception from the writer reaches the
			// caller.
			try
			{
				fp.Write(bytebuffer);
				fp.Flush();
			}
			catch (IOException ex)
			{
				return Utils.ThrowOrReturn(ref retException, ex, "Write data failed", Log);
			}

			if (Log.IsDebugEnabled)
			{
                Log.Debug(blockHeader.ToString());
			    Log.Debug(Utils.HexDump(bytebuffer, 16));
			}
			return true;
		}

		public static BacBasePropertyBlock Read(BinaryReader fp, ref Exception retException)
		{
			return null;
		}

		#endregion Public Methods
	}

	#endregion class BacClientPropertyBlock

}
