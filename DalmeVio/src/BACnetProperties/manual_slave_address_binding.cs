/*
 * Validates and compiles the "manual-slave-address-binding" property as a list of BACnet address
 * bindings. CheckSrv skips absent or empty values. It then requires an unmapped, writable value,
 * applies the persistence warn-and-fix step, and finally requires the text to pass both
 * BntAddressBindingListParser.IsValid and TryParse. CompileSrv encodes the list through the
 * parent's DataEncoder, and Map only reports an error.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class manual_slave_address_binding : BaseProperty
    {
		public manual_slave_address_binding(BaseObject parentObject)
			: base(170, "manual-slave-address-binding", parentObject)
		{
		}

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{

			BACnetBntProperty propertyToCheck = PropertyValue.getProperty(bntObject, this.Id);
			if ((propertyToCheck == null) || (propertyToCheck.IsEmpty))
			{
				return 0;
			}

			if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, propertyToCheck))
			{
				return 1;
			}

			if (!PropertyCheck.VerifyMustBeWritable(bntObject, ref strReport, propertyToCheck))
			{
				return 1;
			}

			// Unlike the checks before it, this call's result is ignored, so its outcome never
			// stops the check or counts as an error.
			PropertyCheck.WarnAndFixMustBePersistent(bntObject, ref strReport, propertyToCheck, 0);

			string error;
			if (!BntAddressBindingListParser.IsValid(propertyToCheck.Value))
			{
				error = string.Format("property contains invalid value: \"{0}\"", propertyToCheck.Value);
				strReport.AddSpmReportError(bntObject.FileName, bntObject.ToString(), propertyToCheck.Name, error);
				return 1;
			}
			BACnetAddressBinding[] _;
			// The parsed bindings are discarded. TryParse runs here only so that its error text
			// can be reported when a value passes IsValid but still fails to parse.
			if (!BntAddressBindingListParser.TryParse(propertyToCheck.Value, out _, out error))
			{
				strReport.AddSpmReportError(bntObject.FileName, bntObject.ToString(), Name, error);
				return 1;
			}
			return 0;

		}

		public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			PropertyUtils.CompileAddressBindingListValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
		}

		public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
		{
			BaseProperty.MapErrorReport(bntObject, bntProperty, output);
		}
	}
}
