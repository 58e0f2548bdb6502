/*
 * Declares the dashboard view controller as an IViewController with no added members.
 */
using ObveVan.DALROTO.Framework.Wpf;

namespace ObveVan.DALROTO.Views.Dashboard
{
    public interface IDashboardViewController : IViewController
    {
    }
}
