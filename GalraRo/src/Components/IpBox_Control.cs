/*
 * Declares a toolbox-marked interface whose single read-write property lets callers get or set an
 * IPAddress.
 */
#region Uses

using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Net;
using System.ComponentModel.Design;
using GalraRo.Reflection;

#endregion

namespace GalraRo.Components
{
	[ToolboxItem(true)]
	internal interface IpBox_Control  
	{
		IPAddress GetIPAddress
		{
			get;
			set;
		}
	}
}
