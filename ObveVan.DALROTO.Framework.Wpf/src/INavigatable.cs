/*
 * Lets an object be handed an INavigationService through a settable property.
 */
namespace ObveVan.DALROTO.Framework.Wpf
{
    public interface INavigatable
    {
        INavigationService NavigationService { get; set; }
    }
}
