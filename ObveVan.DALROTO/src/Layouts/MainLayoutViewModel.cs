/*
 * Main layout view model built from a Unity container: it holds the bindable page title and
 * content and a command that asks for the top navigation bar to be toggled by publishing a
 * message.
 */
using ObveVan.DALROTO.Framework.Wpf;
using Unity;
using ObveVan.DALROTO.Messages;

namespace ObveVan.DALROTO.Layouts {
    public class MainLayoutViewModel : ViewModelBase {
        private string _title;
        private object _content;

        public MainLayoutViewModel(IUnityContainer container) : base(container) {
            // The can-execute lambda always returns true, so the command is never disabled.
            ShowTopNavBarCommand = new DelegateCommand(i => true, p => onShowTopNavBar(), null);
        }

        public DelegateCommand ShowTopNavBarCommand { get; set; }

        private void onShowTopNavBar() {
            MessengerHub.Publish<ToggleTopNavBarMessage>(new ToggleTopNavBarMessage(this));
        }

        public string Title {
            get { return _title; }
            set {
                // String != compares by value, so assigning an equal title raises no
                // PropertyChanged.
                if (_title != value) {
                    this._title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        public object Content {
            get { return _content; }
            set {
                // Object != compares references, so a different but equal object still raises
                // PropertyChanged.
                if(_content != value) {
                    this._content = value;
                    OnPropertyChanged("Content");
                }
            }
        }
    }
}
