/*
 * Holds one process-wide configuration of type data: two lists read from and written to JSON with
 * the data contract serializer. Instance creates the object lazily. LoadFromJson fills it in place
 * so every holder of Instance sees the new data, and IsLoaded reports whether both lists are
 * present.
 */
namespace ElveRo.PG5.DDC_Add_On.Bacnet.Types
{
    using System.IO;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;
    using System.Collections.Generic;

    [DataContract]
    internal class BacnetTypeConfiguration
    {
        private static readonly object crationLock = new object();

        /// <summary>
        /// Volatile so that the unlocked first check in Instance sees a fully published object.
        /// </summary>
        private static volatile BacnetTypeConfiguration instance = null;

        private BacnetTypeConfiguration()
        {
        }

        internal static BacnetTypeConfiguration Instance
        {
            get
            {
                // Double-checked creation: the lock is taken only while no instance exists, and
                // the second check stops two racing threads from creating two objects.
                if (instance == null)
                {
                    lock (crationLock)
                    {
                        if (instance == null)
                        {
                            instance = new BacnetTypeConfiguration();
                        }
                    }
                }

                return instance;
            }
        }

        [DataMember]
        public Dictionary<string, string[]> RefeferenceProperties
        {
            get;
            private set;
        }

        [DataMember]
        public string[] NonTranslatableTypes
        {
            get;
            private set;
        }

        public string ToJson()
        {
            string result = null;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                DataContractJsonSerializer ds = new DataContractJsonSerializer(typeof(BacnetTypeConfiguration));
                ds.WriteObject(memoryStream, this);
                // Rewound so the reader starts at the serialized text instead of at the end of the
                // stream.
                memoryStream.Position = 0;
                using (StreamReader reader = new StreamReader(memoryStream))
                {
                    result = reader.ReadToEnd();
                }
            }

            return result;
        }

        public void LoadFromJson(string jsonString)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            using (StreamWriter writer = new StreamWriter(memoryStream))
            {
                writer.Write(jsonString);
                // Flush pushes the written text into the memory stream before it is rewound and
                // read.
                writer.Flush();
                memoryStream.Position = 0;

                DataContractJsonSerializer ds = new DataContractJsonSerializer(typeof(BacnetTypeConfiguration));
                var obj = (BacnetTypeConfiguration)ds.ReadObject(memoryStream);

                // The serializer returns a new object, so its two members are copied onto this
                // instance rather than replacing it.
                RefeferenceProperties = obj.RefeferenceProperties;
                NonTranslatableTypes = obj.NonTranslatableTypes;
            }
        }

        public bool IsLoaded()
        {
            // Both lists are null until LoadFromJson sets them; JSON missing either member leaves
            // that list null and makes this false.
            return RefeferenceProperties != null && NonTranslatableTypes != null;
        }
    }
}
