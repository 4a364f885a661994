/*
 * Validates, compiles and maps the profile-name property, id 168, of a BACnet object. CheckSrv
 * treats the property as optional: a missing or empty entry passes. A present entry must not be
 * mapped and must be at most 255 characters, checked in that order, so only the first failure is
 * reported. CompileSrv emits it as a string value.
 */
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;

using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
	public class profile_name : BaseProperty
	{
		public profile_name(BaseObject parentObject)
			: base(168, "profile-name", parentObject)
		{
		}

		#region implementation for BaseProperty

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{
			// get bnt property
			var bntProperty = PropertyValue.getProperty(bntObject, this.Id);

			if ((bntProperty == null) || bntProperty.IsEmpty)
			{
				return 0;
			}

			if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
			{
				return 1;
			}

			if (!PropertyCheck.Verify_maxstrlen(bntObject, ref strReport, bntProperty, 255))
			{
				return 1;
			}

			return 0;
		}

		public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			PropertyUtils.CompileStringValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
		}

		/// <summary>
		/// This method only reports through MapErrorReport; nothing is added to mappingList here.
		/// </summary>
		public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, Saia.SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
		{
			BaseProperty.MapErrorReport(bntObject, bntProperty, output);
		}

		#endregion
	}
}
