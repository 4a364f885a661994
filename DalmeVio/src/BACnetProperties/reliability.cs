/*
 * Validates, compiles and maps the reliability property, id 103, whose value is an enumeration
 * code. CheckSrv requires the property on EE objects and applies a presence rule tied to
 * reliability-evaluation-inhibit. It accepts an absent or empty entry and any value in the $, % or
 * & form. Other values are checked against a list of codes allowed for the object's short type
 * name. CompileSrv encodes the value through the BACnetReliabilityRev table, and Map sets up an
 * input mapping.
 */
using System.Collections.Generic;

using SolviNor;
using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;

using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.Lanverex;
using System.Linq;

namespace DalmeVio.BACnetProperties
{
	public class reliability : BaseProperty
	{
		private const string Msg1 = @"Property has an invalid value for this type of object";

		public reliability(BaseObject parentObject)
			: base(103, "reliability", parentObject)
		{
		}

		#region implementation for BaseProperty

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{
			// get bnt property
			var bntProperty = PropertyValue.getProperty(bntObject, this.Id);

			// The required check applies only to EE objects; for any other type a missing property
			// goes on to the next checks.
			if ((bntObject.ObjectInfo.ShortName == "EE") && (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, this.Name)))
			{
				return 1;
			}

			if (!PropertyCheck.VerifyOptionalUnlessPresent(bntObject, bntProperty, "reliability-evaluation-inhibit", ref strReport, this.Name))
			{
				return 1;
			}

			if ((bntProperty == null) || bntProperty.IsEmpty)
			{
				return 0;
			}

			// A value in the form that isMedia recognises skips the code check entirely.
			if (PropertyValue.isMedia(bntProperty))
			{
				return 0;
			}

			uint[] values;
			string errorReport;

			// Short names without their own case fall to the default set {0,7,12}; e.g. an AI
			// accepts 1 but an AV does not.
			switch (bntObject.ObjectInfo.ShortName)
			{
				default:
					values = new uint[]{0,7,12};
					break;
				case "AI":
					values = new uint[]{0,1,2,3,4,5,7,12};
					break;
				case "AO":
				case "BO":
				case "MO":
					values = new uint[]{0,4,5,6,7,12};
					break;
				case "AV":
					values = new uint[]{0,2,3,7,12};
					break;
				case "BI":
					values = new uint[]{0,1,4,5,7,12};
					break;
				case "MI":
					values = new uint[]{0,1,2,3,4,5,7,9,12};
					break;
				case "MV":
					values = new uint[]{0,9,7,12};
					break;
			}

			var rel = bntProperty;

			// A listed name or a plain number is accepted. E.g. value 4 on an AV object parses but
			// is not in {0,2,3,7,12}, so Msg1 is reported and 1 is returned.
			var value = PropertyValue.GetEnumOrUint(rel, BacPropertyEnum.BACnetReliabilityRev, out errorReport);
            if (value != null)
            {
                if (values.Contains(value.Value))
                {
                    return 0;
                }

                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), this.Name, Msg1));
                return 1;

            }

            // Reached when the text is neither a table name nor an unsigned number; the report
            // text comes from GetEnumOrUint.
            strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), this.Name, errorReport));
            return 1;
		}

		public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			PropertyUtils.CompileEnumValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, BacPropertyEnum.BACnetReliabilityRev, output);
		}

		public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, Saia.SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
		{
			PropertyUtils.MappingEnumValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Input, symbolTable, mappingList, output);
		}

		#endregion
	}
}
