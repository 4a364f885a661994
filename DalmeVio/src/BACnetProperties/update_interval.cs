/*
 * Validates an optional unsigned property and compiles or maps it as an unsigned value. CheckSrv
 * accepts an absent or empty property, and also any value for which isMedia holds. Otherwise the
 * value must be read by GetUint, and a failure is reported with the text that GetUint hands back.
 * Map creates an input-direction unsigned mapping for the server device instance, so this property
 * may be mapped, unlike the fixed descriptive properties.
 */
using System;
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.BACnetObjects;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
  public class update_interval : _utils.BaseProperty
  {
    public update_interval(BaseObject parentObject) : base(118, "update-interval", parentObject)
    {
    }

    public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
    {
      BACnetBntProperty bntProperty = _utils.PropertyValue.getProperty(bntObject, this.Id);
      if (bntProperty == null || bntProperty.IsEmpty)
      {
        return 0;
      }

      if (_utils.PropertyValue.isMedia(bntProperty))
      {
        return 0;
      }
      string missingValue;
      // GetUint returns a nullable result; when it has no value, missingValue carries the message
      // that goes into the error line.
      if (!_utils.PropertyValue.GetUint(bntProperty, out missingValue).HasValue)
      {
        // One error line naming the file, the object and the property is added, and then 1 is
        // returned.
        strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, missingValue));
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
      _utils.PropertyUtils.CompileUnsignedValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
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
      _utils.PropertyUtils.MappingUnsignedValue(this.Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Input,
        symbolTable, mappingList, output);
    }
  }
}
