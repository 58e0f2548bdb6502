/*
 * Declares a view-model class that extends RegistryObject and declares the INotifyPropertyChanged
 * event.
 */
using System.ComponentModel;

// namespaces
using ObveVan.DALROTO.Objects;

namespace ObveVan.DALROTO.ViewModel
{
    public class VM_RegistryObject :RegistryObject,INotifyPropertyChanged
    {
        #region EVENTS
        /// <summary>
        /// INotifyPropertyChanged events
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region CTOR
        /// <summary>
        /// Adds nothing beyond the implicit call to RegistryObject's parameterless constructor.
        /// </summary>
        public VM_RegistryObject()
        {
          
        }
        #endregion



    }
}
