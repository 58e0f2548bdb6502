/*
 * Wraps a WPF BindingBase supplied by a subclass so it can be used as a markup extension. Each
 * public binding setting reads and writes that BindingBase directly, and ProvideValue hands the
 * work to the BindingBase's own ProvideValue. Subclasses also apply the binding from code through
 * SetBinding.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace ObveVan.DALROTO.Framework.Wpf.Controls.DelayBindings
{
    public abstract class BindingBaseExtensionBase : MarkupExtension
    {
        protected BindingBaseExtensionBase()
        {
        }

        /// <summary>
        /// Every forwarding property reads this. If a subclass returned a new object on each read,
        /// values set through those properties would be lost.
        /// </summary>
        protected abstract BindingBase BindingBase { get; }

        [DefaultValue(null)]
        public object FallbackValue
        {
            get { return BindingBase.FallbackValue; }
            set { BindingBase.FallbackValue = value; }
        }

        [DefaultValue("")]
        public string BindingGroupName
        {
            get { return BindingBase.BindingGroupName; }
            set { BindingBase.BindingGroupName = value; }
        }

        [DefaultValue(null)]
        public string StringFormat
        {
            get { return BindingBase.StringFormat; }
            set { BindingBase.StringFormat = value; }
        }

        public object TargetNullValue
        {
            get { return BindingBase.TargetNullValue; }
            set { BindingBase.TargetNullValue = value; }
        }

        public override object ProvideValue(IServiceProvider provider)
        {
            return BindingBase.ProvideValue(provider);
        }

        public abstract void SetBinding(
          DependencyObject targetObject,
          DependencyProperty targetProperty);
    }
}
