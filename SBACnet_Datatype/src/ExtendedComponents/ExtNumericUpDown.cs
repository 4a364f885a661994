using System.Windows.Forms;

namespace ExtendedComponents
{
    /// <summary>
    /// The numeric up/down box of the editors (also used by the configurator); the editors use
    /// only the members of NumericUpDown.
    /// </summary>
    public class ExtNumericUpDown : NumericUpDown
    {
    }
}
