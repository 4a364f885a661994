/*
 * Checks, encodes and maps priority-array (id 87) for both server and client objects. The value is
 * text in parentheses with entries separated by ';', and each entry is either NULL or a
 * comma-separated list. CheckSrv and CheckCli split this text the same way but apply different
 * rules to each entry, and they count every problem instead of stopping at the first. CompileSrv
 * and CompileCli emit output only when the whole property is a media address, and Map passes the
 * property to a priority-array mapping helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetObjects;
using DalmeVio.Lanverex;

namespace DalmeVio.BACnetProperties
{
    public class priority_array : BaseProperty
    {
        const string Msg1 = "property cannot be writable";
        const string Msg2 = "property suffix must be between 1 and 16";
        const string Msg3 = "property must be a media address or a symbol name";
        const string Msg4 = "property must be defined when object is commandable";
        const string Msg5 = "property must have {0} parts";

        public priority_array(BaseObject parentObject)
            : base(87, "priority-array", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            // n counts each error found, so one call may report several problems.
            int n = 0;
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);

            // For AV, BV and MV the property is needed only when the object is commandable; every
            // other object type must define it.
            var list = new string[] { "AV", "BV", "MV" };
            if (list.Contains(bntObject.ObjectInfo.ShortName))
            {
                if (bntObject.IsCommandable() && ((bntProperty == null) || bntProperty.IsEmpty))
                {
                    strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, Msg4));
                    return 1;
                }
            }
            else if ((bntProperty == null) || bntProperty.IsEmpty)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, "property must be defined"));
                return 1;
            }
            // Reached with no value only when absence is allowed, that is for a non-commandable
            // AV, BV or MV, which passes with no errors.
            if ((bntProperty == null) || bntProperty.IsEmpty)
            {
                return 0;
            }

            // A writable property adds an error, but checking continues so that entry errors are
            // reported too.
            if (!PropertyCheck.VerifyMustBeReadonly(bntObject, ref strReport, bntProperty))
            {
                n++;
            }

            // Trim strips every leading and trailing parenthesis, so "(NULL;a,b)" becomes
            // "NULL;a,b" and splits into two entries.
            string value = bntProperty.Value.Trim(new char[] { '(', ')' });

            string[] parts = value.Split(new char[] { ';' });

            // Seventeen or more entries add Msg2 once, and each entry is still checked afterwards.
            if (parts.Length > 16)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, Msg2));
                n++;
            }
            foreach (var p in parts)
            {
                // Only the exact text NULL is skipped, because entries are neither trimmed nor
                // case-folded before this comparison.
                if (p != "NULL")
                {
                    var items = p.Split(new char[] { ',' });
                    // An entry whose first item is a media address needs three items, otherwise
                    // two; "a,b" passes when a is not a media address.
                    var expected = PropertyValue.isMedia(items[0]) ? 3 : 2;
                    if (items.Length != expected)
                    {
                        var err = string.Format(Msg5, expected);
                        strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, err));
                        n++;
                    }
                }
            }

            return n;
        }

        public override int CheckCli(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            // On the client side the property is optional, so absence passes with no error.
            if ((bntProperty == null) || bntProperty.IsEmpty)
            {
                return 0;
            }

            int n = 0;

            string value = bntProperty.Value.Trim(new char[] { '(', ')' });

            string[] parts = value.Split(new char[] { ';' });

            if (parts.Length > 16)
            {
                strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, Msg2));
                n++;
            }
            foreach (var p in parts)
            {
                if (p != "NULL")
                {
                    var items = p.Split(new char[] { ',' });
                    // Client entries always need three items, whatever their first item is.
                    if (items.Length != 3)
                    {
                        var err = string.Format(Msg5, 3);
                        strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, err));
                        n++;
                    }
                    else if ((!PropertyValue.isMedia(items[0])) || (!PropertyValue.isMedia(items[1])))
                    {
                        // Called with no arguments, string.Format returns Msg3 unchanged.
                        var msg = string.Format(Msg3);
                        strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, msg));
                        n++;
                    }
                }
            }

            return n;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            // Only a media address produces output, encoded as an invalid value; a literal
            // priority array produces nothing here.
            if (PropertyValue.isMedia(bntProperty))
            {
                PropertyUtils.CompileInvalidValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
            }
        }

        public override void CompileCli(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacClientObjectBlock objectBlock, List<string> output)
        {
            // Output is produced only for a media address on AO, AV, BO, BV, MO or MV, and each of
            // these pairs makes the same CompilePrioArrayEntry call. Any other object type, or a
            // literal value, emits nothing.
            if (PropertyValue.isMedia(bntProperty))
            {
                var list1 = new string[] { "AO", "AV" };
                var list2 = new string[] { "BO", "BV" };
                var list3 = new string[] { "MO", "MV" };
                if (list1.Contains(bntObject.ObjectInfo.ShortName))
                {
                    CliPropertyUtils.CompilePrioArrayEntry(Parent.DataEncoder, bntObject, objectBlock, output);
                }
                else if (list2.Contains(bntObject.ObjectInfo.ShortName))
                {
                    CliPropertyUtils.CompilePrioArrayEntry(Parent.DataEncoder, bntObject, objectBlock, output);
                }
                else if (list3.Contains(bntObject.ObjectInfo.ShortName))
                {
                    CliPropertyUtils.CompilePrioArrayEntry(Parent.DataEncoder, bntObject, objectBlock, output);
                }
            }
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<DrasaNo.Mapping.BaseMapping> mappingList, List<string> output)
        {
            // Mapping uses the server device instance, and clientDeviceInstanceNumber is not
            // passed on.
            PropertyUtils.MappingValuePrioArray(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, symbolTable, mappingList, output);
        }
    }
}
