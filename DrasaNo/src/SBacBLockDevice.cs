/*
 * Builds nested client block records: a device block holds object blocks, and each object block
 * holds property blocks. Each Write serializes its own fields and then calls every child's Write
 * on its in-memory writer. That makes each child's header and payload part of the parent's
 * payload. The parent then computes a CRC32 over that payload and writes its own Header before it.
 * Device and object blocks identify their target either by number or by name; the constructor
 * chooses, and recType keeps the choice, which sets both the header's record type and the payload
 * layout.
 */
#region NameSpaces

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using log4net;
using ElveRo.PG5;

#endregion

namespace DrasaNo
{
	#region class BacBaseDeviceBlock

	public abstract class BacBaseDeviceBlock
	{
		#region Private Properties

		/// <summary>
		/// Messages from this base class go to the logger named after BacBasePropertyBlock.
		/// </summary>
		protected readonly ILog Log = LogManager.GetLogger(typeof (BacBasePropertyBlock));

		#endregion Private Properties

		#region Public Properties

		public UInt32 BufferSizeInUse { get; set; }
		/// <summary>
		/// BacClientDeviceBlock.Write sets this to the CRC of the payload it last wrote.
		/// </summary>
		public UInt32 BlockCrc { get; protected set; }

		public DrasaNo.DataEncoding.IEncoder DataEncoder { get; private set; }

		/// <summary>
		/// List order is the order in which Write emits the object blocks.
		/// </summary>
		protected readonly List<BacBaseObjectBlock> ObjectBlocks;

		#endregion Public Properties

		#region Constructors

		/// <summary>
		/// Blocks passed in go through AddBlock one by one, so the ordering rule applies to them
		/// too; a null sequence leaves the list empty.
		/// </summary>
		protected BacBaseDeviceBlock(DrasaNo.DataEncoding.IEncoder dataEncoder, IEnumerable<BacBaseObjectBlock> bacBaseObjectObjects = null)
		{
			this.BufferSizeInUse = 0;
			this.DataEncoder = dataEncoder;

			this.ObjectBlocks = new List<BacBaseObjectBlock>();

			if (bacBaseObjectObjects != null)
			{
				foreach (var block in bacBaseObjectObjects)
				{
					this.AddBlock(block);
				}
			}
		}

		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// Type 8 blocks are inserted at index 0 and others appended, so adding A (type 2), D (type
		/// 8), B (type 3) gives D, A, B. A second type 8 block lands ahead of the first.
		/// </summary>
		public void AddBlock(BacBaseObjectBlock block)
		{
			if (block.Object_type == 8)		// 8 == Device
			{
				ObjectBlocks.Insert(0, block);
			}
			else
			{
				ObjectBlocks.Add(block);
			}

			Log.DebugFormat("addBlock: type={0}({0:X})", block.Object_type);
		}

		/// <summary>
		/// Returns null when Write reports failure; the exception object passed to Write is not
		/// handed back.
		/// </summary>
		public byte[] ToByteArray()
		{
			byte[] result = null;
			using (var ms = new MemoryStream())
			{
				using (var fp = new BinaryWriter(ms))
				{
					Exception ev = new Exception();

					if (this.Write(fp, ref ev))
					{
						result = ms.GetBuffer();
						Array.Resize(ref result, (int)ms.Length);
					}
				}
			}
			return result;
		}

		public IEnumerable<uint> GetIds()
		{
			// Select is deferred, so the sequence reflects the list when it is enumerated, and it
			// yields object types, not instance numbers.
			return ObjectBlocks.Select(x => x.Object_type);
		}
		#endregion Public Methods

		public abstract bool Write(BinaryWriter fp, ref Exception retException);
	}

	#endregion class BacBaseDeviceBlock

	#region class BacClientDeviceBlock

	public class BacClientDeviceBlock : BacBaseDeviceBlock
	{
		#region Private Properties

		/// <summary>
		/// Number mode stores the client instance number and leaves the name null. Name mode stores
		/// the name and sets the number to 0xFFFFFFFF.
		/// </summary>
		private readonly UInt32 clientInstanceNumber;
		private readonly UInt32 serverInstanceNumber;
		private readonly BacString clientInstanceName;

		private readonly DeviceCliFlags clientFlags;

