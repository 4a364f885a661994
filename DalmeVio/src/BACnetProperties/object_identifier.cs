/*
 * Checks a required property that holds an unsigned number, with 4194302 passed as the server-side
 * limit; on the client it is only looked at when exactly two entries exist. CheckSrv stops at the
 * first failure, so it returns 0 or 1. Its rules run in order: required, not mapped, then the
 * numeric limit. Both compile methods and Map only add an error report to output, so this class
 * never produces encoded data or a mapping for the property.
 */
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.BACnetObjects;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
  public class object_identifier: _utils.BaseProperty
  {
    const string Msg1 = "property must be smaller than 4194302";
    
    public object_identifier(BaseObject parentObject) : base(75, "object-identifier", parentObject)
    {
    }

    public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
    {
      BACnetBntProperty bntProperty = _utils.PropertyValue.getProperty(bntObject, this.Id);
      // A missing property fails here, before the mapping and range checks, which therefore always
      // see a present property.
      if (!_utils.PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, this.Name))
      {
        return 1;
      }
      if (!_utils.PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) // Can not be mapped
      {
        return 1;
      }
      if (!_utils.PropertyCheck.Verify_maxuint(bntObject, ref strReport, bntProperty, 4194302)) // Value less than 4194302
      {
        return 1;
      }
      return 0;
    }

    public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
    {
      BACnetBntProperty[] bntProperties = _utils.PropertyValue.GetProperties(bntObject, this.Id);
      // With exactly two entries the second one must be mapped; any other count, including none or
      // one, returns 0 without a check.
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
      _utils.BaseProperty.CompilerErrorReport(bntObject, bntProperty, output);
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
