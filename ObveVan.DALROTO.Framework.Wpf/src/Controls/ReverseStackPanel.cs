/*
 * A StackPanel that keeps StackPanel's measuring but arranges its children in reverse order, so
 * the last child sits at the top or left and the first at the far end.
 */
using System.Windows.Controls;
using System.Windows;
using System.Linq;

namespace ObveVan.DALROTO.Framework.Wpf.Controls
{
    public class ReverseStackPanel : StackPanel
    {
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            double y = 0;
            double x = 0;
            var children = InternalChildren.Cast<UIElement>().Reverse();
            foreach (var child in children)
            {
                var desiredSize = child.DesiredSize;
                // A stretched panel gives each child the full cross-axis size; otherwise children
                // keep their desired size.
                if (Orientation == Orientation.Vertical && HorizontalAlignment == HorizontalAlignment.Stretch)
                {
                    desiredSize.Width = arrangeSize.Width;
                }
                else if (Orientation == Orientation.Horizontal && VerticalAlignment == VerticalAlignment.Stretch)
                {
                    desiredSize.Height = arrangeSize.Height;
                }

                child.Arrange(new Rect(new Point(x, y), desiredSize));

                if (Orientation == Orientation.Horizontal)
                    x += desiredSize.Width;
                else
                    y += desiredSize.Height;
            }

            // Reports the stacked length along the axis and the full given size across it.
            return Orientation == Orientation.Horizontal
              ? new Size(x, arrangeSize.Height) : new Size(arrangeSize.Width, y);
        }
    }
}
