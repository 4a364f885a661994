/*
 * Holds blacklist entries keyed by name, each with a flag, plus a BACnet standard string.
 */
using System.Collections.Generic;

namespace ElveRo.PG5.DDC_Add_On.Common
{
	public class BlackListData
	{
		public Dictionary<string, bool> BlackList { get; private set; }

		public string BacnetStandard
		{
			get;
			set;
		}

		public BlackListData()
		{
			BlackList = new Dictionary<string, bool>();
		}
	}
}
