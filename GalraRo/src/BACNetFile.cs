/*
 * Reads and writes BACnet configuration text files (*.bnt) into and out of a PCD3Config. Import
 * walks the file line by line. ParseCommand strips comments and splits each line into key, value
 * and flags, ParseHeader decodes bracketed section lines, and a section state decides how each
 * data line is used. Device and object sections go to ReadDevice and ReadObject, which read on
 * until the next header and hand that line back for the main loop to reprocess. Export writes the
 * config back in the same syntax plus a .xref list of %(symbol) references, with
 * BuildPropFlagsString producing the flag text that SetPropFlags and SetClPropFlags parse on
 * import. Header tags the importer does not know are kept in a static dictionary shared by every
 * instance and written back on export.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Linq;
using log4net;
using GalraRo.Components;
using GalraRo.Strings;

namespace GalraRo
{
	/// <summary> Class to d'e/import BACnet *.bnt files. </summary>
	class BACNetFile
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// File name, without directory, of the .bnt being exported. Export sets it at the start,
		/// BuildSymbolInfo reads it for each .xref line, and Export's finally block resets it to
		/// null, so it is null outside an export.
		/// </summary>
		private       string m_bntFileName;

		/// <summary>
		/// Finds a symbol reference written as %(name) in a property value; group 1 holds the name,
		/// so "%(Temp1)" gives Temp1. Only the first match in a value is used.
		/// </summary>
		private static readonly Regex s_symbol_re = new Regex(@"%\(([^)]+)\)");

		/// <summary>the array for the "importLog"</summary>
		internal ArrayList sError = new ArrayList();

		/// <summary>Instanz on PCD3Config.</summary>
		private readonly PCD3Config pcd3Config = null;

		/// <summary>
		/// Decodes the inside of a section line once the brackets are removed: an optional device
		/// id (digits or quoted text), an optional dot, a type shortcut, whitespace and an instance
		/// (digits or quoted). "12.ai 3" gives 12, ai, 3, and "ai 3" gives ai, 3 after ParseHeader
		/// drops the empty first group. The match is not anchored, and one-word headers such as
		/// "header" fail it.
		/// </summary>
		public static Regex ParseHeaderRegex = new Regex(
			@"((?:\d+)|\""(?:\\.|[^""\\])*(?:[^""]+)\"")?\.?([_A-Z-]+)\s+((?:\d+)|\""(?:\\.|[^""\\])*\"")",
			RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace
		);

		/// <summary>
		/// Header tags Import does not recognise, keyed by lower-case tag. Being static, the
		/// dictionary is shared by every BACNetFile and the shown code never clears it, so tags
		/// from one import are written by any later Export, and a repeated tag overwrites the
		/// earlier value.
		/// </summary>
		private static Dictionary<string, string> UnknownHeaderTags = null;
		/// <summary>
		/// Format version that Export writes as mayor-version; CheckVersion compares the file's
		/// mayor-version against it as text.
		/// </summary>
		public static string actual_mayor_version = "4";
  		public static string actual_minor_version = "0";
		
		/// <summary>
		/// States of Import's section parser: each bracketed header sets the state, and the key =
		/// value lines after it are interpreted according to that state.
		/// </summary>
		internal enum EnumHeader
		{
			none	= 0,
			Device	= 1,
			Object	= 2,
			DataLink= 3,
			IP		= 4,
			FD		= 5,
			BBMD	= 6,
			PTP		= 7,
			Virtual	= 8,
			BBMD_Addr_Count = 9,
			Header = 10,
		}


		/// <summary>Init BACNetFile from PCD3Config.</summary>
		internal BACNetFile(PCD3Config conf)
		{
			pcd3Config			= conf;
			m_bntFileName		= null;
		}


		/// <summary> Import the PCD3Config from *.bnt</summary>
		/// <returns> Returns false in case of any import error.</returns>
		internal bool Import(IWin32Window owner, string sPathName, bool bIgnoreVersion)
		{
			// Fills pcd3Config from a .bnt file. Errors in single lines are only collected in
			// sError and reading goes on. An exception while handling a line, or while opening or
			// reading the file, ends the import with false and a message box, and lines already
			// applied stay in pcd3Config.
			if (pcd3Config==null) return false;

			// Current section; it starts as none, so data lines before any header are logged as
			// not understood.
			EnumHeader	eHeader = EnumHeader.none;
			string		sMayor	= "";
			string		sMinor	= "";
			// Defaults for a [header] that lacks character_set or standard. They are copied onto
			// each device that ReadDevice returns here, so [header] must come before the device
			// sections for its values to apply.
			string		sCharSet= "ANSI";
			string		sStandard="2004";

			log.InfoFormat("Bnt reader encoding is {0} ({1})", PCD3Config.BntInputFileEncoding        , PCD3Config.BntInputFileEncoding.WebName);
			log.InfoFormat("Bnt writer encoding is {0} ({1})", PCD3Config.BntOutputFileEncoding       , PCD3Config.BntOutputFileEncoding.WebName);
			log.InfoFormat("Asm writer encoding is {0} ({1})", PCD3Config.AsmOutputFileEncoding       , PCD3Config.AsmOutputFileEncoding.WebName);
			log.InfoFormat("Csv reader encoding is {0} ({1})", PCD3Config.CsvInEncoding               , PCD3Config.CsvInEncoding.WebName);
			log.InfoFormat("Csv writer encoding is {0} ({1})", PCD3Config.CsvOutEncoding              , PCD3Config.CsvOutEncoding.WebName);

			try
			{
				// With byte-order-mark detection on, a BOM in the file overrides
				// BntInputFileEncoding.
				using (StreamReader sr = new StreamReader(sPathName, PCD3Config.BntInputFileEncoding, true))
				{
					string				sLine		= "";
					PCD3Device			ioDevice	= null;
					PCD3Object			ioObject	= null;
					BACnet_BBMD_ListFormat	aBBMD		= null;
					// Set when ReadDevice or ReadObject stopped at the next header; the loop then
					// reprocesses sLine instead of reading a new line, so that header is not lost.
					bool				evalLine	= false;

					// The data link is rebuilt from scratch with IP off, so IP ends up enabled
					// only if the file has a data_link section of type ip.
					pcd3Config.pcd3Datalink		= new PCD3Datalink();
					pcd3Config.pcd3Datalink.ip.bEnable		= false;

					// Short-circuit order matters: while evalLine is set, ReadLine is not called
					// and the pending header in sLine is parsed.
					while (evalLine || ((sLine = sr.ReadLine())!=null))
					{
						evalLine = false;
						try
						{
							// Null means a blank or comment-only line. A header line without '='
							// comes back as one element holding the bracketed text.
							string[] dataInLine = ParseCommand(sLine);
							if (dataInLine==null) continue;

							// Null unless the first element starts with '['.
							string[] sData = ParseHeader(dataInLine[0]);

							if (sData!=null)
							{
								// One-word sections match case-sensitively in lower case. fd and
								// bbmd also choose the IP operating mode (1 or 2), which
								// ExportDataLink later uses to pick the subsection it writes.
								if			(sData[0] == "header")		{ eHeader = EnumHeader.Header; }
								else if		(sData[0] == "data_link")	{ eHeader = EnumHeader.DataLink; }
								else if		(sData[0] == "fd")			{ eHeader = EnumHeader.FD; pcd3Config.pcd3Datalink.ip.nOPMode = 1; }
								else if		(sData[0] == "bbmd")		{ eHeader = EnumHeader.BBMD; pcd3Config.pcd3Datalink.ip.nOPMode = 2; }
								else if		(sData.GetLength(0)==2 || sData.GetLength(0) == 3)
								{
									// Two parts whose type equals the server device shortcut start
									// the server device section; its instance must be numeric,
									// because int.Parse throwing ends the import.
									if (sData.GetLength(0) == 2 && sData[0] == pcd3Config.DefaultServerDevice.sShortcut)
									{
										string dataNotInUse = null;
										ioDevice = ReadDevice(sr, ref dataNotInUse, int.Parse(sData[1]), string.Empty,	true);
										ioDevice.CharacterSet = sCharSet;
										ioDevice.Standard = sStandard;

										pcd3Config.AddDevice(ioDevice);

										// ReadDevice leaves dataNotInUse null only at end of file,
										// so the loop stops there; otherwise the header it stopped
										// at is fed back in.
										if (dataNotInUse != null) { evalLine = true; sLine = dataNotInUse; } else break;
									}
									else
									{
										// Any other two-part header is a server object and belongs
										// to the server device already in the config, so the
										// server device section has to come first.
										if (sData.GetLength(0) == 2)
										{
											ioDevice = pcd3Config.GetServerDevice();
											if (ioDevice == null)
											{
												sError.Add("Object has no Device: " + sLine);
												continue;
											}

											// The type template found by the header's shortcut
											// supplies the property list that ReadObject fills.
											PCD3Object p = pcd3Config.GetDefObjFromShortcut(sData[0]);
											if (p==null)
											{
												sError.Add("can't find Objecttype [Server]: "+sData[0]);
												continue;
											}

											string dataNotInUse = null;
											ioObject = ReadObject(sr,ref dataNotInUse, p.PropList, ioDevice.GblObjPropList, p.sShortcut, p.sType, "Object: "+sData[1], int.Parse(sData[1]),string.Empty, "");

											if (ioObject!=null)
											{
												ioObject.ShowPresentGroups();
												ioDevice.AddObject(ioObject);
											}

											if (dataNotInUse != null) { evalLine = true; sLine = dataNotInUse; } else break;
										}
										else if (sData.GetLength(0) == 3)
										{
											// Three parts address the client side: part one is the
											// remote device, as quoted text or a number, part two
											// the type shortcut and part three the instance.
											string sDeviceId = string.Empty;
											int    nDevId    = 0;

											if (sData[0].StartsWith("\"") && sData[0].EndsWith("\""))
											{
												sDeviceId	= sData[0].Substring(1, sData[0].Length - 2);
												ioDevice	= pcd3Config.GetClientDevice(sDeviceId);
											}
											else
											{
												nDevId		= int.Parse(sData[0]);
												ioDevice	= pcd3Config.GetClientDevice(nDevId);
											}

											// A type equal to the client device shortcut is the
											// client device section itself. Export writes it as
											// [id.shortcut id] or ["id".shortcut 0], and the third
											// part is not used here.
											if (sData[1] == pcd3Config.DefaultClientDevice.sShortcut)
											{
												string dataNotInUse = null;
												PCD3Device readDev	= ReadDevice(sr,ref dataNotInUse, nDevId, sDeviceId, false);
												if (readDev!=null)
												{
													readDev.Standard		= sStandard;
													readDev.CharacterSet	= sCharSet;
													// When objects of this device came first, the device
													// already exists. Only its property list is
													// replaced, by CloneProp copies of the properties
													// just read, and its object list is left as it is.
													if (ioDevice != null)
													{
														ioDevice.PropList.Clear();
														foreach (PCD3Property p in readDev.PropList)
														{
															ioDevice.PropList.Add(p.CloneProp());
														}
													}
													else
													{
														pcd3Config.AddDevice(readDev);
													}
												}
												else
												{
													sError.Add("Clientdevice header was found, but I could not read the device: " + sLine);
												}

												if (dataNotInUse != null) { evalLine = true; sLine = dataNotInUse; } else break;
											}
											else
											{
												// An object of a client device not met yet creates
												// that device from the client template and adds it
												// to the config.
												if (ioDevice == null)
												{
													ioDevice = new PCD3Device();
													ioDevice.Init(pcd3Config.DefaultClientDevice, int.Parse(sData[0]), string.Empty, false);
													pcd3Config.AddDevice(ioDevice);
												}

												// Client object templates are keyed by the type
												// shortcut plus "_" plus sClientObjShortcut;
												// ReadObject recognises a client object by the same
												// suffix.
												PCD3Object p = pcd3Config.GetDefClObjFromShortcut(sData[1]+"_"+pcd3Config.sClientObjShortcut);
												if (p==null)
												{
													sError.Add("can't find Objecttype [Client]: "+sData[1]);
													continue;
												}

												string dataNotInUse = null;
												// A quoted instance becomes a text id with number 0;
												// otherwise the instance is numeric and the text id
												// empty, matching the four header forms Export
												// writes.
												bool hasQuote = StaticStr.Hasquote(sData[2]);
												string	sInst	= hasQuote ? StaticStr.Unquote(sData[2]) : string.Empty;
												int		nInst	= hasQuote ? 0 : int.Parse(sData[2]);

												ioObject = ReadObject(sr, ref dataNotInUse, p.PropList, ioDevice.GblObjPropList, p.sShortcut, p.sType, "Object: "+sData[1], nInst, sInst, "");

												if (ioObject!=null)
												{
													ioObject.ShowPresentGroups();
													ioDevice.AddObject(ioObject);
												}
												else
												{
													sError.Add("Clientobject header was found, but I could not read the object: " + sLine);
												}

												if (dataNotInUse != null) { evalLine = true; sLine = dataNotInUse; } else break;
											}
										}
										else
										{
											sError.Add("unknown Objecttype: "+dataInLine[0]);
											continue;
										}										
									}

								}
								else
								{
									sError.Add("a Header is found but i don't understand it: "+sData[0]);
									continue;
								}
							}
							else
							{
								// Data lines are expected as key = value. Tags compare in lower
								// case while values keep their case, and a line without '=' has no
								// second element, so it ends the import through the catch below.
								var tag = dataInLine[0].ToLower();
								var tagData = dataInLine[1];
								switch (eHeader)
								{
									case EnumHeader.Header:
										switch (tag)
										{
											case "mayor-version":	sMayor		= tagData;	break;
											case "minor-version":	sMinor		= tagData;	break;
											case "character_set":	sCharSet	= tagData;	break;
											case "standard":		sStandard	= tagData;	break;
											
											default:
												// Unknown header tags are remembered so Export can
												// write them back. Export skips name, date and
												// modification-index because it writes fresh values
												// for those itself.
												if (UnknownHeaderTags==null) UnknownHeaderTags = new Dictionary<string,string>();
												if (UnknownHeaderTags.ContainsKey(tag)) log.ErrorFormat("header already contains info for {0} = {1}", tag, UnknownHeaderTags[tag]);
												UnknownHeaderTags[tag] = tagData;
												log.DebugFormat("Saving tag {0} = {1}", tag, tagData);
												break;
										}
										break;
									case EnumHeader.DataLink:
										// Data links are read only while the config's standard is
										// 2010 or lower, which matches ExportDataLink writing none
										// otherwise. Lines other than type, such as port_id, are
										// ignored here.
										if (pcd3Config.Standard <= 2010u)
										{
											if (dataInLine.GetLength(0) == 2 && (tag == "type") && (tagData == "ip"))
											{
												// The type line switches the state, so the lines
												// after it are read as IP or PTP settings until the
												// next header.
												eHeader = EnumHeader.IP;
												pcd3Config.pcd3Datalink.ip.bEnable = true;
											}
											else if (dataInLine.GetLength(0) == 2 && (tag == "type") && (tagData == "ptp"))
											{
												eHeader = EnumHeader.PTP;
												pcd3Config.pcd3Datalink.ptp.bEnable = true;
											}
										}
										break;
									case EnumHeader.IP:
									{
										if (dataInLine.GetLength(0) == 2)
										{
											switch (tag)
											{
												// net_number and udp_port must be integers; an
												// unparsable value throws and ends the import.
												case "net_number":		pcd3Config.pcd3Datalink.ip.nNetworkNo		= int.Parse(dataInLine[1]);	break;
												case "udp_port":		pcd3Config.pcd3Datalink.ip.nUDPPort			= int.Parse(dataInLine[1]);	break;
												case "auto_connect":	pcd3Config.pcd3Datalink.ip.strEnableAutoCon	= dataInLine[1].Trim();				break;
												default: sError.Add("don't understand Data in Header [IP Datalink]: "+sLine);continue;
											}
										}
										break;
									}
									case EnumHeader.FD:
									{
										if (dataInLine.GetLength(0) == 2)
										{
											if (tag == "addr")
											{
												string[] Addr = ParseAddr(tagData);
												if (Addr==null) {sError.Add("not a valid Address [FD]: "+sLine);continue;}

												if (Addr.GetLength(0) >= 2)
												{
													pcd3Config.pcd3Datalink.ip.fd.sAddr = Addr[0];
													pcd3Config.pcd3Datalink.ip.fd.nPort = int.Parse(Addr[1]);
												}
												else
												{
													pcd3Config.pcd3Datalink.ip.fd.sAddr = Addr[0];
												}
											}
											else  {sError.Add("don't understand Data in Header [FD]: "+sLine);continue;}
										}
										break;
									}
									case EnumHeader.BBMD:
									{
										if (dataInLine.GetLength(0) == 2)
										{
											switch (tag)
											{
												case "twohop":
													tagData = tagData.ToLower();
													if (tagData==null) { sError.Add("twohop is not defined: "+sLine); continue;}
													// Only the first letter counts after lower-casing:
													// y, j or 1 enable two-hop, and anything else
													// disables it.
													if (((tagData[0]=='y') || (tagData[0]=='j') || (tagData[0]=='1'))) pcd3Config.pcd3Datalink.ip.bbmd.bTwoHop = true;
													else pcd3Config.pcd3Datalink.ip.bbmd.bTwoHop = false;
													break;

												// cnt_bbmd switches to the entry-list state and its
												// number is not used. A twohop line after it is no
												// longer recognised, so twohop must come first,
												// which is the order Export writes.
												case "cnt_bbmd":
													eHeader = EnumHeader.BBMD_Addr_Count;
													break;

												default: sError.Add("don't understand Data in Header [BBMD]: "+sLine); continue;
											}
										}
										break;
									}

									case EnumHeader.BBMD_Addr_Count:
									{
										if (dataInLine.GetLength(0) == 2)
										{
											// Entries arrive as addr_N followed by mask_N. The
											// number in the tag is ignored, and the pairing relies
											// on line order alone.
											if (tag.StartsWith("addr_"))
											{
												string[] Addr = ParseAddr(tagData);
												if (Addr ==null) {sError.Add("not a valid Address [BBMD_Addr_]: "+sLine);continue;}

												aBBMD = new BACnet_BBMD_ListFormat();
												if (Addr.GetLength(0) >= 2)
												{
													aBBMD.nPort = int.Parse(Addr[1]);
													aBBMD.sAddr = Addr[0];
												}
												else
												{
													aBBMD.sAddr = Addr[0];
												}
											}
											else if (tag.StartsWith("mask_"))
											{
												// An entry joins the list only when its mask
												// arrives, so an addr without a following mask is
												// dropped once the next addr replaces aBBMD.
												if (aBBMD==null) {sError.Add("mask without addr [BBMD_Addr_]: "+sLine);continue;}

												aBBMD.sMask = tagData;
												pcd3Config.pcd3Datalink.ip.bbmd.alAddr.Add(aBBMD);
											}
										}
										break;
									}

									case EnumHeader.PTP:
									{
										if (dataInLine.GetLength(0) == 2)
										{
											switch (tag)
											{
												case "net_number":
													pcd3Config.pcd3Datalink.ptp.nNetworkNo		= int.Parse(dataInLine[1]);
													break;
												case "device":
													pcd3Config.pcd3Datalink.ptp.port.nSaiaPort	= int.Parse(dataInLine[1]);
													break;
												case "baudrate":
													pcd3Config.pcd3Datalink.ptp.port.nBaudRate	= int.Parse(dataInLine[1]);
													break;
												case "databits":
													pcd3Config.pcd3Datalink.ptp.port.nDataBits	= int.Parse(dataInLine[1]);
													break;
												case "stopbits":
													pcd3Config.pcd3Datalink.ptp.port.nStopBits	= int.Parse(dataInLine[1]);
													break;
												case "parity":
													// parity and handshake must be exactly one
													// character, as char.Parse requires.
													pcd3Config.pcd3Datalink.ptp.port.cParity	= char.Parse(dataInLine[1]);
													break;
												case "handshake":
													pcd3Config.pcd3Datalink.ptp.port.cHandshake	= char.Parse(dataInLine[1]);
													break;
												case "connection":
													pcd3Config.pcd3Datalink.ptp.port.nConType	= int.Parse(dataInLine[1]);
													break;
												case "mdm_init":
													pcd3Config.pcd3Datalink.ptp.port.sModemInit	= dataInLine[1];
													break;
												case "cnt_passwds":
												case "cnt_remotes":
													// The counts are not used; each entry line adds itself.
													break;
												case "auto_connect":
													pcd3Config.pcd3Datalink.ptp.sAutoCon		= dataInLine[1];
													break;
												case "idle_timeout":
													pcd3Config.pcd3Datalink.ptp.nIdleTimeOut	= int.Parse(dataInLine[1]);
													break;
												case "connect_timeout":
													pcd3Config.pcd3Datalink.ptp.nConTimeOut		= int.Parse(dataInLine[1]);
													break;
												default:
												{
													// in_passwdN values split into at most two parts at
													// ',' or ';', with tabs turned into spaces and
													// trimmed. With two parts the first becomes the
													// password; a single part adds an entry with no
													// field taken from the line.
													if (tag.StartsWith("in_passwd"))
													{
														char[] delimiterInPwd = {',', ';'};
														string[] sCplInPwd = tagData.Split(delimiterInPwd, 2);
														for (int i = 0; i < sCplInPwd.GetLength(0); i++)
														{
															sCplInPwd[i] = sCplInPwd[i].Replace("\t", " ");
															sCplInPwd[i] = sCplInPwd[i].Trim();
														}

														switch (sCplInPwd.GetLength(0))
														{
															case 2:
															{
																BACnet_PTP_ListPwd InPwd = new BACnet_PTP_ListPwd();
																InPwd.sPassword = sCplInPwd[0];
																pcd3Config.pcd3Datalink.ptp.alPwd.Add(InPwd);
																break;
															}
															case 1:
															{
																BACnet_PTP_ListPwd InPwd = new BACnet_PTP_ListPwd();
																pcd3Config.pcd3Datalink.ptp.alPwd.Add(InPwd);
																break;
															}
														}
													}
													else if (tag.StartsWith("remote_net"))
													{
														char[] delimiterRemote = {',', ';'};
														// remote_netN splits into at most three parts:
														// "5,123;pw" gives network 5, remote number 123 and
														// password pw, and "5,123" sets no password. A
														// single part adds nothing.
														string[] sCplRemote = tagData.Split(delimiterRemote, 3);
														for (int i = 0; i < sCplRemote.GetLength(0); i++)
														{
															sCplRemote[i] = sCplRemote[i].Replace("\t", " ");
															sCplRemote[i] = sCplRemote[i].Trim();
														}

														switch (sCplRemote.GetLength(0))
														{
															case 3:
															{
																BACnet_PTP_ListRemote AddRemote = new BACnet_PTP_ListRemote();
																AddRemote.nBACnetNo = int.Parse(sCplRemote[0]);
																AddRemote.sRemoteNo = sCplRemote[1];
																AddRemote.sPassword = sCplRemote[2];
																pcd3Config.pcd3Datalink.ptp.alRemote.Add(AddRemote);
																break;
															}
															case 2:
															{
																BACnet_PTP_ListRemote AddRemote = new BACnet_PTP_ListRemote();
																AddRemote.nBACnetNo = int.Parse(sCplRemote[0]);
																AddRemote.sRemoteNo = sCplRemote[1];
																pcd3Config.pcd3Datalink.ptp.alRemote.Add(AddRemote);
																break;
															}
														}
													}
													else
													{
														sError.Add("don't understand Data in Header [PTP Datalink]: "+sLine);
														continue;
													}

													break;
												}
											}
										}
										break;
									}

									case EnumHeader.Device:
									case EnumHeader.Object:
										if (dataInLine.GetLength(0) >= 2)
										{
											if (ioObject == null && ioDevice == null)
											{
												sError.Add("no Object or Device is defined but Properties are found: " + sLine);
												continue;
											}
											MessageBox.Show(ioObject == null ? "Entered obsolete code-segment: obj == null" : "Entered obsolete code-segment: obj != null", "BACNetFile.Import - Debug");
										}
										break;
									// Data lines before any header land here and are logged.
									default:
										sError.Add("Data is found but i don't understand them: "+sLine);
										break;
								}
							}
						}
						catch (Exception ex)
						{
							// Any exception from a line, including those rethrown by ReadDevice
							// and ReadObject, aborts the whole import after recording the line in
							// sError.
							log.Error("Import ERR_IO_HEAD", ex);
							sError.Add("Exception caught at: "+sLine + "Exception: " + ex.Message);
							MessageBox.Show(owner, PcdStrings.ERR_BNT_FILE_FORMAT, PcdStrings.ERR_IO_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Hand);
							return false;
						}
					}
				} // using (...
			}
			catch (Exception e)
			{
				// Reached when the file cannot be opened or read; it is reported as a file-in-use
				// error.
				log.Error("Import ERR_FILE_IN_USE", e);
				string sMess = String.Format(PcdStrings.ERR_FILE_IN_USE, sPathName);
				sMess += PcdStrings.ERR_FILE_IN_USE_NO_IMPORT;
				MessageBox.Show(owner, sMess, PcdStrings.ERR_IO_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}

			// Version problems never fail the import: CheckVersion only warns and returns true,
			// and with bIgnoreVersion set it is skipped.
			return bIgnoreVersion || CheckVersion( owner, sMayor, sMinor );
		}


		/// <summary> Check the file version </summary>
		private bool CheckVersion(IWin32Window owner, string mayor, string minor)
		{
			// No mayor-version in the file means no check. Versions compare as text, and a message
			// appears only when the file's version parses below 3: "2" adds the 2-to-3 notes, "1"
			// adds both the 1-to-2 and 2-to-3 notes, and other values such as "0" add the generic
			// text. "3" or "5" pass silently.
			if (mayor != "")
			{
				if (mayor != actual_mayor_version)	// found different version
				{
					int mayor_num;
					if ((int.TryParse(mayor, out mayor_num)) && (mayor_num < 3))	// known deprecated version
					{
						string text = String.Empty;
						text += String.Format(PcdStrings.BNT_DEPRECATED_KNOWN, mayor, actual_mayor_version);
						switch (mayor)
						{
							case "2":	text += MessageVersion2to3();				break;
							case "1":	text += MessageVersion1to2();text += MessageVersion2to3();break;
							default:	text += PcdStrings.BNT_DEPRECATED_UNKNOWN;	break;
						}
						MessageBox.Show(owner, text, PcdStrings.WARNING_HEAD);
					}
				}
			}
			return true;
		}
		///<summary>Messagetext for Version 1 to Version 2.</summary>
		private string MessageVersion1to2()
		{
			return PcdStrings.BNT_DEPRECATED_V1;
		}


		///<summary>Messagetext for Version 2 to Version 3.</summary>
		private string MessageVersion2to3()
		{
			return PcdStrings.BNT_DEPRECATED_V2;
		}


		private void ProbeEncoding(string  sPathName, out string standard, out string charset)
		{
			var hed		= new Regex(@"\s*\[\s*header\s*\]");
			var rx_std	= new Regex(@"\s*standard\s*=\s*([^\s#]+)");
			var rx_char	= new Regex(@"\s*character_set\s*=\s*([^\s#]+)");
			standard = charset = string.Empty;

			bool inHEAD = false;
			using (var sr = new StreamReader(sPathName, System.Text.Encoding.ASCII, true))
			{
				string sLine = null;
				Match m = null;
				while ((sLine = sr.ReadLine())!=null)
				{
					if (!inHEAD)
					{
						if (hed.IsMatch(sLine)) inHEAD = true;
					}
					else
					{
						m = rx_char.Match(sLine);
						if (m.Success) charset = m.Groups[1].ToString();
						
						m = rx_std.Match(sLine);
						if (m.Success) standard = m.Groups[1].ToString();
					}

					if (standard != string.Empty && charset != string.Empty) break;
				}
			}
		}


		/// <summary> Evaluates if an given input string is a header or not.</summary>
		internal static bool IsHeader(string sCmd)
		{
			// Leading whitespace is ignored; anything starting with '[' counts as a header, with
			// or without a closing bracket.
			sCmd=sCmd.Trim();
			return sCmd.StartsWith("[");
		}
		
		
		/// <summary> Utility function for ParseHeader.</summary>
		internal static string[] ParseHeader(string sCmd)
		{
			// Returns the header parts, or null for a non-header. Every '[' and ']' is removed and
			// tabs become spaces before matching.
			if (!IsHeader(sCmd)) return null;
			
			sCmd = sCmd.Replace("[", string.Empty);
			sCmd = sCmd.Replace("]", string.Empty);
			sCmd = sCmd.Replace("\t"," ");

			var headerData = ParseHeaderRegex.Match(sCmd);
			if (headerData.Success)
			{
				// Takes the three capture groups in order, trims them and drops the empty ones, so
				// the array length shows the form: 2 for type and instance, 3 for device, type and
				// instance.
				string[] instanceHeader =
				(
					from Group x in headerData.Groups.Cast<Group>().Skip(1)
					select x.Value.Trim()
				).Where(x=>x!=string.Empty)
				.ToArray();
				
				return instanceHeader;
			}
			else
			{
				// Fallback for headers the regex rejects: dots become spaces and up to three
				// space-separated parts are returned, so "header" gives one part and "x.y" gives x
				// and y.
				sCmd = sCmd.Replace(".", " ");
				sCmd = sCmd.Trim();
				string[] Header = sCmd.Split(new[] {' '}, 3);
				for (int i=0; i < Header.GetLength(0); i++) Header[i] = Header[i].Trim();
				return Header;
			}
		}


		/// <summary> Method to import a device.</summary>
		internal PCD3Device ReadDevice(StreamReader sr, ref string nextline, int iInst, string sInst, bool bServer)
		{
			// Creates the device from the server or client device template, then fills it from the
			// following lines until the next header or end of file. A header line is handed back
			// through nextline for the caller to parse; at end of file nextline keeps the value
			// the caller set.
			PCD3Device pcd3Dev = new PCD3Device();
			pcd3Dev.Init(bServer ? pcd3Config.DefaultServerDevice : pcd3Config.DefaultClientDevice, iInst, sInst, bServer);

			string sLine = null;
			while ((sLine = sr.ReadLine())!=null)
			{
				try
				{
					// Blank and comment lines are skipped. "#@" lines have already been turned
					// into data by DeleteComments, which is how clobject-name, cl-description and
					// cl-charset reach the switch below.
					string[] sPropData = ParseCommand(sLine);

					if (sPropData==null) continue;

					if (IsHeader(sPropData[0]))
					{
						nextline	= (string) sLine.Clone();
						return pcd3Dev;
					}					
					
					// A line without '=' is skipped.
					if (sPropData.GetLength(0) < 2) continue;

					PCD3Property tmpProp;

					// Keys compare case-sensitively. Name, client description and client charset
					// are device fields; any other key must name a template property.
					switch (sPropData[0])
					{
						case "clobject-name":
						case "object-name":
							pcd3Dev.UpdateIdent(-1, sPropData[1]);
							break;
						case "cl-description":
							pcd3Dev._clDevDescription = sPropData[1];
							break;
						case "cl-charset":
							pcd3Dev.CharacterSet = sPropData[1];
							break;
						default:
							// Properties are found by their .bnt key, and an unknown key is logged
							// and its line skipped. The key and raw value text are stored, and a
							// third part holds flags that are parsed in server or client syntax.
							tmpProp = pcd3Dev.GetProperty(sPropData[0]);
							if (tmpProp == null)
							{
								sError.Add("Property is not found in Device: "+sPropData[0]);
							}
							else
							{
								tmpProp.nameFromBnt	= sPropData[0];
								tmpProp.oValue		= sPropData[1];
								if (sPropData.GetLength(0) == 3)
								{
									if (bServer)
									{
										SetPropFlags(tmpProp,sPropData[2]);
									}
									else
									{
										SetClPropFlags(tmpProp,sPropData[2]);
									}
								}
							}
							break;
					}
				}
				catch (Exception e)
				{
					log.Error("ReadDevice", e);
					// Rethrown so that Import's per-line catch aborts the import.
					throw; //outer thread will catch this last one
				}
			}
			return pcd3Dev;
		}


		/// <summary> Method to import an object.</summary>
		internal PCD3Object ReadObject(StreamReader sr, ref string nextline, ArrayList PropList, ArrayList GblPropList, string sShortcut, string sType, string sName, int nID, string sID, string sDesc)
		{
			// Uses the same reading scheme as ReadDevice, but starts from an object template's
			// property list and the device's global property list.
			PCD3Object pcd3Obj = new PCD3Object();
			pcd3Obj.Init(PropList, GblPropList, sShortcut, sType, sName, nID, sID, sDesc);

			string sLine = null;
			while ((sLine = sr.ReadLine())!=null)
			{
				try
				{
					string[] sPropData = ParseCommand(sLine);

					if (sPropData == null)
						continue;

					if (IsHeader(sPropData[0]))
					{
						nextline	= (string) sLine.Clone();
						return pcd3Obj;
					}

					if (sPropData.GetLength(0) < 2)
						continue;

					// Client objects are recognised by the shortcut suffix "_" plus
					// sClientObjShortcut. They take their name from clobject-name and their
					// description from clobject-description, which Export writes as "#@" lines;
					// server objects take object-name.
					if (!sShortcut.EndsWith("_"+pcd3Config.sClientObjShortcut) && sPropData[0] == "object-name")
						pcd3Obj.UpdateIdent(-1, sPropData[1]);
					else if (sShortcut.EndsWith("_"+pcd3Config.sClientObjShortcut) && sPropData[0] == "clobject-name")
						pcd3Obj.UpdateIdent(-1, sPropData[1]);
					else if (sShortcut.EndsWith("_"+pcd3Config.sClientObjShortcut) && sPropData[0] == "clobject-description")
						pcd3Obj.UpdateDescr(sPropData[1]);
					else
					{
						PCD3Property tmpProp = pcd3Obj.GetProperty(sPropData[0]);
						if (tmpProp == null)
						{
							sError.Add("Property is not found in Object: "+pcd3Obj.sShortcut+" "+pcd3Obj.nID+"|"+sPropData[0]);
							continue;
						}
						tmpProp.parentObject= pcd3Obj;
						tmpProp.nameFromBnt	= sPropData[0];
						tmpProp.oValue		= sPropData[1];
						
						if (sPropData.GetLength(0) == 3)
						{
							// Flag syntax is chosen here by whether the shortcut contains any '_'.
							if (sShortcut.IndexOf("_") > -1)
							{
								SetClPropFlags(tmpProp, sPropData[2]);
							}
							else
							{
								SetPropFlags(tmpProp, sPropData[2]);
							}

							//Convert SBACnet.0.69 Flags to SBACnet.1.13 Flags
							if (tmpProp.FlagList.Contains(EnumFlag.Scale.ToString()))
							{
								// Scale is set to 1 only when the flag text has no 'S' at all.
								// "RP(2)" on a property whose flag list holds Scale adds Scale 1,
								// while "RS(10)" keeps 10.
								bool update = true;

								for (int i=0;i < sPropData[2].Length; i++)
								{
									if (sPropData[2][i]=='S')
									{
										update = false;
										break;
									}
								}

								if (update)
								{
									tmpProp.AddFlag(EnumFlag.Scale.ToString(), 1);
								}
							}
						}
					}
				}
				catch (Exception e)
				{
					log.Error("ReadObject", e);
					// Rethrown to the caller; Import's per-line catch then ends the import.
					throw e; //outer thread will catch this last one
				}
			}
			return pcd3Obj;
		}

		/// <summary> Preset function for devices. Get the device and replace variables if found in Crosstable.</summary>
		internal PCD3Device GetPresetDevice(StreamReader sr, int nId, string sId, bool bServer)
		{
			// Reads a preset file as ExportPreset writes it. The first non-comment line must be a
			// one-word header equal to the expected device shortcut, or null is returned, and only
			// that one device is read.
			if (pcd3Config==null) return null;

			PCD3Device newDev = null;

			// Server presets use the plain server shortcut, and client presets use the client
			// shortcut followed by "_" and sClientObjShortcut; these are the forms ExportPreset
			// writes.
			string devShort;
			if (bServer)
				devShort = pcd3Config.DefaultServerDevice.sShortcut;
			else
				devShort = pcd3Config.DefaultClientDevice.sShortcut+"_"+pcd3Config.sClientObjShortcut;

			try
			{
				string sLine = "";
				while ((sLine = sr.ReadLine())!=null)
				{
					string[] dataInLine = ParseCommand(sLine);
					if (dataInLine==null)
						continue;

					string[] sData = ParseHeader(dataInLine[0]);
					if (sData==null)
						break;

					if (sData.GetLength(0) != 1)
						break;

					if (sData[0] != devShort)
						break;

					string nextline = null;

					// nextline is discarded, so nothing after the device section is read.
					newDev = ReadDevice(sr,ref nextline, nId, sId, bServer);

					// An id of -1 skips placeholder replacement. A failed replacement sets bError
					// and appends to sMessage instead of throwing, so the remaining properties are
					// still processed.
					if (nId!=-1 && newDev!=null)
					{
						foreach (PCD3Property prop in newDev.PropList)
						{
							try
							{
								ReplaceVars(prop,nId);
							}
							catch (Exception ex)
							{
								log.Error("GetPresetDevice 1", ex);
								newDev.bError = true;
								newDev.sMessage = newDev.sMessage + ex.Message + "\r\n";
							}
						}
						foreach (PCD3Property prop in newDev.GblObjPropList)
						{
							try
							{
								ReplaceVars(prop,nId);
							}
							catch (Exception ex)
							{
								log.Error("GetPresetDevice 2", ex);
								newDev.bError = true;
								newDev.sMessage = newDev.sMessage + ex.Message + "\r\n";
							}
						}
					}
					break;
				}
			}
			catch (Exception e)
			{
				log.Error("GetPresetDevice 3", e);
				throw;
			}

			return newDev;
		}


		/// <summary> Preset function for objects. Get the object and replace variables if found in Crosstable.</summary>
		internal PCD3Object GetPresetObject(StreamReader sr, int nId)
		{
			// Reads one object from a preset file. A one-word header containing '_' that splits
			// into exactly two parts is a client object built on the default client device, and
			// such a header splitting otherwise gives null. Any other header is taken as a server
			// object type and needs a server device in the config for its global properties.
			if (pcd3Config==null) return null;

			PCD3Object newObj = null;

			try
			{
				string sLine = "";
				while ((sLine = sr.ReadLine())!=null)
				{
					string[] dataInLine = ParseCommand(sLine);
					if (dataInLine==null)
						continue;

					string[] sData = ParseHeader(dataInLine[0]);
					if (sData==null)
						break;

					if (sData.GetLength(0) == 1 && sData[0].IndexOf("_") > -1)
					{
						string[] sCln = sData[0].Split('_');
						if (sCln!=null && sCln.Length == 2)
						{
							PCD3Device pcd3Device = pcd3Config.DefaultClientDevice;
							PCD3Object structObj  = pcd3Config.GetDefClObjFromShortcut(sData[0]);

							if (structObj==null)
							{
								sError.Add("can't find Objecttype [Server]: "+sData[0]);
								break;
							}

							string nextline = null;
							newObj = ReadObject(sr,ref nextline
								, structObj.PropList
								, pcd3Device.GblObjPropList
								, structObj.sShortcut
								, structObj.sType
								, "Preset-Cl"
								, nId
								, string.Empty
								, string.Empty);
						}
						break;
					}

					PCD3Device mybntdev = pcd3Config.GetServerDevice();
					if (mybntdev==null)
					{
						sError.Add("Object has no Device: " + sLine);
						break;
					}

					PCD3Object structObj2 = pcd3Config.GetDefObjFromShortcut(sData[0]);

					if (structObj2==null)
					{
						sError.Add("can't find Objecttype [Server]: "+sData[0]);
						break;
					}

					string nextline2 = null;
					newObj = ReadObject(sr,ref nextline2,
						               structObj2.PropList,
						               mybntdev.GblObjPropList,
						               structObj2.sShortcut,
						               structObj2.sType,
						               "Preset-Obj",
						               nId,
						               string.Empty,
						               string.Empty);

					break;
				}
			}
			catch (Exception e)
			{
				log.Error("GetPresetObject", e);
				throw;
			}

			// Placeholders are replaced after reading, as in GetPresetDevice; a failure marks the
			// object instead of throwing.
			if (nId!=-1 && newObj!=null)
			{
				foreach (PCD3Property prop in newObj.PropList)
				{
					try
					{
						ReplaceVars(prop,nId);
					}
					catch (Exception ex)
					{
						log.Error("GetPresetObject 1", ex);
						newObj.bError = true;
						newObj.sMessage = newObj.sMessage + ex.Message + "\r\n";
					}
				}
				foreach (PCD3Property prop in newObj.GblPropList)
				{
					try
					{
						ReplaceVars(prop,nId);
					}
					catch (Exception ex)
					{
						log.Error("GetPresetObject 2", ex);
						newObj.bError = true;
						newObj.sMessage = newObj.sMessage + ex.Message + "\r\n";
					}
				}
			}

			return newObj;
		}


		/// <summary>
		/// Replaces a {width+offset} placeholder in a property value with nId plus offset,
		/// zero-padded to width digits. With nId 5, "AI_{3+10}" becomes "AI_015", "{3-2}" gives
		/// "003" and "{2}" gives "05". Every identical copy of that placeholder is replaced, and
		/// different placeholders remain.
		/// </summary>
		private void ReplaceVars(PCD3Property prop, int nId)
		{
			// Braces are located by their first occurrences and need at least one character
			// between them, so "{}" or a '}' before '{' leaves the value unchanged.
			int iStart	= prop.oValue.ToString().IndexOf("{");
			int iStop	= prop.oValue.ToString().IndexOf("}");

			if (iStart > -1 && iStop > iStart+1)
			{
				string sVar = prop.oValue.ToString().Substring(iStart+1, (iStop - iStart - 1));
				int		iFmt= -1;
				int		iOff= 0;

				try
				{
					// Two signs, a leading sign or text that is not a number make parsing fail;
					// the error is logged and the value left as it is.
					string[] spl = sVar.Split('+', '-');
					if (spl != null && spl.Length == 2)
					{
						iFmt = Int32.Parse(spl[0].Trim());
						iOff = Int32.Parse(spl[1].Trim());
						if (sVar.IndexOf("-") > -1)
							iOff *= -1;
					}
					else
					{
						iFmt = Int32.Parse(sVar);
					}
				}
				catch (Exception e)
				{
					log.Error("ReplaceVars", e);
					return;
				}

				// A negative result is still written into the value before the exception is
				// thrown, so callers get the replaced text along with the error.
				int nvalue	= iOff + nId;
				prop.oValue	= prop.oValue.ToString().Replace("{"+sVar+"}", nvalue.ToString("D"+iFmt.ToString()));
				if (nvalue < 0)
				{
					string sMes = String.Format(PcdStrings.EXC_PARSEOFFSET, prop.sName, sVar, iOff);
					throw new Exception(sMes);
				}
			}
		}


		/// <summary>Set property flags. Match shortcut: old bnt style --> new bnt style.</summary>
		internal void SetPropFlags(PCD3Property prop ,string sData)
		{
			// Reads server flag letters: R read-only, W read-write, P persistent with an optional
			// value in parentheses, S scale with a value in parentheses, and Q ignored.
			for (int i = 0; i < sData.Length; i++)
			{
				switch (sData[i])
				{
					case 'R': prop.AddFlag(EnumFlag.ReadOnly.ToString(),  null);break;
					case 'W': prop.AddFlag(EnumFlag.ReadWrite.ToString(), null);break;
					case 'P':
					{
						// For "RP(30)", the P at index 1 finds ')' at index 5, so ib is 4,
						// Substring gives "(30)", and trimming the parentheses leaves 30. Without
						// a ')' after i, ib is negative and the bare form applies.
						int ib = sData.IndexOf(")",i)-i;
						if (i+1<sData.Length && sData[i+1]=='(' && ib >0)
						{
							string dat = sData.Substring(i+1,ib);
							char[] chn = {'(',')'};
							prop.AddFlag(EnumFlag.Persistent.ToString(),dat.Trim(chn));
						}
						else
						{
							// P without parentheses stores "0", which BuildPropFlagsString writes
							// back as a bare P.
							string buf="0";
							prop.AddFlag(EnumFlag.Persistent.ToString(),buf);
						}
						break;
					}
					// S without a parenthesised value adds no flag.
					case 'S':
					{
						int ib = sData.IndexOf(")",i)-i;
						if (i+1<sData.Length && sData[i+1]=='(' && ib >0)
						{
							string dat = sData.Substring(i+1,ib);
							char[] chn = {'(',')'};
							prop.AddFlag(EnumFlag.Scale.ToString(),dat.Trim(chn));
						}
						break;
					}
					case 'Q':
						break;
				}
			}
		}


		/// <summary>Set clientproperty flags. Match shortcut: old bnt style --> new bnt style.</summary>		
		internal void SetClPropFlags(PCD3Property prop ,string sData)
		{
			// Client counterpart of SetPropFlags. R and W map to the client read and write flags,
			// and I, C and T to poll, COV and threshold values; "I(60)" adds the poll flag with
			// 60. A value flag without parentheses is not added, and U and V are ignored.
			for (int i = 0; i < sData.Length; i++)
			{
				char c = sData[i];
				switch (c)
				{
					case 'R': prop.AddFlag(EnumFlag.ClientRead.ToString(), null);break;
					case 'W': prop.AddFlag(EnumFlag.ClientWrite.ToString(), null);break;
					case 'C':
					case 'I':
					case 'T':
					{
						int ib = sData.IndexOf(")",i)-i;
						if (i+1<sData.Length && sData[i+1]=='(' && ib >0)
						{
							string dat = sData.Substring(i+1,ib);
							char[] chn = {'(',')'};
							switch (c)
							{
								case 'I': prop.AddFlag(EnumFlag.ClientPoll.ToString(), dat.Trim(chn));break;
								case 'C': prop.AddFlag(EnumFlag.ClientCOV.ToString(),  dat.Trim(chn));break;
								case 'T': prop.AddFlag(EnumFlag.ClientThreshold.ToString(),  dat.Trim(chn));break;
							}
						}
						break;
					}
					case 'S':
					{
						int ib = sData.IndexOf(")",i)-i;
						if (i+1<sData.Length && sData[i+1]=='(' && ib >0)
						{
							string dat = sData.Substring(i+1,ib);
							char[] chn = {'(',')'};
							prop.AddFlag(EnumFlag.Scale.ToString(),dat.Trim(chn));
						}
						break;
					}
					case 'U': break;
					case 'V': break;
				}
			}
		}


		/// <summary>Returns any uncommented part of given string.</summary>
		internal string DeleteComments(string sLine)
		{
			//first of all: if we have a comment for bntExport
			//modify it to a normal comment
			if (sLine.StartsWith("#@"))
			{
				// A line starting with "#@" has the mark stripped and the rest returned as a
				// normal key = value line, so "#@clobject-name = Pump" gives "clobject-name =
				// Pump".
				string txt = sLine.Substring(2).Trim();
				if (txt=="object_name") txt = "clobject_name";
				return txt;
			}
			else if (sLine=="") return sLine;
			else
			{
				char[] c = "#".ToCharArray();
				// Everything from the first '#' outside quotes is cut, so name = "a#b" # note
				// keeps name = "a#b".
				string[] sSplit = { sLine.Substring(0, FindCommentStart(sLine, c[0])) };
	
				//if only a comment found .. exit
				if (sSplit.Length <= 0)
					return "";

				return sSplit[0].Trim();
			}
		}	


		/// <summary>Position of the first comment char outside quotes, or the line length if none.</summary>
		private static int FindCommentStart(string sLine, char cComment)
		{
			// Tracks whether the scan is inside a single- or double-quoted run; q holds the
			// opening quote, and only the same character closes it.
			char q = '\0';
			for (int i = 0; i < sLine.Length; i++)
			{
				char ch = sLine[i];
				if (q == '\0')
				{
					if (ch == '"' || ch == '\'') q = ch;
					else if (ch == cComment) return i;
				}
				else if (ch == q) q = '\0';
			}
			// With a quote left open at the end of the line, the first '#' anywhere in the line is
			// used.
			if (q != '\0')
			{
				int first = sLine.IndexOf(cComment);
				if (first >= 0) return first;
			}
			return sLine.Length;
		}


		/// <summary>Cut the string to address and port if it is possible.</summary>
		internal string[] ParseAddr(string sAddr)
		{
			// Returns null for an empty or comment-only value. Only the first ':' splits, so there
			// are one or two parts. A port written as 0x plus hex digits is converted to decimal
			// text, and other ports are left for the caller to parse.
			string sLine = DeleteComments(sAddr);

			if (sLine == "")
				return null;

			char[] cAddr = ":".ToCharArray();
			string[] sSplit = sLine.Split(cAddr, 2);

			for (int i = 0; i < sSplit.GetLength(0); i++)
			{
				sSplit[i]  = sSplit[i].Replace("\t"," ");
				sSplit[i] = sSplit[i].Trim();
			}

			if (sSplit.GetLength(0) == 2)
			{
				string portText = sSplit[1].ToLower();
				if (portText[0] =='0' && portText[1]=='x')
				{
					portText = portText.Remove(0,2);
					int port = System.Convert.ToInt32(portText,16);
					sSplit[1] = port.ToString();
				}
			}

			return sSplit;
		}


		/// <summary> Finds and removes all unnecessary chars,spaces and comments from the bnt file.</summary>
		internal string[] ParseCommand(string sLine)
		{
			// Turns a line into at most three trimmed parts: key, value and flags. The first '='
			// outside quotes separates key and value. Every later '=' and every '=' inside quotes
			// is masked with a marker and restored after splitting, and the "||" that Export puts
			// before the flags becomes the second separator.
			string sInLine = DeleteComments(sLine);

			if (sInLine == "")
				return null;

			// bSyntax records that the key/value separator has been taken, so only one '=' per
			// line survives as a real separator.
			bool bSyntax = false;
			string newLine = "";
			bool strOn = false;
			char c = '\0';

			foreach (char ch in sInLine)
			{
				switch (ch)
				{
					case '"':
					case '\'':
						if (!strOn)
						{
							strOn = true;
							c = ch;
						}
						else if (ch == c)
						{
							strOn = false;
							c = '\0';
						}
						newLine += ch;
						break;

					case '=':
						if (strOn || bSyntax)
						{
							newLine	+= "~_~INSIGNEQUAL~_~";
						}
						else if (!bSyntax)
						{
							bSyntax = true;
							newLine += ch;
						}
						break;

					default:
						newLine	+= ch;
						break;
				}
			}
			newLine = newLine.Replace("||","=");

			char[] cSyntax = "=".ToCharArray();
			// For object-name = "a=b" || W the parts are object-name, "a=b" with its quotes kept,
			// and W. The split limit of 3 keeps any further separator inside the third part.
			string[] sKeyData = newLine.Split(cSyntax, 3);
			for (int i = 0; i < sKeyData.GetLength(0); i++)
			{
				sKeyData[i]  = sKeyData[i].Replace("\t"," ").Replace("~_~INSIGNEQUAL~_~","=");
				sKeyData[i] = sKeyData[i].Trim();
			}
			
			return sKeyData;
		}


		/// <summary> Exports the PCD3Config to an definite file.</summary>
		/// <returns> Returns false incase of any exception.</returns>
		internal bool Export(System.Windows.Forms.IWin32Window owner, string sPathName)
		{
			// Writes the whole config to sPathName and the symbol references to a .xref file
			// beside it. I/O and access errors return false after a message box; other exceptions
			// propagate to the caller.
			if (pcd3Config == null) return false;

			// Only the file name, not its directory, goes into the .xref lines.
			m_bntFileName = Path.GetFileName(sPathName);
			// Same directory and base name with the extension replaced, so plant.bnt gives
			// plant.xref.
			string sAsmFileName = Path.ChangeExtension(sPathName, "xref");

			try
			{
				PCD3Device dev = pcd3Config.GetServerDevice();
				// Header values come from the server device and fall back to ANSI and 2014 when
				// there is no server device or the values are empty.
				string charSet	=  dev != null && ! string.IsNullOrEmpty(dev.CharacterSet) ? dev.CharacterSet	: "ANSI";
				string std		=  dev != null && ! string.IsNullOrEmpty(dev.Standard)     ? dev.Standard		: "2014";

				// An existing file is first copied to its name plus .bak, overwriting an older
				// backup. A failed copy is only logged, and the export continues.
				if (File.Exists(sPathName))
				{
					try
					{
						File.Copy(sPathName, sPathName + ".bak", true);
						log.DebugFormat("Copied {0} to {1}", sPathName, sPathName + ".bak");
					}
					catch (Exception e) { log.Error("Export", e); }
				}

				// Both writers overwrite existing files rather than append to them.
				using (StreamWriter sw = new StreamWriter(sPathName, false, PCD3Config.BntOutputFileEncoding))
				{
					using (StreamWriter sx = new StreamWriter(sAsmFileName, false, PCD3Config.AsmOutputFileEncoding))
					{
						sw.WriteLine("# Attention:                         #");
						sw.WriteLine("# BACnet Configurator generated file #");
						sw.WriteLine("# manual changing is not recommended #");
						sw.WriteLine("");
						sw.WriteLine("");

						sx.WriteLine("# Attention:                         #");
						sx.WriteLine("# BACnet Configurator generated file #");
						sx.WriteLine("# manual changing is not recommended #");
						sx.WriteLine("");
						sx.WriteLine("");

						sw.WriteLine("[header]");
						sw.WriteLine(string.Format("character_set = {0}", charSet));
						sw.WriteLine(string.Format("standard = {0}", std));
						sw.WriteLine("name = " + sPathName);
						DateTime n= DateTime.Now;
						sw.WriteLine(string.Format("date = {0:D2}.{1:D2}.{2:D2} {3:D2}:{4:D2}:{5:D2}",n.Day,n.Month,n.Year,n.Hour,n.Minute,n.Second));
						sw.WriteLine("mayor-version = " + actual_mayor_version);
						sw.WriteLine("minor-version = " + actual_minor_version);
						sw.WriteLine("modification-index = 0");
						
						// Restores header tags kept from imports. name, date and
						// modification-index are skipped because they were just written with fresh
						// values.
						if (UnknownHeaderTags!=null)
						{
							var ignoreTags = new string[] {
								"name",
								"date",
								"modification-index",
							};
							foreach (var entry in UnknownHeaderTags
								.Where(e => ! ignoreTags.Contains(e.Key, StringComparer.InvariantCultureIgnoreCase)))
							{
								sw.WriteLine("{0} = {1}", entry.Key, entry.Value);
								log.DebugFormat("Restore tag {0} = {1}", entry.Key, entry.Value);
							}
						}

						sw.WriteLine("");

						// Each device is written with its objects after it, in the forms Import
						// parses: server entries as [shortcut id] with an object-name line, client
						// entries with the device id before a dot and their name data in "#@"
						// lines.
						foreach (PCD3Device bntDev in pcd3Config.DeviceList)
						{
							if (bntDev == null) return true;

							sw.WriteLine("");
							
							if (bntDev.IsServer())
							{
								sw.WriteLine("[" + bntDev.sShortcut + " " + bntDev.nID + "]");
								sw.WriteLine("object-name = " + bntDev.sName);
							}
							else
							{
								// A client device with a text id gets instance 0, and one with a
								// numeric id repeats that number; Import ignores this third part.
								if (bntDev.sID != string.Empty)
								{
									sw.WriteLine("[\"{0}\".{1} {2}]", bntDev.sID, bntDev.sShortcut, 0);
								}
								else
								{
									sw.WriteLine("[{0}.{1} {2}]", bntDev.nID, bntDev.sShortcut, bntDev.nID);
								}

								sw.WriteLine("#@clobject-name = {0}"	, bntDev.sName);
								sw.WriteLine("#@cl-description = {0}"	, bntDev._clDevDescription);
								sw.WriteLine("#@cl-charset = {0}"		, bntDev.CharacterSet);
							}

							ExportDeviceProperties(sw, sx, bntDev);

							foreach (PCD3Object obj in bntDev.ObjList)
							{
								sw.WriteLine("");

								if (bntDev.IsServer())
								{
									sw.WriteLine("[" + obj.ObjTypeShortCut + " " + obj.nID + "]");
									sw.WriteLine("object-name = " + obj.sName);
								}
								else
								{
									// Text ids are quoted so that Import can tell them from
									// numbers, which gives four header forms for the two kinds of
									// id.
									if (bntDev.sID == string.Empty && obj.sID == string.Empty)
									{
										sw.WriteLine("[{0}.{1} {2}]",
											bntDev.nID,
											obj.ObjTypeShortCut,
											obj.nID
											);
									}
									else if (bntDev.sID != string.Empty && obj.sID == string.Empty)
									{
										sw.WriteLine("[\"{0}\".{1} {2}]",
											bntDev.sID,
											obj.ObjTypeShortCut,
											obj.nID
											);
									}
									else if (bntDev.sID == string.Empty && obj.sID != string.Empty)
									{
										sw.WriteLine("[{0}.{1} \"{2}\"]",
											bntDev.nID,
											obj.ObjTypeShortCut,
											obj.sID
											);
									}
									else
									{
										sw.WriteLine("[\"{0}\".{1} \"{2}\"]",
											bntDev.sID,
											obj.ObjTypeShortCut,
											obj.sID
											);
									}

									sw.WriteLine("#@clobject-name = " + obj.sName);
									sw.WriteLine("#@clobject-description = " + obj.sDescription);
								}

								ExportObjectProperties(sw, sx, obj);
							}
						}

						// Data link sections come last, after all devices.
						ExportDataLink(sw, pcd3Config);

						return true;
					} // using (StreamWriter sx ..
				} // using (StreamWriter sw ..
			} 
			catch (IOException ioex)
			{
				log.ErrorFormat("Checking {0}", sPathName);
				log.Error("Export 1", ioex);
				string mess = String.Format(PcdStrings.ERR_FILE_IN_USE, sPathName);
				mess += PcdStrings.ERR_FILE_IN_USE_NO_EXPORT;
				MessageBox.Show(owner, mess, PcdStrings.ERR_IO_HEAD, MessageBoxButtons.OK,
					MessageBoxIcon.Hand);
				return false;
			}
			catch (UnauthorizedAccessException readOnly)
			{
				log.ErrorFormat("Checking {0}", sPathName);
				log.Error("Export 2", readOnly);
				string mess = String.Format(PcdStrings.ERR_FILE_IS_READONLY, sPathName);
				MessageBox.Show(owner, mess, PcdStrings.ERR_IO_HEAD, MessageBoxButtons.OK,
					MessageBoxIcon.Hand);
				return false;
			}
			finally { m_bntFileName = null; }
		}

		/// <summary>
		/// Writes the IP and PTP data link sections, each only when it is enabled and the config's
		/// standard is 2010 or lower, numbered from 1 in the order IP, PTP. Under IP, nOPMode 1
		/// adds an [fd] section and 2 adds a [bbmd] section. Ports are written as 0x plus
		/// upper-case hex, which ParseAddr converts back.
		/// </summary>
		internal static void ExportDataLink(StreamWriter sw, PCD3Config pcd3Config)
		{
			int nPorts = 0;

			if (pcd3Config.pcd3Datalink.ip.bEnable && (pcd3Config.Standard <= 2010u))
			{
				nPorts++;
				sw.WriteLine("");
				sw.WriteLine("[data_link {0}]", nPorts);
				sw.WriteLine("port_id = {0}", nPorts);
				sw.WriteLine("type = ip");
				sw.WriteLine("net_number = {0}", pcd3Config.pcd3Datalink.ip.nNetworkNo);
				sw.WriteLine("udp_port = {0}", pcd3Config.pcd3Datalink.ip.nUDPPort);
				sw.WriteLine("auto_connect = {0}", pcd3Config.pcd3Datalink.ip.strEnableAutoCon);

				switch (pcd3Config.pcd3Datalink.ip.nOPMode)
				{
					case 1:
						sw.WriteLine("");
						sw.WriteLine("[fd]");
						sw.WriteLine("addr = {0}:0x{1:X}",
							pcd3Config.pcd3Datalink.ip.fd.sAddr.Trim(),
							pcd3Config.pcd3Datalink.ip.fd.nPort
							);
						break;
					case 2:
					{
						sw.WriteLine("");
						sw.WriteLine("[bbmd]");
						if (pcd3Config.pcd3Datalink.ip.bbmd.bTwoHop) sw.WriteLine("twohop = YES");
						else sw.WriteLine("twohop = NO");
						sw.WriteLine("cnt_bbmd = {0}", pcd3Config.pcd3Datalink.ip.bbmd.alAddr.Count);

						// BBMD entries are numbered from 0, and each addr line is followed by its
						// mask, the order Import relies on to pair them.
						int iBbmd = 0;
						foreach (BACnet_BBMD_ListFormat v in pcd3Config.pcd3Datalink.ip.bbmd.alAddr)
						{
							sw.WriteLine("addr_{0} = {1}:0x{2:X}", iBbmd, v.sAddr.Trim(), v.nPort);
							sw.WriteLine("mask_{0} = {1}", iBbmd, v.sMask.Trim());
							iBbmd++;
						}
						break;
					}
				}
			}

			if (pcd3Config.pcd3Datalink.ptp.bEnable && (pcd3Config.Standard <= 2010u))
			{
				nPorts++;
				sw.WriteLine("");
				sw.WriteLine("[data_link {0}]", nPorts);
				sw.WriteLine("port_id = {0}", nPorts);
				sw.WriteLine("type = ptp");
				sw.WriteLine("net_number = {0}", pcd3Config.pcd3Datalink.ptp.nNetworkNo);
				sw.WriteLine("device = {0}", pcd3Config.pcd3Datalink.ptp.port.nSaiaPort);
				sw.WriteLine("baudrate = {0}", pcd3Config.pcd3Datalink.ptp.port.nBaudRate);
				sw.WriteLine("databits = {0}", pcd3Config.pcd3Datalink.ptp.port.nDataBits);
				sw.WriteLine("stopbits = {0}", pcd3Config.pcd3Datalink.ptp.port.nStopBits);
				sw.WriteLine("parity = {0}", pcd3Config.pcd3Datalink.ptp.port.cParity);
				sw.WriteLine("handshake = {0}", pcd3Config.pcd3Datalink.ptp.port.cHandshake);
				sw.WriteLine("connection = {0}", pcd3Config.pcd3Datalink.ptp.port.nConType);
				sw.WriteLine("mdm_init = {0}", pcd3Config.pcd3Datalink.ptp.port.sModemInit);
				sw.WriteLine("auto_connect = {0}", pcd3Config.pcd3Datalink.ptp.sAutoCon);
				sw.WriteLine("idle_timeout = {0}", pcd3Config.pcd3Datalink.ptp.nIdleTimeOut);
				sw.WriteLine("connect_timeout = {0}", pcd3Config.pcd3Datalink.ptp.nConTimeOut);

				// Import ignores these counts and takes every entry line; passwords and remotes
				// are numbered from 1.
				sw.WriteLine("cnt_passwds = {0}", pcd3Config.pcd3Datalink.ptp.alPwd.Count);
				int iPwd = 0;
				foreach (BACnet_PTP_ListPwd y in pcd3Config.pcd3Datalink.ptp.alPwd)
				{
					iPwd++;
					sw.WriteLine("in_passwd{0} = {1},{2}", iPwd, y.sPassword, y.sIdentification);
				}

				sw.WriteLine("cnt_remotes = {0}", pcd3Config.pcd3Datalink.ptp.alRemote.Count);
				int iRem = 0;
				foreach (BACnet_PTP_ListRemote i in pcd3Config.pcd3Datalink.ptp.alRemote)
				{
					iRem++;

					// The password is written after a ';' only when present; Import's split
					// accepts ',' or ';' either way.
					if (i.sPassword.Length > 0)
						sw.WriteLine("remote_net{0} = {1},{2};{3}", iRem, i.nBACnetNo, i.sRemoteNo, i.sPassword);
					else
						sw.WriteLine("remote_net{0} = {1},{2}", iRem, i.nBACnetNo, i.sRemoteNo);
				}
			}
		}


		/// <summary> Builds the flags part of a property line. </summary>
		internal static string BuildPropFlagsString(PCD3Property prop, bool bServer, bool bDisplayOnly)
		{
			// Builds the text that follows a property value: "|| " plus flag letters, or an empty
			// string when no flag applies. A server property may get R or W, then P with its value
			// unless "0", then S(value) for symbol or address values. A client property may get R,
			// W, I(), C(), T() and S(). A read-write persistent value of 30 gives "|| WP(30)".
			string sBack = "|| ";

			if (bServer)		// == Server == //
			{
				if			(prop.CheckFlag(EnumFlag.ReadOnly )) sBack +="R";
				else if		(prop.CheckFlag(EnumFlag.ReadWrite)) sBack +="W";

				if (prop.CheckFlag(EnumFlag.Persistent))
				{
					sBack += "P";
					string p = prop.GetFlagValue(EnumFlag.Persistent).ToString();
					if (p != "0") sBack += "(" + prop.GetFlagValue(EnumFlag.Persistent).ToString() + ")";
				}

				if (prop.CheckFlag(EnumFlag.Scale) && (prop.IsSymbol || prop.IsAddress)) {
					sBack += "S(" + prop.GetFlagValue(EnumFlag.Scale).ToString() + ")";
				} else if (bDisplayOnly) {
					if (prop.CheckFlag(EnumFlag.Scale) && (!prop.IsSymbol && ! prop.IsAddress)) {
						// Only in display mode is a plain-number scale shown, and only when it
						// differs from 1 by more than 0.001. The text is parsed with the current
						// culture and then with the invariant culture; if both fail, val stays 0,
						// so the factor is still shown and an error goes to the output log.
						string f = prop.GetFlagValue(EnumFlag.Scale) as string;
						if (!string.IsNullOrEmpty(f)) {
							double val = 0;
							try {
								val = Convert.ToDouble(f);
							} catch (Exception ex) { log.Warn("BuildPropFlagsString", ex);
							try {
								var tryCulture = new System.Globalization.CultureInfo("");
								val = Convert.ToDouble(f, tryCulture);
							} catch (Exception except) { log.Error("BuildPropFlagsString", except);
								Program.OutputLog.Add(string.Format("Found invalid scaling factor: {0}\n", f), System.Drawing.Color.Red);
							} }
							if (Math.Abs(val - 1) > .001) sBack += "S(" + prop.GetFlagValue(EnumFlag.Scale).ToString() + ")";
						}
					}
				}
			}
			else				// == Client == //
			{
				if (prop.CheckFlag(EnumFlag.ClientRead )) sBack +="R";
				if (prop.CheckFlag(EnumFlag.ClientWrite)) sBack +="W";

				if (prop.CheckFlag(EnumFlag.ClientPoll))		sBack += "I(" + prop.GetFlagValue(EnumFlag.ClientPoll).ToString()		+ ")";
				if (prop.CheckFlag(EnumFlag.ClientCOV))			sBack += "C(" + prop.GetFlagValue(EnumFlag.ClientCOV).ToString()		+ ")";
				if (prop.CheckFlag(EnumFlag.ClientThreshold))	sBack += "T(" + prop.GetFlagValue(EnumFlag.ClientThreshold).ToString()	+ ")";
				if (prop.CheckFlag(EnumFlag.Scale))				sBack += "S(" + prop.GetFlagValue(EnumFlag.Scale).ToString()			+ ")";
			}

			// No flag letters were added, so the separator is dropped and the line ends after the
			// value.
			if (string.Compare(sBack, "|| ") == 0)
				sBack = "";
			return sBack;
		}


		/// <summary>
		/// Adds a .xref line when the value contains %(symbol): the symbol, the .bnt file name,
		/// [shortcut id] and the key. Nothing is written without a writer, as in ExportPreset, or
		/// without a .bnt key; %(Temp1) in object ai 3 of plant.bnt yields Temp1 = plant.bnt: [ai
		/// 3]: followed by the key.
		/// </summary>
		internal void BuildSymbolInfo(StreamWriter sx, PCD3Object obj, PCD3Property prop)
		{
			if (sx==null || prop.DefinitionList.Count == 0) return;
			var valMatch = s_symbol_re.Match(prop.oValue.ToString());
			if (!valMatch.Success) return;
			string symbol = valMatch.Groups[1].Value;
			sx.WriteLine("{0} = {1}: [{2} {3}]: {4}",
						 symbol, m_bntFileName, obj.sShortcut, obj.nID, prop.DefinitionList[0]);
		}


		/// <summary>
		/// Device variant of the method above; it names the device's shortcut and id.
		/// </summary>
		internal void BuildSymbolInfo(StreamWriter sx, PCD3Device dev, PCD3Property prop)
		{
			if (sx==null || prop.DefinitionList.Count == 0) return;
			var valMatch = s_symbol_re.Match(prop.oValue.ToString());
			if (!valMatch.Success) return;
			string symbol = valMatch.Groups[1].Value;
			sx.WriteLine("{0} = {1}: [{2} {3}]: {4}",
						 symbol, m_bntFileName, dev.sShortcut, dev.nID, prop.DefinitionList[0]);
		}


		/// <summary>
		/// Writes global properties first, then the object's own ones. A property both hidden and
		/// disabled is left out. A value of "---", or an own property the device's standard does
		/// not support, is written behind '#', so Import drops that line and the template value
		/// stays. Only active lines get a .xref entry.
		/// </summary>
		private void ExportObjectProperties(StreamWriter sw, StreamWriter sx, PCD3Object obj)
		{
			PCD3Property prop;

			foreach (object o in obj.GblPropList)
			{
				prop = (PCD3Property) o;

				if (prop.CheckFlag(EnumFlag.Hide) && prop.CheckFlag(EnumFlag.Disable))
				{
					log.InfoFormat("Skip Hide|Disable {0} {1}", obj.sName, prop.sName);
					continue;
				}

				if (prop.oValue.ToString() != "---" && prop.DefinitionList.Count > 0)
				{
					sw.WriteLine(prop.DefinitionList[0]+" = "+prop.oValue+" " +
						BuildPropFlagsString(prop, obj.Device.IsServer(), false));
					BuildSymbolInfo(sx, obj, prop);
				}

				if (prop.oValue.ToString() == "---" && prop.DefinitionList.Count > 0)
					sw.WriteLine("# "+prop.DefinitionList[0]+" = "+prop.oValue+" " +
						BuildPropFlagsString(prop, obj.Device.IsServer(), false));
			}

			foreach (object o in obj.PropList)
			{
				prop = (PCD3Property) o;

				if (prop.CheckFlag(EnumFlag.Hide) && prop.CheckFlag(EnumFlag.Disable))
				{
					log.InfoFormat("Skip Hide|Disable {0} {1}", obj.sName, prop.sName);
					continue;
				}

				if (prop.isStdNotSupported(obj.Device.Standard))
				{
					sw.WriteLine("# (!" + obj.Device.Standard + ") " + prop.DefinitionList[0] + " = " + prop.oValue + " " +
						BuildPropFlagsString(prop, obj.Device.IsServer(), false));
					continue;
				}

				if (prop.oValue.ToString() != "---" && prop.DefinitionList.Count > 0)
				{
					sw.WriteLine(prop.DefinitionList[0]+" = "+prop.oValue+" " +
						BuildPropFlagsString(prop, obj.Device.IsServer(), false));
					BuildSymbolInfo(sx, obj, prop);
				}

				if (prop.oValue.ToString() == "---" && prop.DefinitionList.Count > 0)
					sw.WriteLine("# "+prop.DefinitionList[0]+" = "+prop.oValue+" " +
						BuildPropFlagsString(prop, obj.Device.IsServer(), false));
			}
		}


		/// <summary>
		/// Device counterpart of ExportObjectProperties; it has no global property list to write.
		/// </summary>
		private void ExportDeviceProperties(StreamWriter sw, StreamWriter sx, PCD3Device dev)
		{
			foreach (PCD3Property prop in dev.PropList)
			{
				if (prop.CheckFlag(EnumFlag.Hide) && prop.CheckFlag(EnumFlag.Disable))
				{
					log.InfoFormat("Skip Hide|Disable {0} {1}", dev.sName, prop.sName);
					continue;
				}

				if (prop.isStdNotSupported(dev.Standard))
				{
					sw.WriteLine("# (!" + dev.Standard + ") " + prop.DefinitionList[0] + " = " + prop.oValue + " " +
						BuildPropFlagsString(prop, dev.IsServer(), false));
					continue;
				}

				if (prop.oValue.ToString() != "---" && prop.DefinitionList.Count > 0)
				{
					sw.WriteLine(prop.DefinitionList[0]+" = "+prop.oValue+" " +
						BuildPropFlagsString(prop, dev.IsServer(), false));
					BuildSymbolInfo(sx, dev, prop);
				}

				if (prop.oValue.ToString() == "---" && prop.DefinitionList.Count > 0)
					sw.WriteLine("# "+prop.DefinitionList[0]+" = "+prop.oValue+" " +
						BuildPropFlagsString(prop, dev.IsServer(), false));
			}
		}



		/// <summary> Exports an Device or Object to *.bnt</summary>
		/// <returns> Returns false incase of any exception.</returns>
		internal bool ExportPreset(System.Windows.Forms.IWin32Window owner, string sPathName, object expItem)
		{
			// Writes one device or object as a preset under a one-word header, the form
			// GetPresetDevice and GetPresetObject expect; any other item returns false. No .xref
			// file is written, and only IOException is caught.
			if (pcd3Config==null) return false;

			PCD3Device device	= null;
			PCD3Object object2	= null;
			if (expItem is PCD3Device)	{ device	= expItem as PCD3Device;}
			else if (expItem is PCD3Object){ object2 = expItem as PCD3Object;  }

			if (device==null && object2==null) return false;

			try
			{
				using (StreamWriter sw = new StreamWriter(sPathName, false, PCD3Config.BntOutputFileEncoding))
				{
					sw.WriteLine("# Attention:                         #");
					sw.WriteLine("# BACnet Configurator generated file #");
					sw.WriteLine("# manual changing is not recommended #");
					sw.WriteLine("");
					sw.WriteLine("");

					if (device!=null)
					{
						if (device.IsServer())
						{
							sw.WriteLine("["+device.sShortcut+"]");
						}
						else
						{
							sw.WriteLine("["+device.sShortcut+"_"+pcd3Config.sClientObjShortcut+"]");
						}
						ExportDeviceProperties(sw, null, device);
					}
					else
					{
						sw.WriteLine("["+object2.sShortcut+"]");
						ExportObjectProperties(sw, null, object2);
					}

				}// using (sw...
			}
			catch (IOException ioex)
			{
				log.Error(string.Format("ExportPreset : {0}", sPathName), ioex);
				string mess = String.Format(PcdStrings.ERR_FILE_IN_USE, sPathName);
				mess += PcdStrings.ERR_FILE_IN_USE_NO_EXPORT;
				MessageBox.Show(owner, mess, PcdStrings.ERR_IO_HEAD, MessageBoxButtons.OK,MessageBoxIcon.Hand);
				return false;
			}

			return true;
		}


  }
}
