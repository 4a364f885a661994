/*
 * Turns the properties of parsed BACnet objects into two kinds of output: media mapping records
 * and compiled property blocks. The Mapping* methods resolve a property's media expression through
 * Utils.GetMediaInfo and Utils.GetMappinObjectInfo. They pick a MappingType, and sometimes a data
 * direction and scale, from the object's short type name and the media type, then append one
 * record to the caller's mappingList. The Compile* methods parse a property's literal text into a
 * typed value and add one BacServerPropertyBlock to the given object block; most of them add an
 * Invalid-typed placeholder block through CompileInvalidValue when the property is a media
 * reference. Problems are reported by appending SpmReport error lines to the shared output list,
 * and every block's flags come from SetFlags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolviNor;
using DalmeVio.Parser;
using DalmeVio.Parser.BacTypes;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.BACEncoder;
using DrasaNo.DataEncoding;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties._utils
{
	/// <summary>
	/// Holds no fields of its own, so its methods keep no state between calls. The only shared
	/// state is the caller's output list, mapping list and object block, which each method appends
	/// to.
	/// </summary>
	public static class PropertyUtils
	{
		/// <summary>
		/// Builds one PropertyMapping for a present-value property whose value is a media
		/// expression. The mapping type is chosen from the object's short name, and for "SC"
		/// objects from the media type as well. Returns false only after writing its own error
		/// line; returns true both on success and when a helper could not resolve the media or
		/// mapping info.
		/// </summary>
		public static bool MappingPresentValue(IEncoder dataEncoder, BACnetBntObject bntObject, UInt32 ServerDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
		{
			// Both helpers get the output list by ref, so anything they report lands in the same
			// list the caller reads afterwards.
			var mediaInfo = Utils.GetMediaInfo(bntObject, bntProperty.Name, symbolTable, bntProperty.Value, ref output);
			var propertyMapping = Utils.GetMappinObjectInfo(ServerDeviceInstanceNumber, bntObject, bntProperty, ref output);
			// A null from either helper ends the method with true and adds no mapping; it returns
			// false only after writing its own error line here.
			if ((mediaInfo == null) || (propertyMapping == null))
				return true;
			// Starts as Unknown and becomes Write only for a value-type object ("AV", "BV", "MV"
			// or "CA") that is not commandable; every other object keeps Unknown in the record.
			var pcddatadlirection = PcdDataDirection.Unknown;
			if (new string[] {
				"AV", "BV", "MV", "CA"
			}.Contains(bntObject.ObjectInfo.ShortName)) {
				if (!bntObject.IsCommandable()) {
					pcddatadlirection = PcdDataDirection.Write;
				}
			}
			string errmsg;
			// Defaults used when a branch below does not set them: a zero scale flag is what
			// binary, multistate and "CA" objects end up with.
			MappingType mappingtype = MappingType.Bitmap;
			Decimal sacleflag = 0;
			// Analog objects check the media with the validity flag set to true and take the
			// property's scale flag, so their record carries a scale; binary objects below pass
			// false and get a single Bit mapping.
			if (new string[] {
				"AI", "AO", "AV"
			}.Contains(bntObject.ObjectInfo.ShortName)) {
				if (!Utils.IsMediaMappingvalid(mediaInfo, true, out errmsg)) {
					InvalidMediaMappingErrorReport(bntObject, bntProperty, output);
					return false;
				}
				// Reading .Value requires the scale flag to be set on the property; on an unset
				// Nullable this throws InvalidOperationException instead of producing a report.
				sacleflag = bntProperty.Flags.ScaleFlag.Value;
				mappingtype = MappingType.Bitmap;
			} else if (new string[] {
				"BI", "BO", "BV"
			}.Contains(bntObject.ObjectInfo.ShortName)) {
				// Binary objects call the validity check with false, unlike the analog and
				// multistate branches, which pass true.
				if (!Utils.IsMediaMappingvalid(mediaInfo, false, out errmsg)) {
					InvalidMediaMappingErrorReport(bntObject, bntProperty, output);
					return false;
				}
				mappingtype = MappingType.Bit;
			} else if (new string[] {
				"MI", "MO", "MV", "AC"
			}.Contains(bntObject.ObjectInfo.ShortName)) {
				// Multistate objects and "AC" are mapped as Unsigned, with the validity flag set
				// to true and no scale.
				if (!Utils.IsMediaMappingvalid(mediaInfo, true, out errmsg)) {
					InvalidMediaMappingErrorReport(bntObject, bntProperty, output);
					return false;
				}
				mappingtype = MappingType.Unsigned;
			} else if (new string[] {
				"CA"
			}.Contains(bntObject.ObjectInfo.ShortName)) {
				if (!Utils.IsMediaMappingvalid(mediaInfo, true, out errmsg)) {
					InvalidMediaMappingErrorReport(bntObject, bntProperty, output);
					return false;
				}
				mappingtype = MappingType.Boolean;
			} else if (new string[] {
				"SC"
			}.Contains(bntObject.ObjectInfo.ShortName)) {
				// "SC" objects skip the validity helper and decide by media type instead: "R" or
				// "C" media map as a scaled Bitmap like an analog value.
				if ((mediaInfo.MediaType == "R") || (mediaInfo.MediaType == "C")) {
					sacleflag = bntProperty.Flags.ScaleFlag.Value;
					mappingtype = MappingType.Bitmap;
				} else if (mediaInfo.MediaType == "F") {
					// For "F" media the array size picks the type: a MediaArraySize of 8 gives
					// Bits, while a size of 1 (or 0) gives a single Boolean.
					mappingtype = ((mediaInfo.MediaArraySize > 1) ? MappingType.Bits : MappingType.Boolean);
				} else {
					// Any other media type on an "SC" object is reported through
					// BaseProperty.MapErrorReport and no mapping is added.
					BaseProperty.MapErrorReport(bntObject, bntProperty, output);
					return false;
				}
			} else {
				// Object types not listed in any branch cannot carry a present-value mapping; the
				// error is reported and false returned.
				BaseProperty.MapErrorReport(bntObject, bntProperty, output);
				return false;
			}
			// The media type string is converted to a PcdMediaType here, so the record carries the
			// media kind and address alongside the chosen type, direction and scale.
			mappingList.Add(new PropertyMapping(dataEncoder, propertyMapping, mappingtype, pcddatadlirection, sacleflag,
				BacConstConvert.PcdMediaTypeFromString(mediaInfo.MediaType), mediaInfo.MediaAddress));
			return true;
		}

		/// <summary>
		/// Adds one PrioArrayPropertyMapping for each media-backed slot of a priority-array
		/// property. Slots written as NULL and slots that are not three comma-separated parts add
		/// nothing here. Stops at the first error and returns false, or returns true when a media
		/// lookup comes back null.
		/// </summary>
		public static bool MappingValuePrioArray(IEncoder dataEncoder, BACnetBntObject bntObject, UInt32 ServerDeviceInstanceNumber,
			BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
		{
			// Unlike the other mapping methods, a null mapping-object result is not checked here
			// and is passed on to each record as it is.
			var propertyMapping = Utils.GetMappinObjectInfo(ServerDeviceInstanceNumber, bntObject, bntProperty, ref output);
			// The outer parentheses are trimmed and slots are split on ';'. For example
			// "(NULL;a,b,2;NULL)" yields three slot strings.
			var elementExprs = bntProperty.Value.Trim('(', ')').Split(';');
			// Each slot is paired with its 1-based position before NULL slots are filtered out, so
			// positions survive the filter: in "(NULL;a,b,2;NULL)" the only kept slot has index 2.
			// The byte cast assumes at most 255 slots.
			var medias = elementExprs.Select((mediaexpr, idx) => new IndexValuePair<byte, string>(
								   (byte)(idx + 1),
								   mediaexpr)).Where(media => media.valuepair != "NULL")
						 .Select(x => x).ToArray();
			foreach (var media in medias) {
				var mediaparameters = media.valuepair.Split(',');
				// Only three-part slots (process media, feedback media, scale) are mapped;
				// two-part constant slots are handled by CompilePriorityArray and are skipped
				// here.
				if (mediaparameters.Length == 3) {
					// The first part is the media the value is written to; the second is the
					// feedback media whose address is stored as the second address of the record.
					var MediaProcessSc = Utils.GetMediaInfo(bntObject, bntProperty.Name, symbolTable, mediaparameters[0], ref output);
					var MediaFeedback = Utils.GetMediaInfo(bntObject, bntProperty.Name, symbolTable, mediaparameters[1], ref output);
					// Returns true at the first unresolved media, so later slots of the same
					// property get no mapping either.
					if ((MediaProcessSc == null) || (MediaFeedback == null))
						return true;
					var mediatype = BacConstConvert.PcdMediaTypeFromString(MediaProcessSc.MediaType);
					var mediaaddress = MediaProcessSc.MediaAddress;
					var Dbmediaaddress = MediaFeedback.MediaAddress;
					// The initial 1 is overwritten by TryParse, which sets the out value to 0 on
					// failure; the failure path returns before it is used.
					var scalefactor = 1m;
					// If the scale text does not parse, the slot is reported as an error and the
					// mapping stops.
					if (!Decimal.TryParse(mediaparameters[2], out scalefactor)) {
						output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, string.Format("Invalid scale value: \"{0}\"", mediaparameters[2])));
						return false;
					}
					string errmsg;
					// The feedback media is always checked with the validity flag false, whatever
					// the object type, and is checked before the process media.
					if (!Utils.IsMediaMappingvalid(MediaFeedback, false, out errmsg)) {
						InvalidMediaMappingErrorReport(bntObject, bntProperty, output);
						return false;
					}
					MappingType mappingtype;
					// Process media are checked per object type: analog and multistate with true,
					// binary with false, matching the types used by MappingPresentValue for the
					// same objects.
					if (new string[] {
						"AI", "AO", "AV"
					}.Contains(bntObject.ObjectInfo.ShortName)) {
						if (!Utils.IsMediaMappingvalid(MediaProcessSc, true, out errmsg)) {
							InvalidMediaMappingErrorReport(bntObject, bntProperty, output);
							return false;
						}
						mappingtype = MappingType.Bitmap;
					} else if (new string[] {
						"BI", "BO", "BV"
					}.Contains(bntObject.ObjectInfo.ShortName)) {
						if (!Utils.IsMediaMappingvalid(MediaProcessSc, false, out errmsg)) {
							InvalidMediaMappingErrorReport(bntObject, bntProperty, output);
							return false;
						}
						mappingtype = MappingType.Bit;
					} else if (new string[] {
						"MI", "MO", "MV"
					}.Contains(bntObject.ObjectInfo.ShortName)) {
						if (!Utils.IsMediaMappingvalid(MediaProcessSc, true, out errmsg)) {
							InvalidMediaMappingErrorReport(bntObject, bntProperty, output);
							return false;
						}
						mappingtype = MappingType.Unsigned;
					} else {
						BaseProperty.MapErrorReport(bntObject, bntProperty, output);
						return false;
					}
					// Priority-array records always use the Write direction, and the parsed scale
					// text travels in the scale slot. The 1-based slot index is passed so each
					// record targets its own priority level.
					mappingList.Add(new PrioArrayPropertyMapping(dataEncoder, propertyMapping, mappingtype, PcdDataDirection.Write, scalefactor, mediatype, mediaaddress, Dbmediaaddress, media.index));
				}
			}
			return true;
		}

		/// <summary>
		/// Maps an enumerated property onto one media item using the direction the caller supplies.
		/// Returns true when helpers return null, false after a reported validity failure.
		/// </summary>
		public static bool MappingEnumValue(IEncoder dataEncoder, BACnetBntObject bntObject, UInt32 ServerDeviceInstanceNumber,
			BACnetBntProperty bntProperty, PcdDataDirection pcdDataDirection, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
		{
			var mediaInfo = Utils.GetMediaInfo(bntObject, bntProperty.Name, symbolTable, bntProperty.Value, ref output);
			var propertyMapping = Utils.GetMappinObjectInfo(ServerDeviceInstanceNumber, bntObject, bntProperty, ref output);
			if ((mediaInfo == null) || (propertyMapping == null))
				return true;
			var maptype = MappingType.Enumflag;
			// Media types "F", "I" and "O" map as a single Bit and skip the validity check. Any
			// other media type maps as Enumflag and must pass the check with the flag set to true.
			if (new string[] {
				"F", "I", "O"
			}.Contains(mediaInfo.MediaType))
				maptype = MappingType.Bit;
			else {
				string errmsg;
				if (!Utils.IsMediaMappingvalid(mediaInfo, true, out errmsg)) {
					InvalidMediaMappingErrorReport(bntObject, bntProperty, output);
					return false;
				}
			}
			// Enumerated mappings never carry a scale, so 0 is passed.
			mappingList.Add(new PropertyMapping(dataEncoder, propertyMapping, maptype, pcdDataDirection, 0,
				BacConstConvert.PcdMediaTypeFromString(mediaInfo.MediaType), mediaInfo.MediaAddress));
			return true;
		}

		/// <summary>
		/// Maps a list of flags such as "$(F 10),$(F 11),%(Alarm)" with one medium per flag, in the
		/// direction given for that flag, as one flag array record. The number of media must be
		/// the number of directions.
		/// </summary>
		public static bool MappingFlagArrayValue(IEncoder dataEncoder, BACnetBntObject bntObject, UInt32 ServerDeviceInstanceNumber,
			BACnetBntProperty bntProperty, PcdDataDirection[] pcdDataDirections, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
		{
			// The value is split on ',' only, without stripping parentheses, so the i-th media
			// here is paired with the i-th entry of pcdDataDirections.
			var elementExprs = bntProperty.Value.Split(',');
			// A count mismatch is reported with both numbers, e.g. "2 media expected, found 3",
			// and nothing is mapped.
			if (elementExprs.Length != pcdDataDirections.Length) {
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name,
					string.Format("{0} media expected, found {1}", pcdDataDirections.Length, elementExprs.Length)));
				return false;
			}
			// Looked up once for the whole list, since all flags share one record.
			var propertyMapping = Utils.GetMappinObjectInfo(ServerDeviceInstanceNumber, bntObject, bntProperty, ref output);
			var mediaTypes = new PcdMediaType[elementExprs.Length];
			var mediaAddresses = new uint[elementExprs.Length];
			// Each media is resolved and checked with the validity flag false; the first failure
			// stops the loop, so the arrays are only used once every element has been filled.
			for (int i = 0; i < elementExprs.Length; i++) {
				var mediaInfo = Utils.GetMediaInfo(bntObject, bntProperty.Name, symbolTable, elementExprs[i].Trim(), ref output);
				// A null result returns true at once, so none of the flags is mapped even if
				// earlier ones resolved.
				if ((mediaInfo == null) || (propertyMapping == null))
					return true;
				string errmsg;
				if (!Utils.IsMediaMappingvalid(mediaInfo, false, out errmsg)) {
					InvalidMediaMappingErrorReport(bntObject, bntProperty, output);
					return false;
				}
				mediaTypes[i] = BacConstConvert.PcdMediaTypeFromString(mediaInfo.MediaType);
				mediaAddresses[i] = mediaInfo.MediaAddress;
			}
			// One record holds all the flags, their directions, media types and addresses in
			// matching order, typed Boolean with a zero scale.
			mappingList.Add(new FlagArrayPropertyMapping(dataEncoder, propertyMapping, MappingType.Boolean, 0, pcdDataDirections, mediaTypes, mediaAddresses));
			return true;
		}

		/// <summary>
		/// Maps an unsigned property onto one media item in the given direction, after a validity
		/// check with the flag set to true.
		/// </summary>
		public static bool MappingUnsignedValue(IEncoder dataEncoder, BACnetBntObject bntObject, UInt32 ServerDeviceInstanceNumber,
			BACnetBntProperty bntProperty, PcdDataDirection pcdDataDirection, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
		{
			var mediaInfo = Utils.GetMediaInfo(bntObject, bntProperty.Name, symbolTable, bntProperty.Value, ref output);
			var propertyMapping = Utils.GetMappinObjectInfo(ServerDeviceInstanceNumber, bntObject, bntProperty, ref output);
			if ((mediaInfo == null) || (propertyMapping == null))
				return true;
			string errmsg;
			if (!Utils.IsMediaMappingvalid(mediaInfo, true, out errmsg)) {
				InvalidMediaMappingErrorReport(bntObject, bntProperty, output);
				return false;
			}
			decimal scaleflag = 0;
			// Only "SC" objects pass a scale, and only when the scale flag is set; every other
			// object, and an unset flag, uses 0.
			if ((bntObject.ObjectInfo.ShortName == "SC") && bntProperty.Flags.ScaleFlag.HasValue)
				scaleflag = bntProperty.Flags.ScaleFlag.Value;
			mappingList.Add(new PropertyMapping(dataEncoder, propertyMapping, MappingType.Unsigned, pcdDataDirection, scaleflag,
				BacConstConvert.PcdMediaTypeFromString(mediaInfo.MediaType), mediaInfo.MediaAddress));
			return true;
		}

		/// <summary>
		/// Maps a boolean property onto one media item after a validity check with the flag set to
		/// false. The optional useEnum2Bool switches the record type from Boolean to Bit.
		/// </summary>
		public static bool MappingBooleanValue(IEncoder dataEncoder, BACnetBntObject bntObject, UInt32 ServerDeviceInstanceNumber,
			BACnetBntProperty bntProperty, PcdDataDirection pcdDataDirection, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output, bool useEnum2Bool = false)
		{
			var mediaInfo = Utils.GetMediaInfo(bntObject, bntProperty.Name, symbolTable, bntProperty.Value, ref output);
			var propertyMapping = Utils.GetMappinObjectInfo(ServerDeviceInstanceNumber, bntObject, bntProperty, ref output);
			if ((mediaInfo == null) || (propertyMapping == null))
				return true;
			string errmsg;
			if (!Utils.IsMediaMappingvalid(mediaInfo, false, out errmsg)) {
				InvalidMediaMappingErrorReport(bntObject, bntProperty, output);
				return false;
			}
			mappingList.Add(new PropertyMapping(dataEncoder, propertyMapping, useEnum2Bool ? MappingType.Bit : MappingType.Boolean, pcdDataDirection, 0,
				BacConstConvert.PcdMediaTypeFromString(mediaInfo.MediaType), mediaInfo.MediaAddress));
			return true;
		}

		/// <summary>
		/// Maps a real property onto one media item as a scaled Bitmap, after a validity check with
		/// the flag set to true.
		/// </summary>
		public static bool MappingRealValue(IEncoder dataEncoder, BACnetBntObject bntObject, UInt32 ServerDeviceInstanceNumber,
			BACnetBntProperty bntProperty, PcdDataDirection pcdDataDirection, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
		{
			var mediaInfo = Utils.GetMediaInfo(bntObject, bntProperty.Name, symbolTable, bntProperty.Value, ref output);
			var propertyMapping = Utils.GetMappinObjectInfo(ServerDeviceInstanceNumber, bntObject, bntProperty, ref output);
			if ((mediaInfo == null) || (propertyMapping == null))
				return true;
			string errmsg;
			if (!Utils.IsMediaMappingvalid(mediaInfo, true, out errmsg)) {
				InvalidMediaMappingErrorReport(bntObject, bntProperty, output);
				return false;
			}
			// Requires the scale flag to be set; Nullable.Value throws when it is not.
			var scaleflag = bntProperty.Flags.ScaleFlag.Value;
			mappingList.Add(new PropertyMapping(dataEncoder, propertyMapping, MappingType.Bitmap, pcdDataDirection, scaleflag,
				BacConstConvert.PcdMediaTypeFromString(mediaInfo.MediaType), mediaInfo.MediaAddress));
			return true;
		}

		/// <summary>
		/// Maps a polarity property: "F", "I" and "O" media give a Bit mapping, anything else an
		/// Enumflag mapping. No validity check is made on any media type.
		/// </summary>
		public static bool MappingPolarityValue(IEncoder dataEncoder, BACnetBntObject bntObject, UInt32 ServerDeviceInstanceNumber,
			BACnetBntProperty bntProperty, PcdDataDirection pcdDataDirection, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
		{
			var mediaInfo = Utils.GetMediaInfo(bntObject, bntProperty.Name, symbolTable, bntProperty.Value, ref output);
			var propertyMapping = Utils.GetMappinObjectInfo(ServerDeviceInstanceNumber, bntObject, bntProperty, ref output);
			if ((mediaInfo == null) || (propertyMapping == null))
				return true;
			var maptype = MappingType.Enumflag;
			if (new string[] {
				"F", "I", "O"
			}.Contains(mediaInfo.MediaType))
				maptype = MappingType.Bit;
			mappingList.Add(new PropertyMapping(dataEncoder, propertyMapping, maptype, pcdDataDirection, 0,
				BacConstConvert.PcdMediaTypeFromString(mediaInfo.MediaType), mediaInfo.MediaAddress));
			return true;
		}

		/// <summary>
		/// Maps the value of an "SC" family object (setpoint-style record types) onto one media
		/// item. The media validity check depends on the object's short name; the record type
		/// depends only on the media type.
		/// </summary>
		public static bool MappingAnyValue(IEncoder dataEncoder, BACnetBntObject bntObject, UInt32 ServerDeviceInstanceNumber,
			BACnetBntProperty bntProperty, PcdDataDirection pcdDataDirection, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
		{
			var mediaInfo = Utils.GetMediaInfo(bntObject, bntProperty.Name, symbolTable, bntProperty.Value, ref output);
			var propertyMapping = Utils.GetMappinObjectInfo(ServerDeviceInstanceNumber, bntObject, bntProperty, ref output);
			if ((mediaInfo == null) || (propertyMapping == null))
				return true;
			var scaleflag = 0m;
			string errmsg;
			MappingType mappingtype;
			// "SC-A" and "SC-M" check with true, "SC-B" with false; any other short name skips the
			// check entirely and goes straight to the media-type test.
			switch (bntObject.ObjectInfo.ShortName) {
				case "SC-A":
				case "SC-M":
					if (!Utils.IsMediaMappingvalid(mediaInfo, true, out errmsg)) {
						InvalidMediaMappingErrorReport(bntObject, bntProperty, output);
						return false;
					}
					break;

				case "SC-B":
					if (!Utils.IsMediaMappingvalid(mediaInfo, false, out errmsg)) {
						InvalidMediaMappingErrorReport(bntObject, bntProperty, output);
						return false;
					}
					break;
			}
			// "R" or "C" media take the property's scale flag, which must be set, and a
			// value-style record type; "F" media take a flag-style type with zero scale. Other
			// media are reported as a mapping error.
			if ((mediaInfo.MediaType == "R") || (mediaInfo.MediaType == "C")) {
				scaleflag = bntProperty.Flags.ScaleFlag.Value;
				mappingtype = MappingType.MosSetPointFValueF;
			} else if (mediaInfo.MediaType == "F") {
				mappingtype = MappingType.MosSetPointFFlagF;
			} else {
				BaseProperty.MapErrorReport(bntObject, bntProperty, output);
				return false;
			}
			mappingList.Add(new PropertyMapping(dataEncoder, propertyMapping, mappingtype, pcdDataDirection, scaleflag,
				BacConstConvert.PcdMediaTypeFromString(mediaInfo.MediaType), mediaInfo.MediaAddress));
			return true;
		}

		/// <summary>
		/// Appends one error line naming the object and property through their string forms. The
		/// mapping methods call it whenever Utils.IsMediaMappingvalid fails; the helper's own
		/// message in errmsg is not used.
		/// </summary>
		public static void InvalidMediaMappingErrorReport(BACnetBntObject bntObject, BACnetBntProperty bntProperty, List<string> strReport)
		{
			var errmsg = string.Format("Invalid media specified for {0} {1}", bntObject, bntProperty);
			strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errmsg));
		}

		/// <summary>
		/// Combines the property's flags into the server flag bits put on every compiled block.
		/// Starts from no bits set.
		/// </summary>
		private static PropertySrvFlags SetFlags(BACnetBntProperty bntProperty)
		{
			PropertySrvFlags flag = 0;
			// A persistent flag counts only when the property is not a media reference, so a
			// media-backed property is not marked Persistent by this test.
			if (bntProperty.Flags.PersistentFlag.HasValue && !PropertyValue.isMedia(bntProperty))
				flag |= PropertySrvFlags.Persistent;
			if (bntProperty.Flags.ReadonlyFlag)
				flag |= PropertySrvFlags.ReadOnly;
			if (bntProperty.Flags.WritableFlag)
				flag |= PropertySrvFlags.Persistent;
			return flag;
		}

		/// <summary>
		/// Compiles a priority-array literal such as "(NULL;25.5,3)" into a fixed 16-slot array
		/// block. Constant slots get a typed value, media slots an Invalid placeholder (their
		/// mapping comes from MappingValuePrioArray), and NULL slots a Null value. Any bad slot
		/// reports an error and adds no block.
		/// </summary>
		public static void CompilePriorityArray(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock,
			List<string> output)
		{
			// Slots are separated by ';' after the outer parentheses are removed; commas inside a
			// slot separate its parts.
			var sparray = SolviNor.Utils.RemoveOuterParenthesis(bntProperty.Value).Split(new char[] {
				';'
			});
			// More than 16 slots is rejected outright; 16 or fewer fill the front of the array.
			if (sparray.Length > 16) {
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, "Cannot have more than 16 elements"));
				return;
			}
			string errormsg = null;
			BacDataType bacDataType = BacDataType.Invalid;
			object val = null;
			// Always 16 entries long; when fewer slots are given, the trailing entries stay null,
			// e.g. two slots leave entries 2 to 15 null.
			var arrayvalues = new BacPrioArrayValue[16];
			for (var idx = 0; idx < sparray.Length; idx++) {
				string element = sparray[idx];
				// Compared case-sensitively, so only upper-case "NULL" is a Null slot; "null" goes
				// on to the part-count check.
				if (element == "NULL") {
					arrayvalues[idx] = new BacPrioArrayValue(BacDataType.Null, null);
					continue;
				}
				var ary = element.Split(',');
				// A slot whose first part is a media reference must have three parts, and any
				// other slot exactly two; "25.5,3" passes, "25.5" alone fails with "Invalid
				// entry".
				var expectedlength = PropertyValue.isMedia(ary[0]) ? 3 : 2;
				if (ary.Length != expectedlength) {
					output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, "Invalid entry"));
					return;
				}
				// A media slot only reserves its position here; its value is supplied at run time
				// by the priority-array mapping.
				if (expectedlength == 3) {
					arrayvalues[idx] = new BacPrioArrayValue(BacDataType.Invalid, null);
					continue;
				}
				// Only the first part of a constant slot is parsed as the value; the second part
				// is not used here. Types outside the three lists leave bacDataType and val as set
				// before this slot.
				if (new string[] {
					"AO", "AV"
				}.Contains(bntObject.ObjectInfo.ShortName)) {
					bacDataType = BacDataType.Real;
					Single floatvalue;
					// Uses the current culture's number format through Single.TryParse.
					if (!Single.TryParse(ary[0], out floatvalue)) {
						errormsg = string.Format("Invalid value: \"{0}\"", ary[0]);
						output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errormsg));
						return;
					}
					val = floatvalue;
				} else if (new string[] {
					"BO", "BV"
				}.Contains(bntObject.ObjectInfo.ShortName)) {
					bacDataType = BacDataType.Enumpair;
					// Accepts "1"/"active" as 1 and "0"/"inactive" as 0 in any case; any other
					// text stops the whole array with an error.
					switch (ary[0].ToLowerInvariant()) {
						case "1":
						case "active":
							val = 1u;
							break;
						case "0":
						case "inactive":
							val = 0u;
							break;
						default:
							errormsg = string.Format("Invalid value: \"{0}\"", ary[0]);
							output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errormsg));
							return;
					}
				} else if (new string[] {
					"MO", "MV"
				}.Contains(bntObject.ObjectInfo.ShortName)) {
					bacDataType = BacDataType.Enumpair;
					UInt32 intvalue;
					// Multistate values must be unsigned 32-bit integers; a negative number or
					// text fails and stops the array.
					if (!UInt32.TryParse(ary[0], out intvalue)) {
						errormsg = string.Format("Invalid value: \"{0}\"", ary[0]);
						output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errormsg));
						return;
					}
					val = intvalue;
				}
				arrayvalues[idx] = new BacPrioArrayValue(bacDataType, val);
			}
			// Convert.ToUInt16 throws OverflowException if the buffer size exceeds 65535 or is
			// negative.
			UInt16 buffersize = Convert.ToUInt16(bntProperty.Flags.GetBufferSize());
			// The array block is typed Array with PriorityArrayEntry elements and carries the
			// buffer size from the property's flags.
			objectBlock.AddBlock(new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.Array, SetFlags(bntProperty), arrayvalues, buffersize, BacDataType.PriorityArrayEntry));
		}

		/// <summary>
		/// Compiles a literal present value into a typed block chosen by object type, or an Invalid
		/// placeholder when the value is a media reference (its mapping is built by
		/// MappingPresentValue). An unsupported object type is reported through
		/// BaseProperty.CompilerErrorReport.
		/// </summary>
		public static void CompilePresentValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, ref List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			string errormsg = null;
			object val = null;
			BacDataType bacDataType = BacDataType.Null;
			// Real for analog, "PC" and "LO" objects; enumerated 1/0 for binary; Unsigned for
			// multistate, "CO" and "AC"; Boolean for "CA".
			if (new string[] {
				"AI", "AO", "AV", "PC", "LO"
			}.Contains(bntObject.ObjectInfo.ShortName)) {
				bacDataType = BacDataType.Real;
				val = PropertyValue.GetReal(bntProperty, out errormsg);
			} else if (new string[] {
				"BI", "BO", "BV"
			}.Contains(bntObject.ObjectInfo.ShortName)) {
				bacDataType = BacDataType.Enumpair;
				// Same accepted words as the priority-array slots; e.g. "Active" gives 1 and "on"
				// leaves val null with an error message.
				switch (bntProperty.Value.ToLowerInvariant()) {
					case "1":
					case "active":
						val = 1u;
						break;
					case "0":
					case "inactive":
						val = 0u;
						break;
					default:
						errormsg = string.Format("Invalid value: \"{0}\"", bntProperty.Value);
						break;
				}
			} else if (new string[] {
				"MI", "MO", "MV", "CO", "AC"
			}.Contains(bntObject.ObjectInfo.ShortName)) {
				bacDataType = BacDataType.Unsigned;
				val = PropertyValue.GetUint32(bntProperty, out errormsg);
			} else if (bntObject.ObjectInfo.ShortName == "CA") {
				bacDataType = BacDataType.Boolean;
				val = PropertyValue.getBool(bntProperty, out errormsg);
			} else {
				BaseProperty.CompilerErrorReport(bntObject, bntProperty, output);
				return;
			}
			// A null val means the chosen parser failed, and errormsg then holds its reason; the
			// block's element type matches its data type.
			if (val != null) {
				objectBlock.AddBlock(new BacServerPropertyBlock(dataEncoder, bntProperty.Id, bacDataType,
					SetFlags(bntProperty), val, 0, bacDataType));
				return;
			}
			output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errormsg));
		}

		/// <summary>
		/// Compiles a literal feedback value for "BO" (enumerated 1/0) or "MO" (unsigned) objects;
		/// media references get a placeholder and other object types are reported.
		/// </summary>
		public static void CompileFeedBackValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, ref List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			string errormsg = null;
			object val = null;
			BacDataType bacDataType = BacDataType.Null;
			if (new string[] {
				"BO"
			}.Contains(bntObject.ObjectInfo.ShortName)) {
				bacDataType = BacDataType.Enumpair;
				switch (bntProperty.Value.ToLowerInvariant()) {
					case "1":
					case "active":
						val = 1u;
						break;
					case "0":
					case "inactive":
						val = 0u;
						break;
					default:
						errormsg = string.Format("Invalid value: \"{0}\"", bntProperty.Value);
						break;
				}
			} else if (new string[] {
				"MO"
			}.Contains(bntObject.ObjectInfo.ShortName)) {
				bacDataType = BacDataType.Unsigned;
				val = PropertyValue.GetUint32(bntProperty, out errormsg);
			} else {
				BaseProperty.CompilerErrorReport(bntObject, bntProperty, output);
				return;
			}
			if (val != null) {
				objectBlock.AddBlock(new BacServerPropertyBlock(dataEncoder, bntProperty.Id, bacDataType,
					SetFlags(bntProperty), val, 0, bacDataType));
				return;
			}
			output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errormsg));
		}

		/// <summary>
		/// Compiles an enumerated property whose text can be a name found in enumMap or a plain
		/// unsigned number, as decided by PropertyValue.GetEnumOrUint.
		/// </summary>
		public static void CompileEnumValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock,
			Dictionary<string, uint> enumMap, List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			string errormsg;
			// A null result carries the reason in errormsg, which is then reported instead of a
			// block.
			var enumvalue = PropertyValue.GetEnumOrUint(bntProperty, enumMap, out errormsg);
			if (enumvalue != null) {
				var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.Enumpair, SetFlags(bntProperty), enumvalue.Value, 0, BacDataType.Enumpair);
				objectBlock.AddBlock(block);
			} else {
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errormsg));
			}
		}

		/// <summary>
		/// Compiles a character string in the object's character set; the property's buffer size is
		/// given to BacString.Create, while the block itself records 0.
		/// </summary>
		public static void CompileStringValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			// Convert.ToUInt16 throws on a buffer size above 65535.
			UInt16 buffersize = Convert.ToUInt16(bntProperty.Flags.GetBufferSize());
			var sval = BacString.Create(bntObject.VersionInfo.CharSet, bntProperty.Value, buffersize);
			var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.String, SetFlags(bntProperty), sval, 0, BacDataType.String);
			objectBlock.AddBlock(block);
		}

		/// <summary>
		/// Compiles a string list into an Array block of strings. notEmpty is passed to the parser
		/// and -1 as its limit argument.
		/// </summary>
		public static void CompileStringArrayValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output, bool notEmpty = false)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			string strerror;
			string[] strarray;
			// A failed parse is reported and stops compilation of this property.
			if (!BntStringArrayParser.TryParse(bntProperty.Value, out strarray, -1, out strerror, notEmpty)) {
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, strerror));
				// validation failed
				return;
			}
			// Each element is created with a size of 0; the property's buffer size goes to the
			// block instead, as its sixth argument.
			var sval = new BacString[strarray.Length];
			for (var i = 0; i < strarray.Length; i++) {
				sval[i] = BacString.Create(bntObject.VersionInfo.CharSet, strarray[i], 0);
			}
			UInt16 displaynameColumn = Convert.ToUInt16(bntProperty.Flags.GetBufferSize());
			var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.Array, SetFlags(bntProperty), sval, displaynameColumn, BacDataType.String);
			objectBlock.AddBlock(block);
		}

		/// <summary>
		/// Compiles a 16-bit unsigned literal; the block is typed plain Unsigned, so the narrower
		/// range is enforced only by PropertyValue.GetUint16.
		/// </summary>
		public static void CompileUnsigned16Value(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			string errormsg;
			var val = PropertyValue.GetUint16(bntProperty, out errormsg);
			if (val != null) {
				var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.Unsigned, SetFlags(bntProperty), val.Value, 0, BacDataType.Unsigned);
				objectBlock.AddBlock(block);
			} else {
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errormsg));
			}
		}

		/// <summary>
		/// Compiles a 32-bit unsigned literal into an Unsigned block, reporting the parser's
		/// message on failure.
		/// </summary>
		public static void CompileUnsignedValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			string errormsg;
			var val = PropertyValue.GetUint32(bntProperty, out errormsg);
			if (val != null) {
				var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.Unsigned, SetFlags(bntProperty), val.Value, 0, BacDataType.Unsigned);
				objectBlock.AddBlock(block);
			} else {
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errormsg));
			}
		}

		/// <summary>
		/// Like CompileUnsignedValue but rejects 0: "0" parses, is then turned into a null with
		/// "value cannot be 0", and falls into the error branch.
		/// </summary>
		public static void CompileUnsignedNotZeroValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			string errormsg;
			var val = PropertyValue.GetUint32(bntProperty, out errormsg);
			if (val != null) {
				if (val == 0 && val != null) {
					errormsg = "value cannot be 0";
					val = null;
				}
			}
			if (val != null) {
				var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.Unsigned, SetFlags(bntProperty), val.Value, 0, BacDataType.Unsigned);
				objectBlock.AddBlock(block);
			} else {
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errormsg));
			}
		}

		/// <summary>
		/// Compiles an unsigned list into an UnsignedArray block. An empty list is an error as well
		/// as a failed parse.
		/// </summary>
		public static void CompilePrescaleValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			string errormsg;
			var val = PropertyValue.GetUintArray(bntProperty, out errormsg);
			if (val != null && val.Length != 0) {
				var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.UnsignedArray, SetFlags(bntProperty), val, 0, BacDataType.UnsignedArray);
				objectBlock.AddBlock(block);
			} else {
				// A parse that returns an empty array without a message gets "array cannot be
				// empty" as its report.
				if (errormsg.Length == 0) {
					errormsg = "array cannot be empty";
				}
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errormsg));
			}
		}

		/// <summary>
		/// Compiles an unsigned list as a generic Array of Unsigned elements; unlike the prescale
		/// case an empty array is accepted.
		/// </summary>
		public static void CompileUnsignedArrayValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			string errormsg;
			var val = PropertyValue.GetUintArray(bntProperty, out errormsg);
			if (val != null) {
				var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.Array, SetFlags(bntProperty), val, 0, BacDataType.Unsigned);
				objectBlock.AddBlock(block);
			} else {
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errormsg));
			}
		}

		/// <summary>
		/// Compiles a boolean literal, with parsing and its message left to PropertyValue.getBool.
		/// </summary>
		public static void CompileBooleanValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			string errormsg;
			var val = PropertyValue.getBool(bntProperty, out errormsg);
			if (val != null) {
				var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.Boolean, SetFlags(bntProperty), val.Value, 0, BacDataType.Boolean);
				objectBlock.AddBlock(block);
			} else {
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errormsg));
			}
		}

		/// <summary>
		/// Compiles a signed integer literal into an Integer block.
		/// </summary>
		public static void CompileIntegerValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			string errormsg;
			var val = PropertyValue.GetInt(bntProperty, out errormsg);
			if (val != null) {
				var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.Integer, SetFlags(bntProperty), val.Value, 0, BacDataType.Integer);
				objectBlock.AddBlock(block);
			} else {
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errormsg));
			}
		}

		/// <summary>
		/// Adds a placeholder block typed Invalid with no value, keeping the property's id and
		/// flags. The media-check branches of the compile methods use it so a media-backed property
		/// still has an entry. Nothing is reported and output is not used.
		/// </summary>
		public static void CompileInvalidValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.Invalid, SetFlags(bntProperty), null, 0, BacDataType.Invalid);
			objectBlock.AddBlock(block);
		}

		/// <summary>
		/// Adds a block typed Null with no value, keeping the property's id and flags. Nothing is
		/// reported and output is not used.
		/// </summary>
		public static void CompileNullValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.Null, SetFlags(bntProperty), null, 0, BacDataType.Null);
			objectBlock.AddBlock(block);
		}

		/// <summary>
		/// Compiles a real literal into a Real block.
		/// </summary>
		public static void CompileRealValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			string errormsg;
			var val = PropertyValue.GetReal(bntProperty, out errormsg);
			if (val != null) {
				var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.Real, SetFlags(bntProperty), val.Value, 0, BacDataType.Real);
				objectBlock.AddBlock(block);
			} else {
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errormsg));
			}
		}

		/// <summary>
		/// Compiles a boolean list as a BitString block with a buffer size of 0, unlike
		/// CompileBooleanArrayValue, which builds an Array of Boolean.
		/// </summary>
		public static void CompileBoolArraylValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			string errormsg;
			var val = PropertyValue.GetBoolArray(bntProperty, out errormsg);
			if (val != null) {
#pragma warning disable AZ0100 // calculate buffer size
				var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.BitString, SetFlags(bntProperty), val, 0, BacDataType.BitString);
#pragma warning restore AZ0100 // calculate buffer size
				objectBlock.AddBlock(block);
			} else {
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errormsg));
			}
		}

		/// <summary>
		/// Compiles a date-time literal into BACnet byte fields.
		/// </summary>
		public static void CompileDateTimeEntry(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			// A null parse result is reported as an invalid entry without further detail.
			var datetime = BntDateTimeParser.Parse(bntProperty.Value);
			if (datetime != null) {
				// A year of -1 is stored as 255, the BACnet unspecified value; any other year is
				// stored as its offset from 1900. The byte cast keeps only the low 8 bits of
				// larger values.
				var bacDateTime = new BacDateTime(
					(Byte)datetime.Hour, (Byte)datetime.Minute, (Byte)datetime.Second, (Byte)datetime.Hundredth,
					datetime.Year == -1 ? (Byte)255 : (byte)(datetime.Year - 1900),
					(Byte)datetime.Month, (Byte)datetime.Day, (Byte)datetime.DayOfWeek);
				var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.DateTime, SetFlags(bntProperty), bacDateTime, 0, BacDataType.DateTime);
				objectBlock.AddBlock(block);
			} else {
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, "Invalid date/time entry"));
			}
		}

		/// <summary>
		/// Compiles a calendar entry list; each parsed entry is copied field by field into a
		/// BacCalendarEntry.
		/// </summary>
		public static void CompileCalendarEntryListValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			BACnetCalendarEntry[] Entrylist = BntCalendarEntryListParser.Parse(bntProperty.Value);
			if (Entrylist != null) {
				var CalendarEntrylist = new BacCalendarEntry[Entrylist.Length];
				// An empty parsed list still gives a block, holding a zero-length array.
				if (Entrylist.Length > 0) {
					var cnt = 0;
					foreach (var entry in Entrylist)
						CalendarEntrylist[cnt++] = new BacCalendarEntry((int)entry.Entry, entry.Day, entry.Month, entry.Year, entry.DayOfWeek, entry.Day2, entry.Month2, entry.Year2, entry.DayOfWeek2, entry.WeekOfMonth);
				}
				// The block is a List of CalendarEntry elements sized by the property's buffer
				// size.
				var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.List, SetFlags(bntProperty), CalendarEntrylist, bntProperty.Flags.GetBufferSize(), BacDataType.CalendarEntry);
				objectBlock.AddBlock(block);
			} else {
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, "Invalid calendar entry"));
			}
		}

		/// <summary>
		/// Compiles a notification destination list; a parse failure gives a fixed message, and the
		/// parser's own text is not reported.
		/// </summary>
		public static void CompileDestinationListValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			string errormsg;
			BACnetDestination[] destList;
			if (!BntDestinationListParser.TryParse(bntProperty.Value, out destList, out errormsg)) {
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, "Invalid Destination List entry"));
				return;
			}
			var bacDestList = new BacDestinationEntry[destList.Length];
			var cnt = 0;
			foreach (var dest in destList) {
				// The recipient's object type defaults to 0 and is taken from
				// BACnetObjectMap.LongName2Id only when a name is given and known; an unknown name
				// is not reported.
				ushort objtype = 0;
				if ((dest.Recipient.ObjName != null) && BACnetObjectMap.LongName2Id.ContainsKey(dest.Recipient.ObjName)) {
					objtype = (ushort)BACnetObjectMap.LongName2Id[dest.Recipient.ObjName];
				}
				// Copies the recipient address parts, process id, confirmation flag and
				// transitions as parsed.
				bacDestList[cnt++] = new BacDestinationEntry(dest.ValidDays, dest.FromTime, dest.ToTime, (int)dest.Recipient.RecipientType,
					objtype, dest.Recipient.ObjInst, dest.Recipient.Network, dest.Recipient.Mac, dest.Recipient.IsLocal,
					dest.ProcessId, dest.IssueConfNotification, dest.Transitions);
			}

			{
				var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.List, SetFlags(bntProperty), bacDestList, bntProperty.Flags.GetBufferSize(), BacDataType.Destination);
				objectBlock.AddBlock(block);
			}
		}

		/// <summary>
		/// Compiles one device-object-property reference; the parser's own message is reported on
		/// failure.
		/// </summary>
		public static void CompileDevObjPropRefEntry(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			BntDevObjPropRef objPropRef;
			string errormsg;
			if (!BntDevObjPropParser.TryParse(bntProperty.Value, out objPropRef, out errormsg)) {
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errormsg));
				return;
			}
			var objectPropRefEntry = new BacDevObjPropRefEntry(objPropRef.ObjectId, objPropRef.ObjectInst, objPropRef.PropertyId, objPropRef.Index, objPropRef.DeviceId);
			var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.DevObjPropRef, SetFlags(bntProperty), objectPropRefEntry, 0, BacDataType.DevObjPropRef);
			objectBlock.AddBlock(block);
		}

		/// <summary>
		/// Compiles a list of device-object-property references; compileAsArray chooses between an
		/// Array block and a List block with the same element type.
		/// </summary>
		public static void CompileDevObjPropRefEntryList(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty,
			BacServerObjectBlock objectBlock, List<string> output, bool compileAsArray)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			BntDevObjPropRef[] objectPropRefList;
			string errormsg;
			if (!BntDevObjPropListParser.TryParse(bntProperty.Value, out objectPropRefList, out errormsg)) {
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, "Invalid Device Object Property List entry"));
				return;
			}
			var bacObjectPropRefList = new BacDevObjPropRefEntry[objectPropRefList.Length];
			var cnt = 0;
			foreach (var obj in objectPropRefList) {
				bacObjectPropRefList[cnt++] = new BacDevObjPropRefEntry(obj.ObjectId, obj.ObjectInst, obj.PropertyId, obj.Index, obj.DeviceId);
			}

			{
				var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, (compileAsArray) ? BacDataType.Array : BacDataType.List, SetFlags(bntProperty), bacObjectPropRefList, bntProperty.Flags.GetBufferSize(), BacDataType.DevObjPropRef);
				objectBlock.AddBlock(block);
			}
		}

		/// <summary>
		/// Compiles one device-object reference.
		/// </summary>
		public static void CompileDevObjRefEntry(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			BntDevObjRef objRef;
			string errormsg;
			if (!BntDevObjParser.TryParse(bntProperty.Value, out objRef, out errormsg)) {
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, "Invalid Device Object Reference entry"));
				return;
			}
			var objectRefEntry = new BacDevObjRefEntry(objRef.ObjectId, objRef.ObjectInst, objRef.DeviceId);
			var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.DevObjRef, SetFlags(bntProperty), objectRefEntry, 0, BacDataType.DevObjRef);
			objectBlock.AddBlock(block);
		}

		/// <summary>
		/// Compiles a list of device-object references, as an Array or a List according to
		/// compileAsArray.
		/// </summary>
		public static void CompileDevObjRefEntryList(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty,
			BacServerObjectBlock objectBlock, List<string> output, bool compileAsArray)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			BntDevObjRef[] objectRefList;
			string errormsg;
			if (!BntDevObjListParser.TryParse(bntProperty.Value, out objectRefList, out errormsg)) {
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, "Invalid Device Object Reference List entry"));
				return;
			}
			var bacObjectRefList = new BacDevObjRefEntry[objectRefList.Length];
			var cnt = 0;
			foreach (var obj in objectRefList) {
				bacObjectRefList[cnt++] = new BacDevObjRefEntry(obj.ObjectId, obj.ObjectInst, obj.DeviceId);
			}

			{
				var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, (compileAsArray) ? BacDataType.Array : BacDataType.List, SetFlags(bntProperty), bacObjectRefList, bntProperty.Flags.GetBufferSize(), BacDataType.DevObjRef);
				objectBlock.AddBlock(block);
			}
		}

		/// <summary>
		/// Compiles a setpoint reference; the true argument to the parser allows an empty
		/// reference, recorded through isEmpty.
		/// </summary>
		public static void CompileSetpointEntry(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			var objPropRef = BntObjPropRefParser.Parse(bntProperty.Value, true);
			if (objPropRef != null) {
				var objPropRefValue = new BacSetpointRefEntry(objPropRef.ObjectId, objPropRef.ObjectInst, objPropRef.PropertyId, objPropRef.Index, objPropRef.isEmpty);
				var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.SetpointRef, SetFlags(bntProperty), objPropRefValue, 0, BacDataType.SetpointRef);
				objectBlock.AddBlock(block);
			} else {
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, "Invalid Object Property Reference"));
			}
		}


		/// <summary>
		/// Compiles an object-property reference; the false argument disallows the empty form
		/// accepted for setpoint references.
		/// </summary>
		public static void CompileObjPropRefEntry(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			var objPropRef = BntObjPropRefParser.Parse(bntProperty.Value, false);
			if (objPropRef != null) {
				var objPropRefValue = new BacObjPropRefEntry(objPropRef.ObjectId, objPropRef.ObjectInst, objPropRef.PropertyId, objPropRef.Index);
				var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.ObjPropRef, SetFlags(bntProperty), objPropRefValue, 0, BacDataType.ObjPropRef);
				objectBlock.AddBlock(block);
			} else {
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, "Invalid Object Property Reference"));
			}
		}

		/// <summary>
		/// Compiles a recipient list; object types are looked up the same way as in the destination
		/// list, defaulting to 0.
		/// </summary>
		public static void CompileRecipientListValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			string errormsg;
			BaCnetRecipient[] recipientList;
			if (!BntRecipientListParser.TryParse(bntProperty.Value, out recipientList, out errormsg)) {
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, "Invalid Recipient List entry"));
				return;
			}
			var bacRecipients = new BacRecipientEntry[recipientList.Length];
			var cnt = 0;
			foreach (var recipient in recipientList) {
				uint objtype = 0;
				if ((recipient.ObjName != null) && BACnetObjectMap.LongName2Id.ContainsKey(recipient.ObjName)) {
					objtype = BACnetObjectMap.LongName2Id[recipient.ObjName];
				}
				bacRecipients[cnt++] = new BacRecipientEntry((int)recipient.RecipientType, objtype, recipient.ObjInst, recipient.Network, recipient.Mac, recipient.IsLocal);
			}
			{
				var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.List, SetFlags(bntProperty), bacRecipients, bntProperty.Flags.GetBufferSize(), BacDataType.Recipient);
				objectBlock.AddBlock(block);
			}
		}

		/// <summary>
		/// Compiles an address binding list. A device name missing from BACnetObjectMap.LongName2Id
		/// stops the whole property with an error, unlike the recipient lists, which fall back to
		/// 0.
		/// </summary>
		public static void CompileAddressBindingListValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			string errormsg;
			BACnetAddressBinding[] addrBindingList;
			if (!BntAddressBindingListParser.TryParse(bntProperty.Value, out addrBindingList, out errormsg)) {
				var message = string.Format("Invalid AddressBinding List entry {0}", errormsg);
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, message));
				return;
			}
			var bacAddrBindingList = new BacAddressBindingEnty[addrBindingList.Length];
			var cnt = 0;
			foreach (var bind in addrBindingList) {
				if (!BACnetObjectMap.LongName2Id.ContainsKey(bind.DeviceName)) {
					output.AddSpmReportError(bntObject.FileName, bntObject.ToString(), bntProperty.Name, string.Format("Invalid object name {0}", bind.DeviceName));
					return;
				}
				var objtype = BACnetObjectMap.LongName2Id[bind.DeviceName];
				bacAddrBindingList[cnt++] = new BacAddressBindingEnty(objtype, bind.DeviceId, bind.Network, bind.Mac);
			}
			{
				var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.List, SetFlags(bntProperty), bacAddrBindingList, bntProperty.Flags.GetBufferSize(), BacDataType.AddrBind);
				objectBlock.AddBlock(block);
			}
		}

		/// <summary>
		/// Compiles an object identifier array; each name must be a known object type name or the
		/// whole property is rejected.
		/// </summary>
		public static void CompileObjectIndentifierArray(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			string errormsg;
			BntObjectIndentifier[] objList;
			if (!BntObjectIndentifierListParser.TryParse(bntProperty.Value, out objList, out errormsg)) {
				var message = string.Format("Invalid ObjectIndentifier List entry {0}", errormsg);
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, message));
				return;
			}
			var bacObjectIndentifierArray = new BacObjectIndentifierEnty[objList.Length];
			var cnt = 0;
			foreach (var objinfo in objList) {
				if (!BACnetObjectMap.LongName2Id.ContainsKey(objinfo.ObjectName)) {
					output.AddSpmReportError(bntObject.FileName, bntObject.ToString(), bntProperty.Name, string.Format("Invalid object name {0}", objinfo.ObjectName));
					return;
				}
				var objtype = BACnetObjectMap.LongName2Id[objinfo.ObjectName];
				bacObjectIndentifierArray[cnt++] = new BacObjectIndentifierEnty(objtype, objinfo.ObjectId);
			}
			{
				var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.Array, SetFlags(bntProperty), bacObjectIndentifierArray, bntProperty.Flags.GetBufferSize(), BacDataType.ObjectIndentifier);
				objectBlock.AddBlock(block);
			}
		}

		/// <summary>
		/// Compiles a single object identifier. A successful parse must supply at least two
		/// numbers; the first is used as the type and the second as the instance.
		/// </summary>
		public static void CompileObjectIndentifier(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			string errormsg;
			UInt32[] ident;
			if (!BntObjectIdentifierParser.TryParse(bntProperty.Value, out ident, out errormsg)) {
				var message = string.Format("Invalid ObjectIndentifier List entry {0}", errormsg);
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, message));
				return;
			}
			var bacObjectIndentifierArray = new BacObjectIndentifierEnty(ident[0], ident[1]);
			// Only the entry's combined identifier value goes into the block.
			var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.ObjectIndentifier, SetFlags(bntProperty), bacObjectIndentifierArray.ObjectIndentifier, bntProperty.Flags.GetBufferSize(), BacDataType.ObjectIndentifier);
			objectBlock.AddBlock(block);
		}

		/// <summary>
		/// Compiles a boolean list as an Array of Boolean elements using the property's buffer
		/// size.
		/// </summary>
		public static void CompileBooleanArrayValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			string errormsg;
			var val = PropertyValue.GetBoolArray(bntProperty, out errormsg);
			if (val == null) {
				var message = string.Format("Invalid Boolean Array entry {0}", errormsg);
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, message));
				return;
			}
			var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.Array, SetFlags(bntProperty), val, bntProperty.Flags.GetBufferSize(), BacDataType.Boolean);
			objectBlock.AddBlock(block);
		}

		/// <summary>
		/// Compiles a timestamp array, copying each parsed timestamp's kind, time, date and
		/// sequence fields into an entry.
		/// </summary>
		public static void CompileTimeStampArrayValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			string errormsg;
			BACnetTimeStamp[] timestampArray;
			if (!BntTimeStampArrayParser.TryParse(bntProperty.Value, out timestampArray, out errormsg)) {
				var message = string.Format("Invalid TimeStamp array entry {0}", errormsg);
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, message));
				return;
			}
			var bacTSArray = new BacTimeStampEntry[timestampArray.Length];
			var cnt = 0;
			foreach (var ts in timestampArray) {
				bacTSArray[cnt] = new BacTimeStampEntry((int)ts.Entry, ts.Hour, ts.Minute, ts.Second, ts.Hundredth, ts.Year, ts.Month, ts.Day, ts.DayOfWeek, ts.Sequence);
				cnt++;
			}
			{
				var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.Array, SetFlags(bntProperty), bacTSArray, bntProperty.Flags.GetBufferSize(), BacDataType.TimeStamp);
				objectBlock.AddBlock(block);
			}
		}

		/// <summary>
		/// Compiles a value of any type for the "SC" family. "SC-A", "SC-B" and "SC-M" objects
		/// parse their literal as real, active/inactive or unsigned. Plain "SC" tries those forms
		/// in turn, and anything not handled falls back to a tagged value such as "(...)".
		/// </summary>
		internal static void CompileAnyValueEntry(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			string strerror;
			object propValue = null;
			BacDataType propDataType = BacDataType.Null;
			var isTypeValid = false;
			// If property value is specified with ( ... ) tag type use it.
			BacTaggedValue taggedvalue;
			// The tagged parse is done first for every input, so its result and message are ready
			// for the fallback and for detecting an empty tag.
			isTypeValid = BntTaggedValueParser.TryParse(bntProperty.Value, out taggedvalue, out strerror);
			// An empty tag makes the typed branches below stand aside, so the tagged result (an
			// empty value) is used.
			var isEmptyTag = (taggedvalue != null) && (taggedvalue.tag == TagType.Empty);
			var isParsed = false;
			// The type is read from the property's ParentObject, not from the bntObject argument.
			switch (bntProperty.ParentObject.ObjectInfo.ShortName) {
				case "SC-A":
					if (!isEmptyTag) {
						var currvalue = PropertyValue.GetReal(bntProperty, out strerror);
						if (currvalue == null) {
							output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, string.Format("Invalid property value {0}", strerror)));
							return;
						}
						propValue = currvalue;
						propDataType = BacDataType.Real;
						isParsed = true;
					}
					break;

				case "SC-B":
					if (!isEmptyTag) {
						// Unlike the present-value code, only the words "active" and "inactive"
						// are accepted here; "1" or "0" is reported as invalid.
						switch (bntProperty.Value.ToLowerInvariant()) {
							case "active":
								propValue = 1u;
								break;

							case "inactive":
								propValue = 0u;
								break;

							default:
								output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, string.Format("Invalid property value {0}", bntProperty.Value)));
								return;
						}
						propDataType = BacDataType.Enumpair;
						isParsed = true;
					}
					break;

				case "SC-M":
					if (!isEmptyTag) {
						var currvalue = PropertyValue.GetUint32(bntProperty, out strerror);
						if (currvalue == null) {
							output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, string.Format("Invalid property value {0}", strerror)));
							return;
						}
						propValue = currvalue;
						propDataType = BacDataType.Unsigned;
						isParsed = true;
					}
					break;

				// A plain "SC" value is tried as active/inactive, then unsigned, then real. For
				// example "5" becomes Unsigned 5 and "inactive" Enumpair 0. "2.5" ends as Real
				// only if GetUint32 returns null for it.
				case "SC": {
						var lowervalue = bntProperty.Value.ToLowerInvariant();
						// A value starting with "[" is left to the tagged parser.
						if (lowervalue.StartsWith("[")) {
							break;
						}
						if (lowervalue == "active") {
							propValue = 1u;
							propDataType = BacDataType.Enumpair;
							isParsed = true;
						} else if (lowervalue == "inactive") {
							propValue = 0u;
							propDataType = BacDataType.Enumpair;
							isParsed = true;
						} else {
							// Unsigned
							var uintval = PropertyValue.GetUint32(bntProperty, out strerror);
							if (uintval != null) {
								propValue = uintval;
								propDataType = BacDataType.Unsigned;
								isParsed = true;
							} else {
								// Real
								var realval = PropertyValue.GetReal(bntProperty, out strerror);
								if (realval != null) {
									propDataType = BacDataType.Real;
									propValue = realval;
									isParsed = true;
								}
							}
						}
						break;
					}
			}
			// When no typed branch succeeded, the tagged parse decides: a failed one is reported
			// with its message, a valid one supplies both the value and its BACnet type.
			if (!isParsed) {
				if (!isTypeValid) {
					var valuestr = string.Format("Invalid Tagged value entry {0}", strerror);
					output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, valuestr));
					return;
				}
				propValue = taggedvalue.value;
				propDataType = taggedvalue.bacDataType;
			}
			// The block's data type and element type are both the type chosen above.
			var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, propDataType, SetFlags(bntProperty), propValue, bntProperty.Flags.GetBufferSize(), propDataType);
			objectBlock.AddBlock(block);
		}

		/// <summary>
		/// Compiles a weekly schedule as an Array of time-value lists, one list per day. There is
		/// no media check here, so the value goes straight to the parser.
		/// </summary>
		internal static void CompileWeeklySchedule(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, ref List<string> output)
		{
			string strerror;
			BacTimeValue[][] weeklySchedule;
			if (!BntTimeValueListArrayParser.TryParse(bntProperty.Value, out weeklySchedule, out strerror, false)) {
				var valuestr = string.Format("Invalid property value {0}", strerror);
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, valuestr));
				return;
			}
			// Exactly seven daily lists are required; for example six lists are rejected with this
			// message.
			if (weeklySchedule.Length != 7) {
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, "property must contain 7 daily-schedule entries"));
				return;
			}
			var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.Array, SetFlags(bntProperty), weeklySchedule, bntProperty.Flags.GetBufferSize(), BacDataType.TimeValueList);
			objectBlock.AddBlock(block);
		}

		/// <summary>
		/// Compiles an exception schedule as an Array of special events; a parse failure is
		/// reported with the parser's message.
		/// </summary>
		internal static void CompileExceptionSchedule(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, ref List<string> output)
		{
			string strerror;
			BacSpecialEventEntry[] exceptionSchedule;
			if (!BntSpecialEventParser.TryParse(bntProperty.Value, out exceptionSchedule, out strerror, false)) {
				var valuestr = string.Format("Invalid property value {0}", strerror);
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, valuestr));
				return;
			}
			var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.Array, SetFlags(bntProperty), exceptionSchedule, bntProperty.Flags.GetBufferSize(), BacDataType.SpecialEvent);
			objectBlock.AddBlock(block);
		}

		/// <summary>
		/// Compiles a date range; the parser must return exactly two dates, start and end in that
		/// order, or an error is reported.
		/// </summary>
		internal static void CompileDateRange(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, ref List<string> output)
		{
			string strerror;
			BacDate[] dateRange;
			if (!BntDateRangeParser.TryParse(bntProperty.Value, out dateRange, out strerror)) {
				var valuestr = string.Format("Invalid property value {0}", strerror);
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, valuestr));
				return;
			}
			if (dateRange.Length != 2) {
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, "value must contain 2 date entries"));
				return;
			}
			var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.DateRange, SetFlags(bntProperty), dateRange, bntProperty.Flags.GetBufferSize(), BacDataType.DateRange);
			objectBlock.AddBlock(block);
		}

		/// <summary>
		/// Compiles a client COV increment, which may be a real or null, so the error test uses the
		/// message rather than the value.
		/// </summary>
		public static void CompileClientCov(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			// Media map type
			if (PropertyValue.isMedia(bntProperty)) {
				CompileInvalidValue(dataEncoder, bntObject, bntProperty, objectBlock, output);
				return;
			}
			string errormsg;
			var val = PropertyValue.GetRealOrNull(bntProperty, out errormsg);
			// A non-empty message means the parse failed; a null value with an empty message is
			// kept and compiled into the block.
			if (errormsg != String.Empty) {
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errormsg));
				return;
			}
			var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.ClientCov, SetFlags(bntProperty), val, 0, BacDataType.ClientCov);
			objectBlock.AddBlock(block);
		}

		/// <summary>
		/// Compiles event parameters into one EventParameter block; the parsed object is passed as
		/// it is.
		/// </summary>
		public static void CompileEventParameters(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			string strerror;
			BaseEventParameter eventParameters;
			if (!BntEventParameterParser.TryParse(bntProperty.Value, out eventParameters, out strerror)) {
				var valuestr = string.Format("Invalid property value {0}", strerror);
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, valuestr));
				return;
			}
			var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.EventParameter, SetFlags(bntProperty), eventParameters, bntProperty.Flags.GetBufferSize(), BacDataType.EventParameter);
			objectBlock.AddBlock(block);
		}

		/// <summary>
		/// Compiles fault parameters into one FaultParameter block, reporting the parser's message
		/// on failure.
		/// </summary>
		public static void CompileFaultParameters(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			string strerror;
			BaseFaultParameter faultParameters;
			if (!BntFaultParameterParser.TryParse(bntProperty.Value, out faultParameters, out strerror)) {
				var valuestr = string.Format("Invalid property value {0}", strerror);
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, valuestr));
				return;
			}
			var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.FaultParameter, SetFlags(bntProperty), faultParameters, bntProperty.Flags.GetBufferSize(), BacDataType.FaultParameter);
			objectBlock.AddBlock(block);
		}

		/// <summary>
		/// Compiles a read-access list as a List of ReadAccessSpecification entries.
		/// </summary>
		internal static void CompileReadAccessList(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			string strerror;
			BacReadAccessRef[] accessList;
			if (!BntReadAccessListParser.TryParse(bntProperty.Value, out accessList, out strerror)) {
				var valuestr = string.Format("Invalid property value {0}", strerror);
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, valuestr));
				return;
			}
			var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.List, SetFlags(bntProperty), accessList, bntProperty.Flags.GetBufferSize(), BacDataType.ReadAccessSpecification);
			objectBlock.AddBlock(block);
		}

		/// <summary>
		/// Compiles an action list; the parsed jagged array, a group of action references per
		/// entry, becomes a List block of ActionReference elements.
		/// </summary>
		public static void CompileActionRefEntry(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, ref List<string> output)
		{
			string strerror;
			BacActionRefEntry[][] actionList;
			if (!BntActionListParser.TryParse(bntProperty.Value, out actionList, out strerror)) {
				var valuestr = string.Format("Invalid property value {0}", strerror);
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, valuestr));
				return;
			}
			var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.List, SetFlags(bntProperty), actionList, bntProperty.Flags.GetBufferSize(), BacDataType.ActionReference);
			objectBlock.AddBlock(block);
		}

		/// <summary>
		/// Compiles a scale value; the parser's message is reported as is, without the "Invalid
		/// property value" prefix the other parsers get.
		/// </summary>
		internal static void CompileScaleValue(IEncoder dataEncoder, BACnetBntObject bntObject, BACnetBntProperty bntProperty,
			BacServerObjectBlock objectBlock, List<string> output)
		{
			string strerror;
			BacScaleEntry scaleValue;
			if (!BntScaleParser.TryParse(bntProperty.Value, out scaleValue, out strerror)) {
				output.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, strerror));
				return;
			}
			var block = new BacServerPropertyBlock(dataEncoder, bntProperty.Id, BacDataType.Scale, SetFlags(bntProperty), scaleValue, bntProperty.Flags.GetBufferSize(), BacDataType.Scale);
			objectBlock.AddBlock(block);
		}
	}
}
