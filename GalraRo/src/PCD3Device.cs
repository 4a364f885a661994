using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Xml.Serialization;
using log4net;
using System.Reflection;

namespace GalraRo
{
	/// <summary>
	/// IP address and communications information for connection table
	/// </summary>
	public class PCD3Device : Base_D_O_P
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private string charSet = "ANSI";


		/// <summary>
		/// Converts description of object in connection table
		/// </summary>
		private string _cldevdescription = "";
		internal string _clDevDescription
		{
			get { return _cldevdescription; }
			set { _cldevdescription = value; }
		}

		/// <summary>
		/// Flag for server or client config
		/// </summary>
		private bool bServer = true;

		/// <summary>
		/// Unique within class
		/// </summary>
		public int nID = 0;

		/// <summary>
		/// Unique within class, string
		/// </summary>
		public string sID = string.Empty;

		/// <summary>
		/// See Definition Object in DDF file
		/// </summary>
		public string sType = "";

		/// <summary>
		/// Defined in object level of definition objects
		/// </summary>
		public string sShortcut = "";

		/// <summary>
		/// Device name of device
		/// </summary>
		public string sName = "";


		/// <summary>
		/// Instance list of this object
		/// </summary>
		[XmlIgnore]
		public ArrayList ObjList = new ArrayList();

		/// <summary>
		/// Global object property list
		/// </summary>
		[XmlArrayItem(typeof(PCD3Property))]
		public ArrayList GblObjPropList = new ArrayList();

		/// <summary>
		/// List of object properties
		/// </summary>
		[XmlArrayItem(typeof(PCD3Property))]
		public ArrayList PropList = new ArrayList();

		/// <summary>
		/// information from device communications
		/// </summary>
		public string sMessage = "";

		/// <summary>
		/// error on discovery
		/// </summary>
		public bool bError = false;

		/// <summary>
		/// Default constructor for object to retrive property list
		/// </summary>
		public PCD3Device()
		{
		}

		/// <summary>
		/// Retrieve a property list that is defined on the instance level only
		/// </summary>
		/// <param name="sDefinition"></param>
		/// <returns></returns>
		public PCD3Property GetProperty(string sDefinition)
		{
			// Searches only the instance-level PropList and returns the first property listing
			// sDefinition, or null when none does.
			foreach (PCD3Property prop in PropList)
			{
				foreach (string sdef in prop.DefinitionList)
				{
					if (sdef == sDefinition)
						return prop;
				}
			}
			return null;
		}

		/// <summary>
		/// Retrieve an object given ident value and non-instantiated type
		/// </summary>
		/// <param name="nIdent"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public PCD3Object GetObject(int nIdent, string type)
		{
			// Both the number and the type must match, since the same number can occur under
			// different object types.
			foreach (PCD3Object rObj in ObjList)
			{
				if (rObj.nID == nIdent && rObj.sType == type)
					return rObj;
			}
			return null;
		}

		/// <summary>
		/// Identify's device server or client
		/// </summary>
		/// <returns></returns>
		public bool IsServer()
		{
			return bServer;
		}

		public string CharacterSet {
			get { return charSet; }
			internal set { charSet = value; }
		}

		/// <summary>
		/// Update identification of device
		/// </summary>
		/// <param name="nID"></param>
		/// <param name="sName"></param>
		public void UpdateIdent(int nID, string sName)
		{
			// A null name keeps the current name, and a negative id keeps the current id.
			if (!(sName is null))
				this.sName = sName;
			if (nID >= 0)
				this.nID = nID;
		}

		/// <summary>
		/// Builds address i.e. BACnet_Device 2001
		/// </summary>
		/// <returns></returns>
		public string GetAddr()
		{
			// For example, shortcut "BACnet_Device" with nID 2001 gives "BACnet_Device 2001".
			return sShortcut + " " + nID;
		}

		/// <summary>
		/// Attach a new PCD3Property (typeof PCD3Object) to an object class
		/// </summary>
		/// <param name="Property"> See PCD3Device for class definition</param>
		public void AddProperty(PCD3Property Property)
		{
			PropList.Add(Property);
		}

