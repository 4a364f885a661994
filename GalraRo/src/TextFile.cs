/*
 * Writes a plain-text listing of a configuration's server devices, their objects and their
 * properties. The constructor loads, from the configuration's XML file, a list that maps object
 * shortcuts to numeric type ids. Export turns each shortcut into a numeric id through that list,
 * then into a type name through the static BACnetObjects table. It writes one "begin device" block
 * per server device and one "begin object" block per object of that device. Each block lists four
 * fixed read-only tags, then one line per property with R or W.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.Serialization.Formatters;

namespace GalraRo
{
  /// <summary>
  /// Exports the server devices of a configuration with their objects and properties as a text file.
  /// </summary>
  internal class TextFile
  {
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Pairs a type name with its numeric type; isArray is false unless the three-argument
    /// constructor is used.
    /// </summary>
    internal class ObjectPropertyType
    {
      internal string name;
      internal int type;
      internal bool isArray;

      internal ObjectPropertyType (string sName, int nType)
      {
        name = sName;
        type = nType;
        isArray = false;
      }

      internal ObjectPropertyType (string sName, int nType, bool array)
      {
        name = sName;
        type = nType;
        isArray = array;
      }

      public override string ToString ()
      {
        return name;
      }
    }

    /// <summary>
    /// Holds only static members, so it works as a lookup table and is never instantiated. Entries
    /// are not sorted by number, and both lookups scan linearly.
    /// </summary>
    private struct BACnetObjects
    {
      internal static ObjectPropertyType[] objects = new ObjectPropertyType[] {
        new ObjectPropertyType ("accumulator", 23),
        new ObjectPropertyType ("analog-input", 0),
        new ObjectPropertyType ("analog-output", 1),
        new ObjectPropertyType ("analog-value", 2),
        new ObjectPropertyType ("averaging", 18),
        new ObjectPropertyType ("binary-input", 3),
        new ObjectPropertyType ("binary-output", 4),
        new ObjectPropertyType ("binary-value", 5),
        new ObjectPropertyType ("calendar", 6),
        new ObjectPropertyType ("command", 7),
        new ObjectPropertyType ("device", 8),
        new ObjectPropertyType ("event-enrollment", 9),
        new ObjectPropertyType ("file", 10),
        new ObjectPropertyType ("group", 11),
        new ObjectPropertyType ("life-safety-point", 21),
        new ObjectPropertyType ("life-safety-zone", 22),
        new ObjectPropertyType ("loop", 12),
        new ObjectPropertyType ("multi-state-input", 13),
        new ObjectPropertyType ("multi-state-output", 14),
        new ObjectPropertyType ("multi-state-value", 19),
        new ObjectPropertyType ("notification-class", 15),
        new ObjectPropertyType ("program", 16),
        new ObjectPropertyType ("pulse-converter", 24),
        new ObjectPropertyType ("schedule", 17),
        new ObjectPropertyType ("trend-log", 20),
        new ObjectPropertyType ("trend-log-multiple", 27),
        new ObjectPropertyType ("event-log", 25),
        new ObjectPropertyType ("structured-view", 29),
      };

      /// <summary>
      /// Returns the first entry whose type equals id, or null if none matches; for example, 8
      /// yields the "device" entry.
      /// </summary>
      internal static ObjectPropertyType GetObject (int id)
      {
        foreach (ObjectPropertyType objectPropertyType in objects)
        {
          if (objectPropertyType.type == id)
            return objectPropertyType;
        }
        return null;
      }

      /// <summary>
      /// Matches names with a case-sensitive compare, so "Device" would not find "device"; returns
      /// null if no entry matches.
      /// </summary>
      internal static ObjectPropertyType GetObject (string str)
      {
        foreach (ObjectPropertyType objectPropertyType in objects)
        {
          if (string.Compare (objectPropertyType.name, str) == 0)
            return objectPropertyType;
        }
        return null;
      }

    }//struct

    protected PCD3Config pcd3Config;
    /// <summary>
    /// Shortcut-to-id pairs, read once in the constructor; later lookups use this snapshot.
    /// </summary>
    protected List<PCD3Config.ChoiceValueType> objectIds;

    internal TextFile (PCD3Config config)
    {
      this.pcd3Config = config;
      this.objectIds = pcd3Config.ReadValueListXML (pcd3Config.sXmlConfigFile, "*", "ObjectType");
    }

    /// <summary>
    /// Finds the entry whose display value equals the shortcut and returns its write value. An
    /// empty string means no match, and int.TryParse in Export rejects it.
    /// </summary>
    private string GetObjectId (string shortcut)
    {
      foreach (PCD3Config.ChoiceValueType cvT in this.objectIds)
      {
        if (string.Compare (cvT.sDispVal, shortcut) == 0)
          return cvT.sWriteVal;
      }
      return "";
    }

    /// <summary>
    /// Returns false if there is no configuration or an IOException occurs, otherwise true.
    /// </summary>
    internal bool Export ()
    {
      bool success = true;
      if (pcd3Config == null)
        return false;

      string fileName = this.pcd3Config.FileName;
      // FileName needs a dot, because LastIndexOf gives -1 without one and Substring then throws.
      // For example, "plant.cfg" becomes "plant".
      fileName = fileName.Substring (0, fileName.LastIndexOf (".")); // remove old extension
      char[] chars = { Path.DirectorySeparatorChar };
      // Trimming stops a doubled separator: PrjPath "C:\proj\", PrjName "A" and "plant" give
      // "C:\proj\A\plant.txt".
      string fp = (this.pcd3Config.PrjPath.TrimEnd (chars) + Path.DirectorySeparatorChar + this.pcd3Config.PrjName + Path.DirectorySeparatorChar + fileName + ".txt");
      // A path that begins with a backslash gets a "." prefix, making it relative to the current
      // directory: "\A\plant.txt" becomes ".\A\plant.txt".
      if (fp.StartsWith (@"\"))
        fp = "." + fp;

      try
      {
        // The false argument overwrites any existing file instead of appending to it.
        using (StreamWriter sw = new StreamWriter (fp, false, PCD3Config.OutputFileEncoding))
        {
          foreach (PCD3Device pcd3Device in pcd3Config.DeviceList)
          {
            // Devices that are not servers produce no output at all.
            if (pcd3Device.IsServer ())
            {
              string spc = "    ";
              string colon = " : ";

              string devLine = "begin APDU props:";
              devLine = "";
              string id = Convert.ToString (pcd3Device.nID);
              string name = pcd3Device.sName;
              // Unlike objects below, the device shortcut is parsed with int.Parse and gets no
              // TryParse fallback.
              string shortcut = BACnetObjects.GetObject (int.Parse (this.GetObjectId (pcd3Device.sShortcut))).name;

              // With shortcut "device", id 5 and name "Main", this writes "begin
              // device:device(5);device(5);Main".
              devLine = "begin device:" + shortcut + "(" + id + ");" + shortcut + "(" + id + ");" + name;
              sw.WriteLine (devLine);

              devLine = "  APDU props:";
              sw.WriteLine (devLine);

              devLine = "  Tags:";
              sw.WriteLine (devLine);
              // These four tags come first in every block, are always marked read-only, and do not
              // depend on the property list.
              sw.WriteLine (spc + "object-identifier : R");
              sw.WriteLine (spc + "object-list : R");
              sw.WriteLine (spc + "object-name : R");
              sw.WriteLine (spc + "object-type : R");
              foreach (object o in pcd3Device.PropList)
              {
                PCD3Property prop = (PCD3Property)o;
                // Properties with no definitions are skipped; the first definition is the name
                // that gets written.
                if (prop.DefinitionList.Count > 0)
                {
                  devLine = spc + prop.DefinitionList[0] + colon;
                  // A missing ReadWrite flag, or one whose text is exactly "false", gives R; any
                  // other value, including "False", gives W.
                  if (prop.GetFlagValue (EnumFlag.ReadWrite) != null && prop.GetFlagValue (EnumFlag.ReadWrite).ToString () != "false")
                  {
                    devLine += "W";
                  }
                  else
                  {
                    devLine += "R";
                  }

                  sw.WriteLine (devLine);
                }
              }
              foreach (PCD3Object o in pcd3Device.ObjList)
              {
                int typeId;
                // An object whose shortcut maps to no number, or to a number absent from the
                // table, is logged and left out of the file.
                ObjectPropertyType objType = int.TryParse (this.GetObjectId (o.sShortcut), out typeId) ? BACnetObjects.GetObject (typeId) : null;
                if (objType == null)
                {
                  log.WarnFormat ("Export: unknown object type {0}", o.sShortcut);
                  continue;
                }
                string objLine = "";
                // Writes an empty line so each object block is separated from the one before it.
                sw.WriteLine (objLine);
                string objId = Convert.ToString (o.nID);
                string objName = o.sName;
                string objShortcut = objType.name;
                objLine = "begin object:" + objShortcut + "(" + objId + ");" + objShortcut + "(" + objId + ");" + objName;

                sw.WriteLine (objLine);
                sw.WriteLine (spc + "object-identifier : R");
                sw.WriteLine (spc + "object-list : R");
                sw.WriteLine (spc + "object-name : R");
                sw.WriteLine (spc + "object-type : R");
                foreach (object p in o.PropList)
                {
                  PCD3Property prop = (PCD3Property)p;
                  if (prop.DefinitionList.Count > 0)
                  {
                    objLine = spc + prop.DefinitionList[0] + colon;
                    if (prop.GetFlagValue (EnumFlag.ReadWrite) != null && prop.GetFlagValue (EnumFlag.ReadWrite).ToString () != "false")
                    {
                      objLine += "W";
                    }
                    else
                    {
                      objLine += "R";
                    }

                    sw.WriteLine (objLine);
                  }
                }
                // Global properties follow the object's own properties and use the same
                // name-colon-R/W format.
                foreach (object p in o.GblPropList)
                {
                  PCD3Property prop = (PCD3Property)p;
                  if (prop.DefinitionList.Count > 0)
                  {
                    objLine = spc + prop.DefinitionList[0] + colon;
                    if (prop.GetFlagValue (EnumFlag.ReadWrite) != null && prop.GetFlagValue (EnumFlag.ReadWrite).ToString () != "false")
                    {
                      objLine += "W";
                    }
                    else
                    {
                      objLine += "R";
                    }

                    sw.WriteLine (objLine);
                  }
                }

              }
            }
          }
        }
      }
      catch (IOException ioe)
      {
        // Only an IOException, such as a file held open elsewhere, is caught. The path and the
        // exception are logged, an error box is shown, and the export reports failure.
        log.ErrorFormat ("Checking {0}", fp);
        log.Error ("Export", ioe);
        System.Windows.Forms.MessageBox.Show (null, string.Format (Strings.PcdStrings.ERR_FILE_IN_USE, fp) + Strings.PcdStrings.ERR_FILE_IN_USE_NO_EXPORT, Strings.PcdStrings.ERR_IO_HEAD, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        return false;
      }
      // Always true at this point, since success is never changed after it is set.
      return success;
    }
  }
}
