/*
 * Validates and compiles the object-name property for the server side. CheckSrv stops at the first
 * failure of the required, unmapped and 1-to-64-character rules. It then compares this object's
 * name with the names of every object in allBntobjects, ignoring quotes. Compiling uses the shared
 * string compiler, and mapping only reports an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolviNor;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.BACnetObjects;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
  /// <summary>
  /// Property 77. It must be 1 to 64 characters and unique across all objects after quotes are
  /// removed.
  /// </summary>
  public class object_name: _utils.BaseProperty
  {
    /// <summary>
    /// Text of the duplicate-name error; each object in a clash adds it once.
    /// </summary>
    const string Msg1 = "Object is defined multiple times";
    

    public object_name(BaseObject parentObject) : base(77, "object-name", parentObject)
    {
    }

    public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
    {
      BACnetBntProperty prop = _utils.PropertyValue.getProperty(bntObject, this.Id);
      // Stays 0 or 1: only the duplicate test raises it, and earlier failures return 1 directly.
      int cnt = 0;

      if (!_utils.PropertyCheck.VerifyIsRequired(bntObject, ref strReport, prop, this.Name))
      {
        return 1;
      }
      if (!_utils.PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, prop)) // Can not be mapped
      {
        return 1;
      }
      if (!_utils.PropertyCheck.Verify_minmaxstrlen(bntObject, ref strReport, prop, 1, 64)) // Char lenght 1-64
      {
        return 1;
      }
      
      // Verify is the object are defined multiple times
      uint count = (uint)allBntobjects.Select(obj => obj.GetPropertyById(this.Id)).Where(prop1 => prop1 != null && SolviNor.Utils.RemoveQuotes(prop1.Value) == SolviNor.Utils.RemoveQuotes(prop.Value)).Count();
      
      // The count covers every object whose name matches once quotes are removed, so with this
      // object in the list, "Pump" and Pump give 2 and trigger the error.
      if (count > 1)
      {
        cnt++;
        // Each object that shares a name reports its own error, so two duplicates give two errors.
        strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), this.Name, Msg1));
      }
      return cnt;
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
      // The name must stay literal, as CheckSrv enforces, so mapping only reports an error.
      _utils.BaseProperty.MapErrorReport(bntObject, bntProperty, output);
    }
  }
}
