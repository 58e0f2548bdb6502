using System;
using System.Windows;
using System.Windows.Controls;

namespace ObveVan.DALROTO.Views.Devices.EQ
{
    /// <summary>
    /// The EQ editor opened over the control center from an EQ graph: the full EQ view of the
    /// same configuration (group filters for a device group) and, as in ENGControl, a Close
    /// button that disposes the overlay held in Tag.
    /// </summary>
    public class FilterControl : UserControl
    {
        public FilterControl(bool groupMode)
        {
            var closeButton = new Button { Content = "Close", HorizontalAlignment = HorizontalAlignment.Right };
            closeButton.Click += (sender, e) => (this.Tag as IDisposable).Dispose();

            var panel = new DockPanel();
            DockPanel.SetDock(closeButton, Dock.Top);
            panel.Children.Add(closeButton);
            panel.Children.Add(new EQView(groupMode));
            this.Content = panel;
        }
    }
}
