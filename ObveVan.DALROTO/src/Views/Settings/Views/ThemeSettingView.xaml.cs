using System.Windows;
using System.Windows.Controls;

namespace ObveVan.DALROTO.Views.Settings.Views
{
	/// <summary>
	/// Interaction logic for ThemeSettingView.xaml
	/// </summary>
	public partial class ThemeSettingView : UserControl
    {
		/// <summary>
		/// Only loads its XAML and holds no logic of its own.
		/// </summary>
		public ThemeSettingView()
		{
			this.InitializeComponent();
		}
	}
}
