using System;
using System.Collections;

namespace GalraRo
{
	/// <summary>
	/// Data link settings of a device (BACnet/IP and PTP)
	/// </summary>
	public class PCD3Datalink
	{
		/// <summary>
		/// BACnet/IP settings
		/// </summary>
		public IP ip = new IP();

		/// <summary>
		/// Point to point settings
		/// </summary>
		public PTP ptp = new PTP();

		/// <summary>
		/// Default constructor for serializer
		/// </summary>
		public PCD3Datalink()
		{
		}

		/// <summary>
		/// Index of the data bits selection
		/// </summary>
		public int GetDataBits()
		{
			// Maps 5..8 data bits to combo index 0..3, e.g. 7 bits gives index 2; -1 marks a value
			// with no matching entry.
			switch (ptp.port.nDataBits)
			{
				case 5:
					return 0;
				case 6:
					return 1;
				case 7:
					return 2;
				case 8:
					return 3;
				default:
					return -1;
			}
		}

		/// <summary>
		/// Set data bits from selection index
		/// </summary>
		public void SetDataBits(int nIndex)
		{
			// Out-of-range indexes fall back to 8 data bits.
			switch (nIndex)
			{
				case 0:
					ptp.port.nDataBits = 5;
					break;
				case 1:
					ptp.port.nDataBits = 6;
					break;
				case 2:
					ptp.port.nDataBits = 7;
					break;
				case 3:
					ptp.port.nDataBits = 8;
					break;
				default:
					ptp.port.nDataBits = 8;
					break;
			}
		}

		/// <summary>
		/// Set connection type
		/// </summary>
		public void SetConType(int nIndex)
		{
			// Index 0 gives type 1 and index 1 gives type 2; anything else gives type 3, which
			// GetConType reports as index 2.
			ptp.port.nConType = (nIndex == 0 || nIndex == 1) ? nIndex + 1 : 3;
		}

		/// <summary>
		/// Index of the connection type selection
		/// </summary>
		public int GetConType()
		{
			switch (ptp.port.nConType)
			{
				case 1:
					return 0;
				case 2:
					return 1;
				case 3:
					return 2;
				default:
					return -1;
			}
		}

		/// <summary>
		/// Set stop bits from selection index
		/// </summary>
		public void SetStopBits(int nIndex)
		{
			// Index 0 gives 1 stop bit and 1 gives 2; anything else falls back to 1.
			switch (nIndex)
			{
				case 0:
					ptp.port.nStopBits = 1;
					break;
				case 1:
					ptp.port.nStopBits = 2;
					break;
				default:
					ptp.port.nStopBits = 1;
					break;
			}
		}

		/// <summary>
		/// Index of the stop bits selection
		/// </summary>
		public int GetStopBits()
		{
			switch (ptp.port.nStopBits)
			{
				case 1:
					return 0;
				case 2:
					return 1;
				default:
					return -1;
			}
		}

		/// <summary>
		/// Index of the baud rate selection
		/// </summary>
		public int GetBaudRate()
		{
			// Indexes run in ascending rate order, 300 at 0 up to 115200 at 7; the 4800 rate has
			// no entry.
			switch (ptp.port.nBaudRate)
			{
				case 115200:
					return 7;
				case 57600:
					return 6;
				case 38400:
					return 5;
				case 19200:
					return 4;
				case 9600:
					return 3;
				case 2400:
					return 2;
				case 1200:
					return 1;
				case 300:
					return 0;
			}
			// The default nBaudRate of 0 lands here and yields -1 until a rate is chosen.
			return -1;
		}

		/// <summary>
		/// Set baud rate from selection index
		/// </summary>
		public void SetBaudRate(int nIndex)
		{
			switch (nIndex)
			{
				case 7:
					ptp.port.nBaudRate = 115200;
					break;
				case 6:
					ptp.port.nBaudRate = 57600;
					break;
				case 5:
					ptp.port.nBaudRate = 38400;
					break;
				case 4:
					ptp.port.nBaudRate = 19200;
					break;
				case 3:
					ptp.port.nBaudRate = 9600;
					break;
				case 2:
					ptp.port.nBaudRate = 2400;
					break;
				case 1:
					ptp.port.nBaudRate = 1200;
					break;
				case 0:
					ptp.port.nBaudRate = 300;
					break;
				default:
					// Unknown indexes fall back to 38400, index 5.
					ptp.port.nBaudRate = 38400;
					break;
			}
		}

