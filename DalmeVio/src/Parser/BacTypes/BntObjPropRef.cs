/*
 * Immutable reference to one property of an object, with optional array index, or an empty marker.
 */
namespace DalmeVio.Parser.BacTypes {
	public class BntObjPropRef {

		public uint ObjectId { get; private set; }
		public uint ObjectInst { get; private set; }
		public uint PropertyId { get; private set; }
		public uint? Index { get; private set; }

		/// <summary>
		/// Only the parameterless constructor sets this, leaving the ids zero and Index null.
		/// </summary>
		public bool isEmpty { get; private set; }


		public BntObjPropRef(uint objectId, uint objectInst, uint propertyId, uint? index = null) {
			isEmpty = false;
			this.PropertyId = propertyId;
			this.ObjectId = objectId;
			this.ObjectInst = objectInst;
			this.Index = index;
		}

		public BntObjPropRef() {
			isEmpty = true;
		}
	}
}
