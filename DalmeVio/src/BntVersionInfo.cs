using System;

using ElveRo.PG5;

namespace DalmeVio
{
    /// <summary>
    /// Versioning Information
    /// </summary>
    public class BntVersionInfo : ICloneable
    {
        /// <summary>
        /// BACnet Standard
        /// </summary>
        public string Standard { get; protected set; }
        /// <summary>
        /// Major Version
        /// </summary>
        public uint Major { get; protected set; }
        /// <summary>
        /// Minor Version
        /// </summary>
        public uint Minor { get; protected set; }

        /// <summary>
        /// Char-set name
        /// </summary>
        public string CharSet { get; set; }

        /// <summary>
        /// Protocol Version
        /// </summary>
        public byte ProtocolVersion { get; protected set; }
        /// <summary>
        /// Protocol Revision
        /// </summary>
        public byte ProtocolRevision { get; protected set; }

        /// <summary>
        /// Protocol.
        /// </summary>
        /// <value>
        /// The protocol.
        /// </value>
        public ushort Protocol { get { return BitConverter.ToUInt16(new byte[] { ProtocolRevision, ProtocolVersion }, 0); } }

        /// <summary>
        /// Initializes a new instance of the <see cref="BntVersionInfo"/> class.
        /// </summary>
        /// <param name="ini">The ini.</param>
        public BntVersionInfo(IniFile ini)
        {
            this.parse(ini);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BntVersionInfo" /> class.
        /// </summary>
        /// <param name="standard">The standard.</param>
        /// <param name="charset">The charset.</param>
        public BntVersionInfo(string standard = "2014", string charset = "UTF8")
        {
            this.Standard = standard;
            this.CharSet  = charset;

            // Protocol values always come from the standard; this constructor cannot override
            // them.
            this.DeriveFromStandard();
        }

        /// <summary> Parses the specified ini.</summary>
        /// <param name="ini">The ini.</param>
        protected void parse(IniFile ini)
        {
            this.Standard = ini.GetEntryValue("header", "standard", string.Empty);
            uint ma;
            // The INI key is spelled "mayor-version"; a missing or unparsable value becomes 0.
            uint.TryParse(ini.GetEntryValue("header", "mayor-version", "0"), out ma);
            uint mi;
            uint.TryParse(ini.GetEntryValue("header", "minor-version", "0"), out mi);

            this.Major = ma;
            this.Minor = mi;
            this.CharSet = ini.GetEntryValue("header", "character_set", "UTF8");

            // Must run before the protocol keys are read, because the standard-derived values
            // serve as their defaults.
            this.DeriveFromStandard();

            uint protocolVer;
            uint protocolRev;
            uint.TryParse(ini.GetEntryValue("header", "protocol-version", ProtocolVersion.ToString()), out protocolVer);
            uint.TryParse(ini.GetEntryValue("header", "protocol-revision", ProtocolRevision.ToString()), out protocolRev);
            // Convert.ToByte throws OverflowException when the INI gives a value above 255.
            this.ProtocolVersion = Convert.ToByte(protocolVer);
            this.ProtocolRevision = Convert.ToByte(protocolRev);
        }

        private void DeriveFromStandard()
        {
            // Any standard other than "2014", including an empty one, gets revision 9.
            switch (this.Standard)
            {
                case "2014":
                    this.ProtocolVersion = 0x01;
                    this.ProtocolRevision = 0x0e;
                    break;
                default:
                    this.ProtocolVersion = 0x01;
                    this.ProtocolRevision = 0x09;
                    break;
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            return string.Format("Standard={0} Version={1} Revision={2} CharacterSet={3})", Standard, ProtocolVersion, ProtocolRevision, CharSet);
        }
        #region ICloneable Members
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public object Clone()
        {
            // A shallow copy is enough because every member is a value type or an immutable
            // string.
            return this.MemberwiseClone();
        }
        #endregion ICloneable Members
    }
}
