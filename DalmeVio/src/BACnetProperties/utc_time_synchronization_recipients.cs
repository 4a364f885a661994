/*
 * Validates and encodes an optional recipient-list property on the server. CheckSrv passes an
 * absent or empty property, then requires it to be unmapped and writable and checks its text with
 * BntRecipientListParser.IsValid. Next it calls WarnAndFixMustBePersistent, and finally it parses
 * the text into BaCnetRecipient entries with TryParse; each failure returns 1 at once. CompileSrv
 * hands the value to CompileRecipientListValue, and Map only writes an error report.
 */
using System;
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.Parser;
using DalmeVio.Parser.BacTypes;
using DalmeVio.Lanverex;
using DalmeVio.BACnetProperties;
using DalmeVio.BACnetObjects;

namespace DalmeVio.BACnetProperties
{
  public class utc_time_synchronization_recipients: _utils.BaseProperty
    {
    public utc_time_synchronization_recipients(BaseObject parentObject)
      : base(206, "utc-time-synchronization-recipients", parentObject)
    {
    }

    public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
    {
      BACnetBntProperty prop = _utils.PropertyValue.getProperty(bntObject, this.Id);
      if (prop == null || prop.IsEmpty)
      {
        return 0;
      }

      if (!_utils.PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, prop))
      {
        return 1;
      }

      if (!_utils.PropertyCheck.VerifyMustBeWritable(bntObject, ref strReport, prop))
      {
        return 1;
      }

      string msg;
      // The whole raw value is quoted in the error message, so the report shows exactly what was
      // rejected.
      if (!BntRecipientListParser.IsValid(prop.Value))
      {
        msg = string.Format("property contains invalid value: \"{0}\"", prop.Value);
        strReport.AddSpmReportError(bntObject.FileName, bntObject.ToString(), prop.Name, msg);
        return 1; // 1 error
      }

      // This runs only after the value has passed the writable and syntax checks. Its result is
      // not used, so whatever it reports does not change the error count.
      _utils.PropertyCheck.WarnAndFixMustBePersistent(bntObject, ref strReport, prop);

      BaCnetRecipient[] recipients;
      string errMsg;
      // A TryParse failure is reported with the parser's own message and under this.Name, whereas
      // the earlier syntax error used prop.Name.
      if (!BntRecipientListParser.TryParse(prop.Value, out recipients, out errMsg))
      {
        strReport.AddSpmReportError(bntObject.FileName, bntObject.ToString(), this.Name, errMsg);
        return 1; 
      }

      return 0;
    }

      public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
      {
          throw new NotImplementedException();
      }

    public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
    {
      _utils.PropertyUtils.CompileRecipientListValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
    }

    public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
    {
      throw new NotImplementedException();
    }

    public override void Map(
      BACnetBntObject bntObject,
      uint serverDeviceInstanceNumber,
      uint clientDeviceInstanceNumber,
      BACnetBntProperty bntProperty,
      SymbolTable symbolTable,
      List<BaseMapping> mappingList,
      List<string> output)
    {
      _utils.BaseProperty.MapErrorReport(bntObject, bntProperty, output);
    }
  }
}
