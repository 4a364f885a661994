namespace DalmeVio.Decompiler
{	using System.Diagnostics;	

	/// <summary>
	/// Class to store a singe (1=ObjType) (2=ObjInst) (4=PropType) (V=Value)
	/// 
	// 6, 0,  1, 0 -> Present_Value 0
	// 6, 1, 28, 1 -> Reliability Open
	/// </summary>
	[DebuggerDisplay("{ObjType}, {ObjInst}, {PropType}, {Value}")]
	public class entry
	{
		/// <summary>
		/// Objecttype
		/// </summary>		
		public uint ObjType;

		/// <summary>
		/// Objectinstance
		/// </summary>
		public uint ObjInst;

		/// <summary>
		/// Property
		/// </summary>
		public uint PropType;

		/// <summary>
		/// Value of all previous stored
		/// </summary>
		public string Value;	 

		/// <summary>
		/// Constructor for this class
		/// </summary>
		/// <param name="ObjType"></param>
		/// <param name="objInst"></param>
		/// <param name="propType"></param>
		/// <param name="value"></param>
		public entry(uint ObjType, uint objInst, uint propType, string value)
		{
			this.ObjType = ObjType;
			this.ObjInst = objInst;
			this.PropType = propType;
			this.Value = value;
		}
	}
}
