/*
 * Static entry points for attaching and removing delayed bindings on a dependency property.
 * SetBinding checks its arguments and lets the extension object apply itself. ClearBinding looks
 * in the controller collection that DelayBindingManager returns for the target, then clears and
 * drops the controller bound to the given property.
 */
using System;
using System.Windows;

namespace ObveVan.DALROTO.Framework.Wpf.Controls.DelayBindings.DelayBinding
{
    public static class DelayBindingOperations
    {
        public static void ClearBinding(
          DependencyObject targetObject,
          DependencyProperty targetProperty)
        {
            if (targetObject == null)
            {
                throw new ArgumentNullException("target");
            }
            if (targetProperty == null)
            {
                throw new ArgumentNullException("dp");
            }
            var collection = DelayBindingManager.GetDelayBindingControllers(targetObject);
            // Only the first controller whose TargetProperty matches is cleared and removed. The
            // immediate return stops the loop from indexing a list that has just shrunk. If
            // nothing matches, the call does nothing.
            for(int i=0;i<collection.Count;++i)
            {
                var item = collection[i];
                if(item.TargetProperty==targetProperty)
                {
                    item.ClearBinding();
                    collection.Remove(item);
                    return;
                }
            }
        }
        public static void SetBinding(
          DependencyObject targetObject,
          DependencyProperty targetProperty,
          BindingBaseExtensionBase delayBinding)
        {
            if (targetObject == null)
            {
                throw new ArgumentNullException("targetObject");
            }
            if (targetProperty == null)
            {
                throw new ArgumentNullException("targetProperty");
            }
            if (delayBinding == null)
            {
                throw new ArgumentNullException("delayBinding");
            }
            // No controller is stored here, so how the binding is attached, and whether it gets
            // recorded for ClearBinding, depends on the extension's SetBinding override.
            delayBinding.SetBinding(targetObject, targetProperty);
        }
    }
}
