/*
 * Keeps four user-scoped strings and one flag in the .NET application settings store, each
 * property reading and writing the indexer under its own name. Default returns one shared
 * synchronized instance, and Save on it persists all five values.
 */
using System.Configuration;

namespace ElveRo.PG5.DDC_Add_On.Properties
{
    /// <summary>
    /// The user settings: the four settings objects as XML strings (empty loads as defaults) and
    /// the flag that asks for an upgrade of an earlier version's settings.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that access from several threads is serialized.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        internal static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string BacnetProperties
        {
            // The indexer key has to match the property name, or the settings attributes on the
            // property would not apply to it.
            get { return (string)this["BacnetProperties"]; }
            set { this["BacnetProperties"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DocuProperties
        {
            get { return (string)this["DocuProperties"]; }
            set { this["DocuProperties"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string AlarmingProperties
        {
            get { return (string)this["AlarmingProperties"]; }
            set { this["AlarmingProperties"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DeviceProperties
        {
            get { return (string)this["DeviceProperties"]; }
            set { this["DeviceProperties"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool UpdateSettings
        {
            // Starts as True for a user with no stored value.
            get { return (bool)this["UpdateSettings"]; }
            set { this["UpdateSettings"] = value; }
        }
    }
}
