/*
 * Defines one handler class per BACnet property. Each derives from BaseProperty and its
 * constructor binds it to a numeric property id, a name and the owning object. For server objects,
 * CheckSrv looks the property up on the parsed object, appends error or warning lines to the
 * shared report list and returns a count of problems. CompileSrv then passes the value to a
 * PropertyUtils encoder with the parent object's DataEncoder. Map either registers a mapping in a
 * fixed data direction or reports through MapErrorReport that the property cannot be mapped.
 * setpoint and static_address also override the client-side CheckCli and CompileCli, and many
 * checks return 0 early for absent, empty or isMedia values, so value parsing runs only on literal
 * values.
 */
namespace DalmeVio.BACnetProperties
{
    using System.Collections.Generic;
    using System.Linq;

    using DrasaNo.BACEncoder;
    using DrasaNo;
    using DrasaNo.Mapping;

    using Saia;
    using SolviNor;

    using DalmeVio.BACnetObjects;
    using DalmeVio.Parser;

    using _utils;
    using Parser.BacTypes;


    /// <summary>
    /// Handles proportional-constant as an optional real value whose presence is tied to
    /// proportional-constant-units through VerifyOptionalUnlessPresent, and which is mapped in the
    /// VarToPcd direction.
    /// </summary>
    public class proportional_constant : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public proportional_constant(BaseObject parentObject)
            : base((uint)BacPropertyId.PROPORTIONAL_CONSTANT, "proportional-constant", parentObject)
        {
        }

        /// <summary>
        /// Returns 1 at the first failing rule and 0 otherwise, so at most one error is counted for
        /// this property.
        /// </summary>
        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty prop = PropertyValue.getProperty(bntObject, Id);

            // Runs before the null test, so the helper is given prop even when it is null,
            // together with the name of the related property it is checked against.
            if (!PropertyCheck.VerifyOptionalUnlessPresent(bntObject, prop, "proportional-constant-units", ref strReport, Name))
                return 1;

            if (prop == null)
                return 0;
            if (prop.IsEmpty)
                return 0;
            // isMedia values are accepted without parsing, so only literal values reach GetReal
            // below.
            if (PropertyValue.isMedia(prop))
                return 0;

