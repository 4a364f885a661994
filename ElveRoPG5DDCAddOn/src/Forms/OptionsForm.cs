/*
 * Edits copies of three settings objects, one tab each, so closing without OK leaves the live
 * settings untouched; OK copies every edited value back through Update.
 */
using System;
using System.Windows.Forms;
using ElveRo.PG5.DDC_Add_On.Common.Properties;
using ElveRo.PG5.DDC_Add_On.Properties;

namespace ElveRo.PG5.DDC_Add_On.Forms
{
    /// <summary>
    /// Shows copies of the settings objects in property grids (texts from the language file's
    /// OptionsForm section); OK copies them back and saves the settings.
    /// </summary>
    internal class OptionsForm : Form
    {
        private readonly IPropertyUpdate[] _settings =
        {
            SerializedSettings.Instance.BacnetProps,
            SerializedSettings.Instance.DocuProps,
            SerializedSettings.Instance.DeviceProps
        };

        private readonly IPropertyUpdate[] _copies;

        internal OptionsForm()
        {
            Text = "Options";
            Width = 500;
            Height = 500;

            var tabs = new TabControl { Dock = DockStyle.Fill };
            _copies = new IPropertyUpdate[_settings.Length];
            for (int i = 0; i < _settings.Length; i++)
            {
                // Each copy is created from the setting's runtime type, which needs a
                // parameterless constructor, and is then filled through Update.
                _copies[i] = (IPropertyUpdate)Activator.CreateInstance(_settings[i].GetType());
                _copies[i].Update(_settings[i]);

                // The tab title is the type name without "Properties", so a type named
                // BacnetProperties would show as "Bacnet".
                var page = new TabPage(_settings[i].GetType().Name.Replace("Properties", ""));
                page.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = _copies[i] });
                tabs.TabPages.Add(page);
            }

            // The dialog closes after the Click handler has run, so Save is done before ShowDialog
            // returns OK.
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            ok.Click += (s, e) => Save();
            Controls.Add(tabs);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        private void Save()
        {
            for (int i = 0; i < _settings.Length; i++)
            {
                // Copies the edited values back into the live objects, pairing each copy with the
                // setting at the same index.
                _settings[i].Update(_copies[i]);
            }

            SerializedSettings.Instance.SaveProperties();
            Settings.Default.Save();
        }
    }
}
