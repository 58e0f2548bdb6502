using System.Windows.Controls;

namespace ObveVan.DALROTO.Views.Help {
    /// <summary>
    /// Interaction logic for HelpView.xaml
    /// </summary>
    public partial class HelpView : Page {
        /// <summary>
        /// The page has no logic of its own; its content comes from HelpView.xaml.
        /// </summary>
        public HelpView() {
            InitializeComponent();
        }
    }
}
