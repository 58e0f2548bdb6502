/*
 * A Binding that sets its converter culture at construction to the creating thread's current
 * culture, so converters and string formats use that culture instead of the target element's
 * Language, which defaults to en-US.
 */
using System.Windows.Data;
using System.Windows.Markup;

namespace ObveVan.DALROTO.Framework.Wpf.Controls
{
    public class CultureBinding : Binding
    {
        public CultureBinding()
            : base()
        {
            this.ConverterCulture = System.Globalization.CultureInfo.CurrentCulture;
        }

        public CultureBinding(string path)
            : base(path)
        {
            this.ConverterCulture = System.Globalization.CultureInfo.CurrentCulture;
        }
    }
}
