/*
 * Device section entry whose copy uses the ObjectEntry copy constructor, so properties are
 * duplicated and no corresponding entry is kept.
 */
namespace ElveRo.PG5.DDC_Add_On.Bacnet.Entities
{
    /// <summary>
    /// The server device section [DE n].
    /// </summary>
    internal class DeviceObject : ObjectEntry
    {
        internal DeviceObject(string type, uint index, FileSource source) : base(type, index, source)
        {
        }

        private DeviceObject(DeviceObject other) : base(other)
        {
        }

        public override string GetTitle()
        {
            // A Type of "DE" with Index 3 gives the title "DE 3".
            return string.Format("{0} {1}", Type, Index);
        }

        public override IBacnetFileEntry SimpleCopy()
        {
            return new DeviceObject(this);
        }
    }
}
