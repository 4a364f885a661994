/*
 * Holds one object read from a file: its parsed properties, the reference object that
 * ObjectFactory creates from the object info, and the indexed priority-array entries. The
 * constructor resolves the long name. For a server object it also adds object-identifier and
 * object-type properties before any property from the file. Add puts ordinary properties in
 * m_properties. Priority-array entries with an index go to m_prioArray, and each one rebuilds the
 * text of a single combined priority-array property. Lookups by name or id search the property
 * list, and the capability queries pass this object to the reference object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using log4net;
using SolviNor;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;

namespace DalmeVio
{
    public class BACnetBntObject
    {
        public string FileName { get; private set; }

        public string LongName { get; private set; }

        public BntObjectInfo ObjectInfo { get; private set; }

        public BntVersionInfo VersionInfo { get; private set; }

        /// <summary>
        /// Each call builds a new array, but its elements are the same objects held in
        /// m_properties, so a property changed through it (as FixPrioArrayValue does) changes the
        /// stored one.
        /// </summary>
        public BACnetBntProperty[] BntProperties
        {
            get { return m_properties.ToArray(); }
        }

        public BaseProperty[] SrvRefProperties
        {
            get { return m_refObject.SrvPropertyList.ToArray(); }
        }

        public BaseProperty[] CliRefProperties
        {
            get { return m_refObject.CliPropertyList.ToArray(); }
        }

        public BaseObject RefObject
        {
            get { return m_refObject; }
        }

        /// <summary>
        /// Returns the live list of indexed priority-array entries, not a copy.
        /// </summary>
        public List<BACnetBntProperty> PrioArray
        {
            get { return m_prioArray; }
        }

        #region "Locals"
        private static readonly ILog log = LogManager.GetLogger(typeof(BACnetBntObject));
        private readonly List<BACnetBntProperty> m_properties;
        /// <summary>
        /// Only entries with an index from 1 to 16 go here; m_properties holds just the one
        /// combined priority-array property built from them.
        /// </summary>
        private readonly List<BACnetBntProperty> m_prioArray;
        private readonly BaseObject m_refObject;
        #endregion

        public BACnetBntObject(BntObjectInfo objectInfo, string filename, BntVersionInfo info)
        {
            FileName = filename;
            VersionInfo = info;

            ObjectInfo = objectInfo;
            string longname;
            // When the short name is not in the map, TryGetValue sets longname to null, and
            // LongName stays null.
            BACnetObjectMap.ShortName2LongName.TryGetValue(ObjectInfo.ShortName, out longname);
            LongName = longname;

            m_properties = new List<BACnetBntProperty>();

            log.DebugFormat("Create {0} ({1})", LongName, ObjectInfo);

            // For a server, add the standard properties object-identifier and object-type
            if (objectInfo.IsServer)
            {
                log.DebugFormat("Add standard properties for server");
                // These two standard properties are added before anything from the file, so they
                // come first in BntProperties and win any lookup by name.
                m_properties.Add(new BACnetBntProperty(
                                 this,
                                 "object-identifier",
                                 ObjectInfo.ObjInstanceNumber.Value.ToString(CultureInfo.InvariantCulture)));

                // For commandable schedule need to use the same id - SC
                string objectType = ObjectInfo.ShortName.StartsWith("SC-") ? "SC" : ObjectInfo.ShortName;
                // If the type is missing from ShortName2Id, objectVal keeps its default value and
                // that value is written as object-type.
                BACnetObjectMap.ShortName2Id.TryGetValue(objectType, out var objectVal);

                m_properties.Add(new BACnetBntProperty(
                    this,
                    "object-type",
                    objectVal.ToString(CultureInfo.InvariantCulture)));
            }

            // The reference object supplies the server and client property lists and answers the
            // capability queries below.
            m_refObject = ObjectFactory.CreateObject(ObjectInfo);
            m_prioArray = new List<BACnetBntProperty>();
        }

        /// <summary>
        /// Priority-array properties never go straight into m_properties; every other property is
        /// appended as it comes, duplicates included.
        /// </summary>
        public void Add(BACnetBntProperty bntProperty)
        {
            if (bntProperty.Id == (uint)BacPropertyId.PRIORITY_ARRAY)
            {
                // Always add the priority-array property with value NULL during creation of the first element 
                if (BntProperties.Count(x => x.Id == (uint)BacPropertyId.PRIORITY_ARRAY) == 0)
                {
                    // Instance -1 marks the copy as the whole array, which keeps it apart from the
                    // indexed entries; the sixteen NULL slots stay until an indexed entry fills
                    // one.
                    var pa = bntProperty.Copy();
                    pa.Instance = -1;
                    pa.Value = "(NULL;NULL;NULL;NULL;NULL;NULL;NULL;NULL;NULL;NULL;NULL;NULL;NULL;NULL;NULL;NULL)";
                    m_properties.Add(pa);
                }

                // The add the new index and calculate the correct property value 
                if (bntProperty.Instance != -1)
                {
                    // FixPrioArrayValue writes to values[Instance - 1], so an index outside 1 to
                    // 16 would fall outside its 16-slot array; such an entry is logged and
                    // dropped, the placeholder added above stays, and the debug log below is
                    // skipped.
                    if (bntProperty.Instance < 1 || bntProperty.Instance > 16)
                    {
                        BACnetBntObject.log.ErrorFormat("Invalid index {0} {1} {2}", bntProperty.Name, ObjectInfo.ShortName, ObjectInfo.ObjInstanceNumber);
                        return;
                    }

                    // The whole value is rebuilt from all collected entries, so the order of
                    // adding does not matter; two entries with the same index both stay in the
                    // list, and the later one overwrites the slot.
                    m_prioArray.Add(bntProperty);
                    FixPrioArrayValue();
                }
            }
            else
            {
                m_properties.Add(bntProperty);
            }

            log.DebugFormat("Add property {0} to {1} {2}", bntProperty.Name, ObjectInfo.ShortName, ObjectInfo.ObjInstanceNumber);
        }

        /// <summary>
        /// Example: a single entry with index 3, value 21.5 and no scale gives
        /// "(NULL;NULL;21.5,1.00;NULL;...)" with 16 slots in all.
        /// </summary>
        private void FixPrioArrayValue()
        {
            // Sanity check
            if (m_prioArray.Count <= 0)
            {
                return;
            }

            // Find priority-array property
            var prioProp = BntProperties.FirstOrDefault(x => x.Id == (uint)BacPropertyId.PRIORITY_ARRAY);

            if (prioProp == null || prioProp.IsEmpty)
            {
                BACnetBntObject.log.ErrorFormat("FixPrioArrayValue: cannot find priority-array property in object {0}", LongName);
                return;
            }

            // Homedir is written to file if scale is set in only index
            if (m_prioArray.Count == 1)
            {
                // This runs only while exactly one entry exists; after more are added, the
                // combined property keeps the scale it took from the first.
                prioProp.Flags.ScaleFlag = m_prioArray[0].Flags.ScaleFlag;
            }

            // create correct text for priority-array as home-dir
            string[] values = Enumerable.Repeat("NULL", 16).ToArray();

            foreach (var prop in m_prioArray)
            {
                // An entry with no scale flag gets "1.00" as its scale text.
                string scale = prop.Flags.ScaleFlag.HasValue ? prop.Flags.ScaleFlag.Value.ToString(CultureInfo.InvariantCulture) : "1.00";
                values[prop.Instance - 1] = prop.Value + "," + scale;
            }

            prioProp.Value = "(" + string.Join(";", values) + ")";
        }

        public BACnetBntProperty GetPropertyByName(string name)
        {
            // Exact, case-sensitive name match that returns the first hit, or null when no
            // property has that name.
            return BntProperties.FirstOrDefault(y => y.Name == name);
        }

        public BACnetBntProperty GetPropertyById(uint id)
        {
            // The id is first turned into a long name through BACnetPropertyMap, so this finds
            // only properties stored under that name.
            string name = BACnetPropertyMap.GetLongNameFromId(id);
            return GetPropertyByName(name);
        }

        public bool IsCommandable()
        {
            return m_refObject.IsCommandable(this);
        }

        public bool SupportsIntrinsicReporting()
        {
            return m_refObject.SupportsIntrinsicReporting(this);
        }

        public bool SupportsCOVReporting()
        {
            return m_refObject.SupportsCOVReporting(this);
        }

        public override string ToString()
        {
            return ObjectInfo.ToString();
        }
    }
}
