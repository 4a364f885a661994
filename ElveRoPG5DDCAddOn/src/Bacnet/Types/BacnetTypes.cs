namespace ElveRo.PG5.DDC_Add_On.Bacnet.Types
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Entities;

    using Properties;

    /// <summary>
    /// Object to read/write bacnet types.
    /// </summary>
    public class BacnetTypes : ICloneable
    {
        private readonly Dictionary<string, BacnetTypeInfo> _types;
        private readonly Dictionary<string, TypeFamily> _families;
        
        /// <summary>
        /// Gets or sets the bacnet standard that is used by this types.
        /// </summary>
        internal string UsedStandard { get; set; }

        /// <summary>
        /// Gets all types that this object holds.
        /// </summary>
        internal ReadOnlyCollection<BacnetTypeInfo> AllTypes
        {
            get
            {
                return _types.Values.ToList().AsReadOnly();
            }
        }

        /// <summary>
        /// Gets the number of types this object holds.
        /// </summary>
        internal int Count
        {
            get
            {
                return _types.Keys.Count;
            }
        }

        internal BacnetTypes()
        {
            _types = new Dictionary<string, BacnetTypeInfo>();
            _families = new Dictionary<string, TypeFamily>();
            UsedStandard = string.Empty;

            // The shared type configuration is loaded once from the embedded JSON and reused by
            // all instances.
            if (!BacnetTypeConfiguration.Instance.IsLoaded())
            {
                BacnetTypeConfiguration.Instance.LoadFromJson(Resources.bacnetTypesConfiguration);
            }
        }

        /// <summary>
        /// The copy constructor keeps the bacnet types and next available translated ids. 
        /// </summary>
        /// <param name="other"></param>
        private BacnetTypes(BacnetTypes other) : this()
        {
            Update(other);
        }

        /// <summary>
        /// Keeps the type. Delete all families and create new ones.
        /// </summary>
        /// <param name="other"></param>
        internal void Update(BacnetTypes other)
        {
            _types.Clear();
            _families.Clear();
            UsedStandard = string.Empty;

            UsedStandard = other.UsedStandard;

            foreach(TypeFamily otherFamily in other._families.Values)
            {
                var newFamily = otherFamily.Clone() as TypeFamily;

                _families.Add(newFamily.FamilyName, newFamily);
                
                newFamily.RelatedTypes.ForEach(t =>
                                                {
                                                    // Add throws if two families list the same type key.
                                                    _types.Add(t.Type, t);
                                                });
            }
        }

        /// <summary>
        /// Check if the type is known.
        /// </summary>
        /// <param name="type">The bacnet type to check.</param>
        /// <returns>True, if type is known.</returns>
        internal bool IsValidType(string type)
        {
            // Keys are stored upper case by AddType, so lookups upper-case the type as well. A
            // null type throws here.
            return _types.ContainsKey(type.ToUpper());
        }

        /// <summary>
        /// Check if the type needs no translated id.
        /// </summary>
        /// <param name="type">The bacnet type to check.</param>
        /// <returns>True, if no translated id is needed.</returns>
        internal bool IsNonTranslatable(string type)
        {
            return BacnetTypeConfiguration.Instance.NonTranslatableTypes.Contains(type.ToUpper());
        }

        /// <summary>
        /// Check if the bacnet type has any reference property.
        /// </summary>
        /// <param name="type">The bacnet type to check.</param>
        /// <returns>True if type has reference properties.</returns>
        internal bool HasRefProperty(string type)
        {
            type = type.ToUpper();

            return BacnetTypeConfiguration.Instance.RefeferenceProperties.ContainsKey(type);
        }

        /// <summary>
        /// Get all reference properties for the given bacnet type.
        /// </summary>
        /// <param name="type">The bacnet type to query.</param>
        /// <returns>All reference properties. An empty array if the given type has no reference properties.</returns>
        internal string[] GetRefPropertiesForId(string type)
        {
            type = type.ToUpper();

            if (!HasRefProperty(type))
            {
                return new string[] { };
            }

            return BacnetTypeConfiguration.Instance.RefeferenceProperties[type];
        }

        /// <summary>
        /// Check if the property is a reference property for the give bacnet type.
        /// </summary>
        /// <param name="type">The bacnet type to query.</param>
        /// <param name="property"> The property to check.</param>
        /// <returns>True, if property is a reference property.</returns>
        internal bool IsRefProperty(string type, string property)
        {
            if (type == null || property == null)
            {
                return false;
            }

            type = type.ToUpper();

            if (!BacnetTypeConfiguration.Instance.RefeferenceProperties.ContainsKey(type))
            {
                return false;
            }

            foreach (var val in BacnetTypeConfiguration.Instance.RefeferenceProperties[type])
            {
                // Property names are compared case-sensitively, unlike type names.
                if (val.Equals(property))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the family name for the given bacnet type.
        /// </summary>
        /// <param name="type">The bacnet type.</param>
        /// <returns>The family name or an emtpy string if no such type exists.</returns>
        internal string GetFullFamilyname(string type)
        {
            type = type.ToUpper();

            if (!IsValidType(type))
            {
                return string.Empty;
            }

            // Relies on every stored type having a family; that holds for types added through
            // AddType or Update.
            return _types[type].Family.FamilyName;
        }

        /// <summary>
        /// Gets all child types for given familyname.
        /// </summary>
        /// <param name="familyname">The family name to query.</param>
        /// <returns>All child types or an empty list if familyname doesnt exist.</returns>
        internal List<String> GetChildTypes(string familyname)
        {
            var result = new List<string>();

            if (!_families.ContainsKey(familyname))
            {
                return result;
            }

            result.AddRange(this._families[familyname].RelatedTypes.Select(typeinfo => typeinfo.Type) );

            return result;
        }

        /// <summary>
        /// Returns the next available translated id for the given type.
        /// </summary>
        /// <param name="type">The bacnet type to query.</param>
        /// <returns>The next available translated id for the given type. Return value can be null if the given 
        /// type doesnt exist.</returns>
        internal uint? GetNextTranslatedId(string type)
        {
            type = type.ToUpper();

            if (!this.IsValidType(type))
            {
                return null;
            }

            // All types of a family share one counter, so ids are unique per family rather than
            // per type.
            return this._types[type].Family.NextTranslatedId;
        }

        /// <summary>
        /// Sets the next available translated id for the given bacnet type.
        /// </summary>
        /// <param name="familyName">The family name for that type.</param>
        /// <param name="nextTranlatedId">The next available translated id.</param>
        internal void SetNextTranslatedId(string familyName, uint nextTranlatedId)
        {
            if (!this._families.ContainsKey(familyName))
            {
                return;
            }

            // The counter only moves upward; a lower value is ignored, so calls can come in any
            // order.
            if (this._families[familyName].NextTranslatedId < nextTranlatedId)
            {
                this._families[familyName].NextTranslatedId = nextTranlatedId;
            }
        }

        /// <summary>
        /// Resets the next available translated id for all bacnet types.
        /// </summary>
        internal void ResetTranlatedIds()
        {
            foreach(var family in _families.Values)
            {
                family.NextTranslatedId = 0;
            }
        }

        /// <summary>
        /// Add a new type.
        /// </summary>
        /// <param name="type">The bacnet type to add.</param>
        /// <param name="familyName">The familyname for that type.</param>
        /// <param name="name">The description name for the given type.</param>
        /// <remarks>
        /// Do nothing, if type already exists.
        /// </remarks>
        internal void AddType(string type, string familyName, string name)
        {
            type = type.ToUpper();

            if (_types.ContainsKey(type))
            {
                return;
            }

            TypeFamily family;

            // Family names are case-sensitive keys, unlike type names.
            if (this._families.ContainsKey(familyName))
            {
                family = this._families[familyName];
            }
            else
            {
                family = new TypeFamily(familyName);
                _families.Add(familyName, family);
            }

            var newType = new BacnetTypeInfo(type, family, name);

            family.RelatedTypes.Add(newType);

            _types.Add(type, newType);
        }

        /// <summary>
        /// Add a property for a given type.
        /// </summary>
        /// <param name="type">The bacnet type.</param>
        /// <param name="property">The property to be added to the type.</param>
        /// <remarks>
        /// Do nothing if type is unknown.
        /// </remarks>
        internal void AddPropertyToType(string type, string property)
        {
            type = type.ToUpper();
            
            if(!IsValidType(type))
            {
                return;
            }
            
            _types[type].AddProperty(property);
        }

        /// <summary>
        /// Check if a property should be ignore for the given bacnet type.
        /// </summary>
        /// <param name="type">The bacnet type.</param>
        /// <param name="property">The property to check.</param>
        /// <returns>True if property should be ignored, not updated.</returns>
        /// <remarks>
        /// False, if type is unknown.
        /// </remarks>
        internal bool IgnoreProperty(string type, string property)
        {
            type = type.ToUpper();

            if (!IsValidType(type))
            {
                return false;
            }

            return _types[type].IsIgnored(property);
        }

        internal IEnumerable<BacnetTypeInfo> GetBacnetTypesWithProperty(string propertyName)
        {
            return this._types.Values.Where(b => b.Properties.Contains(propertyName));
        }

        /// <summary>
        /// Gets the appropiate description type that defines which value is displayed for given type.
        /// </summary>
        /// <param name="type">Bacnet type to check.</param>
        /// <returns>Description type enum. Default: DescriptionType.PresentValue</returns>
        internal DescriptionType GetDescriptionType(string type)
        {
            // Types listed here are matched after upper-casing; any other or unknown type falls
            // back to PresentValue.
            switch (type.ToUpper())
            {
                case "NC":
                case "LO":
                case "EE":
                case "GO":
                case "CA":
                case "AC":
                case "PC":
                case "AG":
                case "CO":
                    return DescriptionType.ObjectName;

                case "TR":
                    return DescriptionType.LogDeviceObject;

                case "SC":
                case "SC-A":
                case "SC-M":
                case "SC-B":
                    return DescriptionType.ListOfObjects;

                default:
                    return DescriptionType.PresentValue;
            }
        }

        /// <summary>
        /// Translates description type enum values to string.
        /// </summary>
        /// <param name="type">Parameter to translate.</param>
        /// <returns>string representation.</returns>
        internal string DescriptionTypeToString(DescriptionType type)
        {
            switch (type)
            {
                case DescriptionType.PresentValue:
                    return "present-value";
                case DescriptionType.ObjectName:
                    return "object-name";
                case DescriptionType.ListOfObjects:
                    return "list-of-object-property-references";
                case DescriptionType.LogDeviceObject:
                    return "log-device-object-property";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// A deep copy: changing translated id counters on the clone leaves the original untouched.
        /// </summary>
        public object Clone()
        {
            return new BacnetTypes(this);
        }
    }
}
