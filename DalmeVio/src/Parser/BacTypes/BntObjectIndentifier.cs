/*
 * Mutable pair of an object name and a number, built by BntObjectIndentifierListParser.
 */
namespace DalmeVio.Parser.BacTypes {
	public class BntObjectIndentifier {
		public string ObjectName { get; set; }
		public uint ObjectId { get; set; }

		public BntObjectIndentifier(string objectName, uint objectId) {
			this.ObjectName = objectName;
			this.ObjectId = objectId;
		}
	}
}
