using System.Windows;

namespace ObveVan.DALROTO.Framework.Wpf.Controls.DelayBindings.DelayBinding
{
    /// <summary>
    /// Keeps the delay binding controllers of an object in an attached property.
    /// </summary>
    public static class DelayBindingManager
    {
        public static readonly DependencyProperty DelayBindingControllersProperty =
            DependencyProperty.RegisterAttached("DelayBindingControllers", typeof(DelayBindingControllerCollection), typeof(DelayBindingManager));

        /// <summary>
        /// The object's collection, created and attached on first use.
        /// </summary>
        public static DelayBindingControllerCollection GetDelayBindingControllers(DependencyObject obj)
        {
            var controllers = (DelayBindingControllerCollection)obj.GetValue(DelayBindingControllersProperty);
            if (controllers == null)
            {
                controllers = new DelayBindingControllerCollection();
                obj.SetValue(DelayBindingControllersProperty, controllers);
            }
            return controllers;
        }
    }
}
