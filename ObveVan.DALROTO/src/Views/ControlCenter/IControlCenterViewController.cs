using ObveVan.DALROTO.Framework.Wpf;
using ObveVan.DALROTO.Objects;

namespace ObveVan.DALROTO.Views.ControlCenter
{
    public interface IControlCenterViewController : IViewController
    {
        /// <summary>
        /// The project shown and saved by the control center.
        /// </summary>
        Registry.Storage RegistryStorage { get; set; }
    }
}
