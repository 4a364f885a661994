using System;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace GalraRo
{
    /// <summary>
    /// Base class store Standard setting.
    /// Derived class: PCD3Device, PCD3Object
    /// </summary>
    public class Base_D_O_P
    {
        private string m_standard = string.Empty;

        public Base_D_O_P()
        {
            m_standard = string.Empty;
        }

        public string Standard {
            get { return m_standard; }
            internal set { m_standard = value; }
        }

        /// <summary>
        /// determines if the device / object is supported by the application.
        /// based on the value of standard.
        /// </summary>
        /// <param name="deviceStandard">standard number of the device in the network.</param>
        /// <returns></returns>
        public bool isStdNotSupported(string deviceStandard)
        {
            // An empty Standard means no restriction, so every device standard is reported as
            // supported.
            if (Standard.Length > 0)
            {
                int minStd = 0;
                int maxStd = 0;
                int detStdNum;

                // A device standard that is not a number parses as 0.
                Int32.TryParse(deviceStandard, out detStdNum);

                string[] stdrange = Standard.Split('-');
                switch (stdrange.Length)
                {
                    // "min-max" form, e.g. "3-7": standards 3 through 7 are supported and 2 or 8
                    // are not.
                    case 2:
                        {
                            // Min & Max
                            Int32.TryParse(stdrange[0], out minStd);
                            Int32.TryParse(stdrange[1], out maxStd);

                            // verify the range.
                            return !(minStd <= detStdNum && detStdNum <= maxStd);
                        }
                    // A single value is a minimum, e.g. "5": device standard 4 is unsupported, and
                    // 5 or higher is supported.
                    case 1:
                        {
                            Int32.TryParse(stdrange[0], out maxStd);
                        }
                        break;
                }
  
                // With three or more dash-separated parts maxStd stays 0, so only negative device
                // standards are reported unsupported.
                return detStdNum < maxStd;
            }
            return false;
        }
    }
}