            string errorStr;
            // A null result from GetReal is treated as a parse failure, and errorStr supplies the
            // reason written to the report under the property's own name.
            if (PropertyValue.GetReal(prop, out errorStr) == null)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), prop.Name, errorStr));
                return 1;
            }

            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // Encoding is delegated to PropertyUtils with the parent object's DataEncoder;
            // objectBlock and output are handed on unchanged.
            PropertyUtils.CompileRealValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Only the server device instance number is passed on; clientDeviceInstanceNumber is
            // not used by this mapping, and VarToPcd fixes its direction.
            PropertyUtils.MappingRealValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.VarToPcd, symbolTable, mappingList, output);
        }
    }


    /// <summary>
    /// Handles pulse-rate as an unsigned value whose requirement is decided by
    /// VerifyIsRequiredIfSupportIr, and which must also be read-only.
    /// </summary>
    public class pulse_rate : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public pulse_rate(BaseObject parentObject)
            : base((uint)BacPropertyId.PULSE_RATE, "pulse-rate", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty prop = PropertyValue.getProperty(bntObject, Id);

            // Runs before the null check, so the requirement rule sees prop even when it is
            // absent.
            if (!PropertyCheck.VerifyIsRequiredIfSupportIr(bntObject, ref strReport, prop, Name))
                return 1;
            
            if (prop == null)
                return 0;
            if (prop.IsEmpty)
                return 0;
            // Read-only is enforced before the persistence warning and before any value parsing; a
            // failure here stops the check with 1.
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, prop))
                return 1;
            
            // The result of this call is not used, so whatever it reports, the check goes on to
            // the value test.
            PropertyCheck.WarnAndFixMustBePersistent(bntObject, ref strReport, prop, 0);

            if (PropertyValue.isMedia(prop))
                return 0;

            string errorStr;
            // A null result from GetUint marks a value that did not parse as unsigned.
            if (PropertyValue.GetUint(prop, out errorStr) == null)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), prop.Name, errorStr));
                return 1;
            }

            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // Compiled with the unsigned encoder, matching the GetUint check above.
            PropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.VarToPcd, symbolTable, mappingList, output);
        }
    }

    /// <summary>
    /// Handles reason-for-halt as an enumerated value checked and compiled against the
    /// BACnetReasonOfHaltRev table; it may not be mapped, and Map only emits an error report.
    /// </summary>
    public class reason_for_halt : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public reason_for_halt(BaseObject parentObject)
            : base((uint)BacPropertyId.REASON_FOR_HALT, "reason-for-halt", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            // ret counts errors; the enum parse failure adds to it instead of returning early, but
            // the result is still 0 or 1.
            int ret = 0;
            BACnetBntProperty prop = PropertyValue.getProperty(bntObject, Id);

            if (!PropertyCheck.VerifyOptionalUnlessPresent(bntObject, prop, "description-of-halt", ref strReport, Name))
                return 1;

            if (prop == null)
                return 0;
            if (prop.IsEmpty)
                return 0;
            // Mapping is refused before the value is parsed, since Map for this property creates
            // no mapping.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, prop))
                return 1;
            
            string errorStr;
            // Accepts whatever GetEnumOrUint resolves against BACnetReasonOfHaltRev; null means
            // the value did not resolve, and errorStr holds the reason.
            if (PropertyValue.GetEnumOrUint(prop, BacPropertyEnum.BACnetReasonOfHaltRev, out errorStr) == null)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), prop.Name, errorStr));
                ret++;
            }

            return ret;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // Uses the same enum table as the check above; keep the two in step when changing
            // either.
            PropertyUtils.CompileEnumValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, BacPropertyEnum.BACnetReasonOfHaltRev, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> Output)
        {
            // No mapping is created; MapErrorReport handles any attempt to map this property.
            BaseProperty.MapErrorReport(bntObject, bntProperty, Output);
        }
    }

    
    /// <summary>
    /// Handles reliability-evaluation-inhibit as an optional boolean; absent, empty or isMedia
    /// values pass without further checks.
    /// </summary>
    public class reliability_evaluation_inhibit : BaseProperty
    {
        public reliability_evaluation_inhibit(BaseObject parentObject)
            : base((uint)BacPropertyId.RELIABILITY_EVALUATION_INHIBIT, "reliability-evaluation-inhibit", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            int ret = 0;
            BACnetBntProperty prop = PropertyValue.getProperty(bntObject, Id);

            if (prop == null)
                return 0;
            if (prop.IsEmpty)
                return 0;
            if (PropertyValue.isMedia(prop))
                return 0;
            
            // No message is added here on failure; only the count rises.
            if (!PropertyCheck.VerifyIsBool(bntObject, ref strReport, prop))
                ret++;

            return ret;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileBooleanValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // Same VarToPcd direction as the real and unsigned mappings in this file; the trailing
            // false argument is specific to the boolean helper.
            PropertyUtils.MappingBooleanValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.VarToPcd, symbolTable, mappingList, output, false);
        }
    }

    /// <summary>
    /// Handles scale-factor as a required real value, compiled and mapped like
    /// proportional-constant.
    /// </summary>
    public class scale_factor : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public scale_factor(BaseObject parentObject)
            : base((uint)BacPropertyId.SCALE_FACTOR, "scale-factor", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty prop = PropertyValue.getProperty(bntObject, Id);

            // Required properties skip the null and empty guards used by optional ones, so
            // VerifyIsRequired is the only presence check before prop is used.
            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, prop, Name))
                return 1;

            // isMedia values skip real parsing, as in the other real-valued properties.
            if (PropertyValue.isMedia(prop))
                return 0;

            string errorStr;
            if (PropertyValue.GetReal(prop, out errorStr) == null)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), prop.Name, errorStr));
                return 1;
            }
            
            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileRealValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            PropertyUtils.MappingRealValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.VarToPcd, symbolTable, mappingList, output);
        }
    }

    /// <summary>
    /// Handles scale, whose text is parsed by BntScaleParser; it must be present, cannot be mapped,
    /// and Map only emits an error report.
    /// </summary>
    public class scale : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public scale(BaseObject parentObject)
            : base((uint)BacPropertyId.SCALE, "scale", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty prop = PropertyValue.getProperty(bntObject, Id);

            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, prop, Name))
                return 1;
            
            // Mapping is refused before parsing, because Map for scale only reports an error.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, prop))
                return 1;

            string errorStr;
            BacScaleEntry scaleEntry;
            // The parsed scaleEntry is not kept; TryParse is used only for its success flag and
            // error text, and CompileSrv passes the raw property rather than this entry.
            if (!BntScaleParser.TryParse(prop.Value, out scaleEntry, out errorStr))
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), prop.Name, errorStr));
                return 1;
            }

            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileScaleValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            BaseProperty.MapErrorReport(bntObject, bntProperty, output);
        }
    }

    /// <summary>
    /// Handles schedule-default, which can hold a value of any type, checked by VerifyAnyValue and
    /// mapped in the PcdToVar direction, the reverse of the other mapped properties in this file.
    /// </summary>
    public class schedule_default : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public schedule_default(BaseObject parentObject)
            : base((uint)BacPropertyId.SCHEDULE_DEFAULT, "schedule-default", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty prop = PropertyValue.getProperty(bntObject, Id);

            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, prop, Name))
                return 1;

            if (PropertyValue.isMedia(prop))
                return 0;

            // Objects whose short name is SC-A, SC-B or SC-M take this branch; both this branch
            // and the code after it apply the same VerifyAnyValue test, so the result is the same
            // for every object type.
            if ((new[] { "SC-A", "SC-B", "SC-M" }).Contains(bntObject.ObjectInfo.ShortName))
            {
                if (PropertyCheck.VerifyAnyValue(bntObject, ref strReport, prop))
                    return 0;

                return 1;
            }

            if (PropertyCheck.VerifyAnyValue(bntObject, ref strReport, prop))
                return 0;

            return 1;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileAnyValueEntry(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            // PcdToVar here is the reverse of the VarToPcd used by the other mappings in this
            // file.
            PropertyUtils.MappingAnyValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.PcdToVar, symbolTable, mappingList, output);
        }
    }

    /// <summary>
    /// Handles setpoint-reference as a required, unmappable object-property reference validated by
    /// BntObjPropRefParser.
    /// </summary>
    public class setpoint_reference : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public setpoint_reference(BaseObject parentObject)
            : base((uint)BacPropertyId.SETPOINT_REFERENCE, "setpoint-reference", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty prop = PropertyValue.getProperty(bntObject, Id);

            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, prop, Name))
                return 1;

            // Mapping is refused before the reference text is validated.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, prop))
                return 1;

            // An invalid reference is reported and counts as one error.
            if (!BntObjPropRefParser.IsValid(prop.Value, true))
            {
                // The report uses Name and the raw value formatted into Msg1, whereas the numeric
                // checks report prop.Name with the parser's errorStr.
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, string.Format(Msg1, prop.Value)));
                return 1;
            }

            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> Output)
        {
            PropertyUtils.CompileSetpointEntry(Parent.DataEncoder, bntObject, bntProperty, objectBlock, Output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> Output)
        {
            BaseProperty.MapErrorReport(bntObject, bntProperty, Output);
        }
    }

    /// <summary>
    /// Handles setpoint on both sides: on servers a required real value, and on clients a property
    /// that must be mapped when present.
    /// </summary>
    public class setpoint : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public setpoint(BaseObject parentObject)
            : base((uint)BacPropertyId.SETPOINT, "setpoint", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty prop = PropertyValue.getProperty(bntObject, Id);

            if (!PropertyCheck.VerifyIsRequired(bntObject, ref strReport, prop, Name))
                return 1;
            
            if (PropertyValue.isMedia(prop))
                return 0;

            string errorStr;
            if (PropertyValue.GetReal(prop, out errorStr) == null)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), prop.Name, errorStr));
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Succeeds only through VerifyIfPresentMustPresentBeMapped returning true; any other
        /// outcome counts as one error, and the server-side null and empty guards are not applied,
        /// so the helper receives prop as found.
        /// </summary>
        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty prop = PropertyValue.getProperty(bntObject, Id);

            if (PropertyCheck.VerifyIfPresentMustBeMapped(bntObject, ref strReport, prop, Name))
                return 0;
            
            return 1;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileRealValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            // On a client only isMedia values are compiled; a literal setpoint produces no client
            // output here.
            if (PropertyValue.isMedia(bntProperty)) 
                CliPropertyUtils.CompileRealValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            PropertyUtils.MappingRealValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.VarToPcd, symbolTable, mappingList, output);
        }
    }

    /// <summary>
    /// Handles static_address, a client-only property whose id is given as a plain number instead
    /// of a BacPropertyId member and whose server check always fails with a warning.
    /// </summary>
    public class static_address : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";

        public static_address(BaseObject parentObject)
            : base(65541, "static_address", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            // Added as a warning but still returned as one counted problem, so the server check
            // never returns 0 for this property.
            strReport.Add(SpmReport.WarningStr(bntObject.FileName, bntObject.ToString(), Name, "property not supported for servers"));
            
            return 1;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty prop = PropertyValue.getProperty(bntObject, Id);

            if (prop == null)
                return 0;
            if (prop.IsEmpty)
                return 0;
            // Mapping is refused before the address text is validated.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, prop))
                return 1;
            
            // The address text must satisfy BntAddressParser; the report shows the raw value
            // through Msg1.
            if (!BntAddressParser.IsValid(prop.Value))
            {
                string errorStr = string.Format(Msg1, prop.Value);
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, errorStr));
                return 1;
            }

            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // Server compilation is never performed; only an error report is produced.
            BaseProperty.CompilerErrorReport(bntObject, bntProperty, output);
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            // The if guards only the error report; CompileBacNetAddressValue below runs for every
            // value, isMedia or not.
            if (PropertyValue.isMedia(bntProperty))  
                BaseProperty.CompilerErrorReport(bntObject, bntProperty, output);

            CliPropertyUtils.CompileBacNetAddressValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> output)
        {
            BaseProperty.MapErrorReport(bntObject, bntProperty, output);
        }
    }

    /// <summary>
    /// Handles subordinate-annotations, a string array that must match the subordinate-list of the
    /// same object one for one; Msg2 covers an unparseable list and Msg3 a missing list or a count
    /// mismatch.
    /// </summary>
    public class subordinate_annotations : BaseProperty
    {
        private const string Msg1 = "Property contain invalid value {0}";
        private const string Msg2 = "subordinate-list contain invalid value {0}";
        private const string Msg3 = "Property must contain the same number of strings as elements in the subordinate-list";

        public subordinate_annotations(BaseObject parentObject) 
            : base((uint)BacPropertyId.SUBORDINATE_ANNOTATIONS, "subordinate-annotations", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            int ret = 0;
            BACnetBntProperty prop = PropertyValue.getProperty(bntObject, Id);

            if (prop == null)
                return 0;
            if (prop.IsEmpty)
                return 0;
            
            // Mapping is refused before the array text is validated.
            if (!PropertyCheck.VerifyIsNotMapped(bntObject, ref strReport, prop))
                return 1;
            
            // A validation failure is counted but does not stop the method, so the length
            // comparison below still runs on what Parse returns.
            if (!BntStringArrayParser.IsValid(prop.Value, -1, true))
            {
                string errorStr = string.Format(Msg1, prop.Value);
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, errorStr));
                ret++;
            }
            
            // čítanie z atribútu subordinate-list
            string[] annotations = BntStringArrayParser.Parse(prop.Value, -1, false);
            // A missing subordinate-list is reported with the count mismatch message and adds one
            // to errors already counted; for example, invalid annotations (ret 1) plus no list
            // returns 2.
            BACnetBntProperty subordinateList = PropertyValue.getProperty(bntObject, (uint)BacPropertyId.SUBORDINATE_LIST);
            if (subordinateList == null)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, Msg3));
                return ret + 1;
            }
            // A null result from the list parser stops the check here with a return of 1.
            BntDevObjRef[] subList = BntDevObjListParser.Parse(subordinateList.Value);
            if (subList == null)
            {
                string errorStr = string.Format(Msg2, subordinateList.Value);
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, errorStr));
                return 1;
            }

            // Three annotation strings against a list of two references adds the Msg3 error and
            // one to ret; three against three adds nothing.
            if (annotations.Length != subList.Length)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, Msg3));
                ret++;
            }

            return ret;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileStringArrayValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output, false);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<BaseMapping> mappingList, List<string> Output)
        {
            // Annotations are compiled but never mapped; MapErrorReport handles any mapping
            // attempt.
            BaseProperty.MapErrorReport(bntObject, bntProperty, Output);
        }
    }
}
