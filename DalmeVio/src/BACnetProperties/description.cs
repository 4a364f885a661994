/*
 * Validates and encodes the optional string property passed to the base under id 28 and the name
 * "description". CheckSrv reports at most one error because it stops at the first rule that fails.
 * An absent or empty property passes, a mapped one fails, and one longer than 255 characters
 * fails. CompileSrv emits the value as a string through the parent object's DataEncoder. Map only
 * writes an error report, so this property is never turned into a mapping.
 */
using System;
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.Lanverex;
using DalmeVio.BACnetObjects;
namespace DalmeVio.BACnetProperties
{
  public class description : _utils.BaseProperty
  {
    public description(BaseObject parentObject) : base(28, "description", parentObject)
    {
    }

    public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
    {
      BACnetBntProperty bntProperty = _utils.PropertyValue.getProperty(bntObject, this.Id);
      // An absent property passes here, so the checks below only ever run on a value that is
      // present.
      if (bntProperty == null || bntProperty.IsEmpty)
      {
        return 0;
      }

      if (!_utils.PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) // Can not be mapped
      {
        return 1;
      }
      // Example: a 300-character description passes the mapping check, then fails here and the
      // method returns 1.
      if (!_utils.PropertyCheck.Verify_maxstrlen(bntObject, ref strReport, bntProperty, 255)) // Char length max 255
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
