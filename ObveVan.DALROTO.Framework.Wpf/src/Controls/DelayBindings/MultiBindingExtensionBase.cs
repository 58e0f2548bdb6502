/*
 * Holds one MultiBinding per instance and returns that same object from both properties, so
 * bindings and settings added through MultiBinding are exactly what BindingBase hands to the base
 * class.
 */
using System.Windows.Data;

namespace ObveVan.DALROTO.Framework.Wpf.Controls.DelayBindings
{
    /// <summary>
    /// Base for markup extensions that wrap a MultiBinding.
    /// </summary>
    public abstract class MultiBindingExtensionBase : BindingBaseExtensionBase
    {
        private readonly MultiBinding _multiBinding = new MultiBinding();

        public MultiBinding MultiBinding
        {
            get { return _multiBinding; }
        }

        protected override BindingBase BindingBase
        {
            get { return _multiBinding; }
        }
    }
}
