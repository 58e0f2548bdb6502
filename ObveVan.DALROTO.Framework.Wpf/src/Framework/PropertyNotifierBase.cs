using System.ComponentModel;

namespace ObveVan.DALROTO.Framework
{
    /// <summary>
    /// Base for bindable objects: derived classes raise PropertyChanged through OnPropertyChanged.
    /// </summary>
    public class PropertyNotifierBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
