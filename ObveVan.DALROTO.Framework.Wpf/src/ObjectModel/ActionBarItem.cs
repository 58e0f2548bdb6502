/*
 * Plain data for one action bar entry: display name, tooltip, icon style name and the command it
 * runs.
 */
using System.Windows.Input;

namespace ObveVan.DALROTO.Framework.Wpf.ObjectModel
{
    public class ActionBarItem : PropertyNotifierBase
    {
        public string Name { get; set; }
        public string Tooltip { get; set; }
        public string IconStyle { get; set; }
        public ICommand Command { get; set; }
    }
}
