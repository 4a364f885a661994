using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Collections;
using System.Xml.Serialization;
using log4net;
using System.Reflection;
using System.Text.RegularExpressions;

namespace GalraRo
{
	/// <summary>
	/// Class for holding device objects
	/// </summary>
	public class PCD3Object : Base_D_O_P
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Pointer to parent class (PCD3Device)
		/// </summary>
		[XmlIgnore]
		public PCD3Device Device = null;

		public int nID;

		public string sID = string.Empty;

		private string _sdescription = "";

		public string sType;

		private string sname;

		public string sShortcut;

		/// <summary>
		/// Property lists, held in generic collection
		/// </summary>
		[XmlArrayItem(typeof(PCD3Property))]
		public ArrayList PropList = new ArrayList();		//list of PCD3Property

		/// <summary>
		/// Global property lists, held in generic collection
		/// </summary>
		[XmlArrayItem(typeof(PCD3Property))]
		public ArrayList GblPropList = new ArrayList();	//list of PCD3Property

		/// <summary>
		/// Group list
		/// </summary>
		private ArrayList ShowGroups = new ArrayList();

		/// <summary>
		/// Information from device
		/// </summary>
		public string sMessage = "";

		/// <summary>
		/// Error response
		/// </summary>
		public bool bError = false;

		/// <summary>
		/// Flag for new objects
		/// </summary>
		public bool bIsNew;

		/// <summary>
		/// Default constructor for serializer
		/// </summary>
		public PCD3Object()
		{
		}

		/// <summary>
		/// Adds a property specific to an object instance
		/// </summary>
		/// <param name="property"></param>
		public void AddProperty(PCD3Property property)
		{
			// Containment is tested on the list, so the same property is added only once.
			if (!PropList.Contains(property)) PropList.Add(property);
		}

		/// <summary>
		/// Deletes a property specific to an object instance
		/// </summary>
		/// <param name="nID"></param>
		public void DelProperty(int nID)
		{
			// An index equal to Count passes this check and RemoveAt throws, unlike
			// DelGblProperty, which rejects it.
			if (nID > PropList.Count || nID < 0)
				return;
			PropList.RemoveAt(nID);
		}

		/// <summary>
		/// Adds a property specific to an object class
		/// </summary>
		/// <param name="Property"></param>
		public void AddGblProperty(PCD3Property Property)
		{
			GblPropList.Add(Property);
		}

		/// <summary>
		/// Deletes a property specific to an object class
		/// </summary>
		/// <param name="nID"></param>
		public void DelGblProperty(int nID)
		{
			if (nID >= GblPropList.Count || nID < 0)
				return;
			GblPropList.RemoveAt(nID);
		}

		/// <summary>
		/// Get a property by name from a class instance
		/// </summary>
		/// <param name="sDefinition"></param>
		/// <returns></returns>
		public PCD3Property GetProperty(string sDefinition)
		{
			// Both lists are searched and the later match wins, so an instance-level property
			// overrides a global one with the same definition.
			PCD3Property prop = null;
			try
			{
				int i, j;
				for (i = 0; i < GblPropList.Count; ++i)
				{
					PCD3Property prp = (PCD3Property)GblPropList[i];
					for (j = 0; j < prp.DefinitionList.Count; ++j)
					{
						if (prp.DefinitionList[j].ToString() == sDefinition)
						{
							prop = prp;
							// Setting i to Count together with the break ends both loops at the
							// first match within this list.
							i = GblPropList.Count;		//force Outer loop to exit
							break;
						}
					}
				}
				for (i = 0; i < PropList.Count; ++i)
				{
					PCD3Property prp = (PCD3Property)PropList[i];
					for (j = 0; j < prp.DefinitionList.Count; ++j)
					{
						if (prp.DefinitionList[j].ToString() == sDefinition)
						{
							prop = prp;
							i = PropList.Count;	//force Outer loop to exit
							break;
						}
					}
				}
			}
			catch (Exception e)
			{
				log.ErrorFormat("Checking {0}", sDefinition);
				log.Error("GetProperty()", e);
			}
			return prop;
		}

