/*
 * Typed FindName: returns the named object as T, or null when no name matches or the object is not
 * a T.
 */
using System.Windows;

namespace ObveVan.DALROTO.Framework.Wpf.Extensions
{
    public static class FrameworkElementExtensions
    {
        public static T FindName<T>(this FrameworkElement fe, string name) where T : class { return fe.FindName(name) as T; }

    }
}
