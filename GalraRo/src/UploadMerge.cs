/*
 * Uploads a project from a controller by running configured external command lines, turns the
 * upload into a temporary project file and merges that file into the project that is open. Run
 * either takes a preset merge file from the configuration or creates the temp folder and runs
 * Upload and then Disassemble, and finally calls Merge. Merge asks how to treat recipient and
 * alarm properties, keeps a snapshot of the current symbols and moves the open device list and
 * datalink aside. It then imports the temp file into empty ones and merges devices, objects and
 * properties, taking original values where the user's choices say so. On error or abort the saved
 * device list and datalink are put back, and the temp folder is removed unless KeepTempFiles is
 * set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Drawing;
using GalraRo.Components;

using FileHandler = GalraRo.FileHandler;

namespace GalraRo
{
    internal class UploadMerge
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Appended to sPathname to build the default merge file path.
        /// </summary>
        private string sPrjExt = ".bnt";
        /// <summary>
        /// Shared with the rest of the program; Merge temporarily replaces its DeviceList and
        /// pcd3Datalink.
        /// </summary>
        private readonly PCD3Config pcd3Conf;
        private readonly string sPathname;
        private string sMergePrj;
        /// <summary>
        /// Folder that holds every upload and disassembler output; DeleteTempFiles removes it
        /// recursively.
        /// </summary>
        private readonly string sRootPath;
        /// <summary>
        /// Combo indexes saved by AskRecipients and read during the merge; the switch statements
        /// treat 0 and 2 specially and any other index keeps the uploaded value.
        /// </summary>
        private int choiceTimeRecipients;
        private int choiceRestartRecipients;
        private int choiceNotifiRecipients;
        /// <summary>
        /// Set when the recipients dialog is not confirmed, so Merge does not report a missing
        /// merge file as an error.
        /// </summary>
        private bool cancelled;
        private frmPCD3Main main;
        private int choiceAlarmingProperties;
        /// <summary>
        /// The ONCE values make the next undecided case show a dialog; YES_ALL or NO_ALL stop
        /// further dialogs for the life of this instance, because these fields are never reset.
        /// </summary>
        private KeepAnswer kaSymbols = KeepAnswer.YES_ONCE;
        private KeepAnswer kaClDev = KeepAnswer.NO_ONCE;
        private KeepAnswer kaObj = KeepAnswer.NO_ONCE;
        /// <summary>
        /// Maps "%(name)" to "$(type value)" for each symbol of the CPU, captured before the merge
        /// starts; PropertyHasChanged compares against it.
        /// </summary>
        private Dictionary<string, string> symbols = null;

        /// <summary>
        /// Example: PrjPath "C:\P\" and PrjName "A" give sRootPath "C:\P\A\temp", sPathname
        /// "C:\P\A\temp\temp" and sMergePrj "C:\P\A\temp\temp.bnt"; TrimEnd keeps the separator
        /// from doubling.
        /// </summary>
        public UploadMerge(PCD3Config config)
		{
			pcd3Conf = config;

            sRootPath = pcd3Conf.PrjPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + pcd3Conf.PrjName + Path.DirectorySeparatorChar + "temp";
            sPathname = sRootPath + Path.DirectorySeparatorChar + "temp";
            sMergePrj = sPathname + sPrjExt;

            main = null;
            symbols = null;
            log.DebugFormat("UploadMerge path = {0}", sMergePrj);
		}

		/// <summary>
		/// Exceptions from Upload, Disassemble and Merge pass on to the caller.
		/// </summary>
		public void Run(frmPCD3Main owner)
		{
            main = owner;

		    string currentWorkingDir = Environment.CurrentDirectory;

		    // Ensure that the current dir is in the right directory .. \bin
		    Environment.CurrentDirectory = Path.Combine(Application.StartupPath, "..");

		    // A preset merge project skips the upload and disassembly, and that file is merged
		    // directly.
		    if (pcd3Conf.MergeProject.Length > 0)
			{
				sMergePrj = pcd3Conf.MergeProject;
			}
			else
			{
				Directory.CreateDirectory(sRootPath);

                if (!Upload())
                {
                    string sErrMsg = string.Format("Upload failed: {0}", sPathname);
                    log.Error(sErrMsg);
                    throw new Exception(sErrMsg);
                }

				// When Standard is 2014 or higher, a failed disassembly ends Run quietly without
				// merging; below that it throws.
				if (!Disassemble())
				{
                    // Do not break in later versions, we continue with only the upload file
					if (pcd3Conf.Standard >= 2014)
						return;

                    string sErrMsg = string.Format("Disassemble failed: {0}", sPathname);
                    log.Error(sErrMsg);
                    throw new Exception(sErrMsg);
				}
			}

            Merge();
		    Environment.CurrentDirectory = currentWorkingDir;
	    }

        /// <summary>
        /// Returns whether the upload produced at least one successful command.
        /// </summary>
        private bool Upload()
        {
			bool bSuccess;
			// Every configured command runs in turn; {0} is the file name without extension, {1}
			// that name inside sRootPath, {2} sRootPath.
			if (pcd3Conf.Standard >= 2014)
			{
				var quot = new Regex("\"([^\"]+)\"", RegexOptions.Singleline);
				var success = new bool[pcd3Conf.sUpload.Count];
				var sName = Path.GetFileNameWithoutExtension(pcd3Conf.FileName);
				var sCmdPath = Path.Combine(sRootPath, sName);
				
				for (int i = 0; i < pcd3Conf.sUpload.Count; i++)
				{
					//Format the command with the standard version param. Starter uses {0}, Smartstudio uses {0} and {1}, both can use {2}
					var sCmd = string.Format(pcd3Conf.sUpload[i], sName, sCmdPath, sRootPath);
					var matches = quot.Matches(sCmd);
					// With two or more quoted strings the last is taken as the output file. For
					// "\"tool.exe\" -o \"C:\x\out.up\"" the existing C:\x\out.up becomes
					// C:\x\out.up.bak, replacing any older .bak; errors while moving are only
					// printed.
					if (matches.Count > 1)
					{
						// a little ugly, but move out of the way 
						var last = matches[matches.Count - 1];
						var out1 = last.Groups[1];
						try
						{
							if (File.Exists(out1.Value))
							{
								var bak = out1.Value + ".bak";
								if (File.Exists(bak))
								{
									File.Delete(bak);
								}
								File.Move(out1.Value, bak);
							}
						}
						catch (Exception ex)
						{
							Console.WriteLine(ex);
						}
					}

					success[i] = ExecuteCall(sCmd);
					var msg = string.Format("{0} {1}", sCmd, success[i] ? "Ok" : "failed");
					Program.OutputLog.Add(msg, success[i] ? Color.Black : Color.Red);
				}

				// Same as Any: [false, true] gives true. An empty command list gives false,
				// because All on an empty array is true.
				bSuccess = !success.All(x => !x);
			}
			else
			{
				// Below 2014 only the first command runs, with {0} set to sPathname; an empty list
				// gives false without running anything.
				var call = pcd3Conf.sUpload.FirstOrDefault();
            	bSuccess = call != null && ExecuteCall(string.Format(call, sPathname));
			}
			return bSuccess;
        }

        /// <summary>
        /// The disassembler command gets the upload's base path as {0} and the merge file path as
        /// {1}; the result is its exit-code success.
        /// </summary>
        private bool Disassemble()
        {
            if (pcd3Conf.Standard >= 2014)
            {
                string call = Path.Combine(sRootPath, Path.GetFileNameWithoutExtension(pcd3Conf.FileName));
                return ExecuteCall(string.Format(pcd3Conf.sDisassembler, call, sMergePrj));
            }
            else
            {
                // Below 2014 the input is the first .5bn file found in sRootPath, or "" when there
                // is none.
                string sFind = FindBacNetFile(sRootPath); 
                return ExecuteCall(string.Format(pcd3Conf.sDisassembler, sFind, sMergePrj));
            }
        }

        /// <summary>
        /// The extension test ignores case, and the returned path has the extension removed:
        /// "...\temp\x.5BN" gives "...\temp\x".
        /// </summary>
        private string FindBacNetFile(string pathname)
        {
            foreach (string filename in Directory.GetFiles(pathname))
            {
                if (Path.GetExtension(filename).ToLower().CompareTo(".5bn") == 0)
                    return Path.ChangeExtension(filename, null);
            }
            return "";
        }
        /// <summary>
        /// Every path through here removes the temp folder unless KeepTempFiles is set, whether it
        /// ends in success, abort or exception.
        /// </summary>
        private void Merge()
		{
			// Without a merge file nothing is imported; the error is raised unless cancelled was
			// set.
			if (File.Exists(sMergePrj))
			{
				if (AskRecipients())
				{
					// Saving happens before the device list is swapped, so the saved project holds
					// the pre-merge state.
					if (main.bPrjModified)
					{
						DialogResult result;
						result = MessageBox.Show("Do you want to save the project before you start upload/merge?",
							"Save", MessageBoxButtons.YesNo);
						if (result == DialogResult.Yes)
						{
							main.SaveProject(false);
						}
					}

                    // Symbols might change while we merge, remember the symbols for later compare
				    symbols = new FileHandler.SymbolCollection(pcd3Conf.sCPUPath)
				        .Select(x => new
				        {
                            k = string.Format("%({0})", x.Name),
                            v = string.Format("$({0} {1})", FileHandler.Symbol.ToType(x.Sym.Type), x.Sym.Value)
				        }).ToDictionary(x => x.k, y => y.v, StringComparer.CurrentCultureIgnoreCase);

					// The originals are kept in locals and replaced with empty containers, so
					// Import fills fresh ones and the merge can compare old against new.
					var orgDevList = pcd3Conf.DeviceList;
				    var orgDatalink = pcd3Conf.pcd3Datalink;
				    //backup is kept in orgDevList
				    pcd3Conf.DeviceList = new ArrayList();
				    pcd3Conf.pcd3Datalink = new PCD3Datalink();

                    var bacNetFile = new BACNetFile(pcd3Conf);
				    var bSuccess = bacNetFile.Import(main, sMergePrj, true);

                    if (bSuccess)
					{
						bool bMerged = false;
						try
						{
							// Devices are merged only when the datalink merge returns true.
							bMerged = MergeDatalink(pcd3Conf.pcd3Datalink, orgDatalink);
							if(bMerged) bMerged = MergeDevices(pcd3Conf.DeviceList, orgDevList);
						}
						// If something went wrong, recover and clean up
						catch(Exception ex)
						{
							log.Error("Merge", ex);
							pcd3Conf.DeviceList = orgDevList;
						    pcd3Conf.pcd3Datalink = orgDatalink;
							if (!pcd3Conf.KeepTempFiles)
								DeleteTempFiles();
							throw;
						}
						
						// On success the merged lists stay in the configuration; clearing
						// orgDevList only empties the old list object, and devices moved into the
						// new list stay there.
						if (bMerged)
						{
							main.BuildTree();
							main.SetPrjModified(true);
							orgDevList.Clear();
						}
						else
						{
							// restore old project it merge was aborted with responding No/Cancel
							pcd3Conf.DeviceList = orgDevList;
						    pcd3Conf.pcd3Datalink = orgDatalink;
						}
						
						if (!pcd3Conf.KeepTempFiles)
							DeleteTempFiles();
					}
					else
					{
						// A failed import also restores the originals before the read error is
						// thrown.
						pcd3Conf.DeviceList = orgDevList;
					    pcd3Conf.pcd3Datalink = orgDatalink;
						if (!pcd3Conf.KeepTempFiles)
							DeleteTempFiles();
						throw new Exception(string.Format(Strings.PcdStrings.ERR_MERGE_READ, sMergePrj));
					}
				}
				else
				{
					if (!pcd3Conf.KeepTempFiles)
						DeleteTempFiles();
				}
			}
			else 
			{
				if (!pcd3Conf.KeepTempFiles)
					DeleteTempFiles();
				if (!cancelled)
				{
					throw new Exception(string.Format(Strings.PcdStrings.ERR_MERGE_NOFILE, sMergePrj));
				}
			}
		}

		/// <summary>
		/// Returns true only on OK; any other dialog result sets cancelled and leaves the earlier
		/// choice fields unchanged.
		/// </summary>
		private bool AskRecipients()
		{
			var bAnswer = false;
		    var umr = new UploadMergeRecipients(pcd3Conf.Standard);
			if ( umr.ShowDialog() == DialogResult.OK)
			{
				choiceNotifiRecipients = umr.comboNotRec.SelectedIndex;
				choiceRestartRecipients = umr.comboDevRestRec.SelectedIndex;
				choiceTimeRecipients = umr.comboDevTimeRec.SelectedIndex;
				choiceAlarmingProperties = umr.comboAlarm.SelectedIndex;
				bAnswer = true;
			}
			else
			{
				cancelled = true;
			}
			return bAnswer;
		}
		private bool MergeDatalink(PCD3Datalink newDl, PCD3Datalink orgDl)
		{
            return true;
		}

		/// <summary>
		/// Returns false when the user aborts in a server dialog; the lists then stay partly
		/// changed, which Merge handles by restoring the originals.
		/// </summary>
		private bool MergeDevices(ArrayList newDl, ArrayList orgDl)
		{
            var newSrv = GetServerDevice(newDl);
			var orgSrv = GetServerDevice(orgDl);

		    UploadMergeInstName umin;
			// When the upload has no server device and the original has one, the instance-name
			// dialog is shown; Ignore aborts, otherwise the original server is appended.
			if (newSrv == null)
			{
				if (orgSrv != null)
				{
						umin = new UploadMergeInstName(pcd3Conf, UploadMergeInstName.InfType.ServerInst, orgSrv, newDl);
						if (umin.ShowDialog(main) == DialogResult.Ignore)
							return false;
				}
				newDl.Add(orgSrv);
			}
			else
			{
				if (orgSrv != null)
				{
					// Different server instance numbers need a Yes to go on; No aborts the whole
					// merge.
					if ((newSrv.nID != orgSrv.nID))
					{
						if (MessageBox.Show(main,
							string.Format(Strings.PcdStrings.MERGE_SRVINST_DIFFER,newSrv.nID,newSrv.sName,  orgSrv.nID,orgSrv.sName),
							Strings.PcdStrings.MERGE_HEAD, MessageBoxButtons.YesNo, MessageBoxIcon.Question) 
							== DialogResult.No)
						return false;
					}
					MergeDevice(newSrv, orgSrv);
				}
			}

			// Each uploaded client is merged with the original client of the same nID, if there is
			// one.
			foreach (PCD3Device newDev in newDl)
			{
				if (!newDev.IsServer())
				{
					var orgDev = GetClientDevice(newDev.nID, orgDl);
					if (orgDev != null)
						MergeDevice(newDev, orgDev);
				}
			}
			// Original clients missing from the upload are offered one by one while kaClDev is a
			// ONCE answer; YES_ALL appends all the rest without asking, NO_ALL drops them.
			foreach (PCD3Device orgDev in orgDl)
			{				
				if (!orgDev.IsServer())
				{
					var newDev = GetClientDevice(orgDev.nID, newDl);
					if (newDev == null)
					{
						if (kaClDev == KeepAnswer.NO_ONCE || kaClDev == KeepAnswer.YES_ONCE)
						{
							var umdp = new UploadMergeDecideProgress(orgDev,
								null, UploadMergeDecideProgress.InfType.ClientDev);
							umdp.ShowDialog(main);
							kaClDev = umdp.Answer;
						}
						if (kaClDev == KeepAnswer.YES_ALL || kaClDev == KeepAnswer.YES_ONCE)
						{
							newDl.Add(orgDev);
						}
					}
				}
			}

		    return true;

		}

		/// <summary>
		/// Picks the schedule variant from the text of the object-reference list, testing "binary",
		/// then "analog", then "multi-state" with case; a text that contains both "binary" and
		/// "analog" counts as binary.
		/// </summary>
		private void HandleSchedule(PCD3Object obj)
		{
			var objectlist = obj.GetProperty("list-of-object-property-references");
			if (objectlist != null && objectlist.oValue != null)
			{
				var presentvalue = obj.GetProperty("present-value");
				var scheduledefault = obj.GetProperty("schedule-default");
				var weeklyschedule = obj.GetProperty("weekly-schedule");
				var exceptionschedule = obj.GetProperty("exception-schedule");

				var change = true;
				var objectlistString = objectlist.oValue.ToString();
				if (objectlistString.Contains("binary"))
				{		
					objectlist.DialogType = SBACnet_Datatype.DataType.OBJECTLIST_BINARY;
					if (presentvalue != null)
					{
						presentvalue.sFormat = EnumFormat.CHOICE_XML.ToString();
						presentvalue.sXmlList = "BinaryPV";
						presentvalue.nSymbolFilter = OpenSymbolDlg.ParseSymbolFlags("PCDTYPEFLAG_F");
					}
					if(scheduledefault != null)
					{
						scheduledefault.sFormat = EnumFormat.CHOICE_XML.ToString();
						scheduledefault.sXmlList = "BinaryPV";
					}
					if (weeklyschedule != null)
					{
						weeklyschedule.DialogType = SBACnet_Datatype.DataType.WEEKLYSCHEDULE_BINARY;
					}
					if (exceptionschedule != null)
					{
						exceptionschedule.DialogType = SBACnet_Datatype.DataType.EXCEPTIONSCHEDULE_BINARY;
					}
				}

				else if (objectlistString.Contains("analog"))
				{
					objectlist.DialogType = SBACnet_Datatype.DataType.OBJECTLIST_ANALOG;
					if(presentvalue != null)
					{
						presentvalue.sFormat = EnumFormat.REAL.ToString();
					}
					if(scheduledefault != null)
					{
						scheduledefault.sFormat = EnumFormat.REAL.ToString();
					}
					if(weeklyschedule != null)
					{
						weeklyschedule.DialogType = SBACnet_Datatype.DataType.WEEKLYSCHEDULE_ANALOG;
					}
					if (exceptionschedule != null)
					{
						exceptionschedule.DialogType = SBACnet_Datatype.DataType.EXCEPTIONSCHEDULE_ANALOG;
					}
				}

				else if (objectlistString.Contains("multi-state"))
				{
					objectlist.DialogType = SBACnet_Datatype.DataType.OBJECTLIST_MULTISTATE;
					if (presentvalue != null)
					{
						presentvalue.sFormat = EnumFormat.UINTNN.ToString();
					}
					if(scheduledefault != null)
					{
						scheduledefault.sFormat = EnumFormat.REAL.ToString();
					}
					if(weeklyschedule != null)
					{
						weeklyschedule.DialogType = SBACnet_Datatype.DataType.WEEKLYSCHEDULE_MULTISTATE;
					}
					if (exceptionschedule != null)
					{
						exceptionschedule.DialogType = SBACnet_Datatype.DataType.EXCEPTIONSCHEDULE_MULTISTATE;
					}
				}
				else
					change = false;

				// Only a recognised variant on a client device gets the client shortcut suffix,
				// e.g. shortcut "SCH" becomes "SCH_" plus sClientObjShortcut.
				if (change && obj.Device != null && !obj.Device.IsServer())
				{
					obj.sShortcut = obj.sShortcut + "_" + pcd3Conf.sClientObjShortcut;
				}
			}
		}

		/// <summary>
		/// Tries the plain type and then the three typed variants, returning the first object found
		/// with that nID.
		/// </summary>
		private PCD3Object GetScheduleObject(PCD3Device dev, int nID)
		{
		    var obj = dev.GetObject(nID, "Schedule");
		    if (obj == null)
		    {
		        obj = dev.GetObject(nID, "Schedule Analog");
		    }
		    if (obj == null)
		    {
		        obj = dev.GetObject(nID, "Schedule Binary");
		    }
		    if (obj == null)
		    {
		        obj = dev.GetObject(nID, "Schedule Multistate");
		    }
		    return obj;
		}

		/// <summary>
		/// Object matching uses nID and sType together, except for schedules, which match any
		/// schedule variant.
		/// </summary>
		private void MergeDevice(PCD3Device newDev, PCD3Device orgDev)
		{
			main.PrintToLog("MergeDevice: {0}", newDev.nID);
			log.InfoFormat("MergeDevice: {0}", newDev.nID);


            log.InfoFormat("Set standard to {0}",orgDev.Standard);
		    newDev.Standard = orgDev.Standard;

		    MergeProperties(newDev.PropList, orgDev.PropList);

			if (!newDev.IsServer())
			{
				newDev.sName = orgDev.sName;
				newDev._clDevDescription = orgDev._clDevDescription;

				// On clients the user-editable name and description come from the first original
				// object with the same nID and type.
				foreach (PCD3Object newObj in newDev.ObjList)
				{
					foreach(PCD3Object orgObj in orgDev.ObjList)
					{
						if (orgObj.nID != newObj.nID)
							continue;
						if(orgObj.sType != newObj.sType)
							continue;

						log.InfoFormat("Copy Client {0} {1} -> {2} {3}",
									orgObj.sName, orgObj.sDescription,
									newObj.sName, newObj.sDescription);

						// User changeable data
						newObj.sDescription = orgObj.sDescription;
						newObj.sName = orgObj.sName;
						break;
					}
				}
			}


            // First handle schedule objects, we have to change the type of object
			foreach (PCD3Object newObj in newDev.ObjList)
			{
				PCD3Object orgObj = null;
				// HandleSchedule runs first; if the original is a typed variant, its type and
				// shortcut overwrite the result, including any suffix just added.
				if (newObj.sType == "Schedule")
				{
					HandleSchedule(newObj);
					orgObj = GetScheduleObject(orgDev, newObj.nID);
					
					if (orgObj != null && newObj.sType == "Schedule" &&
						orgObj.sType != newObj.sType)
					{
						log.InfoFormat(" change: {0} to {1} and {2} to {3}",
							newObj.sType, orgObj.sType, 
							newObj.sShortcut, orgObj.sShortcut);

						// Although the original uses Schedule as type, replace it
						newObj.sType = orgObj.sType;
						newObj.sShortcut = orgObj.sShortcut;

						// Check if we can keep the schedule special properties
						var orgProp = orgObj.GetProperty("present-value");
						if (orgProp != null)
						{
							var newProp = newObj.GetProperty("present-value");
							if (newProp != null)
							{
								// Reapply the original, present-value uses class type of property as key (BinaryPV for instance)
								newProp.sFormat = orgProp.sFormat;
								newProp.sXmlList = orgProp.sXmlList;
								newProp.nSymbolFilter = orgProp.nSymbolFilter;
							}
						}
						orgProp = orgObj.GetProperty("schedule-default");
						if (orgProp != null)
						{
							var newProp = newObj.GetProperty("schedule-default");
							if (newProp != null)
							{
								// Reapply the original, present-value uses class type of property as key (BinaryPV for instance)
								newProp.sFormat = orgProp.sFormat;
								newProp.sXmlList = orgProp.sXmlList;
							}
						}

						orgProp = orgObj.GetProperty("list-of-object-property-references");
						if (orgProp != null)
						{
							var newProp = newObj.GetProperty("list-of-object-property-references");
							if (newProp != null)
							{
								newProp.DialogType = orgProp.DialogType;
							}
						}
						orgProp = orgObj.GetProperty("weekly-schedule");
						if (orgProp != null)
						{
							var newProp = newObj.GetProperty("weekly-schedule");
							if (newProp != null)
							{
								newProp.DialogType = orgProp.DialogType;
							}
						}
						orgProp = orgObj.GetProperty("exception-schedule");
						if (orgProp != null)
						{
							var newProp = newObj.GetProperty("exception-schedule");
							if (newProp != null)
							{
								newProp.DialogType = orgProp.DialogType;
							}
						}
					}
				}
				else
					orgObj = orgDev.GetObject(newObj.nID, newObj.sType);

				// Uploaded objects with no original counterpart are new; for notification types
				// choice 0 writes "---", which isPropEmpty treats as empty, and choice 2 writes
				// "()".
				if (orgObj != null)
					MergeObject(newObj, orgObj);
				else 
				{
					main.PrintToLog("NewObject: {0}", newObj.sName);
					log.InfoFormat("NewObject: {0}", newObj.sName);
					// New
					switch (choiceNotifiRecipients)
					{
						case 0:		// Clear on new object
							if(newObj.sType.StartsWith("Notification"))
							{
								var tmpProp = newObj.GetProperty("recipient-list");
								if(tmpProp != null)
									tmpProp.oValue = "---";
							}
							break;
						case 1:		// Keep
							// Do nothing
							break;
						case 2:		// Clear empty
							if(newObj.sType.StartsWith("Notification"))
							{
								var tmpProp = newObj.GetProperty("recipient-list");
								if(tmpProp != null)
									tmpProp.oValue = "()";
							}
							break;
					}
				}
			}

            // Insert objects if missing
			foreach (PCD3Object orgObj in orgDev.ObjList)
			{
				PCD3Object newObj = null;

				if(orgObj.sType.StartsWith("Schedule") )
					newObj = GetScheduleObject(newDev, orgObj.nID);
				else
					newObj = newDev.GetObject(orgObj.nID, orgObj.sType);

                
			    if (newObj != null) continue;

			    // Missing
			    if (kaObj == KeepAnswer.YES_ONCE || kaObj == KeepAnswer.NO_ONCE)
			    {
			        UploadMergeDecideProgress umdp = new UploadMergeDecideProgress(orgObj, null, UploadMergeDecideProgress.InfType.Object);
			        umdp.ShowDialog(main);
			        kaObj = umdp.Answer;
			    }
			    if (kaObj == KeepAnswer.YES_ALL || kaObj == KeepAnswer.YES_ONCE)
			    {
			        // Update to new merge
			        PCD3Object existObj = pcd3Conf.GetIfObjExist(newDev, orgObj, orgObj.GetAddr(), orgObj.sName);
			        // When GetIfObjExist finds a clash by address or name, the name dialog is
			        // shown and Ignore skips this object.
			        if (existObj != null)
			        {
			            UploadMergeInstName umin = new UploadMergeInstName(pcd3Conf, UploadMergeInstName.InfType.ObjName,
			                orgObj, newDev.ObjList);
			            if (umin.ShowDialog(main) == DialogResult.Ignore)
			            {
			                continue;
			            }
			        }
			        // Insert Missing
			        newDev.ObjList.Add(orgObj);
			    } 
			}
		}

        /// <summary>
        /// Global properties are merged before the object's own properties, using the same rules.
        /// </summary>
        private void MergeObject(PCD3Object newObj, PCD3Object orgObj)
		{
			main.PrintToLog("MergeObject: new={0} original={1}", newObj.sName, orgObj.sName);
			log.InfoFormat("MergeObject: new={0} original={1}", newObj.sName, orgObj.sName);
			MergeProperties(newObj.GblPropList, orgObj.GblPropList);
			MergeProperties(newObj.PropList, orgObj.PropList);
		}

        /// <summary>
        /// Properties are matched by the new property's first definition and updated in place in
        /// newProps; original properties with no match are not added.
        /// </summary>
        private void MergeProperties(ArrayList newProps, ArrayList orgProps)
        {
            // symMatcher matches a single symbol reference such as "$(R 12)". symPairMatcher matches a
            // pair such as "$(R 1), $(F 2)". The type letter is not case-sensitive.
            var symMatcher = new Regex(@"\$\(([RF])\s*(\d+)\)", RegexOptions.IgnoreCase);
            var symPairMatcher = new Regex(@"\$\(([RF])\s*(\d+)\)\s*,\s*\$\(([RF])\s*(\d+)\)", RegexOptions.IgnoreCase);
		    for (int i = 0; i < newProps.Count; i++)
            {
                var newProp = newProps[i] as PCD3Property;
                if(newProp == null || newProp.DefinitionList.Count <= 0)
		            continue;
                    
                // The match is the first original property listing the same definition string,
                // compared with case.
                var orgProp = GetProperty(newProp.DefinitionList[0].ToString(), orgProps);
                if (orgProp == null)
                    continue;
                // Debug
                log.InfoFormat(" new: {0}={1} original: {2}={3} std=\"{4}\"",
                    newProp.DefinitionList[0], newProp.oValue as string,
                    orgProp.DefinitionList[0], orgProp.oValue as string, orgProp.Standard);

                // An empty original gives nothing to restore, so the uploaded value stays.
                if (isPropEmpty(orgProp))
		            continue;

                // An empty uploaded property is replaced by the original property object at the
                // same index, keeping list order, and none of the rules below apply to it.
                if (isPropEmpty(newProp))
                {
                    PCD3Property replacedProp = newProps[i] as PCD3Property;
                    main.PrintToLog("  ->Replace: {0}:{1} with {2}:{3}",
                        replacedProp.DefinitionList[0], replacedProp.oValue,
                        orgProp.DefinitionList[0], orgProp.oValue as string);
                    log.InfoFormat("  ->Replace: {0}:{1} with {2}:{3} std=\"{4}\"",
                        replacedProp.DefinitionList[0], replacedProp.oValue,
                        orgProp.DefinitionList[0], orgProp.oValue as string, orgProp.Standard);
                    // Overwrite new with old value
                    takeProp(orgProp, newProps, i);
                    continue;
                }
                // Keep the original?
                if(newProp.IsDefinition("recipient-list"))
				{	
					// Choice 0 takes the original value, 2 writes "()", and any other index keeps
					// the uploaded value; the two switches below follow the same rule.
					switch(	choiceNotifiRecipients)
					{
						case 0:	// clear if empty
							newProp.oValue = orgProp.oValue;
							break;
						case 2:	// clear always
							newProp.oValue = "()";
							break;
					}
				}
				if(newProp.IsDefinition("time-synchronization-recipients"))
				{	
					switch(	choiceTimeRecipients)
					{
						case 0:	// clear if empty
							newProp.oValue = orgProp.oValue;
							break;
						case 2:	// clear always
							newProp.oValue = "()";
							break;
					}
				}
				if(newProp.IsDefinition("restart-notification-recipients"))
				{	
					switch(	choiceRestartRecipients)
					{
						case 0:	// clear if empty
							newProp.oValue = orgProp.oValue;
							break;
						case 2:	// clear always
							newProp.oValue = "()";
							break;
					}
				}
                // Keep the original?
				if(newProp.ContainsDefinition("event-state", "acked-transitions", 
					                          "event-message-texts", "event-time-stamps"))
				{
					// Alarm state values are taken from the original only for choice 0.
					if(choiceAlarmingProperties == 0)		// if empty
					{
						newProp.oValue = orgProp.oValue;
					}
				}
                
                // different or missing symbol
                if (orgProp.IsSymbol || orgProp.IsAddress)
		        {
			        // Defaults to asking; the checks below clear it when both values are shown to
			        // mean the same thing.
			        var bQuestion = true;
			        if (kaSymbols == KeepAnswer.YES_ONCE || kaSymbols == KeepAnswer.NO_ONCE)
			        {
						var orgStr = orgProp.oValue as string ?? string.Empty;
						var newStr = newProp.oValue as string ?? string.Empty;
                        if (orgProp.IsAddress)
                        {
                            // Addresses count as equal when they match without whitespace or case:
                            // "$(R 12)" and "$(r12)" raise no question.
                            if (string.Compare(StaticStr.RemoveWhiteSpace(orgStr), StaticStr.RemoveWhiteSpace(newStr), true) == 0)
                            {
                                bQuestion = false;
                            }
                        }
                        else
                        {
                            var comp = string.Equals(orgStr, newStr, StringComparison.CurrentCultureIgnoreCase);
                            // Example for priority arrays: new "$(R 1), $(F 2)" and original
                            // "%(A), %(B)" are checked as %(A) against "$(R1)" and %(B) against
                            // "$(F2)"; if either differs, the user is asked. When the pattern
                            // fails or the original has no comma, the user is asked.
                            if (newProp.DefinitionList.Cast<string>().Select(x => x).Any(y => y.StartsWith("priority-array")))
                            {
						    	if (comp)
						    	{
						    		bQuestion = false;
						    	}
						    	else
						    	{
						    		// Note: TAB as symbol in Uploaded file do not contain indices, but the setting will add more than two together
						        	var match = symPairMatcher.Match(newProp.oValue as string ?? string.Empty);
                                    if (match.Success && orgStr.Contains(","))
                                    {
                                        var o = orgStr.Split(',');
						        		var tmp = o.Select(x => x.Trim()).ToArray();

                                        bQuestion = PropertyHasChanged(
								    		tmp[0], 
                                            string.Format("$({0}{1})", match.Groups[1].Value, match.Groups[2].Value));
                                        bQuestion |= PropertyHasChanged(
								    		tmp[1], 
                                        	string.Format("$({0}{1})", match.Groups[3].Value, match.Groups[4].Value));
                                    }
							    }
                            }
                            else
                            {
						    	if (comp)
						    	{
						    		bQuestion = false;
						    	}
						    	else
						    	{
						    		// A single new reference such as "$(R 12)" is asked about only
						    		// if the original symbol now resolves to a different address;
						    		// other differing texts always ask.
						    		var match = symMatcher.Match(newStr);
                                    if (match.Success)
                                    {
		                                bQuestion = PropertyHasChanged(orgStr, newStr);
                                    }
						    	}
                            }
                        }

                        // The answer replaces kaSymbols; a ONCE answer also decides later
                        // properties that raise no question.
                        if (bQuestion)
                        {
                            var umdp = new UploadMergeDecideProgress(orgProp, newProp,
                                UploadMergeDecideProgress.InfType.Symbol);
                            umdp.ShowDialog(main);
                            kaSymbols = umdp.Answer;
                        }
			        }
                    // A YES answer restores the original value, which can be a symbol name, over
                    // the uploaded address.
                    if (kaSymbols == KeepAnswer.YES_ALL || kaSymbols == KeepAnswer.YES_ONCE)
                    {
                        newProp.oValue = orgProp.oValue;
                    }
                }
            }
        }

        /// <summary>
        /// ONCE answers apply to the current case; ALL answers apply to every later case of the
        /// same kind.
        /// </summary>
        public enum KeepAnswer { YES_ONCE, NO_ONCE, YES_ALL, NO_ALL};
        /// <summary>
        /// Example: symbols maps "%(Temp)" to "$(R 12)", so new "$(R12)" is unchanged after
        /// whitespace is removed. The comparison keeps case, and an unknown name or a null map
        /// counts as changed.
        /// </summary>
        private bool PropertyHasChanged(string orginalPropValue, string newPropValue)
        {
            var hasChanged = true;

            if (symbols != null)
            {
                string symValue;
                symbols.TryGetValue(orginalPropValue, out symValue);
                if (symValue != null && StaticStr.RemoveWhiteSpace(symValue) == StaticStr.RemoveWhiteSpace(newPropValue))
                {
                    hasChanged = false;
                }
                else
                {
                    log.InfoFormat("Ask to replace \"{0}\", {1} with {2}", orginalPropValue, symValue, newPropValue);
                }
            }
			return hasChanged;
        }

		private PCD3Property GetProperty(string sDefinition, ArrayList props)
		{
			return props.Cast<PCD3Property>().FirstOrDefault( prop => prop.DefinitionList.Cast<string>().Any(sDef => sDef == sDefinition));

		}

		/// <summary>
		/// Replaces the element at index, keeping the list order.
		/// </summary>
		static private void takeProp(PCD3Property prop, ArrayList propList, int index)
		{
			propList.RemoveAt(index);
			propList.Insert(index, prop);
		}
        /// <summary>
        /// Null, "" and "---" count as empty; "()" does not.
        /// </summary>
        private bool isPropEmpty(PCD3Property prop)
        {
            return (prop.oValue == null || prop.oValue.ToString() == "" || prop.oValue.ToString() == "---");
        }

        /// <summary>
        /// Returns the first server device, or null.
        /// </summary>
        private PCD3Device GetServerDevice(ArrayList deviceList)
		{
			return deviceList.Cast<PCD3Device>().FirstOrDefault(tmpDev => tmpDev.IsServer());
		}

		/// <summary>
		/// Returns the first non-server device with the given nID, or null.
		/// </summary>
		private PCD3Device GetClientDevice(int nID, ArrayList deviceList)
		{
			return deviceList.Cast<PCD3Device>().FirstOrDefault(tmpDev => tmpDev.nID == nID && !tmpDev.IsServer());
		}

		/// <summary>
		/// True when a device other than devSelf, compared by reference, has the given nID.
		/// </summary>
		private bool CheckIfDevExist(PCD3Device devSelf, int nID, ArrayList deviceList)
		{
			return deviceList.Cast<PCD3Device>().Any(
                tmpDev => tmpDev.nID == nID && !ReferenceEquals(devSelf, tmpDev));
		}

		/// <summary>
		/// Errors while deleting are only logged, so cleanup never hides the caller's own outcome.
		/// </summary>
		private void DeleteTempFiles()
		{
			try
			{
				if (Directory.Exists(sRootPath))
					Directory.Delete(sRootPath, true);
			}
			catch
			{
				log.ErrorFormat("Cannot remove {0}", sRootPath);
			}
		}

		/// <summary>
		/// The program path must be the first quoted part of call, and the rest becomes the
		/// arguments. "\"./up.exe\" -x a" gives "&lt;startup&gt;\./up.exe" with arguments " -x a".
		/// A call with no quotes makes Substring throw.
		/// </summary>
		private Process ParseCommand(string call)
		{
			var iFirst = -1;
			var iSecond = -1;
			iFirst = call.IndexOf('"');
			iSecond = call.IndexOf('"', iFirst + 1);

			var cmd = call.Substring(iFirst + 1, iSecond - iFirst - 1);
			if (cmd.StartsWith("."))
				cmd = Application.StartupPath + Path.DirectorySeparatorChar + cmd;

            var process = new Process
            {
                StartInfo =
                {
                    FileName = cmd
                }
            };
		    
            // UseShellExecute is turned off only when there are arguments.
            if (iSecond + 1 < call.Length)
			{
				process.StartInfo.Arguments = call.Substring(iSecond + 1);
				process.StartInfo.UseShellExecute = false;
			}
			return process;
		}

		/// <summary>
		/// Blocks until the process exits; start failures become an exception carrying the call and
		/// the cause, and only exit code 0 counts as success.
		/// </summary>
		private bool ExecuteCall(string call)
		{
			log.InfoFormat("ExecuteCall {0}", call);
			var process = ParseCommand(call);
    		try
			{
				process.Start();
				process.WaitForExit();
			}
			catch (Exception ex)
			{
                throw new Exception(string.Format(Strings.PcdStrings.MERGE_ERR_CALL, call) + ex.Message);
			}
			log.InfoFormat("ExecuteCall return {0}", process.ExitCode);
			return process.ExitCode == 0;
		}
	}
}
