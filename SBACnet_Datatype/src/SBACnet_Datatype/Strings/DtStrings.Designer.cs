namespace SBACnet_Datatype.Strings
{
	/// <summary>
	///   A strongly-typed resource class, for looking up localized strings.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal class DtStrings
	{
		internal static string ASK_OBJ_CHANGE_DEL_LIST
		{
			get
			{
				 return ResourceManager.GetString("ASK_OBJ_CHANGE_DEL_LIST", resourceCulture);
			}
		}
		internal static string DEL_ELEMENT
		{
			get
			{
				 return ResourceManager.GetString("DEL_ELEMENT", resourceCulture);
			}
		}
		internal static string ERR_BUILD_WEEKLY_SCHEDULE
		{
			get
			{
				 return ResourceManager.GetString("ERR_BUILD_WEEKLY_SCHEDULE", resourceCulture);
			}
		}
		internal static string ERR_OBJTYPE_NOT_SUPPORTED
		{
			get
			{
				 return ResourceManager.GetString("ERR_OBJTYPE_NOT_SUPPORTED", resourceCulture);
			}
		}
		internal static string ERR_PARSE_ACCUMULATOR
		{
			get
			{
				 return ResourceManager.GetString("ERR_PARSE_ACCUMULATOR", resourceCulture);
			}
		}
		internal static string ERR_PARSE_CAL_ENTRY
		{
			get
			{
				 return ResourceManager.GetString("ERR_PARSE_CAL_ENTRY", resourceCulture);
			}
		}
		internal static string ERR_PARSE_CALENDAR_REF
		{
			get
			{
				 return ResourceManager.GetString("ERR_PARSE_CALENDAR_REF", resourceCulture);
			}
		}
		internal static string ERR_PARSE_DATETIME
		{
			get
			{
				 return ResourceManager.GetString("ERR_PARSE_DATETIME", resourceCulture);
			}
		}
		internal static string ERR_PARSE_DEVICE_ENTRY
		{
			get
			{
				 return ResourceManager.GetString("ERR_PARSE_DEVICE_ENTRY", resourceCulture);
			}
		}
		internal static string ERR_PARSE_EVENT_TRANSITION_BITS
		{
			get
			{
				 return ResourceManager.GetString("ERR_PARSE_EVENT_TRANSITION_BITS", resourceCulture);
			}
		}
		internal static string ERR_PARSE_LIMIT_ENABLE
		{
			get
			{
				 return ResourceManager.GetString("ERR_PARSE_LIMIT_ENABLE", resourceCulture);
			}
		}
		internal static string ERR_PARSE_OBJ_ID
		{
			get
			{
				 return ResourceManager.GetString("ERR_PARSE_OBJ_ID", resourceCulture);
			}
		}
		internal static string ERR_PARSE_OBJ_TYPES_SUPP
		{
			get
			{
				 return ResourceManager.GetString("ERR_PARSE_OBJ_TYPES_SUPP", resourceCulture);
			}
		}
		internal static string ERR_PARSE_OBJPROPREF
		{
			get
			{
				 return ResourceManager.GetString("ERR_PARSE_OBJPROPREF", resourceCulture);
			}
		}
		internal static string ERR_PARSE_PRIORITY_ARRAY
		{
			get
			{
				 return ResourceManager.GetString("ERR_PARSE_PRIORITY_ARRAY", resourceCulture);
			}
		}
		internal static string ERR_PARSE_PRIORITY_VALUES
		{
			get
			{
				 return ResourceManager.GetString("ERR_PARSE_PRIORITY_VALUES", resourceCulture);
			}
		}
		internal static string ERR_PARSE_READ_ACC_SPEC
		{
			get
			{
				 return ResourceManager.GetString("ERR_PARSE_READ_ACC_SPEC", resourceCulture);
			}
		}
		internal static string ERR_PARSE_SERV_SUPPORTED
		{
			get
			{
				 return ResourceManager.GetString("ERR_PARSE_SERV_SUPPORTED", resourceCulture);
			}
		}
		internal static string ERR_PARSE_SPEC_EVENT
		{
			get
			{
				 return ResourceManager.GetString("ERR_PARSE_SPEC_EVENT", resourceCulture);
			}
		}
		internal static string ERR_PARSE_STATUS_FLAGS
		{
			get
			{
				 return ResourceManager.GetString("ERR_PARSE_STATUS_FLAGS", resourceCulture);
			}
		}
		internal static string ERR_PARSE_TIME_STRING
		{
			get
			{
				 return ResourceManager.GetString("ERR_PARSE_TIME_STRING", resourceCulture);
			}
		}
		internal static string ERR_PARSE_TIMESTAMP
		{
			get
			{
				 return ResourceManager.GetString("ERR_PARSE_TIMESTAMP", resourceCulture);
			}
		}
		internal static string ERR_PARSE_WEEKLY_SCHEDULE
		{
			get
			{
				 return ResourceManager.GetString("ERR_PARSE_WEEKLY_SCHEDULE", resourceCulture);
			}
		}
		internal static string ERR_PROP_NOT_SUPP
		{
			get
			{
				 return ResourceManager.GetString("ERR_PROP_NOT_SUPP", resourceCulture);
			}
		}
		internal static string ERR_PROP_NOT_SUPP_OBJ
		{
			get
			{
				 return ResourceManager.GetString("ERR_PROP_NOT_SUPP_OBJ", resourceCulture);
			}
		}
		internal static string ERROR_HEAD
		{
			get
			{
				 return ResourceManager.GetString("ERROR_HEAD", resourceCulture);
			}
		}
		internal static string EVTMESSAGE_ERR
		{
			get
			{
				 return ResourceManager.GetString("EVTMESSAGE_ERR", resourceCulture);
			}
		}
		internal static string HELPKEY_EDIT_PROP
		{
			get
			{
				 return ResourceManager.GetString("HELPKEY_EDIT_PROP", resourceCulture);
			}
		}
		internal static string OBJ_CHANGED_HEAD
		{
			get
			{
				 return ResourceManager.GetString("OBJ_CHANGED_HEAD", resourceCulture);
			}
		}
		internal static string WARNING_HEAD
		{
			get
			{
				 return ResourceManager.GetString("WARNING_HEAD", resourceCulture);
			}
		}
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		internal DtStrings()
		{
		}
		
		/// <summary>
		///   Returns the cached ResourceManager instance used by this class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SBACnet_Datatype.Strings.DtStrings", typeof(DtStrings).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		/// <summary>
		///   Overrides the current thread's CurrentUICulture property for all
		///   resource lookups using this strongly typed resource class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}
	}
}
