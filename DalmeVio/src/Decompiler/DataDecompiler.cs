namespace DalmeVio.Decompiler
{	using DrasaNo;
	using DrasaNo.DataEncoding;
	using System;
	using System.Globalization;
	using System.Linq;
	/// <summary>
	/// Decode parameterblock data
	/// </summary>
	public class DataDecompiler
	{
		/// <summary>
		/// Decodes a datatype and its data to fitting BACnet syntax
		/// </summary>
		/// <param name="decoder"></param>
		/// <param name="propId"></param>
		/// <param name="dataType"></param>
		/// <param name="data"></param>
		/// <param name="flags"></param>
		/// <returns></returns>
		public static string Decompile(IDecoder decoder, uint propId, BacDataType dataType, byte[] data, uint flags)
		{
			// Turns one stored property value into BACnet text and appends " || " plus flags, for
			// example "5 || WP".
			var result = string.Empty;
			uint bitLength = 0;
			uint valueByteLength = 0;
		
			switch (dataType)
			{
				case BacDataType.NULL:
					result = "[0] NULL";
					break;
				case BacDataType.Unsigned:
					result = decoder.Decode_uint(data);
					break;
				case BacDataType.BitString:
					{
						var bits = decoder.Decode_bitstring(data, out bitLength, out valueByteLength);

						result = "(" + bits + ")";
						break;
					}
				case BacDataType.Boolean:
					result = decoder.Decode_bool(data).ToUpper();
					break;
				case BacDataType.CharacterString:
					result = decoder.Decode_characterstring(data, out bitLength, out valueByteLength);
					break;
				case BacDataType.Enumerated:
					result = decoder.Decode_enum(data);
					break;
				case BacDataType.Float:
					result = decoder.Decode_float(data).ToString(CultureInfo.InvariantCulture);
					break;
				case BacDataType.DateTime:
					{
						string date = decoder.Decode_DateTime(data);
						result = string.Format("({0})", date);
						break;
					}
				case BacDataType.TimeValue:
					result = decoder.Decode_timevalue(data, out valueByteLength);
					break;
				case BacDataType.PropId:
					result = decoder.Decode_objectId(data);
					break;
				case BacDataType.TimeStamp:
					result = decoder.Decode_timestamp(data);
					break;
				case BacDataType.ObjectProperty:
					result = decoder.Decode_objectproperty(data);
					break;
				case BacDataType.SetPoint:
					result = decoder.Decode_setpoint(data);
					break;
				case BacDataType.DeviceObjectProperty:
					result = decoder.Decode_deviceobjectproperty(data);
					break;
				case BacDataType.DeviceObject:
					result = decoder.Decode_deviceobject(data);
					break;
				case BacDataType.ClientCov:
					result = decoder.Decode_clientcov(data);
					break;
				case BacDataType.DateRange:
					result = decoder.Decode_DateRange(data);
					break;
				case BacDataType.PreScale:
					result = decoder.Decode_prescale(data);
					break;
				case BacDataType.Scale:
					result = decoder.Decode_scale(data);
					break;
				case BacDataType.AddressBinding:
					result = decoder.Decode_addressbinding( data);
					break;
				case BacDataType.Destination:
					result = decoder.Decode_destination(data);
					break;
				case BacDataType.FaultParameter:
					result = decoder.Decode_faultparameter(data, out valueByteLength);
					break;
				case BacDataType.EventParameter:
					result = decoder.Decode_eventparameter(data, out valueByteLength);
					break;
				case BacDataType.ArrayOf:
				case BacDataType.ListOf:
					{
						// Array layout: big-endian bit length, element count, element type at byte
						// offsets 0, 4 and 8, then the elements from byte 12.
						bitLength = DrasaNo.Utils.Swap(BitConverter.ToUInt32(data, 0));
						uint elements = DrasaNo.Utils.Swap(BitConverter.ToUInt32(data, 4));
						if (elements != 0)
						{
							var t = (BacDataType)DrasaNo.Utils.Swap(BitConverter.ToUInt32(data, 8));
							var dataArray = data.Skip(12).ToArray();
							// Guards only against counts larger than the byte length; each element
							// still has to fit in the remaining bytes.
							if (elements > (uint)dataArray.Length)
							{
								// Unsupported or oversized arrays come back as a commented "---"
								// line without flags.
								return string.Format("--- # {0} of {1}", dataType, t);
							}
							switch (t)
							{
								case BacDataType.CharacterString:
									result = ProcessStringArray(dataArray, decoder, elements);
									break;
								case BacDataType.Unsigned:
								case BacDataType.Enumerated:
									result = ProcessUintArray(dataArray, decoder, elements);
									break;
								case BacDataType.TimeStamp:
									result = ProcessTimeStampArray(dataArray, decoder, elements);
									break;
								case BacDataType.DailySchedule:
									result = ProcessDailyScheduleArray(dataArray, decoder, elements);
									break;
								case BacDataType.DeviceObject:
									result = ProcessDeviceObjectArray(dataArray, decoder, elements);
									break;
								case BacDataType.DeviceObjectProperty:
									result = ProcessDeviceObjectPropertyArray(dataArray, decoder, elements);
									break;
								case BacDataType.Recipient:
									result = ProcessRecipientArray(dataArray, decoder, elements);
									break;
								case BacDataType.AddressBinding:
									result = ProcessAddressBindingArray(dataArray, decoder, elements);
									break;
								case BacDataType.Destination:
									result = ProcessDestinationArray(dataArray, decoder, elements);
									break;
								case BacDataType.CalendarEntry:
									result = ProcessCalendarEntryArray(dataArray, decoder, elements);
									break;
								case BacDataType.SpecialEvent:
									result = ProcessSpecialEventArray(dataArray, decoder, elements);
									break;
								case BacDataType.ActionList:
									result = ProcessActionList(dataArray, decoder, elements);
									break;
								case BacDataType.ReadAccessSpec:
									result = ProcessReadAccessSpecArray(dataArray, decoder, elements);
									break;
								case BacDataType.Priority:
									result = ProcessPriorityArray(dataArray, decoder, elements);
									break;
								default:
									return string.Format("--- # {0} of {1}", dataType, t);
							}
						}
						else
						{
							// An empty array yields "()" and still gets flags.
							result = "()";
						}
					}
					break;
				default:
					return string.Format("--- # {0}", dataType);
			}

			// Bit 2 clear adds "W"; bit 1 set adds "P". A nonzero bit length is appended in
			// brackets, so flags 1 and length 8 give "WP(8)".
			var sFlags = (flags & 2u) == 2u ? "" : "W";
			if (bitLength == 0) {sFlags += (flags & 1u) == 1u ? "P" : "";}
			else	{sFlags += (flags & 1u) == 1u ? string.Format("P({0})", bitLength) : string.Format("({0})", bitLength);}
										
			if (sFlags.Length > 0)
			{
				sFlags = " || " + sFlags;
			}
			return string.Format("{0}{1}", result, sFlags);
		}
		/// <summary>
		/// Processes the priority array if datatype is priority array
		/// </summary>
		/// <param name="data"></param>
		/// <param name="decoder"></param>
		/// <param name="elements"></param>
		/// <returns></returns>
		static string ProcessPriorityArray(byte[] data, IDecoder decoder, uint elements)
		{
			var arrayItems = new string[elements];

			for (int i = 0; i < elements; i++)
			{
				uint l;
				// The decoder reports how many bytes the item used, so the next item starts right
				// after it.
				var value = decoder.Decode_priorityarrayitem(data, out l);
				arrayItems[i] = string.Format("{0}", value);
				data = data.Skip((int)l).ToArray();
			}
			return "(" + string.Join(",", arrayItems) + ")";
		}
		/// <summary>
		/// Processes the uint or enumerated array if datatype is uint or enumerated array
		/// </summary>
		/// <param name="data"></param>
		/// <param name="decoder"></param>
		/// <param name="elements"></param>
		/// <returns></returns>
		static string ProcessUintArray(byte[] data, IDecoder decoder, uint elements)
		{
			var arrayItems = new string[elements];

			for (int i = 0; i < elements; i++)
			{
				// Decodes the same leading bytes on every pass, because data is never advanced
				// here.
				var value = decoder.Decode_uint(data);
				arrayItems[i] = string.Format("{0}", value);
			}
			return "(" + string.Join(",", arrayItems) + ")";
		}
		/// <summary>
		/// Processes the string array if datatype is string array
		/// </summary>
		/// <param name="data"></param>
		/// <param name="decoder"></param>
		/// <param name="elements"></param>
		/// <returns></returns>
		static string ProcessStringArray(byte[] data, IDecoder decoder, uint elements)
		{
			var arrayItems = new string[elements];			
			for (int i = 0; i < elements; i++)
			{
				uint l, valueLength;
				var value = "\"" + decoder.Decode_characterstring(data, out l, out valueLength) + "\"";
				arrayItems[i] = value;
				// Advances by the value length the decoder reports, not by the bit length in l.
				data = data.Skip((int)valueLength).ToArray();				
			}
			return "(" + string.Join(",", arrayItems) + ")";
		}
		/// <summary>
		/// Processes the timestamp array if datatype is timestamp array
		/// </summary>
		/// <param name="data"></param>
		/// <param name="decoder"></param>
		/// <param name="elements"></param>
		/// <returns></returns>
		static string ProcessTimeStampArray(byte[] data, IDecoder decoder, uint elements)
		{
			var arrayItems = new string[elements];
			for (int i = 0; i < elements; i++)
			{
				var value = decoder.Decode_timestamp(data);
				arrayItems[i] = value;
				// Fixed 12-byte stride per timestamp.
				data = data.Skip(12).ToArray();
			}
			return "(" + string.Join(",", arrayItems) + ")";
		}
		/// <summary>
		/// Processes the daily schedule array if datatype is dailyschedule array
		/// </summary>
		/// <param name="data"></param>
		/// <param name="decoder"></param>
		/// <param name="elements"></param>
		/// <returns></returns>
		static string ProcessDailyScheduleArray(byte[] data, IDecoder decoder, uint elements)
		{
			var arrayItems = new string[elements];

			for (int i = 0; i < elements; i++)
			{
				uint bytelength;
				var value = decoder.Decode_dailySchedule(data, out bytelength);
				arrayItems[i] = value;
				data = data.Skip((int)bytelength).ToArray();
			}

			return "(" + string.Join(",", arrayItems) + ")";
		}
		/// <summary>
		/// Processes the device object array if datatype is device object array
		/// </summary>
		/// <param name="data"></param>
		/// <param name="decoder"></param>
		/// <param name="elements"></param>
		/// <returns></returns>
		static string ProcessDeviceObjectArray(byte[] data, IDecoder decoder, uint elements)
		{
			var arrayItems = new string[elements];

			for (int i = 0; i < elements; i++)
			{
				var value = decoder.Decode_deviceobject(data);
				arrayItems[i] = value;
				data = data.Skip(12).ToArray();
			}
			return "(" + string.Join(",", arrayItems) + ")";
		}
		/// <summary>
		/// Processes the device object property array if datatype is device object property array
		/// </summary>
		/// <param name="data"></param>
		/// <param name="decoder"></param>
		/// <param name="elements"></param>
		/// <returns></returns>
		static string ProcessDeviceObjectPropertyArray(byte[] data, IDecoder decoder, uint elements)
		{
			var arrayItems = new string[elements];

			for (int i = 0; i < elements; i++)
			{
				var value = decoder.Decode_deviceobjectproperty(data);
				arrayItems[i] = value;
				// Fixed 20-byte stride per device object property.
				data = data.Skip(20).ToArray();
			}
			return "(" + string.Join(",", arrayItems) + ")";
		}
		/// <summary>
		/// Processes the recipient array if datatype is recipient array
		/// </summary>
		/// <param name="data"></param>
		/// <param name="decoder"></param>
		/// <param name="elements"></param>
		/// <returns></returns>
		static string ProcessRecipientArray(byte[] data, IDecoder decoder, uint elements)
		{
			var arrayItems = new string[elements];

			for (int i = 0; i < elements; i++)
			{
				// Each recipient takes 16 bytes and is wrapped in its own brackets.
				var value = "(" + decoder.Decode_recipient(data.Take(16).ToArray()) + ")";
				arrayItems[i] = value;
				data = data.Skip(16).ToArray();
			}
			return "(" + string.Join(",", arrayItems) + ")";
		}
		/// <summary>
		/// Processes the addressbinding array if datatype is addressbinding array
		/// </summary>
		/// <param name="data"></param>
		/// <param name="decoder"></param>
		/// <param name="elements"></param>
		/// <returns></returns>
		static string ProcessAddressBindingArray(byte[] data, IDecoder decoder, uint elements)
		{
			var arrayItems = new string[elements];
			
			for (int i = 0; i < elements; i++)
			{
				var value = decoder.Decode_addressbinding(data.Take(16).ToArray());
				arrayItems[i] = value;
				data = data.Skip(16).ToArray();
			}
			return "(" + string.Join(",", arrayItems) + ")";
		}
		/// <summary>
		/// Processes the destinations array if datatype is destination array
		/// </summary>
		/// <param name="data"></param>
		/// <param name="decoder"></param>
		/// <param name="elements"></param>
		/// <returns></returns>
		static string ProcessDestinationArray(byte[] data, IDecoder decoder, uint elements)
		{
			var arrayItems = new string[elements];

			for (int i = 0; i < elements; i++)
			{
				// Fixed 36-byte stride per destination.
				var value = decoder.Decode_destination(data.Take(36).ToArray());
				arrayItems[i] = value;
				data = data.Skip(36).ToArray();
			}
			return "(" + string.Join(",", arrayItems) + ")";
		}
		/// <summary>
		/// Processes the calendarentry array if datatype is calendarentry array
		/// </summary>
		/// <param name="data"></param>
		/// <param name="decoder"></param>
		/// <param name="elements"></param>
		/// <returns></returns>
		static string ProcessCalendarEntryArray(byte[] data, IDecoder decoder, uint elements)
		{
			var arrayItems = new string[elements];

			for (int i = 0; i < elements; i++)
			{
				var value = decoder.Decode_calendarentry(data.Take(12).ToArray());
				arrayItems[i] = value;
				data = data.Skip(12).ToArray();
			}
			return "(" + string.Join(",", arrayItems) + ")";
		}
		/// <summary>
		/// Processes the specialeventarra if datatype is specialevent array
		/// </summary>
		/// <param name="data"></param>
		/// <param name="decoder"></param>
		/// <param name="elements"></param>
		/// <returns></returns>
		static string ProcessSpecialEventArray(byte[] data, IDecoder decoder, uint elements)
		{
			var arrayItems = new string[elements]; 

			for (int i = 0; i < elements; i++)
			{
				uint bytelength;
				var value = decoder.Decode_specialevent(data, out bytelength);
				arrayItems[i] = value;
				data = data.Skip((int)bytelength).ToArray();
			}
			return "(" + string.Join(",", arrayItems) + ")";
		}
		/// <summary>
		/// Processes the actionlist array if data type is actionlist array
		/// </summary>
		/// <param name="data"></param>
		/// <param name="decoder"></param>
		/// <param name="elements"></param>
		/// <returns></returns>
		static string ProcessActionList(byte[] data, IDecoder decoder, uint elements)
		{
			var arrayItems = new string[elements];

			for (int i = 0; i < elements; i++)
			{
				uint bytelength;
				var value = decoder.Decode_actionlist(data, out bytelength);
				arrayItems[i] = value;
				data = data.Skip((int)bytelength).ToArray();
			}
			return "(" + string.Join(",", arrayItems) + ")";
		}
		/// <summary>
		/// Processes the readaccessspecifications array if datatype is readaccessref array
		/// </summary>
		/// <param name="data"></param>
		/// <param name="decoder"></param>
		/// <param name="elements"></param>
		/// <returns></returns>
		static string ProcessReadAccessSpecArray(byte[] data, IDecoder decoder, uint elements)
		{
			var arrayItems = new string[elements];

			for (int i = 0; i < elements; i++)
			{
				uint bytelength;
				var value = decoder.Decode_readaccessreference(data, out bytelength);
				arrayItems[i] = value;
				data = data.Skip((int)bytelength).ToArray();
			}
			return "(" + string.Join(",", arrayItems) + ")";
		}
	}
}
