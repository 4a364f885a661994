using System;
using System.ComponentModel;
using System.Windows.Forms;
using ElveRo.PG5.DDC_Add_On.Cmd;
using ElveRo.PG5.DDC_Add_On.Cmd.Params;
using ElveRo.PG5.DDC_Add_On.Common;
using ElveRo.PG5.DDC_Add_On.Common.Events;
using ElveRo.PG5.DDC_Add_On.Common.Properties;
using ElveRo.PG5.DDC_Add_On.DataAccess;
using ElveRo.PG5.DDC_Add_On.Properties;

namespace ElveRo.PG5.DDC_Add_On.Worker
{
    /// <summary>
    /// Runs the commands of one start of the add-on. When they end, the device data (relation
    /// table, next free ids, blacklist) is saved if the BACnet file was updated, and the settings
    /// are saved.
    /// </summary>
    internal class CmdsWorker : AbstractCmdsWorker
    {
        private readonly DataManager _dataManager;
        private readonly BacnetParams _param;

        /// <summary>
        /// Raised after saving, with true when every command succeeded.
        /// </summary>
        internal event EventHandler<bool> Completed;

        internal CmdsWorker(Form parentForm, DataManager dataManager, BacnetParams param)
        {
            ParentForm = parentForm;
            _dataManager = dataManager;
            _param = param;
        }

        protected override void OnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A command that ends in an exception stops the run; its message is shown.
            if (e.Error != null)
            {
                OnInform(new InformEventArgs(new ClassifiedMessageText("@ErrorDuringUpdate", new object[] { e.Error.Message }, ClassifiedMessageText.Level.Error)));
            }

            if (ContainsCmd<UpdateBacnetCmd>())
            {
                // UpdateBacnetCmd may have switched ReassignIds on to match the settings.
                _dataManager.ReassignIds = _param.ReassignIds;
                _dataManager.SaveDeviceData(DeviceFile);
            }

            SerializedSettings.Instance.SaveProperties();
            Settings.Default.Save();

            bool success = e.Error == null && !e.Cancelled && (bool)e.Result;
            Completed?.Invoke(this, success);
        }

        /// <summary>
        /// The device file of the device the add-on runs for.
        /// </summary>
        internal static string DeviceFile
        {
            get { return System.IO.Path.Combine(DeviceInfo.Instance.Path, SerializedSettings.Instance.DeviceProps.ToolFile); }
        }
    }
}
