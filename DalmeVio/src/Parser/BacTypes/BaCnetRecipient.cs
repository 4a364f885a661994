/*
 * Holds a BACnet notification recipient, tagged as a device or an address. All properties are
 * freely settable and none is checked against the chosen RecipientType.
 */
namespace DalmeVio.Parser.BacTypes
{
    public class BaCnetRecipient
    {
        #region Enumerations

        public enum RecipientTypeEnum
        {
            Device,
            Address
        }

        #endregion

        #region Properties

        public RecipientTypeEnum RecipientType { get; set; }
        public string ObjName { get; set; }
        public uint ObjInst { get; set; }
        public ushort Network { get; set; }
        public byte[] Mac { get; set; }
        public bool IsLocal { get; set; }

        #endregion
    }
}
