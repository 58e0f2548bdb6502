using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;

namespace ObveVan.DALROTO.Framework.Wpf.Controls.DelayBindings.DelayBinding
{
    /// <summary>
    /// Puts a binding with an explicit source trigger on a target property and writes the target's
    /// value to the source once the target has kept still for the source delay, so a dragged
    /// slider sends the value it stops at rather than every step. Values from the source reach the
    /// target as the binding delivers them; the target delay, which no caller sets, is not applied.
    /// </summary>
    public class DelayBindingController : Freezable
    {
        private readonly DependencyObject _targetObject;
        private readonly BindingBase _binding;
        private readonly BindingMode _mode;
        private readonly DispatcherTimer _sourceTimer;
        private DependencyPropertyDescriptor _targetDescriptor;

        private DelayBindingController()
        {
        }

        public DelayBindingController(DependencyObject targetObject, DependencyProperty targetProperty, TimeSpan updateSourceDelay, TimeSpan updateTargetDelay, BindingBase binding, BindingMode mode)
        {
            _targetObject = targetObject;
            TargetProperty = targetProperty;
            _binding = binding;
            _mode = mode;
            _sourceTimer = new DispatcherTimer { Interval = updateSourceDelay };
            _sourceTimer.Tick += (sender, e) => updateSource();
        }

        public DependencyProperty TargetProperty { get; private set; }

        /// <summary>
        /// Binds the target, and watches it when the binding writes back to the source.
        /// </summary>
        public void SetupBindingListeners()
        {
            BindingOperations.SetBinding(_targetObject, TargetProperty, _binding);

            if (_mode == BindingMode.TwoWay || _mode == BindingMode.OneWayToSource)
            {
                _targetDescriptor = DependencyPropertyDescriptor.FromProperty(TargetProperty, _targetObject.GetType());
                _targetDescriptor.AddValueChanged(_targetObject, onTargetChanged);
            }
        }

        /// <summary>
        /// Drops a pending source write, the watch and the binding.
        /// </summary>
        public void ClearBinding()
        {
            _sourceTimer.Stop();
            if (_targetDescriptor != null)
                _targetDescriptor.RemoveValueChanged(_targetObject, onTargetChanged);
            BindingOperations.ClearBinding(_targetObject, TargetProperty);
        }

        /// <summary>
        /// Each change restarts the wait.
        /// </summary>
        private void onTargetChanged(object sender, EventArgs e)
        {
            _sourceTimer.Stop();
            _sourceTimer.Start();
        }

        private void updateSource()
        {
            _sourceTimer.Stop();
            var expression = BindingOperations.GetBindingExpressionBase(_targetObject, TargetProperty);
            // Only a value the target changed is written, not one the source has just delivered.
            if (expression != null && expression.IsDirty)
                expression.UpdateSource();
        }

        protected override Freezable CreateInstanceCore()
        {
            return new DelayBindingController();
        }
    }
}
