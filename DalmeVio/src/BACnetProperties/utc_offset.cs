/*
 * Checks an optional property that, when given, must be neither mapped nor writable, and encodes
 * it on the server as an integer. CheckSrv passes an absent or empty property. It then applies the
 * not-mapped rule and the read-only rule in that order, returning 1 at the first failure. Map only
 * reports an error, in line with the rule that this property cannot be mapped.
 */
using System;
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.Lanverex;
using DalmeVio.BACnetObjects;

namespace DalmeVio.BACnetProperties
{
  public class utc_offset: _utils.BaseProperty
  {
    const string Msg1 = "Property contain invalid value {0}";
    
    public utc_offset(BaseObject parentObject) : base(119, "utc-offset", parentObject)
    {
    }

    public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
    {
      BACnetBntProperty bntProperty = _utils.PropertyValue.getProperty(bntObject, this.Id);
      if (bntProperty == null || bntProperty.IsEmpty)
      {
        return 0;
      }

      if (!_utils.PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) // Can not be mapped
      {
        return 1;
      }

      // Read-only is checked only after the not-mapped rule has passed, so one object gets at most
      // one error from this method.
      if (!_utils.PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty)) // Must be readonly
      {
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
      // The integer encoder is used here, where update-interval and vendor-identifier use unsigned
      // encoders.
      _utils.PropertyUtils.CompileIntegerValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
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
