/*
 * Routes debug text to one replaceable callback; send does nothing while no callback is assigned.
 */
namespace SBACnet_Datatype
{
    public delegate void SendDebugMessageDel(string message);

    public static class DebugMessage
    {
        private static SendDebugMessageDel m_message = null;

        public static SendDebugMessageDel Message
        {
            get { return DebugMessage.m_message; }
            set { DebugMessage.m_message = value; }
        }
        public static void send(string message)
        {
            // With no handler set, the message is dropped.
            if (Message != null)
		        Message(message);
        }
    }
}
