/*
 * Picks and runs an editor dialog for a BACnet data type and carries the property text in and out
 * of it. A caller stores one value with SetPropertyValue, or two values with
 * SetCombinedPropertyValues, and then calls Edit. Edit builds the form that matches the DataType,
 * configures it, and hands it to ShowDialog. ShowDialog passes the text to the form and, on OK,
 * reads it back into the instance fields, and the caller collects the result with GetPropertyValue
 * and GetPropertyValue2. When two values are in use, they travel through the form as one string
 * joined by sepString and are split apart again after the dialog closes.
 */
using System.Windows.Forms;

namespace SBACnet_Datatype
{
    /// <summary>
    /// the standard (BACnet) datatype editor
    /// </summary>
    public class DatatypeInterface
    {
        /// <summary>
        /// Delegate for GetValueChoice
        /// </summary>
        /// <param name="shortcut">the shortcut (usually MAC address) of the item that gets viewed</param>
        /// <param name="name">the name of the item that gets viewed (could be empty)</param>
        /// <returns>the returned string array from the user dialog</returns>
        public delegate string[] GetValueChoice(string shortcut, string name);

        /// <summary>
        /// the separator used to separate two values when stored in one attribute
        /// </summary>
        public static string sepString = "--$$$--$$$--";
        /// <summary>
        /// the path to the help file
        /// </summary>
        public static string sHelpFile = "";
		
