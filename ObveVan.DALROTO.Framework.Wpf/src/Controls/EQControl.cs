/*
 * A themed control with one double dependency property, FrequencyBandWidth, which defaults to 5
 * and is there for its template to use.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObveVan.DALROTO.Framework.Wpf.Controls
{

    public class EQControl : Control
    {
        public static readonly DependencyProperty FrequencyBandWidthProperty;

        static EQControl()
        {
            // The default is written 5d because a dependency property's default must match the
            // property's type; an int 5 would make registration throw.
            FrequencyBandWidthProperty = DependencyProperty.Register("FrequencyBandWidth", typeof(double), typeof(EQControl), new PropertyMetadata(5d));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(EQControl), new FrameworkPropertyMetadata(typeof(EQControl)));
        }

        public double FrequencyBandWidth
        {
            get { return (double)GetValue(FrequencyBandWidthProperty); }
            set { SetValue(FrequencyBandWidthProperty, value); }
        }

    }
}
