/*
 * Holds one parsed notification destination: valid days, time window, recipient, process id,
 * confirmation flag and transitions.
 */
namespace DalmeVio.Parser
{
	public class BACnetDestination
	{
		public byte[] ValidDays { get; set; }
		public byte[] FromTime { get; set; }
		public byte[] ToTime { get; set; }
		public BacTypes.BaCnetRecipient Recipient;
		public uint ProcessId { get; set; }
		public bool IssueConfNotification { get; set; }
		public byte[] Transitions { get; set; }
	}
}