		/// <summary>
        /// the datatype editor interface
        /// </summary>
        public DatatypeInterface()
        {
		}
		/// <summary>
        /// the datatype editor interface
        /// </summary>
        /// <param name="sHelp">Path to the help file</param>
        public DatatypeInterface(string sHelp)
        {
            // sHelpFile is static, so this assignment replaces the help path for every instance of
            // the class and for any other code that reads it, not only for this object.
            sHelpFile = sHelp;
        }
        /// <summary>
        /// shows the data type editor dialog
        /// </summary>
        /// <param name="owner">the dialog owner</param>
        /// <param name="dlg">the user dialog</param>
        /// <returns></returns>
        public bool ShowDialog(IWin32Window owner, DatatypeBaseForm dlg)
        {
            // The text given to the form starts from the stored first value. For a combined pair,
            // the second value is appended after the separator, so "A" and "B" become
            // "A--$$$--$$$--B".
            string sProp = sProperty;

            if (bCombined)
                sProp += sepString + sProperty2;

            // The form must receive the text before dlg.ShowDialog is called, because that modal
            // call does not return until the user closes the form.
            dlg.SetPropertyString(sProp);            
            
            // Only an OK result changes the stored values. Cancel or any other result leaves
            // sProperty and sProperty2 as they were and returns false.
            if (dlg.ShowDialog(owner) == DialogResult.OK)
            {
                // The form's text replaces the first value whole. In combined mode it still holds
                // both parts at this point, and the split below separates them.
                sProperty = dlg.GetPropertyString();
                if (bCombined)
                {
                    // The text is split at the first separator. For "A--$$$--$$$--B", i is 1,
                    // sProperty becomes "A", and removing "A" plus the separator from the full
                    // text leaves "B" for sProperty2. If the returned text has no separator,
                    // sProperty keeps the whole text and sProperty2 keeps its earlier value.
                    int i = sProperty.IndexOf(sepString);
                    if (i > -1)
                    {
                        // The full text is kept in str because sProperty is overwritten on the
                        // next line and is then reused to build the prefix that gets stripped from
                        // str.
                        string str = sProperty;
                        sProperty = str.Substring(0, i);
                        sProperty2 = str.Replace(sProperty + sepString, "");
                    }
                }

                // True tells Edit, and through it the caller, that new values are ready to be read
                // with the getters.
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// edits the given BACnet data type
        /// </summary>
        /// <param name="Type">Type of the BACnet object</param>
        /// <param name="owner">the dialog owner</param>
        /// <param name="bSimple">true, if an object identifier is to be chosen from a list</param>
        /// <param name="getValueChoice">the delegate for the choice value</param>
        /// <returns></returns>
        public bool Edit(DataType Type, IWin32Window owner, bool bSimple, GetValueChoice getValueChoice, string sExtraDialogParam)
        {
            // b stays false unless a form is created for the type and then closed with OK.
            bool b = false;
            DatatypeBaseForm dlg = null;

            // Each DataType maps to one editor form. Several types share a form and differ only in
            // the settings applied right after it is created.
            switch (Type)
            {
                case DataType.BACnetEventTransitionBits:
                    dlg = new frmBACnetEventTransitionBits();
                    break;
                case DataType.BACnetPriority:
                    dlg = new frmBACnetPriority();
                    break;
                case DataType.BACnetDateRange:
                    dlg = new frmBACnetDateRange();
                    break;
                case DataType.BACnetWeeklySchedule:
                    dlg = new frmBACnetWeeklySchedule();
                    break;
                // The Analog, Binary and Unsigned variants reuse the base form and set TypeAny to
                // Real, BinaryPV or Unsigned. The plain variant of each form leaves TypeAny
                // untouched.
                case DataType.BACnetWeeklyScheduleAnalog:
                    dlg = new frmBACnetWeeklySchedule();
                    dlg.TypeAny = AnyType.Real;
                    break;
                case DataType.BACnetWeeklyScheduleBinary:
                    dlg = new frmBACnetWeeklySchedule();
                    dlg.TypeAny = AnyType.BinaryPV;
                    break;
                case DataType.BACnetWeeklyScheduleUnsigned:
                    dlg = new frmBACnetWeeklySchedule();
                    dlg.TypeAny = AnyType.Unsigned;
                    break;
                case DataType.BACnetTimeValueList:
                    dlg = new frmBACnetTimeValueList();
                    break;
                case DataType.BACnetTimeValueListAnalog:
                    dlg = new frmBACnetTimeValueList();
                    dlg.TypeAny = AnyType.Real;
                    break;
                case DataType.BACnetTimeValueListBinary:
                    dlg = new frmBACnetTimeValueList();
                    dlg.TypeAny = AnyType.BinaryPV;
                    break;
                case DataType.BACnetTimeValueListUnsigned:
                    dlg = new frmBACnetTimeValueList();
                    dlg.TypeAny = AnyType.Unsigned;
                    break;
                case DataType.BACnetTimeValue:
                    dlg = new frmBACnetTimeValue();
                    break;
                case DataType.BACnetExceptionSchedule:
                    dlg = new frmBACnetExceptionSchedule();
                    break;
                case DataType.BACnetExceptionScheduleAnalog:
                    dlg = new frmBACnetExceptionSchedule();
                    dlg.TypeAny = AnyType.Real;
                    break;
                case DataType.BACnetExceptionScheduleBinary:
                    dlg = new frmBACnetExceptionSchedule();
                    dlg.TypeAny = AnyType.BinaryPV;
                    break;
                case DataType.BACnetExceptionScheduleUnsigned:
                    dlg = new frmBACnetExceptionSchedule();
                    dlg.TypeAny = AnyType.Unsigned;
                    break;
                case DataType.BACnetNullableSchedValue:
                    dlg = new frmBACnetNullableSchedValue();
                    break;
                case DataType.BACnetNullableSchedValueAnalog:
                    dlg = new frmBACnetNullableSchedValue();
                    dlg.TypeAny = AnyType.Real;
                    break;
                case DataType.BACnetNullableSchedValueBinary:
                    dlg = new frmBACnetNullableSchedValue();
                    dlg.TypeAny = AnyType.BinaryPV;
                    break;
                case DataType.BACnetNullableSchedValueUnsigned:
                    dlg = new frmBACnetNullableSchedValue();
                    dlg.TypeAny = AnyType.Unsigned;
                    break;
                case DataType.BACnetSpecialEvent:
                    dlg = new frmBACnetSpecialEvent();
                    break;
                case DataType.BACnetSpecialEventAnalog:
                    dlg = new frmBACnetSpecialEvent();
                    dlg.TypeAny = AnyType.Real;
                    break;
                case DataType.BACnetSpecialEventBinary:
                    dlg = new frmBACnetSpecialEvent();
                    dlg.TypeAny = AnyType.BinaryPV;
                    break;
                case DataType.BACnetSpecialEventUnsigned:
                    dlg = new frmBACnetSpecialEvent();
                    dlg.TypeAny = AnyType.Unsigned;
                    break;
                case DataType.BACnetStatusFlags:
                    dlg = new frmBACnetStatusFlags();
                    break;
                case DataType.BACnetServicesSupported:
                    dlg = new frmBACnetServicesSupported();
                    break;
                case DataType.BACnetObjectTypesSupported:
                    dlg = new frmBACnetObjectTypesSupported();
                    break;
                case DataType.BACnetDeviceObjectPropRefList:
                    dlg = new frmBACnetDeviceObjectPropRefList();
                    break;
                case DataType.BACnetDeviceObjectPropRefListAnalog:
                    dlg = new frmBACnetDeviceObjectPropRefList();
                    dlg.TypeAny = AnyType.Real;
                    break;
                case DataType.BACnetDeviceObjectPropRefListBinary:
                    dlg = new frmBACnetDeviceObjectPropRefList();
                    dlg.TypeAny = AnyType.BinaryPV;
                    break;
                case DataType.BACnetDeviceObjectPropRefListUnsigned:
                    dlg = new frmBACnetDeviceObjectPropRefList();
                    dlg.TypeAny = AnyType.Unsigned;
                    break;
                case DataType.BACnetObjPropReference:
                    dlg = new frmBACnetObjPropReference();
                    break;
                case DataType.BACnetDevObjPropReference:
                    dlg = new frmBACnetDevObjPropReference();
                    break;
                case DataType.BACnetPriorityArrayAnalog:
                    {
                        // The priority array form is held through a local of its own class so that
                        // Type can be set: 0 for Analog, 1 for Binary, 2 for Multi. The plain
                        // BACnetPriorityArray case further down does not set Type.
                        frmBACnetPriorityArray dlg2 = new frmBACnetPriorityArray();
                        dlg = dlg2;
                        dlg2.Type = 0;
                        break;
                    }

                case DataType.BACnetPriorityArrayBinary:
                    {
                        frmBACnetPriorityArray dlg2 = new frmBACnetPriorityArray();
                        dlg = dlg2;
                        dlg2.Type = 1;
                        break;
                    }

                case DataType.BACnetPriorityArrayMulti:
                    {
                        frmBACnetPriorityArray dlg2 = new frmBACnetPriorityArray();
                        dlg = dlg2;
                        dlg2.Type = 2;
                        break;
                    }

                case DataType.BACnetObjectIdentifier:
                    dlg = new frmBACnetObjectIdentifier();
                    break;
                case DataType.BACnetLimitEnable:
                    dlg = new frmBACnetLimitEnable();
                    break;
                case DataType.BACnetDateTime:
                    dlg = new frmBACnetDateTime();
                    break;
                case DataType.BACnetEventTimeStamps:
                    dlg = new frmBACnetEventTimeStamps();
                    break;
                case DataType.BACnetTimeStamp:
                    dlg = new frmBACnetTimeStamp();
                    break;
                case DataType.BACnetCharStringArray:
                    dlg = new frmBACnetCharStringArray();
                    break;
                case DataType.BACnetUIntArray:
                    dlg = new frmBACnetUIntArray();
                    break;
                case DataType.BACnetPrescale:
                    dlg = new frmBACnetPrescale();
                    break;
                case DataType.BACnetAccumulatorRecord:
                    dlg = new frmBACnetAccumulatorRecord();
                    break;
                case DataType.BACnetActionArray:
                    dlg = new frmBACnetActionArray();
                    break;
                case DataType.BACnetCalendarList:
                    dlg = new frmBACnetCalendarList();
                    break;
                case DataType.BACnetEventParameter:
                    dlg = new frmBACnetEventParameter();
                    break;
                case DataType.BACnetFaultParameter:
                    dlg = new frmBACnetFaultParameter();
                    break;
                case DataType.BACnetLogRecordList:
                    dlg = new frmBACnetLogRecordList();
                    break;
                case DataType.BACnetDestinationList:
                    dlg = new frmBACnetDestinationList();
                    break;
                case DataType.ReadAccessSpecificationList:
                    dlg = new frmReadAccessSpecificationList();
                    break;
                case DataType.BACnetCOVSubscriptionList:
                    dlg = new frmBACnetCOVSubscriptionList();
                    break;
                case DataType.BACnetRecipientList:
                    dlg = new frmBACnetRecipientList();
                    break;
                case DataType.BACnetAddressBindingList:
                    dlg = new frmBACnetAddressBindingList();
                    break;
                case DataType.BACnetVtSessionList:
                    dlg = new frmBACnetVtSessionList();
                    break;
                case DataType.BACnetVtClassList:
                    dlg = new frmBACnetVtClassList();
                    break;
                case DataType.BACnetEventMessageText:
                    dlg = new frmBACnetEventMessageText();
                    break;
                case DataType.TimeSyncMode:
                    dlg = new frmTimeSyncMode();
                    break;
                case DataType.TrendlogBuffer:
                    // Only the trend log buffer form and the two HDLog forms receive the
                    // getValueChoice delegate; every other form is built without it.
                    dlg = new frmTrendlogBuffer(getValueChoice);
                    break;
                case DataType.Date:
                    dlg = new frmBACnetDate();
                    break;
                case DataType.Time:
                    dlg = new frmBACnetTime();
                    break;
                case DataType.BACnetDeviceObjectRefList:
                    dlg = new frmBACnetDeviceObjectRefList();
                    break;
                case DataType.BACnetObjectRefList:
                    // sExtraDialogParam reaches only this form and has no effect for any other
                    // type.
                    dlg = new frmBACnetObjectRefList(sExtraDialogParam);
                    break;
                case DataType.BACnetHDLog:
                    dlg = new frmBACnetHDLog(getValueChoice);
                    break;
                case DataType.BACnetHDLogList:
                    dlg = new frmBACnetHDLogList(getValueChoice);
                    break;
                // DataType.none, like any value without a case, leaves dlg null, so no dialog
                // opens and Edit returns false.
                case DataType.none:
                    break;
                case DataType.BACnetPriorityArray:
                    dlg = new frmBACnetPriorityArray();
                    break;
                case DataType.BACnetDevObjReference:
                    dlg = new frmBACnetDevObjReference();
                    break;
            }

            // This null check turns an unhandled type into a plain false result instead of an
            // exception.
            if (dlg != null)
            {
                // bSimple is applied to every form, whatever its type, before the modal dialog
                // runs.
                dlg.bSimple = bSimple;
                b = ShowDialog(owner, dlg);
            }
            
            return b;
        }

        #region Property Management ...

        /// <summary>
        /// sets the edited property value
        /// </summary>
        /// <param name="property">the property value in BACnet syntax</param>
        public void SetPropertyValue(string property)
        {
            // Only the first value is set here. bCombined is not cleared, so after an earlier
            // SetCombinedPropertyValues the next ShowDialog still appends sProperty2.
            sProperty = property;
        }

        /// <summary>
        /// sets the edited values of a data type which uses a combined property
        /// </summary>
        /// <param name="property">value of the first property</param>
        /// <param name="property2">value of the second property</param>
        public void SetCombinedPropertyValues(string property, string property2)
        {
            sProperty = property;
            sProperty2 = property2;
            // This turns on combined mode for this instance. No method here turns it off again, so
            // later edits on the same object also join and split two values.
            bCombined = true;
        }

        /// <summary>
        /// gets the edited property value
        /// </summary>
        /// <returns></returns>
        public string GetPropertyValue()
        {
            // Before Edit, this returns the value that was set. After an OK it returns the form's
            // result, which is the first part in combined mode. After Cancel it is unchanged.
            return sProperty;
        }

        /// <summary>
        /// gets the edited property value
        /// </summary>
        /// <returns></returns>
        public string GetPropertyValue2()
        {
            // This is meaningful only in combined mode. It stays null unless
            // SetCombinedPropertyValues was called.
            return sProperty2;
        }

        #endregion //Property Management

        #region Private Members ...

        /// <summary>
        /// first part of the property string
        /// </summary>
        private string sProperty;
        /// <summary>
        /// second part of the property string (if indicated by bCombined)
        /// </summary>
        private string sProperty2;
        /// <summary>
        /// indicates, if the property string is combined
        /// </summary>
        private bool bCombined = false;

        #endregion //Private Members
    };
}
