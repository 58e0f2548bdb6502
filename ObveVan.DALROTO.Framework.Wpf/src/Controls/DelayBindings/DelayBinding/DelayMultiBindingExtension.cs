using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace ObveVan.DALROTO.Framework.Wpf.Controls.DelayBindings.DelayBinding
{
    /// <summary>
    /// Provides a binding extension that allows the underlying update to be
    /// delayed by leveraging DelayBindingController. 
    /// </summary>
    public class DelayMultiBindingExtension : MultiBindingExtensionBase
    {
        /// <summary>
        /// Gets or sets the amount of time that the underlying DelayBindingController will
        /// wait when updating the target object.
        /// </summary>
        public TimeSpan UpdateTargetDelay { get; set; }

        /// <summary>
        /// Gets or sets the amount of time that the underlying DelayBindingController will
        /// wait when updating the source object.
        /// </summary>
        public TimeSpan UpdateSourceDelay { get; set; }

        /// <summary>
        /// Sets up a DelayBindingController to manage the updating of the target object
        /// and returns the current value of the target property.
        /// </summary>
        /// <param name="serviceProvider">
        /// Allows the binding extension to determine details about the target object
        /// and its associated binding.
        /// </param>
        /// <returns>The current value of the target property.</returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var target = (IProvideValueTarget)serviceProvider.GetService(typeof(IProvideValueTarget));

            var targetObject = target.TargetObject as DependencyObject;
            var targetProperty = target.TargetProperty as DependencyProperty;

            // Without a dependency object and dependency property no controller can be attached,
            // so base handling is used instead.
            if (targetObject == null || targetProperty == null)
            {
                return base.ProvideValue(serviceProvider);
            }

            if (DesignerProperties.GetIsInDesignMode(targetObject))
            {
                return base.ProvideValue(serviceProvider);
            }

            // Registers the delay controller before the value is read, so the property keeps its
            // current value rather than receiving a new one here.
            this.SetBinding(targetObject, targetProperty);

            return targetObject.GetValue(targetProperty);
        }

        /// <summary>
        /// Manages the setup of the multi binding and the underlying DelayBindingController.
        /// </summary>
        /// <param name="targetObject">The object that the binding extension is applied to.</param>
        /// <param name="targetProperty">The dependency property that is receiving the binding extension.</param>
        public override void SetBinding(DependencyObject targetObject, DependencyProperty targetProperty)
        {
            // The as-cast yields null when the metadata is not framework metadata; GetBindingMode
            // treats null as one-way.
            var propertyMetadata = targetProperty.GetMetadata(targetObject.GetType())
                as FrameworkPropertyMetadata;

            this.MultiBinding.Mode = this.GetBindingMode(propertyMetadata);
            // Sources are updated only by explicit calls, never by the target on its own.
            this.MultiBinding.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;

            // Every child must be a Binding; any other BindingBase type fails this cast.
            foreach (Binding binding in this.MultiBinding.Bindings)
            {
                if (binding.Mode == BindingMode.Default)
                {
                    if (this.MultiBinding.Mode == BindingMode.Default
                     && propertyMetadata.BindsTwoWayByDefault)
                    {
                        binding.Mode = BindingMode.TwoWay;
                    }
                    else if (this.MultiBinding.Mode == BindingMode.OneWayToSource)
                    {
                        binding.Mode = BindingMode.OneWayToSource;
                    }
                }
            }

            var controller =
                new DelayBindingController(targetObject, targetProperty, this.UpdateSourceDelay, this.UpdateTargetDelay, this.MultiBinding, this.MultiBinding.Mode);

            // The controller is stored on the target object before its listeners are attached.
            DelayBindingManager.GetDelayBindingControllers(targetObject).Add(controller);
            controller.SetupBindingListeners();
        }

        /// <summary>
        /// Gets the binding mode that the multi binding should be applied as.
        /// </summary>
        /// <param name="metadata">Details about the target property.</param>
        /// <returns>The binding mode that the multi binding should be applied as.</returns>
        private BindingMode GetBindingMode(FrameworkPropertyMetadata metadata)
        {
            // Default resolves from metadata, e.g. a property that binds two-way by default gives
            // TwoWay.
            if (this.MultiBinding.Mode == BindingMode.Default)
            {
                return metadata != null && metadata.BindsTwoWayByDefault
                    ? BindingMode.TwoWay
                    : BindingMode.OneWay;
            }

            return this.MultiBinding.Mode;
        }
    }
}
