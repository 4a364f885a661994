namespace DalmeVio.Decompiler
{	using DrasaNo;

	/// <summary>
	/// Class to store the decompiled data 
	/// </summary>
	public class Prop
	{
		/// <summary>
		/// Gets the property id
		/// </summary>
		public uint PropId;
		/// <summary>
		/// Gets the datatype
		/// </summary>
		public BacDataType DataType;
		/// <summary>
		/// Gets the data of this property
		/// </summary>
		public byte[] Data;
		/// <summary>
		/// Gets the flags of the parameterblock
		/// </summary>
		public uint Flags;
		/// <summary>
		/// Constructor for the class
		/// </summary>
		/// <param name="propId"></param>
		/// <param name="dataType"></param>
		/// <param name="data"></param>
		/// <param name="flags"></param>
		public Prop(uint propId, BacDataType dataType, byte[] data, uint flags)
		{
			PropId = propId;
			DataType = dataType;
			Flags = flags;
			Data = data;
		}
	}
}
