/*
 * Declares the help view controller as an IViewController with no added members.
 */
using ObveVan.DALROTO.Framework.Wpf;

namespace ObveVan.DALROTO.Views.Help
{
    public interface IHelpViewController : IViewController
    {
    }
}
