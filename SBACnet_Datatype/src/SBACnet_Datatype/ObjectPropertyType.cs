/*
 * Describes one property by its name, an integer type code and whether it is an array; ToString
 * returns the name, so list controls show it by name.
 */
namespace SBACnet_Datatype
{
	/// <summary>
	/// Summary description for ObjectPropertyType.
	/// </summary>
	public class ObjectPropertyType
	{
		public string name;
		public int type;
		public bool isArray;
		/// <summary>
		/// isArray defaults to false here.
		/// </summary>
		public ObjectPropertyType(string sName, int nType)
		{
			name = sName;
			type = nType;
            isArray = false;
		}

		public ObjectPropertyType(string sName, int nType, bool array)
		{
			name = sName;
			type = nType;
            isArray = array;
		}

		public override string ToString()
		{
			return name;
		}
	}
}
