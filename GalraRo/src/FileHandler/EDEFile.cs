using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;

using ElveRo.PG5.CSV;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;
using log4net;


using GalraRo.Strings;
using GalraRo.FileHandler;

namespace GalraRo.FileHandler
{
	/// <summary>
	/// Summary for PCD3_EDE.
	/// </summary>
	public class EDEFile
	{
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region Enums
        /// <summary>
        /// Available properties for an <see cref="PCD3Object"/> based on legacy PMI properties.
        /// For internal use only
        /// </summary>
        [Flags]
        public enum CliEdeImportOptionsTag
        {
            none            = 0x00,
            present_value   = 0x01,
            status_flags    = 0x02,
            event_state     = 0x04,
            out_of_service  = 0x08,
            named_device    = 0x10,
            named_object    = 0x20,
        }        
        #endregion

        /// <summary>
        /// Property support for the EDE cli options
        /// </summary>
        public class CliMapPropertyInfo
	    {
            public CliMapPropertyInfo (  string shortName
                                        , EDEFile.CliEdeImportOptionsTag options
                                        ,decimal scale
                                        ,decimal poll
                                        ,decimal cov)
            {
                ShortName = shortName;
                Options = options;
                Scale = scale;
                Poll = poll;
                Cov = cov;
            }
            public string             ShortName
            {
                get;
                private set;
            }
            public EDEFile.CliEdeImportOptionsTag       Options
            {
                get;
                private set;
            }
            public decimal                              Scale
            {
                get;
                private set;
            }
            public decimal                              Poll
            {
                get;
                private set;
            }
            public decimal                              Cov
            {
                get;
                private set;
            }
	    }

        /// <summary>
        /// Internal map for EDE symbols import/creation by PG5 tool option
        /// Mapping for BACnet Property names to PMI symbols 
        /// definition of import logic for symbols
        /// </summary>
        public static Dictionary <string, CliMapPropertyInfo> CliPropertyMap = new Dictionary <string, CliMapPropertyInfo>() 
            {{"present-value"
              ,new CliMapPropertyInfo(
                  "pv"
                  , CliEdeImportOptionsTag.present_value
                  , 0x0A      // scale
                  , 60          // poll
                  , 3600        // cov
                  )
             },
             {
                  "status-flags"
              ,new CliMapPropertyInfo(
                  "sf"
                  , CliEdeImportOptionsTag.status_flags
                 , 0         // scale
                 , 3600        // poll
                 , 3600        // cov
                 )
             },
             {
                 "event-state"
              ,new CliMapPropertyInfo(
                 "es"
                 , CliEdeImportOptionsTag.event_state
                 , 0         // scale
                 , 3600        // poll
                 , 3600        // cov
                 )
             },
             {
                 "out-of-service"
              ,new CliMapPropertyInfo(
                 "os"
                 , CliEdeImportOptionsTag.out_of_service
                 , 0         // scale
                 , 3600        // poll
                 , 3600        // cov
                 )
             },
            };
        /// <summary>
        /// List of string constants with the EDE standards column names version 1
        /// </summary>
        protected static string[] StdFields = new[]
		{"keyname",																// C1
         "device-object-instance",												// C2
		 "object-name",															// C3
		 "object-type",															// C4
		 "object-instance",														// C5
		 "description",																// C6
		 "present-value-default",														// C7
		 "min-present-value", 														// C8
		 "max-present-value",	 													// C9
 		 "commandable",															// C10
		 "supports COV",															// C11
		 "hi-limit",																// C12
		 "low-limit", 			 													// C13
		 "state-text-reference", 													// C14
		 "unit-code",			 													// C15
		 "vendor-specific-address",													// C16
		 "commandable",															// C17
         "schedule-type",                                                           // C18
         "schedule-state-text-reference",                                           // C19
         "schedule-unit-code"                                                       // C20
		};
        /// <summary>
        /// List of string constants with the EDE standards column names version 2.2
        /// </summary>
        protected static string[] StdFields2_2 = new[]
		{"keyname",																// C1
         "device-object-instance",												// C2
		 "object-name",															// C3
		 "object-type",															// C4
		 "object-instance",														// C5
		 "description",																// C6
		 "present-value-default",														// C7
		 "min-present-value", 														// C8
		 "max-present-value",	 													// C9
 		 "settable",															    // C10
		 "supports COV",															// C11
		 "hi-limit",																// C12
		 "low-limit", 			 													// C13
		 "state-text-reference", 													// C14
		 "unit-code",			 													// C15
		 "vendor-specific-address",													// C16
		 "commandable",															// C17
         "schedule-type",                                                           // C18
         "schedule-state-text-reference",                                           // C19
         "schedule-unit-code"                                                       // C20
		};

        /// <summary>
        /// Mandatory or optional state of EDE fields
        /// </summary>
        protected enum FieldState
        {
            mandatory,
            optional
        }

        /// <summary>
        /// List of column state record in the same order as the columns for EDE
        /// </summary>
        protected static FieldState[] StdAccess = new[] {FieldState.mandatory
															,FieldState.mandatory
															,FieldState.mandatory
															,FieldState.mandatory
															,FieldState.mandatory
															,FieldState.optional
															,FieldState.optional
															,FieldState.optional
															,FieldState.optional
															,FieldState.optional
															,FieldState.optional
															,FieldState.optional
															,FieldState.optional
															,FieldState.optional
															,FieldState.optional
															,FieldState.optional
															,FieldState.optional
															,FieldState.optional
															,FieldState.optional
															,FieldState.optional
														 };

        /// <summary>
        /// Enum of `Keys` in the header of the EDE file
        /// </summary>
        protected enum HeaderKeys
		{
			PROJECT_NAME,
			VERSION_OF_REFERENCEFILE,
			TIMESTAMP_OF_LAST_CHANGE,
			AUTHOR_OF_LAST_CHANGE, 
			VERSION_OF_LAYOUT,
			LIMITED_RESOURCES
		}

		/// <summary>
		/// Struct to handle the list of columns in the upload routine.
		/// <para>Each column has a name and one state variable if the field is mandatory or optional</para>
		/// </summary>
		private struct EColumn
		{
			internal bool bMandatory;
			internal string sName;
		}

        /// <summary>
        /// Steps to go through when uploading an EDE file
        /// </summary>
        private  enum ImpStep
		{
			version,
			mand,
			col,
			obj
		}
		
		/// <summary>
		/// models the separation of columns into a csv file.
		/// </summary>
		protected string EDESep = ";";
		
		/// <summary>
		/// contains all possible BACnet Object's from the XML PMI description file
		/// </summary>
		protected List<PCD3Config.ChoiceValueType> objectIds;

		/// <summary>
		/// contains all possible units of measurements from the XML PMI description file
		/// </summary>
		protected List<PCD3Config.ChoiceValueType> unitCodes;

		/// <summary>
		/// is tha instance of list and dictionary what has made during the click on the `Open' button
		/// </summary>
		protected PCD3Config pcd3Config;

		/// <summary>
		/// constructor initializesthe object with the help of the PCD3Config class
		/// </summary>
		/// <param name="config">the pcd3config object which must be passed</param>
		internal EDEFile(PCD3Config config)
		{

			pcd3Config = config;
			objectIds = pcd3Config.ReadValueListXML(pcd3Config.sXmlConfigFile, "*", "ObjectType");
			unitCodes = pcd3Config.ReadValueListXML(pcd3Config.sXmlConfigFile, "*", "Units");
		}

