/*
 * Implements the checks, code generation, data mapping and memory sizing for the present-value
 * property, varying each by the short type name of the owning object (AI, BO, SC-A and so on). The
 * Check methods look up the object's present-value entry, append messages to the report list and
 * return an error count. The Compile methods emit server or client entries through the property
 * utility classes, and Map picks a data direction and value kind before delegating. Entries mapped
 * to media skip the server value checks and sizing, and are the only ones compiled on the client
 * side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using SolviNor;
using DalmeVio.Lanverex;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetObjects;

namespace DalmeVio.BACnetProperties
{
    /// <summary>
    /// Created by PropertyFactory for the PRESENT_VALUE identifier; the inherited Parent supplies
    /// the DataEncoder used by every compile and mapping call.
    /// </summary>
    public class present_value : BaseProperty
    {
        public present_value(BaseObject parentObject)
            : base((uint) BACnetPropertyMap.PropertyIdentifiers.PRESENT_VALUE, "present-value", parentObject)
        {
            
        }

        private const string Msg2 = "property must be writable, because out-of-service is true";
        /// <summary>
        /// Reported for commandable AV, BV and MV objects whose present-value entry lacks the
        /// writable flag.
        /// </summary>
        private const string Msg3 = "property must be writable, because object is commandable";

        /// <summary>
        /// Returns the number of problems found. A failed required, writable or read-only check
        /// returns at once, while the remaining checks accumulate. Example: a commandable AV whose
        /// entry is not writable gets one error from the AV/BV/MV check and, matching none of the
        /// value branches, returns 1.
        /// </summary>
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject,
            List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);
            var errors = 0;

            // Returning here stops the later checks, which read bntProperty.Flags and
            // bntProperty.Value, from running when the required check fails.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, bntProperty, Name))
                return ++errors;

            // CO appears here and again in the persistence branch below, and both apply to CO
            // objects.
            if (new[] {"AO", "BO", "MO", "CO"}.Contains(bntObject.ObjectInfo.ShortName))
                if (!PropertyCheck.VerifyMustBeWritable(bntObject, ref strReport, bntProperty))
                    return ++errors;

            // Only plain SC is forced to be read-only; SC-A, SC-B and SC-M skip this check but
            // share the any-value check below.
            if (new[] {"SC", "PC"}.Contains(bntObject.ObjectInfo.ShortName))
                if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty))
                    return ++errors;

            // Adds an error without returning, so the value checks below still run for these
            // objects.
            if (new[] {"AV", "BV", "MV"}.Contains(bntObject.ObjectInfo.ShortName))
                if (bntObject.IsCommandable() && !bntProperty.Flags.WritableFlag)
                {
                    ++errors;
                    strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, Msg3));
                }

            // just return if the present value is mapped to Media
            if(PropertyValue.isMedia(bntProperty)) return errors;

            if (new[] { "BO", "BV" }.Contains(bntObject.ObjectInfo.ShortName))
            {
                // The value is lowercased before comparison, so "Active" and "ACTIVE" pass while
                // "2" or "on" fail.
                var valueList = new[] { "inactive", "active", "0", "1" };

                if (!valueList.Contains(bntProperty.Value.ToLower()))
                {
                    strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name,
                                                     string.Format("property contains invalid value: \"{0}\"",
                                                                   bntProperty.Value)));
                    ++errors;
                }
            }
            else if (new[] { "CA" }.Contains(bntObject.ObjectInfo.ShortName))
            {
                if (!PropertyCheck.VerifyIsBool(bntObject, ref strReport, bntProperty))
                    ++errors;
            }
            else if (new[] { "SC" , "SC-A", "SC-B", "SC-M"}.Contains(bntObject.ObjectInfo.ShortName))
            {
                if (!PropertyCheck.VerifyAnyValue(bntObject, ref strReport, bntProperty))
                    ++errors;
            }
            else if (new[] { "CO" }.Contains(bntObject.ObjectInfo.ShortName))
            {
                // The CO branch only warns and may adjust the property; it never raises the error
                // count.
                PropertyCheck.WarnAndFixMustBePersistent(bntObject, ref strReport, bntProperty, 0);
            }
            // A separate if rather than part of the chain above; LO is in none of those lists, so
            // only this check applies to it.
            if (new[] {"LO"}.Contains(bntObject.ObjectInfo.ShortName))
                if (!PropertyCheck.VerifyIsReal(bntObject, ref strReport, bntProperty))
                    ++errors;

            return errors;
        }

        /// <summary>
        /// Returns 0 when the entry passes the mapping check, otherwise 1.
        /// </summary>
        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            var bntProperty = PropertyValue.getProperty(bntObject, Id);

            if (PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, bntProperty, Name))
                return 0;
            return 1;
        }

        /// <summary>
        /// The SC family compiles as an any-value entry and returns; every other object type goes
        /// through CompilePresentValue, which receives output by reference.
        /// </summary>
        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            if (new[] {"SC", "SC-A", "SC-B", "SC-M"}.Contains(bntObject.ObjectInfo.ShortName))
            {
                PropertyUtils.CompileAnyValueEntry(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
                return;
            }

            PropertyUtils.CompilePresentValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, ref output);
        }

        /// <summary>
        /// Only media-mapped entries produce client output. No object type appears in two of the
        /// lists below, so at most one compile call runs even where no return follows.
        /// </summary>
        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            if(!PropertyValue.isMedia(bntProperty)) return;

            if (new[] { "AI", "AO", "AV", "LO", "PC", "LO" }.Contains(bntObject.ObjectInfo.ShortName))
            {
                CliPropertyUtils.CompileRealValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
                return;
            }

            if (new[] { "AC", "CO", "MI","MO", "MV" }.Contains(bntObject.ObjectInfo.ShortName))
            {
                CliPropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
                return;
            }

            if (new[] {"CA"}.Contains(bntObject.ObjectInfo.ShortName))
            {
                CliPropertyUtils.CompileBooleanValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
            }

            if (new[] { "BI", "BO", "BV" }.Contains(bntObject.ObjectInfo.ShortName))
            {
                CliPropertyUtils.CompileEnumValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
            }

            // carcKey_TR kann auch AnyValue enthalten
            if (new[] { "SC", "SC-A", "SC-B", "SC-M" }.Contains(bntObject.ObjectInfo.ShortName))
            {
                CliPropertyUtils.CompileAnyValueEntry(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
            }
        }

        /// <summary>
        /// Direction starts as ToClient for CA and ToServer otherwise, and commandable AO, AV, BO,
        /// BV, MO and MV objects switch to ToClient. Example: a non-commandable AV maps its real
        /// value ToServer, and a commandable one maps it ToClient.
        /// </summary>
        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber,
            BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            var direction = bntObject.ObjectInfo.ShortName == "CA" ? PcdDataDirection.ToClient : PcdDataDirection.ToServer;
            if(new[]{"AO", "AV", "BO", "BV", "MO", "MV"}.Contains(bntObject.ObjectInfo.ShortName))
                if(bntObject.IsCommandable())
                    direction = PcdDataDirection.ToClient;

            // Object types that appear in none of these lists produce no mapping entry.
            if (new[] {"AI", "AO", "AV", "LO", "PC"}.Contains(bntObject.ObjectInfo.ShortName))
                PropertyUtils.MappingRealValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, direction, symbolTable, mappingList, output);
            else if (new[] {"AC", "CO", "MI", "MO", "MV"}.Contains(bntObject.ObjectInfo.ShortName))
                PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, direction, symbolTable, mappingList, output);
            else if(new[] {"BI", "BO", "BV"}.Contains(bntObject.ObjectInfo.ShortName))
                PropertyUtils.MappingBooleanValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty,
                    direction, symbolTable, mappingList, output, useEnum2Bool: true);
            else if(new[] {"CA"}.Contains(bntObject.ObjectInfo.ShortName))
                PropertyUtils.MappingBooleanValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty,
                    direction, symbolTable, mappingList, output);

            else if (new[] {"SC", "SC-A", "SC-B", "SC-M" }.Contains(bntObject.ObjectInfo.ShortName)) // carcKey_TR
                PropertyUtils.MappingAnyValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty,
                    PcdDataDirection.ToClient, symbolTable, mappingList, output);
        }

        /// <summary>
        /// Only AC and PC entries that are not mapped to media report a size of 4. Example: a PC
        /// with a literal value gives 4, while a media-mapped PC or any AI gives 0.
        /// </summary>
        public override uint GetSramSize(BACnetBntObject bntObject, BACnetBntProperty bntProperty)
        {
            if (!new[] {"AC", "PC"}.Contains(bntObject.ObjectInfo.ShortName)) return 0;
            if (PropertyValue.isMedia(bntProperty)) return 0;
            return 4;
        }
    }
}
