namespace GalraRo.Components
{
    /// <summary>
    /// The numeric up/down box of the configurator's dialogs: the one of the datatype editors
    /// (ExtendedComponents.ExtNumericUpDown) under the name the dialogs use.
    /// </summary>
    public class ExtNumericUpDown : ExtendedComponents.ExtNumericUpDown
    {
    }
}
