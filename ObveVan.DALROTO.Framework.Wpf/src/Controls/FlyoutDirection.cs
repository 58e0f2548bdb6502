using System.Windows;

namespace ObveVan.DALROTO.Framework.Wpf.Controls
{
    /// <summary>
    /// Enumerates all possible kinematic activities for a Flyout.
    /// </summary>
    public enum FlyoutDirection
    {
        /// <summary>
        /// There are only three directions; no right-to-left member exists.
        /// </summary>
        LeftToRight,
        TopToBottom,
        BottomToTop
    }
}