		/// <summary>
		/// Chooses the header record type, and whether Write emits the client number or the encoded
		/// name.
		/// </summary>
		private RecType recType;

		/// <summary>
		/// Hides the base logger: Write here logs through this one, while AddBlock, defined in the
		/// base class, logs through the base logger.
		/// </summary>
		protected new readonly ILog Log = LogManager.GetLogger(typeof(BacClientDeviceBlock));

		#endregion Private Properties

		#region Constructors

		public BacClientDeviceBlock(DrasaNo.DataEncoding.IEncoder dataEncoder, UInt32 clientInstanceNumber, UInt32 serverInstanceNumber, DeviceCliFlags clientFlags, IEnumerable<BacClientObjectBlock> bacClientObjects = null)
			: base(dataEncoder, bacClientObjects)
		{
			this.clientInstanceNumber = clientInstanceNumber;
			this.serverInstanceNumber = serverInstanceNumber;

			this.clientInstanceName = null;

			this.clientFlags = clientFlags;
			this.recType = RecType.BACNET_CLIENT_DEVICE_BLOCK;
		}

		public BacClientDeviceBlock(DrasaNo.DataEncoding.IEncoder dataEncoder, BacString clientInstanceName, UInt32 serverInstanceNumber, DeviceCliFlags clientFlags, IEnumerable<BacClientObjectBlock> bacClientObjects = null)
			: base(dataEncoder, bacClientObjects)
		{
			this.clientInstanceName = clientInstanceName;
			this.serverInstanceNumber = serverInstanceNumber;

			this.clientInstanceNumber = 0xFFFFFFFF;

			this.clientFlags = clientFlags;
			this.recType = RecType.BACNET_CLIENT_DEVICE_NAME_BINDING_BLOCK_DESCRIPTOR;
		}

		#endregion Constructors

		#region Public Methods

		public override bool Write(BinaryWriter fp, ref Exception retException)
		{
            Exception myException = new Exception();

		    byte[] bytebuffer;
            using (var blockStream = new MemoryStream())
            {
                using (var memwriter = new BinaryWriter(blockStream))
                {
                    // Payload: server instance number, then the client instance number or encoded
                    // client name, then the object block count, then each object block's full
                    // record.
                    memwriter.Write(Utils.Swap(serverInstanceNumber));

                    if (this.recType == RecType.BACNET_CLIENT_DEVICE_BLOCK)
                    {
                        memwriter.Write(Utils.Swap(this.clientInstanceNumber));
                    }
                    else
                    {
                        memwriter.Write(this.DataEncoder.EncodeSimpleString(this.clientInstanceName));
                    }

                    memwriter.Write(Utils.Swap((UInt32)this.ObjectBlocks.Count));

                    // Any stops at the first block whose Write returns false, and that block's
                    // error is in myException. Returning from inside the using blocks discards the
                    // partly filled buffer.
                    if (this.ObjectBlocks.Any(b => !b.Write(memwriter, ref myException)))
                    {
                        return Utils.ThrowOrReturn(ref retException, myException, "Write Block failed", Log);
                    }
					memwriter.Flush();

                    bytebuffer = blockStream.GetBuffer();
                    Array.Resize(ref bytebuffer, (int)blockStream.Length);
                }
            }    

            // The CRC covers only the payload, and the header carries the device's clientFlags.
            this.BlockCrc = LanverexLib.Crc32(bytebuffer, bytebuffer.Length);
            var blockHeader = new Header(this.recType, (uint)this.clientFlags, (uint)bytebuffer.Length, this.BlockCrc);

			if (!blockHeader.write(fp, ref myException))
			{
				return Utils.ThrowOrReturn(ref retException, myException, "Write header failed", Log);
			}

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
            }
			return true;
		}

		public static BacBaseDeviceBlock Read (BinaryReader fp, ref Exception retException)
		{
			return null;
		}

