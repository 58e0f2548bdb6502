/*
 * Declares navigation by view-model type or by instance, with history moves.
 */
using System.Windows.Controls;

namespace ObveVan.DALROTO.Framework.Wpf
{
    public interface INavigationService
    {
        void NavigateTo<TViewModel>();

        /// <summary>
        /// removeCurrent is optional and defaults to false when omitted.
        /// </summary>
        void NavigateTo(object viewModel, bool removeCurrent = false);

        void GoBack();

        void GoForward();

        void Refresh();

        bool CanGoBack { get; }
    }
}
