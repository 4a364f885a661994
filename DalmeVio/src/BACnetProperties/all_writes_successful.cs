/*
 * Handles all-writes-successful on both server and client objects. The server check requires the
 * property, skips media values entirely, then counts a writable value and a non-boolean value as
 * separate errors. The client check only demands that a present property be mapped. Server compile
 * always emits a boolean, client compile emits one only for media values, and mapping reads a
 * boolean.
 */
using System.Collections.Generic;
using BacPropertyEnum = SolviNor.BacPropertyEnum;
using PcdDataDirection = DrasaNo.PcdDataDirection;

namespace DalmeVio.BACnetProperties
{
    public class all_writes_successful : _utils.BaseProperty
    {
        public all_writes_successful(BACnetObjects.BaseObject parentObject) : base(BacPropertyEnum.BACnetPropertyIdentifierEnum.all_writes_successful, "all-writes-successful", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            const string msg1 = "Property contain invalid value {0}";
            var bntProperty = _utils.PropertyValue.getProperty(bntObject, Id);
            if (!_utils.PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name)) return 1;

            // media, skip check
            if (_utils.PropertyValue.isMedia(bntProperty)) return 0;

            // Media has already returned 0 above, before the read-only test. So a media value is
            // never checked for writability here, unlike adjust-value, which counts that error
            // first.
            int errCount = 0;

            // verify if is read only
            if (!_utils.PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty)) ++errCount;

            // verify that we have bool
            if (!_utils.PropertyCheck.VerifyIsBool(bntObject, ref strReport, bntProperty)) ++errCount;

            return errCount;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = _utils.PropertyValue.getProperty(bntObject, Id);
            // This is the only client rule: a present but unmapped value gives 1 error, otherwise
            // 0.
            if (!_utils.PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, bntProperty, Name)) return 1;
            return 0;
        }


        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, DrasaNo.BacServerObjectBlock objectBlock, List<string> output)
        {
            _utils.PropertyUtils.CompileBooleanValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        /// <summary>
        /// Emits a client boolean only for media values; any other value produces nothing.
        /// </summary>
        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, DrasaNo.BacClientObjectBlock objectBlock, List<string> output)
        {
            // media only is present
            if (_utils.PropertyValue.isMedia(bntProperty))
                _utils.CliPropertyUtils.CompileBooleanValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, Saia.SymbolTable symbolTable, List<DrasaNo.Mapping.BaseMapping> mappingList, List<string> output)
        {
            // Maps with direction Read and final flag false, where action maps LO with Write and
            // true.
            _utils.PropertyUtils.MappingBooleanValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.Read, symbolTable, mappingList, output, false);
        }
    }
}
