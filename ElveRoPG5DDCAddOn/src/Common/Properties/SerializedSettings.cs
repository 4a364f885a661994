/*
 * Keeps one shared set of the four settings objects. Each starts with its defaults when the
 * instance is first created. LoadProperties replaces them by deserializing XML strings from the
 * application settings, and SaveProperties writes them back as XML strings.
 */
using ElveRo.PG5.DDC_Add_On.Properties;
namespace ElveRo.PG5.DDC_Add_On.Common.Properties
{
    internal class SerializedSettings
    {
        internal BacnetProperties BacnetProps { get; private set; }
        internal DocuProperties DocuProps { get; private set; }
        internal AlarmingProperties AlarmingProps { get; private set; }
        internal DeviceProperties DeviceProps { get; private set; }

        /// <summary>
        /// Volatile, so a thread that skips the lock never sees a partly constructed instance.
        /// </summary>
        private static volatile SerializedSettings instance;
        private static readonly object crationLock = new object();

        private readonly PropertySerializer serializer;

        private SerializedSettings()
        {
            this.serializer = new PropertySerializer();
            this.BacnetProps = new BacnetProperties();
            this.DocuProps = new DocuProperties();
            this.AlarmingProps = new AlarmingProperties();
            this.DeviceProps = new DeviceProperties();
        }

        internal static SerializedSettings Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (crationLock)
                    {
                        // Checked again inside the lock, so two threads that both saw null create
                        // only one instance.
                        if (instance == null)
                        {
                            instance = new SerializedSettings();
                        }
                    }
                }
                return instance;
            }
        }

        internal void LoadProperties()
        {
            // Runs before reading so that values carried over from earlier application settings
            // are the ones deserialized.
            UpdatsSettingsIfRequired();

            // If the stored XML cannot be read, the serializer returns a new default instance.
            // References taken before loading keep pointing at the old objects.
            this.BacnetProps = (BacnetProperties)this.serializer.Deserialize(Settings.Default.BacnetProperties, typeof(BacnetProperties));
            this.DocuProps = (DocuProperties)this.serializer.Deserialize(Settings.Default.DocuProperties, typeof(DocuProperties));
            this.AlarmingProps = (AlarmingProperties)this.serializer.Deserialize(Settings.Default.AlarmingProperties, typeof(AlarmingProperties));
            this.DeviceProps = (DeviceProperties)this.serializer.Deserialize(Settings.Default.DeviceProperties, typeof(DeviceProperties));
        }

        internal void SaveProperties()
        {
            // Only assigns the setting strings; storing them to disk needs a separate
            // Settings.Default.Save call.
            Settings.Default.BacnetProperties = this.serializer.Serialize(this.BacnetProps);
            Settings.Default.DocuProperties = this.serializer.Serialize(this.DocuProps);
            Settings.Default.AlarmingProperties = this.serializer.Serialize(this.AlarmingProps);
            Settings.Default.DeviceProperties = this.serializer.Serialize(this.DeviceProps);
        }

        private static void UpdatsSettingsIfRequired()
        {
            if (Settings.Default.UpdateSettings)
            {
                Settings.Default.Upgrade();
                // The flag is cleared and saved right away, so the upgrade runs just once and not
                // on every load.
                Settings.Default.UpdateSettings = false;
                Settings.Default.Save();
            }
        }
    }
}
