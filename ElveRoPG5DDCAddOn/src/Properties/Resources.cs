using System.Globalization;
using System.Resources;

namespace ElveRo.PG5.DDC_Add_On.Properties
{
    /// <summary>
    /// The resources of Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("ElveRo.PG5.DDC_Add_On.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// JSON of the BACnet type configuration: the reference properties per type and the types
        /// whose ids are never translated.
        /// </summary>
        internal static string bacnetTypesConfiguration
        {
            get { return ResourceManager.GetString("bacnetTypesConfiguration", Culture); }
        }
    }
}
