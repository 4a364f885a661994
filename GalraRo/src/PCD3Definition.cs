#region Uses

using System;
using System.Windows.Forms;
using System.Drawing;
using SBACnet_Datatype;

using log4net;
using GalraRo.Strings;

#endregion // Uses

namespace GalraRo
{
	#region Enumerations

	#region EnumFormat

	/// <summary>
	/// Values run from 0 in declaration order; inserting a member renumbers every later one.
	/// </summary>
	public enum EnumFormat
	{
		UNKNOWN,
		INT,
		UINT,
		UINTNN,
		REAL,
		UREAL,
		BOOL,
		STRING,
		DATE,
		TIME,
		DIALOG,
		CHOICE_XML,
		CHOICE_FILE,
		SYMBOL,
		ADDRESS,
		BACOID,
		BACOIDR,
		SYMBOLDEF
	}

	#endregion
	
	#region enum EnumFlag

	/// <summary>
	/// Implicitly numbered from 0; new members belong at the end to keep existing numbers.
	/// </summary>
	public enum EnumFlag
	{
		/// <summary>
		/// Disable Property on runtime.
		/// </summary>
		Disable,

		/// <summary>
		/// Hide Property when BACnet.RealProperties = False and BACnet.VisProperties = False.
		/// </summary>
		Hide,

		/// <summary>
		/// Required property.
		/// </summary>
		Required,

		/// <summary>
		/// Simple Symbol for controller with out table support.
		/// </summary>
		HideSimple,

		/// <summary>
		/// Simple Symbol for controller with out table support.
		/// </summary>
		DisableSimple,

		/// <summary>
		/// Writable since OM-Version: VM_04_20_57_SE
		/// </summary>
		PersistentReadWrite,
		
		/// <summary>
		/// Uses a changeable array with the properties 'Size' and 'No. of Elements'
		/// </summary>
		ArrayLength,

		/// <summary>
		/// Symbol like 'FLAG T' - flags can have up to 250 different symbols
		/// </summary>
		TupelSymbol,

		/// <summary>
		/// Read only symbol! - Warning with Rev 12.
		/// </summary>
		ReadOnly,

		/// <summary>
		/// Read/write symbol.
		/// </summary>
		ReadWrite,

		/// <summary>
		/// Symbol 'Persistent'.
		/// </summary>
		Persistent,

		/// <summary>
		/// Symbol 'Scale'.
		/// </summary>
		Scale,

		/// <summary>
		/// Client Ref: Allow Reading
		/// </summary>
		ClientRead,
		
		/// <summary>
		/// Client Ref: Allow Writing
		/// </summary>
		ClientWrite,
		
		/// <summary>
		/// Client Ref: Allow Polling
		/// </summary>
		ClientPoll,
		
		/// <summary>
		/// Client Ref: Allow COV
		/// </summary>
		ClientCOV,

		/// <summary>
		/// Client Ref: Allow COV-Threshold
		/// </summary>
		ClientThreshold,
		
		/// <summary>
		/// New Symbol-Definition
		/// </summary>
		SExt
	}
	
	#endregion 

	#region EnumRefType
	
	public enum EnumRefType
	{
		All,
		Flag,
		Register
	}
	
	#endregion

	#region enum HideFlags

	public enum HideFlags
	{
		Read,
		Write,
		Persistent,
		Scale
	}

	#endregion

	#region enum HideClientFlags

	public enum HideClientFlags
	{
		Read,
		Write,
		Poll,
		COV,
		Threshold
	}
	
	#endregion // enum HideClientFlags

	#endregion
}

namespace GalraRo
{
	#region Enumerations

	#region Symbol Types

	/// <summary>
	/// Bit values meant to be combined, e.g. R|T = 0x0003. Without [Flags], ToString of a
	/// combination prints only the number.
	/// </summary>
	enum SaiaSymbolType : uint
	{
		// Disabled
		Disable = 0x00,

		/// <summary>
		/// This high bit exceeds int.MaxValue, so the underlying type must stay uint; it lies
		/// outside both masks.
		/// </summary>
		NOVALUE = 0x80000000,

		// Valid PCD3
		PCDTYPEFLAG_R = 0x0001,
		PCDTYPEFLAG_T = 0x0002,
		PCDTYPEFLAG_C = 0x0004,
		PCDTYPEFLAG_F = 0x0008,
		PCDTYPEFLAG_I = 0x0010,
		PCDTYPEFLAG_O = 0x0020,
		PCDTYPEFLAG_X = 0x0040,
		PCDTYPEFLAG_DB = 0x0080,
		PCDTYPEFLAG_DBX = 0x0100,
		PCDTYPEFLAG_IB = 0x0200,
		PCDTYPEFLAG_S = 0x0400,
		/// <summary>
		/// Mask of bits 0–11, which also covers 0x0800; (value &amp; PCDTYPEFLAG_MEDIA) != 0 tests
		/// for any media type.
		/// </summary>
		PCDTYPEFLAG_MEDIA = 0x00000fff,    // all above in one
		PCDTYPEFLAG_COB = 0x00010000,
		PCDTYPEFLAG_XOB = 0x00020000,
		PCDTYPEFLAG_PB = 0x00040000,
		PCDTYPEFLAG_FB = 0x00080000,
		PCDTYPEFLAG_SB = 0x00100000,
		PCDTYPEFLAG_ST = 0x00200000,
		PCDTYPEFLAG_TR = 0x00400000,
		/// <summary>
		/// Mask of bits 16–23; K at 0x10000000 falls outside it.
		/// </summary>
		PCDTYPEFLAG_BLOCKS = 0x00ff0000,    // all above in one
		PCDTYPEFLAG_K = 0x10000000
	}

	#endregion // Symbol Types

	#endregion
}
