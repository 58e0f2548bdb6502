using System.Windows;
using System.Windows.Controls;

namespace ObveVan.DALROTO.Framework.Wpf.Controls
{
    /// <summary>
    /// Enumerates all possible arragenment locations of the ellipsis within a string.
    /// </summary>
    public enum EllipsisPlacement
    {
        /// <summary>
        /// Each member names where the ellipsis stands in the shortened text.
        /// </summary>
        Left,
        Center,
        Right
    }
}
