/*
 * Fills one EDE export row for a schedule from the BACnet object that its property value
 * references. ProcessSchedule normalises the reference text and takes the first parenthesised
 * reference. It resolves that reference with FindProperty in the first configured device. It then
 * writes data type, unit code, state texts and the commandable flag into posts, at the columns
 * whose names in fields match. GetPropertyTextValue reads sibling properties of the referenced
 * object, and every failure is logged and reported as false.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Reflection;
using log4net;
using SolviNor;

namespace GalraRo.FileHandler
{
	
	static class EDE_Schedule
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private static string msg1 = "Invalid value {0}";
		private static readonly Regex patternClean   = new Regex(@"\s+");
		private static readonly Regex splitter       = new Regex(@"(?<=\))\s*,\s*(?=\()");
		/// <summary>
		/// Group 1 is the object type as a name or number, 2 the object instance, 3 the property, 4
		/// an optional array index, and 5 and 6 an optional device reference.
		/// </summary>
		private static readonly Regex pattern        = new Regex(@"\(\(([a-z_-]+|\d+),(\d+)\),([a-z_-]+|\d+)(?:,(\d+))?(?:,\(([a-z_-]+|\d+),(\d+)\))?\)", RegexOptions.IgnoreCase);
		
		internal static bool ProcessSchedule(PCD3Config pcd3Config, string propertyValue, System.Collections.ArrayList stateTexts, string[] posts, string[] fields, string edeSep)
		{
			// After all whitespace is removed, a value wrapped in one extra pair of parentheses,
			// such as "(((analog-value,1),units))", becomes "((analog-value,1),units)".
			string r = patternClean.Replace(propertyValue, string.Empty);
			//remove first and last () if necessary
			if(r.StartsWith("(((") && r.EndsWith(")")) {
				r = r.Substring(1, r.Length-2);
			}
			// The split happens only at commas between ")" and "(". So
			// "((analog-value,1),relinquish-default),((accumulator,1),units)" yields two
			// references and the commas inside each stay; only the first reference is used below.
			string[] refs = splitter.Split(r);
			
			if(refs.Length < 1) {
				log.ErrorFormat(msg1, propertyValue);
				return false;
			}
			
			//((analog-value,1),relinquish-default) , ((accumulator,1),units) , ((binary-info,0),state-text) ,(-1,present-value),2,(list_schedule_patterns,0))
			Match match = pattern.Match(refs[0]);
			if(!match.Success || match.Groups.Count !=7) {
				log.ErrorFormat(msg1, propertyValue);
				return false;
			}
			GroupCollection mg = match.Groups;	
			// A device part in group 5 or 6 is rejected because FindProperty always searches the
			// first device.
			if(mg[5].Success || mg[6].Success) {
				log.Error("Cannot specify device in poperty value");
				return false;
			}
			PCD3Property property = FindProperty(pcd3Config, mg[1].Value, mg[2].Value, mg[3].Value);
			if(property == null) {
				log.ErrorFormat("Reference to {0} not found", propertyValue);
				return false;
			}
			PCD3Object propObject = property.parentObject;

			// First throws InvalidOperationException when fields has no "schedule-type" column,
			// and the same holds for the other column lookups below.
			var pl = fields.Select((v, i) => new {value = v, index = i}).Where(x => x.value == "schedule-type").First();
			SetDataType(posts, property, pl.index);
			
			pl = fields.Select((v, i) => new {value = v, index = i}).Where(x => x.value == "schedule-unit-code").First();
			string unit = GetPropertyTextValue(propObject, "units");
			// A missing unit, or a unit text that is not a known long name, leaves the column
			// unchanged.
			if(unit != null && BACnetEngineeringUnitsMap.LongName2Id.ContainsKey(unit)) {
				uint code = BACnetEngineeringUnitsMap.LongName2Id[unit];
				posts[pl.index] = Convert.ToString(code);
			}
			
			pl = fields.Select((v, i) => new {value = v, index = i}).Where(x => x.value == "schedule-state-text-reference").First();
			string st = GetPropertyTextValue(propObject, "state-text");
			EDEFile.ProcessStateText(posts, stateTexts, st, pl.index, edeSep);
			
			// Active and inactive texts use the same state-text column index and are processed
			// after ProcessStateText.
			string at = GetPropertyTextValue(propObject, "active-text");
			string nat = GetPropertyTextValue(propObject, "inactive-text");
			EDEFile.ProcessActiveInactiveText(posts, stateTexts, nat, at, pl.index);
			
			// Last picks the final "commandable" column if fields lists it more than once.
			pl = fields.Select((v, i) => new {value = v, index = i}).Last(x => x.value == "commandable");
			string pa =  GetPropertyTextValue(propObject, "priority-array");
			string rd =  GetPropertyTextValue(propObject, "relinquish-default");
			
			// The object counts as commandable when either property exists with a value other than
			// "---". A non-string value reads as empty text and still counts.
			posts[pl.index] = (pa != null || rd != null)? "Y":"N";

			return true;						// OK
		}
		
		/// <summary>
		/// Returns null when the object has no property of that name or its value is the "---"
		/// placeholder. Otherwise it returns the string value, with non-string values read as
		/// empty.
		/// </summary>
		private static string GetPropertyTextValue(PCD3Object parentObject, string valueName)
		{
			//find the property
			PCD3Property property = parentObject.PropList.Cast<PCD3Property>().FirstOrDefault(x => x.nameFromBnt == valueName);
			if(property == null) return null;
			
			string val = property.oValue as string ?? string.Empty;
			
			//some properties may have a placeholder '---' if they don't have a value
			if(val == "---") val = null;
			return val;
		}
		
		/// <summary>
		/// Formats other than the five listed leave posts[index] as it was.
		/// </summary>
		private static void SetDataType(string[] posts, PCD3Property prop, int index)
		{
			//there should be a translation function in the CPCD3Object class, but is isn't
			switch (prop.sFormat)
			{
				case "REAL":
				case "UREAL":
					posts[index] = "4";
					break;
				case "UINTNN":
				case "UINT":
					posts[index] = "2";
					break;
				case "CHOICE_XML":
					posts[index] = "9";
					break;
			}
		}
		
		/// <summary>
		/// Accepts the object type either as a number or as a long name, but either way it must map
		/// to a short name. That short name and the instance number then identify the object in the
		/// first device's list.
		/// </summary>
		private static PCD3Property FindProperty(PCD3Config pcd3Config, string sObjType, string sObjId, string sProp)
		{
			PCD3Device device = pcd3Config.DeviceList.Cast<PCD3Device>().FirstOrDefault();
			if(device == null) {
				log.Error("No device found");
				return null;
			}
			
			uint type;
			string shortcut = null;
			if(!uint.TryParse(sObjType, out type)) {
				if(BACnetObjectMap.LongName2Id.ContainsKey(sObjType)) {
					type = BACnetObjectMap.LongName2Id[sObjType];
				} else {
					log.ErrorFormat("{0} is not a valid object type", sObjType);
					return null;
				}
			}
			if(BACnetObjectMap.Id2ShortName.ContainsKey(type)) {
				shortcut = BACnetObjectMap.Id2ShortName[type];
			} else {
				log.ErrorFormat("{0} is not a valid object type", sObjType);
				return null;
			}
			
			uint objId = 0;
			if(!uint.TryParse(sObjId, out objId)) {
				log.ErrorFormat("{0} is not a valid object id", sObjId);
				return null;
			}
			
			//find referenced object
			PCD3Object obj = device.ObjList.Cast<PCD3Object>().FirstOrDefault(x => x.sShortcut == shortcut && x.nID == objId);
			if(obj == null) {
				log.ErrorFormat("Object {0} {1} not found", sObjType, sObjId);
				return null;
			}
			
			//find referenced property
			PCD3Property prop = obj.PropList.Cast<PCD3Property>().FirstOrDefault(x => x.nameFromBnt == sProp);
			if(prop == null) {
				log.ErrorFormat("Property {0} {1} {2} not found", sObjType, sObjId, sProp);
				return null;
			}
			
			return prop;
		}
	}
}
