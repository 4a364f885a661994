/*
 * Merges several BacnetTypeInfo objects under one type and name by mapping each property name to
 * the set of types that contain it. Properties are registered first through RelatePropertyToType,
 * and ignore flags are then read from or written to every type related to a property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ElveRo.PG5.DDC_Add_On.Bacnet.Types;

namespace ElveRo.PG5.DDC_Add_On.Forms
{
	internal class CombinedBacnetTypeInfo : IBacnetTypeInfo
	{
		public List<string> Properties
		{
			get
			{
				// Keys are copied and sorted on every get, so callers get a fresh list.
				var pros = relatedTypeDict.Keys.ToList();
				pros.Sort();
				return pros;
			}
		}

		public string Type { get; private set; }

		public string Name { get; private set; }

		public TypeFamily Family { get; private set; }

		private readonly Dictionary<string, HashSet<BacnetTypeInfo>> relatedTypeDict; 

		internal CombinedBacnetTypeInfo(string type, string name)
		{
			Type = type;
			Family = new TypeFamily(name);
			Name = name;
			relatedTypeDict = new Dictionary<string, HashSet<BacnetTypeInfo>>();
		}

		internal void RelatePropertyToType(string property, BacnetTypeInfo typeContainingProperty)
		{
			if (!relatedTypeDict.ContainsKey(property))
			{
				relatedTypeDict.Add(property, new HashSet<BacnetTypeInfo> {typeContainingProperty});
			}
			else
			{
				relatedTypeDict[property].Add(typeContainingProperty);
			}
		}

		public void SetIgnore(string property, bool ignoreUpdate)
		{
			// An unregistered property throws KeyNotFoundException.
			foreach (var type in relatedTypeDict[property])
			{
				type.SetIgnore(property, ignoreUpdate);
			}
		}

		/// <summary>
		/// Reports true only when every related type ignores the property.
		/// </summary>
		public bool IsIgnored(string property)
		{
			foreach (var type in relatedTypeDict[property])
			{
				if (!type.IsIgnored(property))
				{
					return false;
				}
			}
			return true;
		}

		internal string AllTypesWithPropertyToString(string property)
		{
			var builder = new StringBuilder("[");
			foreach (var type in relatedTypeDict[property])
			{
				builder.Append(type.Type);
				builder.Append(",");
			}
			// Drops the trailing comma, so types A and B give "[A,B]".
			builder.Remove(builder.Length - 1, 1);
			builder.Append("]");
			return builder.ToString();
		}
	}
}
