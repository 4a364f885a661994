/*
 * Abstract bases for object and property blocks, each holding the data encoder and its identifying
 * values. ToByteArray runs the subclass's Write into a memory stream and returns the written
 * bytes, or null when Write reports failure. An object block keeps an ordered list of property
 * blocks, and its subclass writes them in list order.
 */
#region usings

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using log4net;

using ElveRo.PG5;

#endregion

namespace DrasaNo
{
	public abstract class BacBaseObjectBlock
	{
		#region Public Properties

		public UInt32 Flags { get; set; }
		public UInt32 Object_type { get; private set; }
		public DrasaNo.DataEncoding.IEncoder DataEncoder { get; private set; }

		#endregion Public Properties

		#region Protected Fields

		protected readonly List<BacBasePropertyBlock> PropertyBlocks;

		#endregion Protected Fields

		#region Constructors

		/// <summary>
		/// Each given block goes through AddBlock, so initial blocks get the same ordering, and a
		/// null sequence leaves the list empty.
		/// </summary>
		protected BacBaseObjectBlock(DrasaNo.DataEncoding.IEncoder dataEncoder, uint flags, uint objectType, IEnumerable<BacBasePropertyBlock> bacPropertyBlocks = null)
		{
			this.Flags = flags;

			this.DataEncoder = dataEncoder;

			this.Object_type = objectType;

			this.PropertyBlocks = new List<BacBasePropertyBlock>();

			if (bacPropertyBlocks != null)
			{
				foreach (var block in bacPropertyBlocks)
				{
					this.AddBlock(block);
				}
			}
		}

		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// Keeps property 0x4B first and 0x4F right after it. Adding 0x55, 0x4F, 0x4B gives [0x55],
		/// then [0x4F, 0x55], then [0x4B, 0x4F, 0x55]. Adding 0x4B, 0x55, 0x4F reaches the same
		/// order, because 0x4F goes to index 1 behind a leading 0x4B. A repeated 0x4B or 0x4F is
		/// inserted ahead of the earlier one.
		/// </summary>
		public void AddBlock(BacBasePropertyBlock block)
		{
			switch (block.PropertyId)
			{
				case 0x4B:	// property_list
					this.PropertyBlocks.Insert(0, block);
					return;
				case 0x4F:	// object_name
					var firstPropertyBlock = this.PropertyBlocks.FirstOrDefault();
					if (firstPropertyBlock != null && firstPropertyBlock.PropertyId == 0x4B)
					{
						this.PropertyBlocks.Insert(1, block);
						return;
					}
					else
					{
						this.PropertyBlocks.Insert(0, block);
					}
					return;
				default:
					this.PropertyBlocks.Add(block);
					return;
			}
		}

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
			// Deferred, so the ids reflect the list at enumeration time.
			return this.PropertyBlocks.Select(x => x.PropertyId);
		}

		#endregion Public Methods

		#region Public Abstract Methods

		public abstract bool Write(BinaryWriter fp, ref Exception retException);

		#endregion Public Abstract Methods
	}

	public abstract class BacBasePropertyBlock
	{
		#region Protected Properties

		/// <summary>
		/// BacClientPropertyBlock declares its own Log, which hides this one inside that class.
		/// </summary>
		protected readonly ILog Log = LogManager.GetLogger(typeof (BacBasePropertyBlock));

		#endregion Protected Properties

		#region Public Properties

		public DataEncoding.IEncoder DataEncoder { get; private set; }

		public UInt32 PropertyId { get; set; }
		public BacDataType Datatype { get; set; }
		public BacDataType ListElementDatatype { get; set; }
		public UInt32 Flags { get; set; }
		public Byte[] Data { get; set; }

		#endregion Public Properties

		#region Constructors

		protected BacBasePropertyBlock(DataEncoding.IEncoder dataEncoder, UInt32 propertyId, BacDataType datatype, UInt32 flags, BacDataType listElementDataType)
		{
			this.DataEncoder = dataEncoder;

			this.PropertyId = propertyId;
			this.Datatype = datatype;
			this.ListElementDatatype = listElementDataType;
			this.Flags = flags;
			this.Data = null;
		}

		#endregion Constructors

		#region Public Methods

		public byte[] ToByteArray()
		{
			byte[] result;
			using (var ms = new MemoryStream())
			{
				using (var fp = new BinaryWriter(ms))
				{
					Exception ev = new Exception();

					// On failure this returns null from inside the using blocks, which still
					// dispose the writer and stream.
					if (!this.Write(fp, ref ev))
					{
						return null;
					}
					result = ms.GetBuffer();
					Array.Resize(ref result, (int)ms.Length);
				}
			}
			return result;
		}

		#endregion Public Methods

		public abstract bool Write(BinaryWriter fp, ref Exception retException);
	}
}
