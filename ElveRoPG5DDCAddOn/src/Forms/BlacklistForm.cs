/*
 * Lists one combined entry and then every type. Choosing an entry fills the checked list with its
 * properties, checked where the entry already ignores them, and each check the user changes goes
 * straight to that entry through SetIgnore. The list box holds only display texts, and _items,
 * kept in the same order, maps the selected index back to the type info. All edits change the
 * types held by the DataManager in memory, and nothing is written until OK or Export.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ElveRo.PG5.DDC_Add_On.Bacnet.Types;
using ElveRo.PG5.DDC_Add_On.DataAccess;
using ElveRo.PG5.DDC_Add_On.Worker;

namespace ElveRo.PG5.DDC_Add_On.Forms
{
    /// <summary>
    /// Edits the blacklist of the device: per type (or for all types at once) the properties an
    /// update leaves alone (checked). Import and export read and write a blacklist file; OK saves
    /// the blacklist into the device file, Cancel reloads the types.
    /// </summary>
    internal class BlacklistForm : Form
    {
        /// <summary>
        /// Name of the combined entry that stands for all types; its display text is the second
        /// constructor argument in FillTypes.
        /// </summary>
        private const string AllTypes = "*";

        private readonly DataManager _dataManager;
        private readonly ListBox _types = new ListBox { Dock = DockStyle.Left, Width = 220 };
        private readonly CheckedListBox _properties = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        private readonly Label _related = new Label { Dock = DockStyle.Bottom, AutoSize = true };
        /// <summary>
        /// Kept in the same order as the list box items, so _types.SelectedIndex indexes straight
        /// into it; the key is the text shown.
        /// </summary>
        private readonly List<KeyValuePair<string, IBacnetTypeInfo>> _items = new List<KeyValuePair<string, IBacnetTypeInfo>>();
        /// <summary>
        /// Property list of each entry, taken once in FillTypes and read again whenever the
        /// selection changes.
        /// </summary>
        private readonly Dictionary<IBacnetTypeInfo, List<string>> _typeProperties = new Dictionary<IBacnetTypeInfo, List<string>>();
        /// <summary>
        /// True while FillProperties rebuilds the list, so OnItemCheck passes none of the checks
        /// set during the rebuild on to the type.
        /// </summary>
        private bool _filling;

        internal BlacklistForm(DataManager dataManager)
        {
            _dataManager = dataManager;
            Text = "Blacklist";
            Width = 700;
            Height = 500;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            AddButton(buttons, "Import...", Import);
            AddButton(buttons, "Export...", Export);
            // Edits only change the types in memory; this saves them with the rest of the device
            // data into the device file before closing.
            AddButton(buttons, "OK", () => { _dataManager.SaveDeviceData(CmdsWorker.DeviceFile); DialogResult = DialogResult.OK; });
            AddButton(buttons, "Cancel", () => { _dataManager.LoadTypes(); DialogResult = DialogResult.Cancel; });

            // Docked controls added later are laid out first, so the fill list added first takes
            // whatever space the left list and the bottom label and buttons leave.
            Controls.Add(_properties);
            Controls.Add(_types);
            Controls.Add(_related);
            Controls.Add(buttons);

            // Handlers are hooked up only after the list is filled; selecting index 0 afterwards
            // raises SelectedIndexChanged and so shows the combined entry's properties at once.
            FillTypes();
            _types.SelectedIndexChanged += (s, e) => FillProperties();
            _properties.ItemCheck += OnItemCheck;
            _properties.SelectedIndexChanged += (s, e) => ShowRelatedTypes();
            if (_types.Items.Count > 0)
            {
                _types.SelectedIndex = 0;
            }
        }

        private static void AddButton(FlowLayoutPanel panel, string text, System.Action click)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += (s, e) => click();
            panel.Controls.Add(button);
        }

        /// <summary>
        /// The combined entry for all types first, then each type.
        /// </summary>
        private void FillTypes()
        {
            BacnetTypes types = _dataManager.Types;
            var combined = new CombinedBacnetTypeInfo(AllTypes, "All types");
            // Every distinct property of any type is related to each type that has it, so the
            // combined entry can later name the types behind one property.
            foreach (var property in types.AllTypes.SelectMany(t => t.Properties).Distinct())
            {
                foreach (var type in types.GetBacnetTypesWithProperty(property))
                {
                    combined.RelatePropertyToType(property, type);
                }
            }

            _items.Add(new KeyValuePair<string, IBacnetTypeInfo>(combined.Name, combined));
            _typeProperties[combined] = combined.Properties;
            // Types follow, sorted by their type code and shown as code plus name, for example a
            // type AI named Analog Input as "AI (Analog Input)".
            foreach (var type in types.AllTypes.OrderBy(t => t.Type))
            {
                _items.Add(new KeyValuePair<string, IBacnetTypeInfo>(string.Format("{0} ({1})", type.Type, type.Name), type));
                _typeProperties[type] = type.Properties;
            }

            // Only the display texts go into the list box; SelectedType finds the type info
            // through _items.
            _types.Items.AddRange(_items.Select(i => (object)i.Key).ToArray());
        }

        private IBacnetTypeInfo SelectedType
        {
            // SelectedIndex is -1 when nothing is selected, which gives null.
            get { return _types.SelectedIndex < 0 ? null : _items[_types.SelectedIndex].Value; }
        }

        private void FillProperties()
        {
            _filling = true;
            _properties.Items.Clear();
            var type = SelectedType;
            if (type != null)
            {
                foreach (var property in _typeProperties[type])
                {
                    // Each item starts checked when the entry already ignores that property.
                    _properties.Items.Add(property, type.IsIgnored(property));
                }
            }
            _filling = false;
        }

        private void OnItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (!_filling && SelectedType != null)
            {
                // ItemCheck fires before the item's state changes, so the new state has to come
                // from e.NewValue.
                SelectedType.SetIgnore((string)_properties.Items[e.Index], e.NewValue == CheckState.Checked);
            }
        }

        /// <summary>
        /// For the combined entry: the types that have the selected property.
        /// </summary>
        private void ShowRelatedTypes()
        {
            var combined = SelectedType as CombinedBacnetTypeInfo;
            // Empty unless the combined entry and a property are both selected.
            _related.Text = combined == null || _properties.SelectedItem == null
                ? string.Empty
                : combined.AllTypesWithPropertyToString((string)_properties.SelectedItem);
        }

        private void Import()
        {
            using (var dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The read blacklist is added to the types in memory and the list is refilled
                    // so the checks show it; OK saves it into the device file.
                    BacnetTypesHelper.AddBlacklistData(_dataManager.Types, new BlacklistReaderWriter().Read(dialog.FileName));
                    FillProperties();
                }
            }
        }

        private void Export()
        {
            using (var dialog = new SaveFileDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Exports the state in memory, including checks not yet saved with OK.
                    new BlacklistReaderWriter().Write(dialog.FileName, BacnetTypesHelper.ExtractBlackListData(_dataManager.Types));
                }
            }
        }
    }
}
