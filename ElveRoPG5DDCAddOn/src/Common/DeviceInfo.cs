using ElveRo.PG5.DDC_Add_On.Common.Properties;

namespace ElveRo.PG5.DDC_Add_On.Common
{
    /// <summary>
    /// The device folder the add-on runs for (set by the host) and the paths derived from it.
    /// </summary>
    internal class DeviceInfo
    {
        private static readonly DeviceInfo instance = new DeviceInfo();

        internal static DeviceInfo Instance
        {
            get { return instance; }
        }

        private DeviceInfo() { }

        internal string Path { get; set; }

        /// <summary>
        /// The project folder above the device folder, empty if the device folder is not valid.
        /// </summary>
        internal string ProjectPath
        {
            get { return FunctionPool.GetProjectDir(Path); }
        }

        internal string LogFilePath
        {
            get { return System.IO.Path.Combine(Path, SerializedSettings.Instance.DeviceProps.LogFilename); }
        }
    }
}
