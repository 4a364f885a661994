/*
 * Handles a required unsigned property whose server value must be below 65536 and is encoded as a
 * 16-bit unsigned value. CheckSrv applies the required, not-mapped and limit rules in that order
 * and returns 1 at the first failure. On the client, a present property must be mapped, and
 * CompileCli encodes it with the client unsigned encoder only when isMedia holds. Map builds an
 * output-direction unsigned mapping for the server device instance, unlike out-of-service and
 * update-interval, which map as input.
 */
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.Lanverex;
using DalmeVio.BACnetObjects;

namespace DalmeVio.BACnetProperties
{
  public class vendor_identifier : _utils.BaseProperty
  {
    const string Msg1 = "Property contain invalid value {0}";
    
    public vendor_identifier(BaseObject parentObject) : base(120, "vendor-identifier", parentObject)
    {
    }

    public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
    {
      BACnetBntProperty bntProperty = _utils.PropertyValue.getProperty(bntObject, this.Id);
      if (!_utils.PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, this.Name))
      {
        return 1;
      }
      if (!_utils.PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, bntProperty)) // Can not be mapped
      {
        return 1;
      }
      // Example: 70000 fails this check and returns 1, while 1000 passes and the method returns 0.
      if (!_utils.PropertyCheck.Verify_maxuint(bntObject, ref strReport, bntProperty, 65536)) // Value less than 65536
      {
        return 1;
      }
      return 0;
    }

    public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
    {
      BACnetBntProperty bntProperty = _utils.PropertyValue.getProperty(bntObject, this.Id);
      if (_utils.PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, bntProperty, this.Name))
      {
        return 0;
      }
      return 1;
    }
    
    /// <summary>
    /// The server side uses the 16-bit unsigned encoder, while CompileCli uses the general unsigned
    /// encoder.
    /// </summary>
    public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
    {
      _utils.PropertyUtils.CompileUnsigned16Value(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
    }

    public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
    {
      if (_utils.PropertyValue.isMedia(bntProperty))
      {
        _utils.CliPropertyUtils.CompileUnsignedValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
      }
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
      _utils.PropertyUtils.MappingUnsignedValue(this.Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Output,
        symbolTable, mappingList, output);
    }
  }
}
