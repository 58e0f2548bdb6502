/*
 * A typed freezable list of DelayBindingController items that adds nothing to the
 * FreezableCollection it extends.
 */
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;

namespace ObveVan.DALROTO.Framework.Wpf.Controls.DelayBindings.DelayBinding
{
    public class DelayBindingControllerCollection : FreezableCollection<DelayBindingController>
    {
        public DelayBindingControllerCollection()
        {
        }
    }
}
