/*
 * Handles the protocol-object-types-supported property, id 96, without validating or compiling its
 * value. CheckSrv always adds a warning saying no checking is done and returns 0, so the warning
 * never counts as a failure. CompileSrv and Map only pass the object and property to the base
 * class's error-report helpers.
 */
using System.Collections.Generic;

using DrasaNo;
using DrasaNo.Mapping;

using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
	public class protocol_object_types_supported : BaseProperty
	{
		private const string Msg1 = @"Property contain invalid value {0}";

		public protocol_object_types_supported(BaseObject parentObject)
			: base(96, "protocol-object-types-supported", parentObject)
		{
		}

		#region implementation for BaseProperty

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{
			strReport.Add(SpmReport.WarningStr(bntObject.FileName, bntObject.ToString(), this.Name, string.Format("TODO no checking for {0} {1}", this.Name, "")));
			return 0;
		}

		/// <summary>
		/// No value is written to objectBlock; the outcome rests entirely on CompilerErrorReport.
		/// </summary>
		public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			BaseProperty.CompilerErrorReport(bntObject, bntProperty, output);
		}

		public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, Saia.SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
		{
			BaseProperty.MapErrorReport(bntObject, bntProperty, output);
		}

		#endregion
	}
}