		/// <summary>
		/// A trick to fill up any string ( here `str`) with separators according to the size of the array ( here `t`) 
		/// but without the last separator. Quite simple to create a standard EDE line but without the enter at the end.
		/// </summary>
		/// <param name="str">the string which will to be filled with the separator</param>
		/// <param name="t">this is the size of the array to know how much separator (<c>EDESep</c>) will added to the stirng</param>
		/// <returns>the new string with the correct CSV separator</returns>
		private string FillWithSeps(string str, int t)
		{
			List<string> l = ElveRo.PG5.CSV.CSV.ParseLine(str, EDESep[0],'"').ToList();
			int c = l.Count;
			for(;c<t ;c++) l.Add("");
			return ElveRo.PG5.CSV.CSV.Output(l, EDESep[0], '"', false);
		}

		/// <summary>
		/// use this utility to find a position of the line where the name is used in the EDE file.
		/// </summary>
		/// <param name="txt">the name of the EDE column which has to be found</param>
		/// <returns>position of the column name in the array <c>StdFields</c></returns> 
		/// <returns>-1, column name is not in <c>StdFields</c></returns> 
		/// <returns>-2, for the constant value `state-text-inactive`</returns> 
		/// <returns>-3, for the constant value `state-text-active`</returns> 
		private int GetKeyPos(string txt)
		{
			if(txt == "state-text-inactive") return -2;
			else if(txt == "state-text-active") return -3;
			else 
			{
				for(int i=0; i < StdAccess.Length; i++)
				{
					// change "obj." to "object" to keep compability
					if(string.Compare(txt, StdFields[i], StringComparison.OrdinalIgnoreCase) == 0 ||  string.Compare(txt.Replace("obj.", "object"), StdFields[i], StringComparison.OrdinalIgnoreCase) == 0)
						return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Returns the empty string when the shortcut is unknown, and callers treat "" as not
		/// found.
		/// </summary>
		private string GetObjectId(string shortcut) 
		{
			foreach(PCD3Config.ChoiceValueType i in objectIds)
				if(string.CompareOrdinal(i.sDispVal, shortcut)==0)
					return i.sWriteVal;
			return "";
		}

		private string GetObjectShortcut(string id) 
		{
			foreach(PCD3Config.ChoiceValueType i in objectIds)
				if(string.CompareOrdinal(i.sWriteVal, id)==0)
					return i.sDispVal;
			return "";
		}

		private string GetUnitCode(string shortcut) 
		{
			foreach(PCD3Config.ChoiceValueType i in unitCodes)
				if(string.CompareOrdinal(i.sDispVal, shortcut)==0)
					return i.sWriteVal;
			return "";
		}

        /// <summary>
        /// Takes the separator as the text between "mandatory" and the next "mandatory" on the
        /// first row starting with "# mandatory". Example: "#mandatory;mandatory;..." gives ";". If
        /// no such row exists, EDESep is left empty and the caller rejects the file.
        /// </summary>
        private void FindEdeSeparator(string filename)
        {
            EDESep = String.Empty;
            Regex cRegExpMandAt0 = new Regex(@"^\s*#\s*mandatory", RegexOptions.IgnoreCase);
            Regex cRegExpMandList = new Regex(@"mandatory", RegexOptions.IgnoreCase);

            StreamReader s = null;
            try
            {
                s = new StreamReader(filename, PCD3Config.InputFileEncoding, true);
                string cLine;
                while ((cLine = s.ReadLine()) != null)
                {
                    Match Mand0Match = cRegExpMandAt0.Match(cLine);
                    if (!Mand0Match.Success)
                        continue;   // device object instance not found, go to next line
                    
                    string [] sArr = cRegExpMandList.Split(cLine);
                    EDESep = sArr[1].Trim(' ');
                    break;
                }
            }
            catch (IOException e)
            {
                MessageBox.Show(e.Message, PcdStrings.ERR_IO_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if(s != null)
                s.Close();

            if (EDESep == string.Empty)
                log.ErrorFormat("Could not find CSV delimiter in file {0}", filename);

        }


        private string BuildLine(string keyname,string devID,string name, string shortcut
			,string Id, string description
			,ArrayList propList, ArrayList stateTexts
			,bool bCommandable, string[] fields)
		{
			string[] s_arrPost = new string[StdAccess.Length];
            for (int i = 0; i < s_arrPost.Length; i++)
                s_arrPost[i] = "";

			s_arrPost[0] = keyname;
			s_arrPost[1] = devID;
			s_arrPost[2] = name;
			s_arrPost[3] = GetObjectId(shortcut);
			s_arrPost[4] = Id;
			s_arrPost[5] = description;
			// The default server device row is always marked "N" regardless of bCommandable.
			s_arrPost[9] = (shortcut != pcd3Config.DefaultServerDevice.sShortcut && bCommandable) ? "Y" : "N";
			
			FillLineFromProps(s_arrPost, propList, stateTexts, shortcut, fields);
			return ElveRo.PG5.CSV.CSV.Output(s_arrPost,EDESep[0],'"',false);
		}
		private void FillLineFromProps(string[] strPosts,ArrayList propList,ArrayList stateTexts,string shortcut,string[] fields)
		{
			string SetText_Inactive = "";
			string SetText_Active   = "";
			foreach(PCD3Property pro in propList) 
			{
				int i = GetKeyPos(pro.edeField);

				// Placeholder values "---" and empty values, symbol references and address
				// properties are never exported.
				if(i == -1 || pro.oValue.ToString() == "---" || pro.oValue.ToString() == ""  || pro.IsSymbol || pro.IsAddress) continue;
				
				switch(pro.edeField)
				{
				case "state-text-reference":
					ProcessStateText(strPosts, stateTexts, pro.oValue.ToString(), i, EDESep);
					continue;
				case "state-text-inactive":
					SetText_Inactive = pro.oValue.ToString();
					continue;
				case "state-text-active":
					SetText_Active = pro.oValue.ToString();
					continue;
				case "description":
					strPosts[i] = pro.oValue.ToString();
					continue;
				case "unit-code":
				case "supports COV":
				case "vendor-specific-address":
				case "present-value-default":
				case "min-present-value": 
				case "max-present-value":
				case "hi-limit":
				case "low-limit":
					strPosts[i] = GetValueFromProp(pro, shortcut);
					continue;
				case "schedule-type":
				{
					bool bState;
					bState = EDE_Schedule.ProcessSchedule(pcd3Config, GetValueFromProp(pro, shortcut), stateTexts, strPosts, fields, EDESep);
					// The result of the schedule step is not used; the schedule helper writes into
					// strPosts itself.
					break;
				}
				}
			}
			// Active/inactive texts are combined after all properties have been seen, because they
			// may come in any order.
			ProcessActiveInactiveText(strPosts, stateTexts, SetText_Inactive, SetText_Active, GetKeyPos("state-text-reference"));
		}

		/// <summary>
		/// Inactive text is state 1 and active text state 2. When only the active text is set, "0"
		/// is put in front so the active text still lands in slot 2. State text reference numbers
		/// are the list index plus 3; for example, the first entry becomes reference 3.
		/// </summary>
		internal static void ProcessActiveInactiveText(IList<string> strPosts,ArrayList stateTexts,string inactive,string active, int keypos)
        {
            ArrayList state_texts = new ArrayList();

            if (!String.IsNullOrEmpty(inactive))
            {
                state_texts.Add(inactive); // Set Zero
            }

            if (!String.IsNullOrEmpty(active))
            {
                if (state_texts.Count == 0)// there is no inactive text
                    state_texts.Add("0");  // so prepend 0
                state_texts.Add(active); // Set One
            }

            if (state_texts.Count <= 0)
                return;
            int i = stateTexts.Add(state_texts);

            strPosts[keypos] = Convert.ToString(i + 3);
        }

        /// <summary>
        /// A value such as ("Off","On") is stripped of its outer parentheses and quotes and split
        /// into states. The commas are first replaced by the separator, so a separator inside a
        /// text also splits it.
        /// </summary>
        internal static void ProcessStateText(IList<string> strPosts,ArrayList stateTexts
		                                     ,string propValue,int keypos,string edeSep)
		{
			if(propValue == null)
				return;

			string stateVal = propValue;
            stateVal = stateVal.Trim('(',')');
			stateVal = stateVal.Replace(",", edeSep);

			string [] enumDefs = stateVal.Split(edeSep[0]);
			ArrayList states = new ArrayList();
			foreach(string str in enumDefs) 
				states.Add(str.Replace("\"", ""));

			int i = stateTexts.Add(states);

			strPosts[keypos] = Convert.ToString(i+3);
		}

		/// <summary>
		/// Choice values are written as their code rather than their display text, and a value not
		/// found in the list is kept as is. Reals are written with a '.' decimal point whatever the
		/// system locale.
		/// </summary>
		private string GetValueFromProp(PCD3Property prop, string shortcut)
		{
			string val =  prop.oValue.ToString();

			if(prop.ValueType(true) == EnumFormat.CHOICE_XML)
			{				
				string type = prop.sXmlList;
				if(type.Equals("")) type = prop.sName;

				foreach(PCD3Config.ChoiceValueType c in pcd3Config.ReadValueListXML(pcd3Config.sXmlConfigFile,shortcut,type))
					if(c.sDispVal == val)
					{
						val = c.sWriteVal;
						break;
					}

			}
			else if(prop.ValueType(true) == EnumFormat.REAL 
				 || prop.ValueType(true) == EnumFormat.UREAL)
            {
                val = val.Replace(SystemTools.decimalSep, ".");
            }

			return val;
		}

		/// <summary>
		/// Export method for the EDE file
		/// <para>generates a EDE of CSV file</para>
		/// <para>it needs a list of client and server devices -that's the reason why the pcd3Config object has to be passed to the constructor of this class.</para>
		/// <para>There are also three additional files for the Unit and State text references.</para>
		/// </summary>
		/// <param name="owner">the hosting window for the <see cref="MessageBox"/>. A workaround to bring the error message on top if the export dialog is hidden behind the main window.</param>
		/// <param name="nVersion">At least 1 and at max 2. It does something with the cutomized handling of the flag <c>GetWriteable()</c> in the calse as there is no new field for this. Previous version requires it if the datatype of a object is not know as `commandable`. </param>
		/// <param name="nSubVersion">At least 1 or 2. Is used to set the layout version in the EDE file itself. This the place to change the writing of the `settable` instead of `commandable`.</param>
		/// <returns>false if there are any write problem or the programm cannot find mandatory fields. returns true if the EDE file has been creted</returns>
		internal bool Export(IWin32Window owner, int nVersion, int nSubVersion)
		{
			bool bSuccess=true;
			if(pcd3Config != null)
			{
				string edeName = pcd3Config.PrjName + "-" + Path.GetFileNameWithoutExtension(pcd3Config.FileName);
				char[] trim = {Path.DirectorySeparatorChar};
				char[] sep = {EDESep[0]};

				string[] fields = StdFields;
				string v = nVersion.ToString();
				bool bUnique = false;
				// Layout 2.2 is used only for version 2 with subversion at least 2. Only then does
				// IsSettable alone make an object commandable.
				if(nVersion >= 2 && nSubVersion >= 2)
				{
					fields = StdFields2_2;
					v = string.Format("{0}_{1}",nVersion,nSubVersion);
					bUnique = true;
				}
				string edePath = pcd3Config.PrjPath.TrimEnd(trim) + Path.DirectorySeparatorChar + pcd3Config.PrjName + Path.DirectorySeparatorChar + "doc";
                // A UNC path (starting with "\\") gets a "." prepended.
                if (edePath.StartsWith("\\")) // include full network path
                    edePath = "." + edePath;  // start with current directory
				try
				{
					Directory.CreateDirectory(edePath);
				}
				catch (System.Exception e)
				{
					log.Error("Export (CreateDirectory)",e);
					String s ;
					s = e.Message;
				}
				edePath += Path.DirectorySeparatorChar+edeName+"_V";
				
				
				string edeNameV = String.Format("{0}{1}_EDE.csv",edePath,v);     // _V1 or _V2_2
				string edeNameObjectTypesV = String.Format("{0}{1}_Object-Types.csv",edePath,v);
				string edeNameUnitTextsV = String.Format("{0}{1}_Unit-Texts.csv",edePath,v);
				string edeNameStateTextsV = String.Format("{0}{1}_State-Texts.csv",edePath,v);

				// Filled while writing EDE rows and read afterwards for the State-Texts file, so
				// the EDE file must be written first for the reference numbers to match.
				ArrayList stateTexts = new ArrayList();

				try 
				{
					using (StreamWriter sw = new StreamWriter(edeNameV, false, PCD3Config.OutputFileEncoding))
					{
                        log.DebugFormat("Create EDE: {0}",edeNameV);
						
						string line = "";
						
						// *.csv-Header
						sw.WriteLine(FillWithSeps("#Engineering-Data-Exchange", fields.Length));
						sw.WriteLine(FillWithSeps(
							          EDEFile.HeaderKeys.PROJECT_NAME + EDESep + pcd3Config.PrjName + "\\" + pcd3Config.FileName
							         , fields.Length));
						sw.WriteLine(FillWithSeps(EDEFile.HeaderKeys.VERSION_OF_REFERENCEFILE + EDESep + "1"
							         , fields.Length));
						sw.WriteLine(FillWithSeps(EDEFile.HeaderKeys.TIMESTAMP_OF_LAST_CHANGE + EDESep + DateTime.Now.ToString()
							         , fields.Length));
						sw.WriteLine(FillWithSeps(
							          EDEFile.HeaderKeys.AUTHOR_OF_LAST_CHANGE + EDESep + "Northwind-BACnetConfigurator Rel." + sVerInfo.cVersion
							         , fields.Length));
						sw.WriteLine(FillWithSeps(
							          EDEFile.HeaderKeys.VERSION_OF_LAYOUT + EDESep + v.Replace('_','.')
							         , fields.Length));
						
						FieldState[] fss = StdAccess;
						// Access-Header Hard codes: mandatory, optional
						line = "#" + fss.Aggregate("", (current, fs) => current + (fs + EDESep));
						line = line.TrimEnd(sep);
						sw.WriteLine(FillWithSeps(line, fields.Length));

						// Header Field Column Title
						line = fields.Aggregate("# ", (current, s) => current + (s + EDESep));
						line = line.TrimEnd(sep);
						sw.WriteLine(FillWithSeps(line, StdFields.Length));

						for(int devI = 0;devI < pcd3Config.DeviceList.Count;devI++)
						{							
							PCD3Device dev = (PCD3Device)pcd3Config.DeviceList[devI];
							
							// Only server devices are exported; the client-name fallback below
							// therefore never applies.
							if(!dev.IsServer()) continue; // drop out because, the configurator does not manage client device    

							string sDevID= Convert.ToString(dev.nID);
							string sDevName= dev.sName;
							if (!dev.IsServer() && sDevName == "")
								sDevName="Client_"+sDevID;
							line = BuildLine(sDevName,sDevID,sDevName  
								,dev.sShortcut, sDevID, dev._clDevDescription
								,dev.PropList, stateTexts, false, fields);

							log.DebugFormat("EDE-BuildLine line={0}",line);
				
							sw.WriteLine(FillWithSeps(line, StdFields.Length));

							for(int objI=0; objI<dev.ObjList.Count;objI++) 
							{
								PCD3Object obj = (PCD3Object) dev.ObjList[objI];
								
								line = BuildLine(sDevName+"."+obj.sName,sDevID, obj.sName
									, obj.sShortcut, Convert.ToString(obj.nID), ""
									, obj.PropList, stateTexts
									, ((obj.IsSettable && bUnique)||(obj.IsOfGroup("Commandable"))) || obj.sType.EndsWith("Output", StringComparison.InvariantCultureIgnoreCase)
									, fields);

								log.DebugFormat("EDE-BuildLine line={0}",line);

								// The global property list of the object is rendered separately
								// and fills only cells that the object's own properties left
								// empty; object values win.
								string lineglb = BuildLine(sDevName+"."+obj.sName,sDevID, obj.sName
									, obj.sShortcut, Convert.ToString(obj.nID), ""
									, obj.GblPropList, stateTexts
									, ((obj.IsSettable && bUnique)||(obj.IsOfGroup("Commandable"))) || obj.sType.EndsWith("Output", StringComparison.InvariantCultureIgnoreCase)
									, fields);
								log.DebugFormat("EDE-BuildLine lineglb={0}",lineglb);

								if(lineglb.Trim(sep) != "")
								{
									string[] l1 = ElveRo.PG5.CSV.CSV.ParseLine(line, EDESep[0],'"');
									string[] l2 = ElveRo.PG5.CSV.CSV.ParseLine(lineglb, EDESep[0],'"');
									for(int x=0;x<l1.Length;x++)
										if(l1[x] == "" && l2[x] != "") l1[x] = l2[x];

									line = ElveRo.PG5.CSV.CSV.Output(l1, EDESep[0],'"',false);
								}
								sw.WriteLine(FillWithSeps(line, StdFields.Length));
							}
						}
					}
				} 
				catch(IOException ex) 
				{
					log.Error("Export (Writing)",ex);
                    string errorText = String.Format(PcdStrings.ERR_FILE_IN_USE, edeNameV);
					errorText += PcdStrings.ERR_FILE_IN_USE_NO_EXPORT;
					MessageBox.Show( owner, errorText, PcdStrings.ERR_IO_HEAD
						, MessageBoxButtons.OK, MessageBoxIcon.Error );
					return false;
				}

				try
				{
					// Create object-types.csv
					List<PCD3Config.ChoiceValueType> choices = pcd3Config.ReadValueListXML(pcd3Config.sXmlConfigFile, "*","ObjectNames");
					
					using (StreamWriter sw = new StreamWriter(edeNameObjectTypesV, false
                        , PCD3Config.OutputFileEncoding))
					{
                        log.DebugFormat("Create EDE-Object-Types: {0}", edeNameObjectTypesV);

						sw.WriteLine(FillWithSeps(
							          "#Encoding of BACnet Object Types"
							         , 4));
						sw.WriteLine(FillWithSeps(
							          "#Code" + EDESep + "Object Type"
							         , 4));

						foreach(PCD3Config.ChoiceValueType i in choices)
						{
							sw.WriteLine(FillWithSeps(
								          i.sWriteVal + EDESep + i.sDispVal
								         , 4));
						}
					}
				}
				catch(IOException ex) 
				{
                    log.Error("Export ERR_FILE_IN_USE", ex);
					string errorText = String.Format(PcdStrings.ERR_FILE_IN_USE, edeNameObjectTypesV);
					errorText += PcdStrings.ERR_FILE_IN_USE_NO_EXPORT;
					MessageBox.Show( owner, errorText, PcdStrings.ERR_IO_HEAD
						, MessageBoxButtons.OK, MessageBoxIcon.Error );
					return false;
				}
	
				// Create Unit-Text.csv
				try 
				{
					using (StreamWriter sw = new StreamWriter(edeNameUnitTextsV, false, PCD3Config.OutputFileEncoding))
					{
                        log.DebugFormat("Create EDE-Unit-Texts: {0}", edeNameUnitTextsV);

						sw.WriteLine(FillWithSeps("# Unit Texts Reference", 2));

						foreach(PCD3Config.ChoiceValueType i in unitCodes)
						{
							sw.WriteLine(FillWithSeps(
								          i.sWriteVal + EDESep + i.sDispVal
								         , 2));
						}
					}
				}
				catch(IOException ex) 
				{
                    log.Error("Export ERR_FILE_IN_USE", ex);
					string errorText = String.Format(PcdStrings.ERR_FILE_IN_USE, edeNameUnitTextsV);
					errorText += PcdStrings.ERR_FILE_IN_USE_NO_EXPORT;
					MessageBox.Show( owner, errorText, PcdStrings.ERR_IO_HEAD
						, MessageBoxButtons.OK, MessageBoxIcon.Error );
					return false;
				}

				// Create State-Text.csv

				try 
				{
					using (StreamWriter sw = new StreamWriter(edeNameStateTextsV, false, PCD3Config.OutputFileEncoding))
					{
                        log.DebugFormat("Create EDE-State-Texts: {0}", edeNameStateTextsV);

						int max = 0;
						foreach(ArrayList al in stateTexts)
						{
							if(al.Count > max)
								max = al.Count;
						}
						// From version 2 on, the state text table gets a leading "Reference
						// Number" column, so the width grows by one.
						if(nVersion>1) max++;
						sw.WriteLine(
							FillWithSeps("#State Text Reference", max));
						string line = "#";
						if(nVersion>1) line += "Reference Number" + EDESep;
						for(int x=0;x<max;x++)
							line += "State "+Convert.ToString(x+1) + EDESep;
						line = line.Substring(0,line.Length-1);
						sw.WriteLine(FillWithSeps(line, max));

						for(int i=0;i<stateTexts.Count;i++)
						{
							ArrayList arr = (ArrayList)stateTexts[i];

							line = "";
							// The reference is the index plus 3, the same numbering used when the
							// references were written into the EDE rows.
							if(nVersion>1) line += Convert.ToString(stateTexts.IndexOf(arr)+3) + EDESep;
							line = arr.Cast<string>().Aggregate(line, (current, s) => current + (s + EDESep));
							line = line.Substring(0,line.Length-1);
							sw.WriteLine(FillWithSeps(line, max));
						}
					}
				}
				catch(IOException ex) 
				{
                    log.Error("Export ERR_FILE_IN_USE", ex);
					string errorText = String.Format(PcdStrings.ERR_FILE_IN_USE, edeNameStateTextsV);
					errorText += PcdStrings.ERR_FILE_IN_USE_NO_EXPORT;
					MessageBox.Show( owner, errorText, PcdStrings.ERR_IO_HEAD
						, MessageBoxButtons.OK, MessageBoxIcon.Error );
					return false;
				}
			}
			else bSuccess = false;
			return bSuccess;
		}

		/// <summary>
		/// Case-insensitive lookup of a column by name; returns -1 when the header lacks it, and
		/// callers that index with the result then fail inside their try blocks.
		/// </summary>
		private int FindColIdx(ArrayList arr, string name)
		{
			int idx=0;

			for(;idx<arr.Count;idx++)
			{
				if(arr[idx] is EColumn)
				{
					if(string.Compare(((EColumn)arr[idx]).sName, name, StringComparison.OrdinalIgnoreCase)==0)
						return idx;
				}
			}
			return -1;
		}

		private void ValueProps(ArrayList columns,ArrayList properties,ArrayList states,int nVersion, int nSubversion, string[] sSvr, string shortcut)
		{
			foreach(PCD3Property p in properties)
			{
				int n = FindColIdx(columns,p.edeField);
                if(p.edeField == "state-text-inactive" || p.edeField == "state-text-active")
				{ 
					n = FindColIdx(columns,"state-text-reference");
				}

				if(n <= -1)
					continue;

				string cel = sSvr[n].Trim();

				if(cel == "") continue;
			}
		}

		/// <summary>
		/// imports multiple EDE files on demand from the user at the same time.
		/// </summary>
		/// <param name="owner">the hosting <see cref="T:Control"/> for the error <see cref="MessageBox"/> views</param>
		/// <param name="sEdePathNames">an array with EDE csv file names</param>
		/// <param name="options">code runtime behaviour <see cref="EDEFile.CliEdeImportOptionsTag"/></param>
		/// <returns>true or false to found and loaded the content but it would be false if the user has cancelled the import process.</returns>
		/// <remarks>this method will load all EDE files one after the other. They does not have any timestamp logic to overide previous administrated objects from previous imported EDE files.</remarks>
		internal bool Import(IWin32Window owner, string[] sEdePathNames, EdeImportOptions options)
		{
			bool bFound = false;

            // All files are checked for a separator before any is read, and any failure aborts the
            // whole import. The loop leaves EDESep set from the last file, and that separator is
            // used for every file below.
            foreach (string sEdePathName in sEdePathNames)
            {
                string EdeFileName = sEdePathName;
                FindEdeSeparator(EdeFileName);
                if (EDESep == string.Empty)
                {
                    string errorMessage = String.Format("{0}\n\nis not a valid EDE file", EdeFileName);
                    MessageBox.Show(owner, errorMessage, PcdStrings.EDE_ERR_REPORT, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
                }
            }
			// sep holds only the first character of the detected separator; a longer separator
			// string is used only through its first character.
			char[] sep = {EDESep[0]}; 
			char[] trim = {'#',' '};

			int nVersion = 0;					// what version is used to create the EDE file?
			int nSubVersion = 0;
			int objTypeIdx  = 0;

			ArrayList devLines = new ArrayList();
			ArrayList objLines = new ArrayList();
			ArrayList stateTexts = new ArrayList();
			
			ArrayList columns = null;
			ArrayList errors = new ArrayList();
            ArrayList warnings = new ArrayList();

            foreach (string sEdePathName in sEdePathNames)
            {
                string EdeFileName = sEdePathName;
                columns = new ArrayList();
                #region read EDE file
                try
				{
					ImpStep step = ImpStep.version;

					using (StreamReader sr = new StreamReader(EdeFileName, PCD3Config.InputFileEncoding, true))
					{
						string line = "";
						int lineCnt = 0;
						bool bHasLine = false;
						bool bToDoCol = true;

                        log.DebugFormat("Import EDE: {0}",EdeFileName);

						// bHasLine makes the loop reuse the current line without reading the next,
						// so one line can be handed from one step to the next (mand to col, obj
						// back to mand); lineCnt is only advanced for freshly read lines.
						while(bHasLine || (line = sr.ReadLine()) != null)
						{
							if(!bHasLine) 
								lineCnt++;
							else bHasLine = false;

							// Leading and trailing '#', spaces and separators are stripped only to
							// spot blank rows; each step gets the untrimmed line.
							string sline = line.Trim(trim);
							sline = sline.Trim(sep);

							if(sline == "") continue;

							switch(step)
							{
								//--------------------------
								// lies die Version des Editors ein
							case ImpStep.version:
								nVersion = EdeReadVersionLayout(line, trim, sep ,nVersion, errors ,lineCnt, ref nSubVersion, ref step);
								break;
							case ImpStep.mand:
								// The first "#mandatory" row builds the column list, with bToDoCol
								// true; a later one in obj step only updates the mandatory flags
								// and must have the same column count.
								bToDoCol = EdeReadMandatoryFields(line, trim, sep, bToDoCol, columns, errors, lineCnt,  nVersion, nSubVersion, ref step, ref bHasLine);
								break;

							case ImpStep.col:
								bToDoCol = EdeReadColumnHeader(  nVersion, nSubVersion
																,line	 , trim, sep ,bToDoCol	,columns
																,errors , lineCnt
																, ref objTypeIdx, ref step);
								break;

							case ImpStep.obj:
								bHasLine = EdeReadObjectLine(line, bHasLine, lineCnt
															,trim, sep
															, columns, objTypeIdx
															, devLines, objLines ,errors, ref step);
								break;

							}
						}

						// A file counts as usable only if its header was read far enough to reach
						// object rows; rows already queued from files that stopped earlier are
						// still imported if any file reaches this step.
						if(step == ImpStep.obj)
							bFound = true; // erst wenn das Objekt gelesen worden ist hat man etwas brauchbares ...
					}
				}
				catch(System.Exception ex)
				{
					log.Error("Import ERR_IO_HEAD",ex);

					MessageBox.Show( owner, PcdStrings.ERR_EDE_IMPORT_EDE, PcdStrings.ERR_IO_HEAD
						, MessageBoxButtons.OK, MessageBoxIcon.Error );

					return false;
				}
				#endregion
			}

			if(bFound)
			{
				string[] fields;
				fields = StdFields;
				if(nVersion >= 2 && nSubVersion >= 2)
				{
					fields = StdFields2_2;
				}


				if(devLines.Count == 0)
				{
					log.WarnFormat("No Device found in EDE-File ");
				}
				int ix = -1;
				for(int deviceNo = 0; deviceNo < devLines.Count; deviceNo++)
				{
					if(ix != deviceNo)
					{
						bool bToDo = true;
						string[] arr = (string[])devLines[deviceNo];
						// The shorter of row and column count is used because device rows can be
						// longer than the header; the object loop below relies on padding instead.
						for(int i=0;i < Math.Min(arr.Length,columns.Count);i++)
						{
							if(arr[i].Trim() == "" && ((EColumn)columns[i]).bMandatory)
							{
								errors.Add(string.Format(PcdStrings.EDE_ERR_MAND_MISS_CLIENT_DEV,((EColumn)columns[i]).sName, arr[FindColIdx(columns,"keyname")]));
								bToDo = false;
							}
						}

						if(bToDo)
						{
							try 
							{
								// fields[4] is "object-instance": a device row carries its device
								// number in the object-instance column, while object rows read it
								// from device-object-instance.
								int devID = int.Parse(arr[FindColIdx(columns,fields[4])]);
								PCD3Device dev = pcd3Config.GetClientDevice(devID);

								if(dev == null)
								{
									// Unknown device numbers are created from a preset template,
									// or from the default client device when no preset matches. A
									// device that already exists keeps its current name and
									// properties.
									dev = GetClDeviceFromTemplate(devID);
									if(dev.bError)
										errors.Add(String.Format(PcdStrings.OBJ_DESCR, dev.sType + " " + devID) + " " + dev.sMessage );

									dev.sName = arr[FindColIdx(columns,"object-name")].Trim();
									dev._clDevDescription = arr[FindColIdx(columns,"description")].Trim();
                                    if ((options.Flags).HasFlag(CliEdeImportOptionsTag.named_device) )
                                    {
                                        dev.sID = dev.sName;
                                    }
                                    dev.CharacterSet = options.CharSet;
									ValueProps(columns, dev.PropList, stateTexts, nVersion,nSubVersion, arr, dev.sShortcut);
									pcd3Config.AddDevice(dev);
								}
							}
							catch(System.Exception ex)
                            {
                                log.Error("Import EDE_ERR_INVAL_ID_CLIENT_DEV", ex);
                                errors.Add(String.Format(PcdStrings.EDE_ERR_INVAL_ID_CLIENT_DEV, arr[FindColIdx(columns,StdFields[4])]));
							}
						}
					}
				}

				foreach(string[] svr in objLines)
				{
					bool bToDo = true;

					for(int i=0;i < columns.Count;i++)
					{
						if(svr[i].Trim() == "" && ((EColumn)columns[i]).bMandatory)
						{
							errors.Add(string.Format(PcdStrings.EDE_ERR_MAND_MISS_OBJ,((EColumn)columns[i]).sName, svr[FindColIdx(columns,StdFields[0])].Trim()));
							bToDo = false;
						}
					}

					if(!bToDo) continue;
					
					try 
					{		
						int objId = int.Parse(svr[FindColIdx(columns,StdFields[4])].Trim());

						try
						{
							int devID = int.Parse(svr[FindColIdx(columns,fields[1])].Trim());
							PCD3Device dev = pcd3Config.GetClientDevice(devID);
							if(dev == null)
							{
								dev = GetClDeviceFromTemplate(devID);
								if(dev.bError)
									errors.Add(String.Format(PcdStrings.OBJ_DESCR, dev.sType + " " + devID) + " " + dev.sMessage );

								dev.sName = "Client "+Convert.ToString(devID);
                                if ((options.Flags).HasFlag(CliEdeImportOptionsTag.named_device) )
                                {
                                    dev.sID = dev.sName;
                                }
                                dev.CharacterSet = options.CharSet;
								pcd3Config.AddDevice(dev);
							}

                            // Protects against a stored device whose number differs from the row;
                            // such a row is skipped silently.
                            if (dev == null || dev.nID != devID)
                                continue;

							// A server device takes a plain object built from the default object
							// of that type; any other device gets a client object from the client
							// templates.
							if(dev.IsServer()) // Create one object
							{
								PCD3Object pcd3Object=new PCD3Object();
								PCD3Object defPcd3Object = pcd3Config.GetDefObjFromShortcut(GetObjectShortcut(svr[FindColIdx(columns,StdFields[3])].Trim()));
								if(defPcd3Object==null)
								{
									warnings.Add(string.Format(PcdStrings.EDE_WRN_NO_DEFAULT_OBJ,objId,svr[FindColIdx(columns,StdFields[3])].Trim()));
									continue;
								}
									
								pcd3Object.Init(defPcd3Object.PropList, dev.GblObjPropList, defPcd3Object.sShortcut, defPcd3Object.sType, svr[FindColIdx(columns,StdFields[2])].Trim(), objId, "",svr[FindColIdx(columns,StdFields[5])].Trim());

								bool bPropEmpty = true;
								PCD3Object obj = null;

								// An existing object with the same instance and type is updated in
								// place. A different object with the same name gets its instance
								// appended, for example "Temp" with instance 7 becomes "Temp_7",
								// so names stay distinct within the device.
								foreach(object oObj in dev.ObjList)
								{
									PCD3Object pcd3Obj = (PCD3Object)oObj;
									
									if(pcd3Obj.nID == pcd3Object.nID && pcd3Obj.sType == pcd3Object.sType)
									{
										bPropEmpty = false;
										obj = pcd3Obj;
										break;
									}
									else
									{
										if (pcd3Obj.sName == pcd3Object.sName)
											pcd3Object.sName = pcd3Object.sName + "_" + Convert.ToString(pcd3Object.nID) ;
									}
								}

								if(bPropEmpty)
								{
									ValueProps(columns, pcd3Object.PropList, stateTexts, nVersion, nSubVersion, svr, pcd3Object.sShortcut);

									dev.AddObject(pcd3Object);
								}
								else
								{
									if(obj != null)
									{
										ValueProps(columns, obj.PropList, stateTexts, nVersion, nSubVersion, svr, obj.sShortcut);

										obj.sName = pcd3Object.sName;
									}
								}
							}
							else // container
							{
								// Client object templates are looked up under the object type
								// shortcut joined by '_' to the client object shortcut.
								PCD3Object obj = GetClObjectFromTemplate(GetObjectShortcut(svr[FindColIdx(columns,fields[3])].Trim()) + "_" + pcd3Config.sClientObjShortcut,svr[FindColIdx(columns,fields[2])].Trim(), objId,svr[FindColIdx(columns,fields[5])].Trim());


								if(obj == null)
								{
									string objType = svr[FindColIdx(columns,StdFields[3])];
									string type = objectIds.Cast<PCD3Config.ChoiceValueType>().Where(x => x.sWriteVal == objType).Select(y => y.sDispVal).FirstOrDefault();
									string m = string.Format(PcdStrings.EDE_WRN_OBJ_NOT_IMPLEMENTED, type ?? objType);
									// A type that is not implemented is reported once, however
									// many rows use it.
									if(!warnings.Contains(m))
									{
										warnings.Add(m);
									}
								}
								else 
								{
                                    if (obj.bError)
                                        errors.Add(String.Format(PcdStrings.OBJ_DESCR, obj.sType + " " + objId) + " " + obj.sMessage);

                                    bool bPropEmpty = true;
									PCD3Object objx = null;

									foreach(object oObj in dev.ObjList)
									{
										PCD3Object pcd3Obj = (PCD3Object)oObj;
										
										if(pcd3Obj.nID == obj.nID && pcd3Obj.sType == obj.sType)
										{
											bPropEmpty = false;
											objx = pcd3Obj;
											break;
										}
										else
										{
											if (pcd3Obj.sName == obj.sName)
												obj.sName = obj.sName + "_" + Convert.ToString(obj.nID) ;
										}
									}

									if(bPropEmpty)
									{
										ValueProps(columns, obj.PropList, stateTexts, nVersion, nSubVersion, svr, obj.sShortcut);

										dev.AddObject(obj);
                                        CreateEdeSybmolProperties(dev, obj, options.Flags);
                                        if ((options.Flags).HasFlag(CliEdeImportOptionsTag.named_object) )
                                        {
                                            obj.sID = obj.sName;
                                        }

                                    }
                                    else
									{
										if(objx != null)
										{
											ValueProps(columns, objx.PropList, stateTexts, nVersion, nSubVersion, svr, objx.sShortcut);

											objx.sName = obj.sName;
                                            CreateEdeSybmolProperties(dev, objx, options.Flags);
                                            if ((options.Flags).HasFlag(CliEdeImportOptionsTag.named_object) )
                                            {
                                                obj.sID = obj.sName;
                                            }
                                        }
                                    }
									obj.ShowPresentGroups();
									// fields[9] is "commandable" in layout 1 and "settable" in
									// 2.2. A value whose first letter is T or Y, in any case,
									// shows the Commandable group.
									int n = FindColIdx(columns,fields[9]);
									if(n > -1)
									{
										string val = svr[FindColIdx(columns,fields[9])].Trim();
										if(!string.IsNullOrEmpty(val) && (val.ToUpper()[0] == 'T' || val.ToUpper()[0] == 'Y'))
											obj.ShowGroup("Commandable");
									}
								}
							}
						}
						catch(System.Exception ex)
						{
							log.Error("Import EDE_ERR_INVAL_DEVID_OBJ",ex);
							errors.Add(string.Format(PcdStrings.EDE_ERR_INVAL_DEVID_OBJ,svr[FindColIdx(columns,StdFields[1])].Trim()));
						}
					}
					catch(System.Exception ex)
                    {
                        log.Error("Import EDE_ERR_INVAL_ID_OBJ", ex);
                        errors.Add(string.Format(PcdStrings.EDE_ERR_INVAL_ID_OBJ, svr[FindColIdx(columns, StdFields[4])].Trim()));
					}

				}
			}
			else errors.Add(PcdStrings.EDE_ERR_EDE_UNKNOWN_FORMAT);

			// When there are errors, warnings are appended to the error report so only one dialog
			// appears; otherwise warnings get their own informational dialog.
			if(errors.Count > 0)
			{
                foreach (object l1 in warnings)
                {
                    errors.Add(l1);
                }
                string errmsg = errors.Cast<string>().Aggregate("", (current, str) => current + (str + "\n"));
				MessageBox.Show( owner, errmsg, PcdStrings.EDE_ERR_REPORT, MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
			else
			{
				if(warnings.Count > 0)
				{
					string errmsg = warnings.Cast<string>().Aggregate("", (current, str) => current + (str + "\n"));
					MessageBox.Show( owner, errmsg, PcdStrings.EDE_WRN_REPORT, MessageBoxButtons.OK, MessageBoxIcon.Information );
				}
			}

			// The result reflects only whether any file reached object rows; errors shown above do
			// not make it false.
			return bFound;
		}

        /// <summary>
        /// Parses the VERSION_OF_LAYOUT header row. The major version is the first character after
        /// the key, and the subversion is the first run of digits after the first dot, where
        /// leading spaces are skipped. Example: "VERSION_OF_LAYOUT;2.2" gives nVersion 2 and
        /// nSubVersion 2. Rows without the key leave the step unchanged, so every line before it is
        /// ignored.
        /// </summary>
        private static int EdeReadVersionLayout(string sLine, char[]toTrim, char[] toSplit,int nVersion, ArrayList errs, int nLine
                                       , ref int nSubVersion, ref ImpStep step)
		{
			if(sLine.IndexOf(HeaderKeys.VERSION_OF_LAYOUT.ToString(), StringComparison.Ordinal) >= 0)
			{
				string sver = sLine.Trim(toTrim);
				string[] sarr = sver.Split(toSplit);

				// Auslesen der EDE-Version ( nVersion )
				if(sarr[0].Trim() == HeaderKeys.VERSION_OF_LAYOUT.ToString())
				{
					string subs;
					try
					{
						subs = sarr[1].Trim();
						if(subs.Length > 0)
							subs = subs[0].ToString();
						int ret;
						if(int.TryParse(subs,out ret))
						{
							nVersion = ret;
						}

						subs = sarr[1].Trim();
						if(subs.Contains("."))
						{
							int dot;
							dot = subs.IndexOf('.');
							if(dot > -1)
							{
								bool bHasNo = false;
								string szNo = "";
								for(int i= dot = dot + 1; i < subs.Length; i++)
								{
									bool bInv = false;
									if(subs[i] == ' ')
									{
										if(bHasNo)
											break;
										continue;
									}
									if(!(char.IsDigit(subs[i])))
									{
										bInv = true;
									}
									else
									{
										bHasNo = true;
										szNo += subs[i];
									}

									if(bInv)
										break;
								}

								if(int.TryParse(szNo,out ret))
								{
									nSubVersion = ret;
								}
							}
						}
					}
					catch(System.Exception)
					{
						nVersion=0;
						nSubVersion=0;
						errs.Add(string.Format(PcdStrings.EDE_ERR_VERSION,nLine));
						return nVersion;
					}

					// Only majors 1 and 2 with subversion at most 2 advance to the mand step;
					// otherwise an error is recorded and the step stays at version, so later rows
					// are scanned again for a layout key.
					if(nVersion > 0 && nVersion <= 2 && nSubVersion <= 2)
					{
						step = ImpStep.mand;
					}
					else
					{
						errs.Add(string.Format(PcdStrings.EDE_ERR_VERSION_NOT_SUPPORTED,nLine));
						return nVersion;
					}
				}
				else 
				{
					errs.Add(string.Format(PcdStrings.EDE_ERR_VERSION_INCONSIST,nLine));
					return nVersion;
				}
			}
			return nVersion;
		}

        /// <summary>
        /// Handles a "#mandatory"/"optional" row, matched after all spaces are removed. When the
        /// file has no such row and the column header comes first, the header line is handed over
        /// to the col step through bHasLine.
        /// </summary>
        private static bool EdeReadMandatoryFields(string sLine,char[] toTrim,char[] toSplit, bool bToDoCol,ArrayList columns, ArrayList errs, int nLine,int nVersion, int nSubVersion, ref ImpStep step, ref bool bHasLine)
		{
			string smand = sLine.Replace(" ","");

			if(smand.IndexOf("#mandatory", StringComparison.Ordinal) == 0)
			{
				string sur = sLine.Trim(toTrim);
				string[] arr = sur.Split(toSplit);

				if(arr.Length > 0 && (bToDoCol || columns.Count == arr.Length))
				{
					for(int i=0;i<arr.Length;i++)
					{						
						string s = arr[i];

						EColumn col = (bToDoCol) ? new EColumn() : (EColumn)columns[i];

						// Any cell other than "mandatory", compared case-insensitively, is stored
						// as optional.
						col.bMandatory = (string.Compare(s.Trim(), FieldState.mandatory.ToString(), StringComparison.OrdinalIgnoreCase) == 0);

						if(bToDoCol)
							columns.Add(col);
						else
						{
							columns[i] = col;
						}
					}

					if(!bToDoCol)
						step = ImpStep.obj;
					else
					{
						bToDoCol = false;
						step = ImpStep.col;
					}
				}
				else
				{
					errs.Add(string.Format(PcdStrings.EDE_ERR_MANDATORY_INCONSIST ,nLine));
				}
			}
			else
			{
				string[] fields = StdFields;
				if(nVersion >= 2 && nSubVersion >= 2)
				{
					fields = StdFields2_2;
				}

				if(smand.IndexOf("#"+ fields[0], StringComparison.Ordinal) == 0)
				{
					bHasLine = true;
					step = ImpStep.col;
				}
			}
			return bToDoCol;
		}

		/// <summary>
		/// Reads the "# keyname;..." header row into column names and remembers where object-type
		/// is. When no mandatory row came before it, the mandatory flag of each column comes from
		/// StdAccess for the columns found in StdFields, and unknown column names are optional.
		/// </summary>
		private bool EdeReadColumnHeader( int nVersion, int nSubVersion,  string sLine, char[] toTrim , char[] toSplit, bool bToDoCol
		                                 , ArrayList columns
		                                 , ArrayList errs, int nLine, ref int nObjTypeIdx, ref ImpStep step)
		{
			string[] fields = StdFields;
			if(nVersion >= 2 && nSubVersion >= 2)
			{
				fields = StdFields2_2;
			}

			string sspc = sLine.Replace(" ","");

			if(sspc.IndexOf("#"+fields[0], StringComparison.Ordinal) == 0)
			{
				string scol = sLine.Trim(toTrim);
				string[] arr = scol.Split(toSplit);

				if(arr.Length > 0 && (bToDoCol || columns.Count == arr.Length))
				{
					for(int i=0;i<arr.Length;i++)
					{
						EColumn col = (bToDoCol) ? new EColumn() : (EColumn)columns[i];

						// Spellings such as "device obj. instance" or "Device-Object-Instance" are
						// normalized to the standard name, so lookups by "device-object-instance"
						// find them.
						Match m = Regex.Match(arr[i].Trim(), @"device[ -]?obj.*instance", RegexOptions.IgnoreCase);
						if(m.Success)
						{
							arr[i] = StdFields[1];
						}
						col.sName = arr[i].Trim();

						// The object-type name is the same in both layouts, so this match works
						// for v1 and v2.2 headers.
						if(string.Compare(col.sName,fields[3],StringComparison.OrdinalIgnoreCase) == 0)
							nObjTypeIdx = i;

						if(bToDoCol)
						{
							int pos = GetKeyPos(col.sName);
							col.bMandatory = (pos >= 0 && StdAccess[pos] == FieldState.mandatory);
							columns.Add(col);
						}
						else
						{
							columns[i] = col;
						}
					}
					bToDoCol = false;
					step = ImpStep.obj;
				}
				else
				{
					errs.Add(string.Format(PcdStrings.EDE_ERR_COLUMN_INCONSIST ,nLine));
				}
			}

			return bToDoCol;
		}

        private bool EdeReadObjectLine(string sLine, bool bHasLine,int nLine, char[] toTrim
		                              ,char[] toSplit, ArrayList columns, int nObjTypeIdx
		                              ,ArrayList devs, ArrayList objs, ArrayList errs
		                              ,ref ImpStep step)
		{
			string skip = sLine.Replace(" ","");
			string[] arr;
			// A second "#mandatory" row starts a new block; returning true makes the caller
			// reprocess this same line in the mand step instead of reading a new one.
			if(skip.IndexOf("#mandatory", StringComparison.Ordinal) == 0) // next object
			{
				step = ImpStep.mand;
				return true;
			}
			else if(skip.StartsWith("#"))
			{
				log.DebugFormat("Skip: {0} at line {1}",sLine,nLine);
				return bHasLine;
			}
			else
			{
				arr = ElveRo.PG5.CSV.CSV.ParseLine(sLine.Trim(toTrim), toSplit[0],'"');
				if(arr != null)
				{
					// Short rows are padded with empty cells up to the header width, so later code
					// can index every column; only rows longer than the header pass unchanged.
					int sub = columns.Count - arr.Length;
					if(sub > 0)
					{
						List<string> list = arr.ToList();
						for(int c=0;c<sub;c++) list.Add("");
						arr = list.ToArray();
					}
				}
			}

			if(arr != null && columns.Count <= arr.Length)
			{
				// nObjTypeIdx comes from the column header step; if no header named the
				// object-type column it stays 0 and the first column is read as the type.
				string sShortcut = GetObjectShortcut(arr[nObjTypeIdx].Trim());					
			
				if(sShortcut != "")
				{
					if(string.CompareOrdinal(sShortcut, pcd3Config.DefaultClientDevice.sShortcut) == 0)
						devs.Add(arr);
					else
						objs.Add(arr);
				}
				else // Error-Unknown object type
				{
					errs.Add(string.Format(PcdStrings.EDE_ERR_UNKNOWN_TYPE ,nLine ,arr[nObjTypeIdx].Trim()));
				}
			}
			else
			{
				errs.Add(string.Format(PcdStrings.EDE_ERR_OBJCET_INCONSIST ,nLine));
			}

			return bHasLine;
		}

        /// <summary>
        /// Builds symbol references of the form
        /// "&amp;(BAC.&lt;device&gt;.&lt;object&gt;.&lt;short&gt;)" for properties that are marked
        /// for client symbol creation and are listed in CliPropertyMap. A property whose option
        /// flag is not selected gets its existing "&amp;(" symbol cleared to "---" and loses the
        /// scale flag.
        /// </summary>
        private static void CreateEdeSybmolProperties(PCD3Device dev, PCD3Object obj, EDEFile.CliEdeImportOptionsTag condition)
        {
            if (condition == CliEdeImportOptionsTag.none)
            {
                log.Warn("All conditions are disabled do not create symbol");
                return;
            }

            string symbolName = String.Format("BAC.{0}.{1}.", dev.sName, obj.sName);

            // Scaling for object of PV need only
            bool bScalable = !new[] { "BI", "BO", "BV", "MI", "MO", "MV", "AC", "CA", "CO" }.Contains(obj.ObjTypeShortCut);

            foreach (var item in 
                   from x in obj.PropList.Cast<PCD3Property>()
                   where x.clientSymbolCreate == true
                   select x
                   )           
            {
                string key = item.DefinitionList[0] as string;
                if (key == null)
                    continue;

                if (!EDEFile.CliPropertyMap.ContainsKey(key))
                    continue;
                EDEFile.CliMapPropertyInfo headInf = EDEFile.CliPropertyMap[key];

                // The test passes only when all of the property's option bits are set in
                // condition; each map entry has exactly one bit.
                var testflag = (headInf.Options & condition) == headInf.Options;
 
                if  (testflag == false)
                {
                    // invalidate existing symbol decl
                    var csym = item.oValue as String;
                    if (csym != null && csym.StartsWith("&(") )
                    {
                        // has declare symbol constant
                        item.oValue = "---";
                        item.DelFlag(EnumFlag.Scale);
                    }
                    continue;
                }

                // Dashes, spaces, colons and tabs in device or object names are replaced with
                // underscores; the replacement is applied to the shared prefix once per property,
                // and repeating it leaves the result unchanged.
                symbolName = symbolName.Replace("-", "_");
                symbolName = symbolName.Replace(" ", "_");
                symbolName = symbolName.Replace(":", "_");
                symbolName = symbolName.Replace("\t", "_");

                // set value here
                item.oValue = String.Format("&({0}{1})", symbolName, headInf.ShortName);

                // ADD FLAG : Clientread Scale 
                item.AddFlag(EnumFlag.ClientRead, true);

                if ((headInf.Scale != 0) && bScalable)
                {
                    item.AddFlag(EnumFlag.Scale, headInf.Scale);
                }

                // COV PMI symbol Flag
                if (headInf.Cov != 0)
                {
                    item.AddFlag(EnumFlag.ClientCOV, headInf.Cov);
                }

                // POLL settings
                if (headInf.Poll != 0)
                {
                    item.AddFlag(EnumFlag.ClientPoll, headInf.Poll);
                }
           }
        }

		/// <summary>
		/// checks if the provided id fits a client(!) device template. First it check in the default project template foilder and second it checkt the default paramter for the backup device (BAC.pmf).
		/// </summary>
		/// <param name="id">the device instance number</param>
		/// <returns>returns a privately created clodn object with the same peroperty structure and defaults as the designed type. But with a shoer look-up into the template folder for the project a preset device template is checked firts</returns>
		private PCD3Device GetClDeviceFromTemplate(int id)
		{
			PCD3Device dev = null;
			string[] pathes = {pcd3Config.ProjectPresetPath, pcd3Config.ServerPresetPath };
			
			for(int fp = 0;fp < 2;fp++)
			{
				if(pathes[fp] != "")
				{
					try
					{
						DirectoryInfo di = new DirectoryInfo(pathes[fp]);
						if(!di.Exists) 
						{
							dev = null;
							continue;
						}

						FileInfo[] arrfi = di.GetFiles("EDE*.bnv");

						foreach(FileInfo fi in arrfi)
						{
							dev = pcd3Config.GetPresetDevice(pathes[fp],fi.Name, id);

							if(dev != null)
								break;
						}
					}
					catch(Exception ex)
					{
						log.WarnFormat("GetClDeviceFromTemplate: {0}",ex.Message);
						dev = null;
					}
				}

				if(dev != null) break;
			}

			if(dev == null)
			{
				dev = new PCD3Device();
				dev.Init(pcd3Config.DefaultClientDevice, id, string.Empty);
			}

			return dev;

		}

		/// <summary>
		/// scans for a appropriate name in the list tree of constants, to simulate upper and lower class logic of a standard object.
		/// </summary>
		/// <param name="sShortcut">the designed shortcut like it is writte in EDE. It would be normal BACnet object shortcut or BACnet object shortcut plus 'E'</param>
		/// <param name="sName"><code>object-name</code> column value of a client EDE line</param>
		/// <param name="id"><code>object instance</code> column value of a clilent EDE line</param>
		/// <param name="sDesc"><code>description</code> column value of a client EDE line</param>
		/// <returns>if there is a match at least PCD3Object it would return this object with specific name, id and description</returns>
		private PCD3Object GetClObjectFromTemplate(string sShortcut, string sName, int id, string sDesc)
		{
			PCD3Object obj = null;
			PCD3Object objC = pcd3Config.GetDefClObjFromShortcut(sShortcut);

			if(objC == null)
				return null;

			string[] pathes = {pcd3Config.ProjectPresetPath, pcd3Config.ServerPresetPath};
			
			for(int fp = 0;fp < 2;fp++)
			{
				if(pathes[fp] != "")
				{
					try
					{
						DirectoryInfo di = new DirectoryInfo(pathes[fp]);
						if(!di.Exists) 
						{
							obj = null;
							continue;
						}

						FileInfo[] arrfi = di.GetFiles("EDE*.bnv");

						foreach(FileInfo fi in arrfi)
						{
							string type = objC.ToString();
							if(pcd3Config.CheckIfPresetIsType(pathes[fp],fi.Name,type,sShortcut))
							{
								obj = pcd3Config.GetPresetObject(pathes[fp],fi.Name,id);

								if(obj != null)
									break;
							}
						}
					}
					catch(Exception ex)
					{
						log.ErrorFormat("GetClObjectFromTemplate: {0}",ex.Message);
						obj = null;
					}
				}

				if(obj != null) break;
			}

			if(obj != null) 
				return obj;
			else 
			{
				obj = new PCD3Object();
				obj.Init(objC.PropList, pcd3Config.DefaultClientDevice.GblObjPropList, objC.sShortcut, objC.sType, sName, id, "", sDesc);

				return obj;
			}
		}
	}
}
