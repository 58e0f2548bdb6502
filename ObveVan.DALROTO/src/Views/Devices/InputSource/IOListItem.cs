using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ObveVan.DALROTO.Views.Devices.InputSource
{
    /// <summary>
    /// One audio input in the input-source combo boxes: a presence dot and the input's name.
    /// Its text (ToString) is the input name, which the combo boxes store as the selection.
    /// </summary>
    public class IOListItem : UserControl
    {
        public IOListItem(string inputName)
        {
            Presence = new Ellipse { Width = 8, Height = 8, Fill = Brushes.LimeGreen, Margin = new Thickness(0, 0, 4, 0), VerticalAlignment = VerticalAlignment.Center };
            InputName = new Label { Content = inputName, Padding = new Thickness(0) };

            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(Presence);
            panel.Children.Add(InputName);
            Content = panel;
        }

        public Ellipse Presence { get; private set; }

        public Label InputName { get; private set; }

        /// <summary>
        /// Sort key of the input lists; items with equal keys keep their list order.
        /// </summary>
        public int Index { get; set; }

        public override string ToString()
        {
            return InputName.Content.ToString();
        }
    }
}
