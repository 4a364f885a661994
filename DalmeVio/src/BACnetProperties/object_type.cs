/*
 * Validates a required property that must not be mapped on the server; on the client, the second
 * of exactly two entries must be mapped. CheckSrv returns 1 at the first rule that fails and 0
 * otherwise, which gives an error count. CompileSrv and Map only add an error report to output, so
 * this class never encodes or maps a server-side value.
 */
using System;
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.BACnetObjects;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
  public class object_type : _utils.BaseProperty
  {
    public object_type(BaseObject parentObject) : base(79, "object-type", parentObject)
    {
    }

    public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
    {
      BACnetBntProperty prop = _utils.PropertyValue.getProperty(bntObject, this.Id);

      // The required rule comes first, so a missing property yields one error and the not-mapped
      // rule is skipped.
      if (!_utils.PropertyCheck.VerifyIsRequired(bntObject, ref strReport, prop, this.Name))
      {
        return 1;
      }
      if (!_utils.PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, prop)) // Can not be mapped
      {
        return 1;
      }

      return 0;
    }

    public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
    {
      BACnetBntProperty[] bntProperties = _utils.PropertyValue.GetProperties(bntObject, this.Id);
      // Example: an object with a single entry returns 0; with two entries, the result depends
      // only on whether entry 1 is mapped.
      if (bntProperties.Length == 2)
      {
        if (_utils.PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, bntProperties[1], this.Name))
        {
          return 0;
        }

        return 1;
      }
      return 0;
    }
    
    public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
    {
      _utils.BaseProperty.CompilerErrorReport(bntObject, bntProperty, output);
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
