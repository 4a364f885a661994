/*
 * Handles the "max-apdu-length-accepted" property, which must be present, unmapped and read-only.
 * CheckSrv applies these three checks in that order and stops at the first failure, returning 1.
 * There is no empty-value shortcut, so an absent property is left to VerifyIsRequired. CompileSrv
 * encodes the value as unsigned. Map writes an error report only when PropertyValue.isMedia holds
 * for the value and otherwise adds no mapping entry.
 */
using System.Collections.Generic;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;

namespace DalmeVio.BACnetProperties
{
    public class max_apdu_length_accepted : BaseProperty
    {
		public max_apdu_length_accepted(BaseObject parentObject)
			: base(62, "max-apdu-length-accepted", parentObject)
		{
		}

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{

			BACnetBntProperty propertyToCheck = PropertyValue.getProperty(bntObject, this.Id);

			if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, propertyToCheck, this.Name))
			{
				return 1;
			}

			if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, propertyToCheck))
			{
				return 1;
			}

			if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, propertyToCheck))
			{
				return 1;
			}

			return 0;
		}

		public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			PropertyUtils.CompileUnsignedValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
		}

		public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
		{
			if (PropertyValue.isMedia(bntProperty))
			{
				BaseProperty.MapErrorReport(bntObject, bntProperty, output);
			}
		}
	}
}
