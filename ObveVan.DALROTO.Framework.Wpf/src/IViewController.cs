/*
 * Declares four parameterless callbacks: loaded, unloaded, activated and deactivated.
 */
namespace ObveVan.DALROTO.Framework.Wpf
{
    public interface IViewController
    {
        void OnLoaded();

        void OnUnloaded();

        void OnActivated();

        void OnDeactivated();
    }
}