		#endregion Public Methods
	}

	#endregion class BacClientDeviceBlock

	#region class BacClientObjectBlock

	public class BacClientObjectBlock : BacBaseObjectBlock
	{
		#region Private Properties

		/// <summary>
		/// One static logger is shared by all instances of this class.
		/// </summary>
		private readonly static ILog log = LogManager.GetLogger(typeof(BacClientObjectBlock));

		/// <summary>
		/// Holds 0xFFFFFFFF when the object is identified by name.
		/// </summary>
		public UInt32 Object_identifier { get; private set; }

		private RecType recType;
		#endregion Private Properties

		#region Public Properties

		public BacString Object_name { get; private set; }

		#endregion Public Properties

		#region Constructors

		public BacClientObjectBlock(DrasaNo.DataEncoding.IEncoder dataEncoder, ObjectCliFlags flags, uint objectType, uint objectId, IEnumerable<BacClientPropertyBlock> bacPropertyBlocks = null)
			: base(dataEncoder, (uint)flags, objectType, bacPropertyBlocks)
		{
			this.Object_identifier = objectId;
			this.Object_name = null;
			this.recType = RecType.BACNET_CLIENT_OBJECT_BLOCK_DESCRIPTOR;
			
			log.DebugFormat("Create: {0}:{1} flags={2}", Object_type, Object_identifier, FlagsExtensions.ToString(flags));
		}

		public BacClientObjectBlock(DrasaNo.DataEncoding.IEncoder dataEncoder, ObjectCliFlags flags, uint objectType, BacString objectName, IEnumerable<BacClientPropertyBlock> bacPropertyBlocks = null)
			: base(dataEncoder, (uint)flags, objectType, bacPropertyBlocks)
		{
			this.Object_name = objectName;
			this.Object_identifier = 0xFFFFFFFF;
			this.recType = RecType.BACNET_CLIENT_OBJECT_NAME_BINDING_BLOCK_DESCRIPTOR;

			log.DebugFormat("Create: {0}:{1} flags={2}", Object_type, Object_name, FlagsExtensions.ToString(flags));
		}

		#endregion Constructors

		#region Public Methods

		public override bool Write(BinaryWriter fp, ref Exception retException)
		{
            Exception myException = new Exception();

            byte[] bytebuffer;
            
			using (var blockStream = new MemoryStream())
            {
                using (var memwriter = new BinaryWriter(blockStream))
                {
                    if (this.recType == RecType.BACNET_CLIENT_OBJECT_BLOCK_DESCRIPTOR)
                    {
                        // Shift binds tighter than OR, so the type fills the bits above bit 21 and
                        // the identifier the low 22 bits. Type 2 with id 5 gives 0x00800005, and
                        // an identifier of 2^22 or more overlaps the type bits.
                        var encObjId = (this.Object_type << 22 | this.Object_identifier);
                        memwriter.Write(Utils.Swap(encObjId));
                    }
                    else
                    {
                        // In name mode the type is not packed; it follows the encoded name as its
                        // own swapped word.
                        memwriter.Write(this.DataEncoder.EncodeSimpleString(this.Object_name));
                        memwriter.Write(Utils.Swap(this.Object_type));
                    }
                    // The property count comes before the property records, and each child's Write
                    // emits its record with its own header.
                    memwriter.Write(Utils.Swap((UInt32)this.PropertyBlocks.Count));

                    // Stops at the first property block that fails, and that block's error is
                    // passed on through myException.
                    if (this.PropertyBlocks.Any(b => !b.Write(memwriter, ref myException)))
                    {
                        return Utils.ThrowOrReturn(ref retException, myException, "Write Block failed", log);
                    }
					memwriter.Flush();

                    bytebuffer = blockStream.GetBuffer();
                    Array.Resize(ref bytebuffer, (int)blockStream.Length);
                }    
            }
            var blockCrc = LanverexLib.Crc32(bytebuffer, bytebuffer.Length);

            // The header flags are the ObjectCliFlags value given to the constructor, stored as
            // Flags in the base class.
            var blockHeader = new Header(this.recType, this.Flags, (uint)bytebuffer.Length, blockCrc);

			if (!blockHeader.write(fp, ref myException))
			{
				return Utils.ThrowOrReturn(ref retException, myException, "Write header failed", log);
			}

			try
			{
				fp.Write(bytebuffer);
				fp.Flush();
			}
			catch (IOException ex)
			{
				return Utils.ThrowOrReturn(ref retException, ex, "Write data failed", log);
			}

			if (log.IsDebugEnabled)
			{
                log.Debug(blockHeader.ToString());
            }
			return true;
		}

		public static BacBaseObjectBlock Read(BinaryReader fp, ref Exception retException)
		{
			return null;
		}

		#endregion Public Methods
	}

	#endregion class BacClientObjectBlock
}
