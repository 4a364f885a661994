/*
 * Loads GalraRo.ini from the PG5 local directory on construction and exposes two settings stored
 * in its MainConfig section. Changes are written back only when Save is called.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ElveRo.PG5;


namespace GalraRo
{
    /// <summary>
    /// To store the configuration in GalraRo.ini.
    /// </summary>
    class ConfigGeneral
    {
        private readonly IniFile _ini;
        private readonly string _path;

        internal ConfigGeneral(PCD3Config conf)
        {
            _path = Path.Combine(SaiaLib.GetSaiaPG5LocalDirectory(), @"GalraRo.ini");
            _ini = IniFile.Read(_path);
        }

        internal void Save()
        {
            _ini.Write(_path);
        }
        internal bool bSimpleMode
        {
            get { return false; }
            set
            {
                // True is written as "simple" and false as "expert" in MainConfig/Mode.
                var mode = value ? "simple" : "expert";
                _ini["MainConfig"]["Mode"] = mode;
            }
        }

        internal bool bHexPorts
        {
            // The comparison ignores case, so "HEX" or "Hex" also read as true; any other text
            // reads as false.
            get { return string.Compare(_ini["MainConfig"]["Ports"], "hex", StringComparison.OrdinalIgnoreCase) == 0; }
            set 
            {
                var mode = value ? "hex" : "dec";
                _ini["MainConfig"]["Ports"] = mode;
            }
        }
    }
}
