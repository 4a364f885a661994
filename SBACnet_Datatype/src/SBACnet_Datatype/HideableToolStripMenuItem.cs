using System.Windows.Forms;

namespace SBACnet_Datatype
{
	/// <summary>
	/// Stellt ein erweitertes ToolStripMenuItem dar, in dem es möglich ist, die Sichtbarkeit gekoppelt an die 
	/// Eigenschaft Enabled zu setzen
	/// </summary>
	internal class HideableToolStripMenuItem : ToolStripMenuItem
	{
		#region Membervariablen

		private bool _hideWhenDisabled;

		#endregion

		#region Eigenschaften

		/// <summary>
		/// Legt fest, ob der Menüeintrag versteckt oder nur deaktiviert werden soll
		/// </summary>
		internal bool HideWhenDisabled
		{
			get { return _hideWhenDisabled; }
			set
			{
				_hideWhenDisabled = value;
			}
		}

		public override bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			// With HideWhenDisabled set, visibility follows every Enabled assignment. Changing
			// HideWhenDisabled alone leaves visibility as it is until Enabled is next set.
			set
			{
				base.Enabled = value;
				if (_hideWhenDisabled)
				{
					SetVisibleCore(value);
				}
			}
		}

		#endregion

	}

}
