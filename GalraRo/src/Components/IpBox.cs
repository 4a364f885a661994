using System.Net;
using System.Windows.Forms;

namespace GalraRo.Components
{
    /// <summary>
    /// Input box for an IPv4 address in dotted form (a.b.c.d).
    /// </summary>
    public class IpBox : UserControl, IpBox_Control
    {
        private readonly TextBox tb_IP;

        public IpBox()
        {
            tb_IP = new TextBox { Dock = DockStyle.Fill, MaxLength = 15 };
            Controls.Add(tb_IP);
            Height = tb_IP.PreferredHeight;
        }

        /// <summary>
        /// The address as entered, in dotted form.
        /// </summary>
        public string IP
        {
            get { return tb_IP.Text; }
            set { tb_IP.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// The entered address; 0.0.0.0 while the text is no valid address.
        /// </summary>
        public IPAddress GetIPAddress
        {
            get
            {
                IPAddress address;
                return IPAddress.TryParse(IP.Replace(" ", ""), out address) ? address : IPAddress.Any;
            }
            set { IP = value == null ? string.Empty : value.ToString(); }
        }
    }
}
