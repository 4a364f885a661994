/*
 * Validates and compiles the recipient-list property, id 102, whose text holds a list of
 * destinations. CheckSrv runs four checks in order: the property is present, not mapped,
 * syntactically valid according to BntDestinationListParser.IsValid, and then fully parsed by
 * TryParse. It returns 1 at the first failure. CompileSrv encodes the list through
 * CompileDestinationListValue, and Map only reports through MapErrorReport.
 */
using System;
using System.Collections.Generic;

using DrasaNo;
using DrasaNo.Mapping;

using DalmeVio.BACnetObjects;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.Parser;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
	public class recipient_list : BaseProperty
	{
		public recipient_list(BaseObject parentObject)
			: base(102, "recipient-list", parentObject)
		{
		}

		#region implementation for BaseProperty

		public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
		{
			var bntProperty = PropertyValue.getProperty(bntObject, this.Id);

			if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, this.Name))
			{
				return 1;
			}

			if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty))
			{
				return 1;
			}

			// The syntax test runs first and reports the raw value in quotes. TryParse then
			// supplies its own error text for values that pass the syntax test but still fail to
			// parse.
			if (!BntDestinationListParser.IsValid(bntProperty.Value))
			{
				var errorReport = String.Format("property contains invalid value: \"{0}\"", bntProperty.Value);
				strReport.AddSpmReportError(bntObject.FileName, bntObject.ToString(), bntProperty.Name, errorReport);
				return 1;
			}

			// The parsed destinations are not kept; only whether parsing succeeds matters here.
			BACnetDestination[] values;
			string errorReport2;

			if (!BntDestinationListParser.TryParse(bntProperty.Value, out values, out errorReport2))
			{
				strReport.AddSpmReportError(bntObject.FileName, bntObject.ToString(), this.Name, errorReport2);
				return 1;
			}

			return 0;
		}

		public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
		{
			PropertyUtils.CompileDestinationListValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
		}

		public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, Saia.SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
		{
			BaseProperty.MapErrorReport(bntObject, bntProperty, output);
		}

        #endregion
    }
}
