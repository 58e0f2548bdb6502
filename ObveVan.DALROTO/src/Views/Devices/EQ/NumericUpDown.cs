using ObveVan.DALROTO.Framework.Wpf.Controls;

namespace ObveVan.DALROTO.Views.Devices.EQ
{
    /// <summary>
    /// The numeric entry of the per-filter EQ editors: the framework's NumericTextBox (arrow keys
    /// and wheel step the value) under the name those editors use.
    /// </summary>
    public class NumericUpDown : NumericTextBox
    {
    }
}
