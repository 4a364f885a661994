/*
 * Handles the notification-class property (id 17). CheckSrv ties each object's value to an
 * existing NC object, CompileSrv encodes it as an unsigned value, and Map links a mapped value as
 * an unsigned input. An NC object must carry the property, and its value must equal its own
 * object-identifier. Other objects need the property only when they support intrinsic reporting,
 * and otherwise must name an NC object found by object-identifier in allBntobjects. A media
 * address skips the value checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolviNor;
using DrasaNo;
using DrasaNo.Mapping;
using DalmeVio.Lanverex;
using DalmeVio.BACnetProperties._utils;
using DalmeVio.BACnetObjects;


namespace DalmeVio.BACnetProperties
{
    public class notification_class : BaseProperty
    {
        const string Msg1 = "property must be the same as object-identifier";
        const string Msg2 = "No NC object found with id = {0}";

        public notification_class(BaseObject parentObject)
            : base(17, "notification-class", parentObject)
        {
        }

        public override int CheckSrv(List<BACnetBntObject> allBntobjects, BACnetBntObject bntObject, List<string> strReport)
        {
            BACnetBntProperty bntProperty = PropertyValue.getProperty(bntObject, Id);
            // Absence is an error only for NC objects and for objects that support intrinsic
            // reporting; any other object may leave the property out.
            if (bntProperty == null || bntProperty.IsEmpty)
            {
                if (bntObject.ObjectInfo.ShortName == "NC")
                {
                    strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, "property must be defined"));
                    return 1;
                }
                else if (bntObject.SupportsIntrinsicReporting())
                {
                    strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), Name, "must be defined for intrinsic reporting"));
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            // A media address cannot be compared with object identifiers, so the value checks stop
            // here.
            if (PropertyValue.isMedia(bntProperty))
            {
                return 0;
            }

            string err;
            // propValue stays null when the text does not read as an unsigned number; that null is
            // caught by the comparisons below rather than reported through err.
            uint? propValue = PropertyValue.GetUint(bntProperty, out err);

            if (bntObject.ObjectInfo.ShortName == "NC")
            {
                var prop = bntObject.GetPropertyByName("object-identifier");
                uint? objIdValue = (prop != null) ? PropertyValue.GetUint(prop, out err) : null;
                // Fails when either value is missing or unreadable, or when the two differ; for
                // example, an NC object whose object-identifier is 3 must also have
                // notification-class 3.
                if (!objIdValue.HasValue || !propValue.HasValue || (objIdValue != propValue))
                {
                    strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, Msg1));
                    return 1;
                }
            }
            else if (!propValue.HasValue || (propValue  != 0x3FFFFF))
            {
                // Keeps the object-identifier of every NC object that equals propValue; with
                // propValue 5 and NC objects 2 and 5, one match remains.
                var nc_list = allBntobjects.Where(obj => (obj.ObjectInfo.ShortName == "NC"))
                    .Select(obj => obj.GetPropertyByName("object-identifier"))
                    .Select(prop1 => PropertyValue.GetUint(prop1, out err))
                    .Where(v => (v.HasValue && (v == propValue)));
                int count = nc_list.Count();

                // Zero matches means the value points at no NC object anywhere in the object set.
                if (count == 0)
                {
                    strReport.Add(SpmReport.ErrorStr(bntObject.FileName, bntObject.ToString(), bntProperty.Name, string.Format(Msg2, propValue)));
                    return 1;
                }
            }

            return 0;
        }

        public override void CompileSrv(BACnetBntObject bntObject, BACnetBntProperty bntProperty, BacServerObjectBlock objectBlock, List<string> output)
        {
            PropertyUtils.CompileUnsignedValue(Parent.DataEncoder, bntObject, bntProperty, objectBlock, output);
        }

        public override void Map(BACnetBntObject bntObject, uint serverDeviceInstanceNumber, uint clientDeviceInstanceNumber, BACnetBntProperty bntProperty, SymbolTable symbolTable, List<DrasaNo.Mapping.BaseMapping> mappingList, List<string> output)
        {
            // The value is mapped as an unsigned input at the server device instance.
            PropertyUtils.MappingUnsignedValue(Parent.DataEncoder, bntObject, serverDeviceInstanceNumber, bntProperty, PcdDataDirection.PcdInput, symbolTable, mappingList, output);
        }
    }
}
