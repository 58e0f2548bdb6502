using System;
using System.Windows;
using System.Windows.Data;

namespace ObveVan.DALROTO.Framework.Wpf.Controls.DelayBindings.DelayBinding
{
    /// <summary>
    /// The single binding twin of DelayMultiBindingExtension: a binding to one path whose source
    /// is written by a DelayBindingController once the target has kept still for UpdateSourceDelay.
    /// </summary>
    public class DelayBindingExtension : BindingBaseExtensionBase
    {
        private readonly Binding _binding;

        public DelayBindingExtension(string path)
        {
            // Sources are updated only by the controller's explicit calls.
            _binding = new Binding(path) { UpdateSourceTrigger = UpdateSourceTrigger.Explicit };
        }

        protected override BindingBase BindingBase
        {
            get { return _binding; }
        }

        public object Source
        {
            get { return _binding.Source; }
            set { _binding.Source = value; }
        }

        public BindingMode Mode
        {
            get { return _binding.Mode; }
            set { _binding.Mode = value; }
        }

        public IValueConverter Converter
        {
            get { return _binding.Converter; }
            set { _binding.Converter = value; }
        }

        public TimeSpan UpdateSourceDelay { get; set; }

        public override void SetBinding(DependencyObject targetObject, DependencyProperty targetProperty)
        {
            var controller = new DelayBindingController(targetObject, targetProperty, UpdateSourceDelay, TimeSpan.Zero, _binding, _binding.Mode);

            DelayBindingManager.GetDelayBindingControllers(targetObject).Add(controller);
            controller.SetupBindingListeners();
        }
    }
}
