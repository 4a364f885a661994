using System.Windows.Forms;
using System.Xml.Serialization;

namespace GalraRo
{
	/// <summary>
	/// Class to universally access BACnet BBMD Configuration, including IP_Addresses, Subnet, and port
	/// </summary>
	public class BACnet_BBMD_ListFormat
	{
		/// <summary>
		/// IP Address of Device -- Set to appropriate Default
		/// </summary>
		public string sAddr = "192.168.191.1";
		/// <summary>
		/// IP Subnet Mask - Set to appropriate Default
		/// </summary>
		public string sMask = "255.255.255.255";
		/// <summary>
		/// Port where protocol is listening
		/// </summary>
		public int nPort = 47808;
	}
}
