using System.Windows;
using System.Windows.Controls;

namespace ObveVan.DALROTO.Views.Settings.Views
{
    /// <summary>
    /// Interaction logic for ThemeEditorView.xaml
    /// </summary>
    public partial class ThemeEditorView : Page
    {
        /// <summary>
        /// Only loads its XAML and holds no logic of its own.
        /// </summary>
        public ThemeEditorView()
        {
            this.InitializeComponent();
        }
    }
}
