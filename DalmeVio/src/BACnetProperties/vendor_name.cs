/*
 * Validates a required string property and encodes it on the server as a string. CheckSrv requires
 * the property, forbids mapping and limits its length to 64 characters, returning 1 at the first
 * failure and 0 otherwise. Map only writes an error report, so the string is never turned into a
 * mapping.
 */
using System;
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.Lanverex;
using DalmeVio.BACnetObjects;

namespace DalmeVio.BACnetProperties
{
  public class vendor_name : _utils.BaseProperty
  {
    public vendor_name(BaseObject parentObject) : base(121, "vendor-name", parentObject)
    {
    }

    public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
    {
      BACnetBntProperty bntProperty = _utils.PropertyValue.getProperty(bntObject, this.Id);
      // Unlike description, which accepts an absent value, a missing vendor name fails here.
      if (!_utils.PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, this.Name))
      {
        return 1;
      }
      if (!_utils.PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) // Can not be mapped
      {
        return 1;
      }
      // Example: a 70-character name passes the first two rules and fails here; the limit is 64,
      // not the 255 that description uses.
      if (!_utils.PropertyCheck.Verify_maxstrlen(bntObject, ref strReport, bntProperty, 64)) // Char lenght max 64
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
      _utils.PropertyUtils.CompileStringValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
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
