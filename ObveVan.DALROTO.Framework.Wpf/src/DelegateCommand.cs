/*
 * An ICommand built from delegates: Execute passes the parameter to the action, and CanExecute
 * asks the optional predicate. CanExecuteChanged is raised on the application dispatcher, either
 * on request or on any property change of an optional source object.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace ObveVan.DALROTO.Framework.Wpf
{
    public class DelegateCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        private Func<object, bool> _onCanExecute;
        private Action<object> _onExecute;

        public DelegateCommand(Action<object> onExecute)
        {
            this._onExecute = onExecute;
        }

        public DelegateCommand(Func<object, bool> onCanExecute, Action<object> onExecute, INotifyPropertyChanged _object = null)
        {
            this._onCanExecute = onCanExecute;
            this._onExecute = onExecute;

            if (_object != null)
                _object.PropertyChanged += (sender, e) => RaiseCanExecuteChanged();
        }

        public bool CanExecute(object parameter)
        {
            // With no predicate, as with the one-argument constructor, the command can always
            // execute.
            return _onCanExecute == null || _onCanExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _onExecute(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
            {
                // BeginInvoke queues the raise, so handlers run later on the UI thread and the
                // null check is repeated there.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => CanExecuteChanged?.Invoke(this, EventArgs.Empty)));
            }
        }
    }
}
