/*
 * Declares the settings view controller as an IViewController with no added members.
 */
using ObveVan.DALROTO.Framework.Wpf;

namespace ObveVan.DALROTO.Views.Settings
{
    public interface ISettingsViewController : IViewController
    {
    }
}
