/*
 * Code-behind for the MainLayout page, whose constructor only loads its XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;
using ObveVan.DALROTO.Framework.Wpf;
using Unity;
using ObveVan.DALROTO.Messages;

namespace ObveVan.DALROTO.Layouts {
    /// <summary>
    /// Interaction logic for MainLayout.xaml
    /// </summary>
    public partial class MainLayout : Page {
        public MainLayout() {
            InitializeComponent();
        }
    }
}
