/*
 * Handles a required boolean property that, unlike the fixed identity properties, can be mapped to
 * external data. On the server, CheckSrv requires the property, skips the type check when isMedia
 * reports true, and otherwise demands a boolean. CompileSrv encodes it as a boolean, and Map
 * builds an input-direction boolean mapping against the server device instance number. On the
 * client, a present property must be mapped, and CompileCli only writes it when isMedia holds.
 */
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.Lanverex;
using DalmeVio.BACnetObjects;

namespace DalmeVio.BACnetProperties
{
  public class out_of_service : _utils.BaseProperty
  {
    public out_of_service(BaseObject parentObject) : base(81, "out-of-service", parentObject)
    {
    }

    public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
    {
      BACnetBntProperty prop = _utils.PropertyValue.getProperty(bntObject, this.Id);
      // Errors are counted rather than returned early, so the result is the number of failed
      // checks, here 0 or 1.
      int err = 0;
      if (!_utils.PropertyCheck.VerifyIsRequired(bntObject, ref strReport, prop, this.Name))
      {
        return 1;
      }
      // Values for which isMedia is true are not checked as booleans and count as valid.
      if (_utils.PropertyValue.isMedia(prop))
      {
        return 0;
      }
      if (!_utils.PropertyCheck.VerifyIsBool(bntObject, ref strReport, prop))
      {
        err++;
      }

      return err;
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

    public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
    {
      _utils.PropertyUtils.CompileBooleanValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
    }

    public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
    {
      if (_utils.PropertyValue.isMedia(bntProperty))
      {
        _utils.CliPropertyUtils.CompileBooleanValue(this.Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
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
      _utils.PropertyUtils.MappingBooleanValue(this.Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Input,
        symbolTable, mappingList, output, false);
    }
  }
}