		/// <summary>
		/// Delete object property (eg, attach, detach to PCD3Object)
		/// </summary>
		/// <param name="nID"></param>
		public void DelProperty(int nID)
		{
			// An index equal to Count passes this check, and RemoveAt then throws
			// ArgumentOutOfRangeException.
			if (nID > PropList.Count || nID < 0)
				return;
			PropList.RemoveAt(nID);
		}

		/// <summary>
		/// built 'node name' for tree on left
		/// </summary>
		/// <param name="byName"></param>
		/// <returns></returns>
		public string BuildNodeName(bool byName)
		{
			if (bServer)
			{
				if (byName)
					return sName + " [" + GetAddr() + "]";
				else
					return "[" + GetAddr() + "] " + sName;
			}
			else
			{
				if (byName)
					return "Client:" + sName + " [" + GetAddr() + "]";
				else
					return "[" + GetAddr() + "] Client:" + sName;
			}
		}

		/// <summary>
		/// Attach Global Object class (eg, BACnet_BINARY_INPUT)
		/// </summary>
		/// <param name="Property"></param>
		public void AddGblObjProp(PCD3Property Property)
		{
			GblObjPropList.Add(Property);
		}

		/// <summary>
		/// Delete Object Properties
		/// </summary>
		/// <param name="nID"></param>
		public void DelGblObjProp(int nID)
		{
			if (nID > GblObjPropList.Count || nID < 0)
				return;
			GblObjPropList.RemoveAt(nID);
		}

		/// <summary>
		/// Initialize the object (always called after new object created PCD3Device)
		/// </summary>
		/// <param name="DefDev"></param>
		/// <param name="nID"></param>
		/// <param name="sID"></param>
		/// <param name="bServer"></param>
		public void Init(PCD3Device DefDev, int nID, string sID, bool bServer = false)
		{
			// Type and shortcut come from the definition device; the name is left unchanged.
			sType = DefDev.sType;
			sShortcut = DefDev.sShortcut;

			PropList.Clear();			//Clear list as any objects could exist
			GblObjPropList.Clear();

			this.bServer = bServer;

			for (int i = 0; i < DefDev.PropList.Count; i++)
			{
				PCD3Property pr = (PCD3Property)DefDev.PropList[i];
				// Each property is cloned so that editing this device never changes the definition
				// template.
				PropList.Add(pr.CloneProp());
			}

			// Only server devices receive the global object properties; client devices keep that
			// list empty.
			if (bServer)
			{
				for (int i = 0; i < DefDev.GblObjPropList.Count; i++)
				{
					PCD3Property pr = (PCD3Property)DefDev.GblObjPropList[i];
					GblObjPropList.Add(pr.CloneProp());
				}
			}

			this.nID = nID;
			this.sID = sID;
		}

		/// <summary>
		/// Replaces each property with a clone of the same-named property from dev and keeps list
		/// order; properties that dev lacks stay unchanged. Returns false and changes nothing when
		/// the shortcuts differ.
		/// </summary>
		public bool UpdatePropValues(PCD3Device dev)
		{
			if (dev.sShortcut != sShortcut)
			{
				return false;
			}
			else
			{
				for (int i = 0; i < PropList.Count; i++)			//Copy over discovered properties
				{
					PCD3Property propThis = null;
					PCD3Property propDev = null;
					propThis = (PCD3Property)PropList[i];
					for (int j = 0; j < dev.PropList.Count; j++)
					{
						propDev = (PCD3Property)dev.PropList[j];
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
		/// User to add objects to class when discovered
		/// </summary>
		/// <param name="aObject"></param>
		public void AddObject(PCD3Object aObject)
		{
			if (aObject != null)
			{
				// Sets the back-reference that PCD3Object needs for BuildNodeName and
				// UpdatePropValues.
				aObject.Device = this;
				ObjList.Add( aObject );
			}
		}

		/// <summary>
		/// Deletes an object in the connection table
		/// </summary>
		/// <param name="nID"></param>
		public void DelObject(int nID)
		{
			// No bounds check, so an invalid index throws.
			ObjList.RemoveAt(nID);
		}

		/// <summary>
		/// Delete an object in the connection table by types
		/// </summary>
		/// <param name="rObject"></param>
		public void DelObject(PCD3Object rObject)
		{
			if (ObjList.Contains(rObject))
			{
				ObjList.Remove( rObject );
			}
		}
	}
}
