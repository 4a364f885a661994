/*
 * Represents an object entry that belongs to a numbered client and puts that number in front of
 * its title.
 */
namespace ElveRo.PG5.DDC_Add_On.Bacnet.Entities
{
    internal class ClientObject : ObjectEntry
    {
        /// <summary>
        /// The placeholders are client id, type and index, so client 7, type "AI" and index 3 give
        /// "7.AI 3".
        /// </summary>
        private const string FormatString = "{0}.{1} {2}";

        internal ClientObject(uint clientId, string type, uint index, FileSource source) : base(type, index, source)
        {
            ClientId = clientId;
        }

        private ClientObject(ClientObject other) : base(other)
        {
            ClientId = other.ClientId;
        }

        internal uint ClientId { get; private set; }

        public override string GetTitle()
        {
            return string.Format(FormatString, ClientId, Type, Index);
        }

        public override IBacnetFileEntry SimpleCopy()
        {
            return new ClientObject(this);
        }
    }
}
