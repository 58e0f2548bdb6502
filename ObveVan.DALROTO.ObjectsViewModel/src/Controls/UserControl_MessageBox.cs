using System.Windows;
using System.Windows.Controls;

namespace ObveVan.DALROTO.ObjectsViewModel.Controls
{
    /// <summary>
    /// A message shown in a window of its own; the OK button, when there is one, closes it.
    /// Without the button the caller closes the window.
    /// </summary>
    public class UserControl_MessageBox : UserControl
    {
        public static Window CreateWindow(string message, string title, bool showOkButton)
        {
            var window = new Window
            {
                Title = title,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            var panel = new StackPanel { Margin = new Thickness(20) };
            panel.Children.Add(new TextBlock { Text = message });
            if (showOkButton)
            {
                var ok = new Button { Content = "OK", IsDefault = true, Width = 75, Margin = new Thickness(0, 15, 0, 0) };
                ok.Click += (sender, e) => window.Close();
                panel.Children.Add(ok);
            }
            window.Content = new UserControl_MessageBox { Content = panel };
            return window;
        }
    }
}
