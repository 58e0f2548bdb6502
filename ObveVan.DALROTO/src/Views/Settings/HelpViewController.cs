/*
 * Supplies the help page with a fixed list of six topic names, rebuilt each time the page loads.
 */
using ObveVan.DALROTO.Framework.Wpf;
using Unity;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Interop;
using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.Views.Help;

namespace ObveVan.DALROTO.Views.Settings
{
    [ViewModelBinder( View = typeof(ObveVan.DALROTO.Views.Help.HelpView) )]
    public class HelpViewController : ViewController, IHelpViewController
    {
        public HelpViewController( IUnityContainer container )
            :base(container)
        {
            // Created once here so the bound collection object stays the same; OnLoaded only
            // changes its contents.
            HelpItems = new ObservableCollection<string>();
        }

        public ObservableCollection<string> HelpItems { get; set; }

        public override void OnLoaded()
        {
            base.OnLoaded();
            
            // Clearing first means a page loaded again shows the six topics once, not repeated.
            HelpItems.Clear();
            HelpItems.Add("Overview");
            HelpItems.Add("Device Discovery");
            HelpItems.Add("Device Routing");
            HelpItems.Add("Device Configuration");
            HelpItems.Add("Device Troubleshooting");
            HelpItems.Add("DSP Topics");
        }             

    }
}
