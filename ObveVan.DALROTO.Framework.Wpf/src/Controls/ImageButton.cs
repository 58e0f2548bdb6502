/*
 * A themed control with two ImageBrush dependency properties, both null by default, that its
 * template can bind to for its hover and pressed looks. It derives from Control, not Button, so it
 * has no Click event or Command of its own, and any click behaviour must come from the template.
 */
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
namespace ObveVan.DALROTO.Framework.Wpf.Controls
{
    public class ImageButton : Control
    {
        public static readonly DependencyProperty HoverImageBrushProperty = DependencyProperty.Register("HoverImageBrush", typeof(ImageBrush), typeof(ImageButton), new PropertyMetadata(null));
        public static readonly DependencyProperty PressedImageBrushProperty = DependencyProperty.Register("PressedImageBrush", typeof(ImageBrush), typeof(ImageButton), new PropertyMetadata(null));


        static ImageButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageButton), new FrameworkPropertyMetadata(typeof(ImageButton)));
        }


        public ImageBrush HoverImageBrush
        {
            get { return (ImageBrush)GetValue(HoverImageBrushProperty); }
            set { SetValue(HoverImageBrushProperty, value); }
        }


        public ImageBrush PressedImageBrush
        {
            get { return (ImageBrush)GetValue(PressedImageBrushProperty); }
            set { SetValue(PressedImageBrushProperty, value); }
        }
     
    }
}
