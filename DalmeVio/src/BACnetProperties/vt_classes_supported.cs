/*
 * Declares a property under id 122 and the name "vt-classes-supported" without checking its value
 * on the server. On each call, CheckSrv adds one warning naming the property and returns 0, so it
 * never counts as an error. CompileSrv and Map both only add an error report to output, so any
 * value given for this property yields no encoded data and no mapping.
 */
using System;
using System.Collections.Generic;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.Lanverex;
using DalmeVio.BACnetObjects;
using DalmeVio.Parser.BacTypes;

namespace DalmeVio.BACnetProperties
{
  public class vt_classes_supported : _utils.BaseProperty
  {
    const string Msg1 = "Property contain invalid value {0}";
    
    public vt_classes_supported(BaseObject parentObject) : base(122, "vt-classes-supported", parentObject)
    {
    }

    public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
    {
      // The warning goes into the same report list as errors but leaves the result at zero.
      strReport.Add(SpmReport.WarningStr(bntObject.FileName, bntObject.ToString(), this.Name, string.Format("TODO no checking for {0} {1}", this.Name, "")));
      return 0;
    }

    public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
    {
      throw new NotImplementedException();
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