		/// <summary>
		/// Update property values of a defined object (update state/alarms)
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public bool UpdatePropValues(PCD3Object obj)
		{
			// Must be attached to a Device model
			if (Device == null)
				return false;
			// Client devices accept a template with any shortcut; server devices require the
			// shortcuts to match.
			if (obj.sShortcut != sShortcut && Device.IsServer())
				return false;
			{
				// Replacement is in place by index, so list order and size stay the same;
				// unmatched properties are kept.
				for (int i = 0; i < GblPropList.Count; i++)			//Copy over discovered properties
				{
					PCD3Property propThis = null;
					PCD3Property propDev = null;
					propThis = (PCD3Property)GblPropList[i];
					for (int j = 0; j < obj.GblPropList.Count; j++)
					{
						propDev = (PCD3Property)obj.GblPropList[j];
						if (propThis.sName == propDev.sName)
						{
							GblPropList.RemoveAt(i);
							propThis = propDev.CloneProp();
							GblPropList.Insert(i, propThis);
							break;
						}
					}
				}
				for (int i = 0; i < PropList.Count; i++)			//Copy over discovered properties
				{
					PCD3Property propThis = null;
					PCD3Property propDev = null;
					propThis = (PCD3Property)PropList[i];
					for (int j = 0; j < obj.PropList.Count; j++)
					{
						propDev = (PCD3Property)obj.PropList[j];
						if (propThis.sName == propDev.sName)
						{
							PropList.RemoveAt(i);
							propThis = propDev.CloneProp();
							PropList.Insert(i, propThis);
							break;
						}
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Change values of a group of defined objects
		/// </summary>
		/// <param name="obj">object templet to replace specific group properties</param>
		/// <param name="grp">group or object member's sharable attribute</param>
		/// <returns></returns>
		public bool UpdatePropValuesOfGroup(PCD3Object obj, string grp)
		{
			// Must be attached to a Device model
			if (Device == null)
				return false;
			if (obj.sShortcut != sShortcut && Device.IsServer())
				return false;
			{
				for (int i = 0; i < GblPropList.Count; i++)			//Copy over discovered properties
				{
					PCD3Property propThis = null;
					PCD3Property propDev = null;
					propThis = (PCD3Property)GblPropList[i];
					// Only properties in group grp are replaced; the rest keep their current
					// values.
					if (propThis.GroupList.Contains(grp))
					{
						for (int j = 0; j < obj.GblPropList.Count; j++)
						{
							propDev = (PCD3Property)obj.GblPropList[j];
							if (propThis.sName == propDev.sName)
							{
								GblPropList.RemoveAt(i);
								propThis = propDev.CloneProp();
								GblPropList.Insert(i, propThis);
								break;
							}
						}
					}
				}
				for (int i = 0; i < PropList.Count; i++)			//Copy over discovered properties
				{
					PCD3Property propThis = null;
					PCD3Property propDev = null;
					propThis = (PCD3Property)PropList[i];
					if (propThis.GroupList.Contains(grp))
					{
						for (int j = 0; j < obj.PropList.Count; j++)
						{
							propDev = (PCD3Property)obj.PropList[j];
							if (propThis.sName == propDev.sName)
							{
								PropList.RemoveAt(i);
								propThis = propDev.CloneProp();
								PropList.Insert(i, propThis);
								break;
							}
						}
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Initialize identity of this object
		/// </summary>
		/// <param name="nID"></param>
		/// <param name="sName"></param>
		public void UpdateIdent(int nID, string sName)
		{
			if (!(sName is null))
				this.sName = sName;
			if (nID >= 0)
			{
				this.nID = nID;
			}
		}

		/// <summary>
		/// Change description of this object
		/// </summary>
		/// <param name="sDesc"></param>
		public void UpdateDescr(string sDesc)
		{
			if (!(sDesc is null))
				sDescription = sDesc;
		}

		/// <summary>
		/// Creates nodename in top tree ( eg, objName [addr] or ...)
		/// </summary>
		/// <returns></returns>
		public string BuildNodeName(bool byName)
		{
			// An object not yet attached through PCD3Device.AddObject shows "error" as its node
			// name.
			if (Device == null)
				return "error";
			if (byName)
				return sName + " [" + GetAddr() + "]";
			else
				return "[" + GetAddr() + "] " + sName;
		}

		/// <summary>
		/// Typical ctor after discovery on the network
		/// </summary>
		/// <param name="PropList"></param>
		/// <param name="GblPropList"></param>
		/// <param name="sShortcut"></param>
		/// <param name="sType"></param>
		/// <param name="sName"></param>
		/// <param name="nID"></param>
		/// <param name="sID"></param>
		/// <param name="sDesc"></param>
		public void Init(ArrayList PropList, ArrayList GblPropList, string sShortcut, string sType, string sName, int nID, string sID, string sDesc)
		{
			// The source lists are cloned item by item, so they can be reused as templates for
			// other objects.
			this.PropList.Clear();
			for (int i = 0; i < PropList.Count; i++)
			{
				PCD3Property pr = (PCD3Property)PropList[i];
				this.PropList.Add(pr.CloneProp());
			}
			this.GblPropList.Clear();
			for (int i = 0; i < GblPropList.Count; i++)
			{
				PCD3Property pr = (PCD3Property)GblPropList[i];
				this.GblPropList.Add(pr.CloneProp());
			}
			this.nID = nID;
			this.sType = sType;
			this.sName = sName;
			this.sShortcut = sShortcut;
			sDescription = sDesc;
			this.sID = sID;
		}

		public string GetAddr()
		{
			// Uses the shortcut cut off at its first underscore, e.g. "AI_Float" with nID 3 gives
			// "AI 3".
			return ObjTypeShortCut + " " + nID;
		}

		public override string ToString()
		{
			// The type text is what list and combo controls display.
			return sType;
		}

		/// <summary>
		/// Collects the groups used by the properties of this object
		/// </summary>
		public ArrayList GetGroups()
		{
			// Groups are listed in first-seen order with no duplicates, instance properties before
			// global ones.
			ArrayList lst = new ArrayList();
			string sGroup;
			foreach (PCD3Property prop in PropList)
			{
				foreach (string name in prop.GroupList)
				{
					sGroup = name;
					if (!lst.Contains(sGroup))
					{
						lst.Add(sGroup);
					}
				}
			}
			foreach (PCD3Property prop in GblPropList)
			{
				foreach (string name in prop.GroupList)
				{
					sGroup = name;
					if (!lst.Contains(sGroup))
					{
						lst.Add(sGroup);
					}
				}
			}
			return lst;
		}

		public bool IsOfGroup(string grp)
		{
			PCD3Property pr;
			foreach (PCD3Property prop in PropList)
			{
				pr = prop;
				if (pr.IsGroupPresent(grp)) return true;
			}
			foreach (PCD3Property prop in GblPropList)
			{
				pr = prop;
				if (pr.IsGroupPresent(grp)) return true;
			}
			return false;
		}

		/// <summary>
		/// Whether the present value of this object can be written
		/// </summary>
		public bool IsSettable {
			get {
				bool bSettable = false;
				PCD3Property prp;
				// First locate prop value-renamed properties (present-value)
				prp = this.GetProperty("present-value");
				if (prp != null) {
					// Either the read/write flag or the client-write flag on present-value makes
					// the object settable.
					bSettable = prp.CheckFlag(EnumFlag.ReadWrite) || prp.CheckFlag(EnumFlag.ClientWrite);
				}

				return bSettable;
			}
		}

		/// <summary>
		/// Can we display values for this group
		/// </summary>
		/// <param name="grp">Update groups in GroupList</param>
		public void ShowGroup(string grp)
		{
			// Only groups that the object's properties actually use can be shown, and each is
			// added once.
			if (GetGroups().Contains(grp) && !ShowGroups.Contains(grp))
				ShowGroups.Add(grp);
		}

		/// <summary>
		/// Allow background to update
		/// </summary>
		/// <param name="grp"></param>
		public void HideGroup(string grp)
		{
			ShowGroups.Remove(grp);
		}

		/// <summary>
		/// First time around do for all groups
		/// </summary>
		public void ShowPresentGroups()
		{
			foreach (string sGroup in GetGroups())
			{
				if (IsOfGroup(sGroup))
					ShowGroup(sGroup);
			}
		}

		/// <summary>
		/// Search Show groups
		/// </summary>
		/// <param name="grp"></param>
		public bool IsShowGroup(string grp)
		{
			return ShowGroups.Contains(grp);
		}

		/// <summary>
		/// Delete a group when switching displays
		/// </summary>
		/// <param name="grp">Update groups in GroupList</param>
		public void DeleteGroup(string grp)
		{
			PCD3Property pr;
			foreach (PCD3Property prop in PropList)
			{
				pr = prop;
				if (pr.IsGroupPresent(grp))
				{
					// "---" is the placeholder shown for values that are not current.
					pr.oValue = "---";
				}
			}
			foreach (PCD3Property prop in GblPropList)
			{
				pr = prop;
				if (pr.IsGroupPresent(grp))
				{
					pr.oValue = "---";
				}
			}
		}

		/// <summary>
		/// Convenience for defining "typing" of software documentation
		/// </summary>
		public string ObjTypeShortCut {
			get {
				string s = sShortcut;
				// A shortcut with no underscore is returned whole; a null sShortcut throws here.
				int i = s.IndexOf("_");
				if (i > -1)
					s = s.Substring(0, i);
				return s;
			}
		}

		/// <summary>
		/// Internal access to name of object displayed on nodes, etc.
		/// </summary>
		public string sName {
			get { return sname; }
			set { sname = value; }
		}

		/// <summary>
		/// Internal access to description of object in model class
		/// </summary>
		public string sDescription {
			// An empty or null description reads back as "---", so a value that round-trips
			// through this getter never comes back empty.
			get { return String.IsNullOrEmpty(_sdescription) ? "---" : _sdescription; }
			set { _sdescription = value; }
		}

		/// <summary>
		/// In order to append decimal point in the firmware, calculate the scales now
		/// </summary>
		public void CalculateScales()
		{
			foreach(PCD3Property prp in PropList) {
				// IsDefined is case-sensitive while Parse ignores case, so the format must match
				// an enum name exactly to be scaled.
				if (Enum.IsDefined(typeof(EnumFormat), prp.sFormat))
				{
					if ((EnumFormat)Enum.Parse(typeof(EnumFormat), prp.sFormat, true) == EnumFormat.REAL)
					{
						// The old Scale flag is removed before adding it with 10, so repeated
						// calls never stack scale entries.
						prp.DelFlag(EnumFlag.Scale);
						prp.AddFlag(EnumFlag.Scale, 10);
					}
				}
			}
		}
	}
}
