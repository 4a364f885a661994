namespace ElveRo.PG5.DDC_Add_On.Bacnet.Types
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Provides members to set and get the ignore status of properties.
    /// </summary>
    interface IBacnetTypeInfo
    {
        /// <summary>
        /// Set ignore update status for given property.
        /// </summary>
        void SetIgnore(string property, bool ignoreUpdate);

        /// <summary>
        /// Check, if given property is marked to ignore the update.
        /// </summary>
        bool IsIgnored(string property);
    }

    /// <summary>
    /// Class holds information about a bacnet type.
    /// </summary>
    internal class BacnetTypeInfo : IBacnetTypeInfo, ICloneable
    {
        /// <summary>
        /// Property dictionary.
        /// </summary>
        /// <remarks>
        /// Containes the property name as key. Value contains the ingore boolean, that shows if property
        /// should be updated or not.
        /// </remarks>
        private readonly Dictionary<string, bool> propertyDict;
    
        /// <summary>
        /// Gets the  Bacnet type. 
        /// </summary>
        public string Type { get; private set; }

        /// <summary>
        /// Gets the Description name. All BacnetEntries are translated to this name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets TypeFamily. Used to ensure unique object indizies per family in bnt and bms file.
        /// </summary>
        public TypeFamily Family { get; set; }

        /// <summary>
        /// Gets all properties that shoud be updated for this type.
        /// </summary>
        public List<string> Properties
        {
            get
            {
                return propertyDict.Keys.ToList();
            }
        }

        internal BacnetTypeInfo(string type, TypeFamily family, string name)
        {
            Type = type;
            Family = family;
            Name = name;
            propertyDict = new Dictionary<string, bool>();
        }

        /// <summary>
        /// The copy constructor.
        /// </summary>
        /// <param name="other"></param>
        public BacnetTypeInfo(BacnetTypeInfo other)
        {
            Type = other.Type;
            Name = other.Name;
            propertyDict = new Dictionary<string, bool>(other.propertyDict);
            Family = null;
        }

        internal void AddProperty(string property)
        {
            if (!propertyDict.ContainsKey(property))
            {
                // New properties start as not ignored; duplicate adds keep the existing flag.
                propertyDict.Add(property, false);
            }
        }

        public void SetIgnore(string property, bool ignoreUpdate)
        {
            // Unknown properties are silently ignored rather than added.
            if (propertyDict.ContainsKey(property))
            {
                propertyDict[property] = ignoreUpdate;
            }
        }

        public bool IsIgnored(string property)
        {
            // Properties that were never added count as not ignored.
            return propertyDict.ContainsKey(property) && propertyDict[property];
        }

        public object Clone()
        {
            return new BacnetTypeInfo(this);
        }
    }
}