		/// <summary>
		/// Set parity from selection index
		/// </summary>
		public void SetParity(int nIndex)
		{
			// Parity is stored as a lower-case letter: 'n' none, 'e' even, 'o' odd.
			switch (nIndex)
			{
				case 0:
					ptp.port.cParity = 'n';
					break;
				case 1:
					ptp.port.cParity = 'e';
					break;
				case 2:
					ptp.port.cParity = 'o';
					break;
				default:
					ptp.port.cParity = 'n';
					break;
			}
		}

		/// <summary>
		/// Index of the parity selection
		/// </summary>
		public int GetParity()
		{
			// The match is case-sensitive, so an upper-case letter read from a file returns -1.
			switch (ptp.port.cParity)
			{
				case 'n':
					return 0;
				case 'e':
					return 1;
				case 'o':
					return 2;
			}
			return -1;
		}

		/// <summary>
		/// Set handshake from selection index
		/// </summary>
		public void SetHandshake(int nIndex)
		{
			// Handshake letters: 'n' none, 's' index 1, 'h' index 2; unknown indexes give 'n'.
			switch (nIndex)
			{
				case 0:
					ptp.port.cHandshake = 'n';
					break;
				case 1:
					ptp.port.cHandshake = 's';
					break;
				case 2:
					ptp.port.cHandshake = 'h';
					break;
				default:
					ptp.port.cHandshake = 'n';
					break;
			}
		}

		/// <summary>
		/// Index of the handshake selection
		/// </summary>
		public int GetHandshake()
		{
			switch (ptp.port.cHandshake)
			{
				case 'n':
					return 0;
				case 's':
					return 1;
				case 'h':
					return 2;
			}
			return -1;
		}

		/// <summary>
		/// BACnet/IP data link
		/// </summary>
		public class IP
		{
			public bool bEnable = true;
			public int nNetworkNo = 1;
			public int nUDPPort = 47808;
			public string strEnableAutoCon = "C2,C12,C14,C15,C16,U3";
			public int nOPMode = 0;
			public BBMD bbmd = new BBMD();
			public FD fd = new FD();

			public IP()
			{
			}

			/// <summary>
			/// Broadcast management device settings
			/// </summary>
			public class BBMD
			{
				public bool bTwoHop = true;
				/// <summary>
				/// Items are expected to be BACnet_BBMD_ListFormat entries.
				/// </summary>
				public ArrayList alAddr = new ArrayList();

				public BBMD()
				{
				}
			}

			/// <summary>
			/// Foreign device settings
			/// </summary>
			public class FD
			{
				public string sAddr = "192.168.191.1";
				public int nPort = 47808;

				public FD()
				{
				}
			}
		}

		/// <summary>
		/// Point to point data link
		/// </summary>
		public class PTP
		{
			public bool bEnable = false;
			public int nNetworkNo = 2;
			public PortParameter port = new PortParameter();
			public string sAutoCon = "C2,C12,C14,C15,C16,U3";
			public int nIdleTimeOut = 60;
			public int nConTimeOut = 60;
			/// <summary>
			/// alPwd holds BACnet_PTP_ListPwd entries and alRemote holds BACnet_PTP_ListRemote
			/// entries.
			/// </summary>
			public ArrayList alPwd = new ArrayList();
			public ArrayList alRemote = new ArrayList();

			public PTP()
			{
			}

			/// <summary>
			/// Serial port parameters
			/// </summary>
			public class PortParameter
			{
				public int nSaiaPort = 0;
				public int nBaudRate = 0;
				public int nDataBits = 8;
				public int nStopBits = 1;
				public char cParity = 'n';
				public char cHandshake = 'n';
				public int nConType = 3;
				public string sModemInit = "";

				public PortParameter()
				{
				}
			}
		}
	}
}
