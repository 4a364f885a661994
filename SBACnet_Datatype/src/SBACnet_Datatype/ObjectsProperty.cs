/*
 * Couples an ObjectPropertyType with a vType and an optional string array of values, which stays
 * null unless the three-argument constructor supplies it; ToString shows the property's name.
 */
using System;

namespace SBACnet_Datatype
{
	public class ObjectsProperty
	{
		public ObjectPropertyType prop;
		public ValueType vType;
        public String[] Values = null;

		public ObjectsProperty(ObjectPropertyType pType, ValueType vtype)
		{
			prop = pType;
			vType = vtype;
		}
        public ObjectsProperty(ObjectPropertyType pType, ValueType vtype, String[] vals)
        {
            prop = pType;
            vType = vtype;
            Values = vals;
        }

		public override string ToString()
		{
			return prop.name;
		}
	}
}
