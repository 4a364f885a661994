using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;


namespace GalraRo
{
	/// <summary>
	/// Class to manage remote PTP connections
	/// </summary>
	public class BACnet_PTP_ListRemote
	{
		/// <summary>
		/// No tracking
		/// </summary>
		public int nBACnetNo = 1;
		/// <summary>
		/// Remote Device Number
		/// </summary>
		public string sRemoteNo = "";
		/// <summary>
		/// Password for device
		/// </summary>
		public string sPassword = "";
	}

	/// <summary>
	/// Class to manage remote PTP password lists and identities
	/// </summary>
	public class BACnet_PTP_ListPwd
	{
		/// <summary>
		/// Password List
		/// </summary>
		public string sPassword = "";
		/// <summary>
		/// Identification string 
		/// </summary>
		public string sIdentification = "";
	}
}
