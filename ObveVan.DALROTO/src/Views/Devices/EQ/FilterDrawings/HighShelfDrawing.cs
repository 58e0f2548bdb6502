/*
 * Ties a high shelf filter's gain limits, gain, centre frequency and bypass state to WPF
 * dependency properties on an orange drawing. Change callbacks copy each new value into the
 * HighShelf model and raise Refresh through RefreshMe. The CLR setters round or clamp before
 * calling SetValue, and the Gain callback repeats both steps, so values set through bindings or a
 * direct SetValue follow the same rules. Gain is clamped against the limits already held by the
 * model, so GainMinimum and GainMaximum need to be set before Gain. In the base drawing, a
 * bypassed shelf with non-zero gain is shown greyed rather than hidden.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ObveVan.DALROTO.Views.Devices.EQ.Filters;

namespace ObveVan.DALROTO.Views.Devices.EQ.FilterDrawings
{
    public class HighShelfDrawing : FilterDrawing
    {
        public HighShelfDrawing() : base(FilterType.HighShelf, Colors.Orange)
        {
        }
        public static readonly DependencyProperty HighShelfGainMinProperty =
             DependencyProperty.Register("GainMinimum", typeof(double), typeof(HighShelfDrawing),
             new PropertyMetadata(OnGainMinValueChanged));
        /// <summary>
        /// Unlike the other callbacks, the two limit callbacks write the model and raise Refresh
        /// without first comparing against the model's current value.
        /// </summary>
        static void OnGainMinValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HighShelfDrawing control = (HighShelfDrawing)obj;
            ((HighShelf)control.filter).GainMin = (double)args.NewValue;
            control.RefreshMe();
        }
        public double GainMinimum
        {
            get { return (double)GetValue(HighShelfGainMinProperty); }
            set
            {
                if (AllowUpdate)
                {
                    // Limits are rounded to one decimal before they are stored, so 11.96 becomes
                    // 12.0.
                    SetValue(HighShelfGainMinProperty, Math.Round(value, 1));
                }
                else
                {
                    ((HighShelf)filter).GainMin = value;
                    this.RefreshMe();
                }
            }
        }
        public static readonly DependencyProperty HighShelfGainMaxProperty =
             DependencyProperty.Register("GainMaximum", typeof(double), typeof(HighShelfDrawing),
             new PropertyMetadata(OnGainMaxValueChanged));
        static void OnGainMaxValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HighShelfDrawing control = (HighShelfDrawing)obj;
            ((HighShelf)control.filter).GainMax = (double)args.NewValue;
            control.RefreshMe();
        }
        public double GainMaximum
        {
            get { return (double)GetValue(HighShelfGainMaxProperty); }
            set
            {
                if (AllowUpdate)
                {
                    // The maximum is rounded the same way as the minimum. A value set here does
                    // not re-clamp a Gain that is already stored.
                    SetValue(HighShelfGainMaxProperty, Math.Round(value, 1)); 
                }
                else
                {
                    ((HighShelf)filter).GainMax = value;
                    this.RefreshMe();
                }
            }
        }
        public static readonly DependencyProperty HighShelfGainProperty =
             DependencyProperty.Register("Gain", typeof(double), typeof(HighShelfDrawing),
             new PropertyMetadata(OnGainValueChanged));
        static void OnGainValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HighShelfDrawing control = (HighShelfDrawing)obj;
            // The callback rounds first and then clamps. Example: 12.34 with GainMax 12 becomes
            // 12.3 after rounding and then 12 after clamping.
            double gain = Math.Round((double)args.NewValue, 1);
            if (gain < ((HighShelf)control.filter).GainMin) 
                gain = ((HighShelf)control.filter).GainMin;
            if (gain > ((HighShelf)control.filter).GainMax) 
                gain = ((HighShelf)control.filter).GainMax;
            // Only a changed model value leads to RefreshMe.
            if (((HighShelf)control.filter).Gain != gain)
            {
                ((HighShelf)control.filter).Gain = gain;
                control.RefreshMe();
            }
        }
        public double Gain
        {
            get { return (double)GetValue(HighShelfGainProperty); }
            set
            {
                // The setter clamps before rounding, the reverse of the callback's order. Example:
                // -3.26 within the limits is stored as -3.3, and the callback then finds it
                // already rounded and inside the range.
                if (value < ((HighShelf)filter).GainMin) value = ((HighShelf)filter).GainMin;
                if (value > ((HighShelf)filter).GainMax) value = ((HighShelf)filter).GainMax;
                if (AllowUpdate)
                {
                    // If the rounded value equals the current one, SetValue raises no callback, so
                    // no Refresh follows.
                    SetValue(HighShelfGainProperty, Math.Round(value, 1));
                }
                else
                {
                    ((HighShelf)filter).Gain = value;
                    this.RefreshMe();
                }
            }
        }
        /// <summary>
        /// This property is registered under the same name as in HighPassDrawing, and each owner
        /// type keeps its own separate property.
        /// </summary>
        public static readonly DependencyProperty HighShelfCenterFrequencyProperty =
             DependencyProperty.Register("CenterFrequency", typeof(int), typeof(HighShelfDrawing),
             new PropertyMetadata(OnCenterFrequencyValueChanged));
        static void OnCenterFrequencyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HighShelfDrawing control = (HighShelfDrawing)obj;
            int Frequency = (int)args.NewValue;
            if (((HighShelf)control.filter).CenterFrequency != Frequency)
            {
                ((HighShelf)control.filter).CenterFrequency = Frequency;
                control.RefreshMe();
            }
        }
        public override int CenterFrequency
        {
            get
            {
                return (int)GetValue(HighShelfCenterFrequencyProperty);
            }
            set
            {
                // The base AllowUpdate getter always returns true, so the model is updated through
                // the change callback.
                if (AllowUpdate)
                {
                    SetValue(HighShelfCenterFrequencyProperty, value);
                }
                else
                {
                    ((HighShelf)filter).CenterFrequency = value;
                    this.RefreshMe();
                }
            }
        }
        public static readonly DependencyProperty HighShelfBypassProperty =
            DependencyProperty.Register("Bypass", typeof(bool),
            typeof(HighShelfDrawing), new PropertyMetadata(OnBypassValueChanged));

        static void OnBypassValueChanged(DependencyObject obj,
         DependencyPropertyChangedEventArgs args)
        {
            HighShelfDrawing control = (HighShelfDrawing)obj;
            bool bypass = (bool)args.NewValue;
            // A bypass change only raises Refresh. Whether the shelf is then greyed or hidden
            // depends on Gain at the next completed drawing.
            if (((HighShelf)control.filter).Bypass != bypass)
            {
                ((HighShelf)control.filter).Bypass = bypass;
                control.RefreshMe();
            }
        }
        public override bool Bypass
        {
            get
            {
                return (bool)GetValue(HighShelfBypassProperty);
            }
            set
            {
                // The direct model write after SetValue matters when the property already held
                // this value, since no callback runs in that case.
                SetValue(HighShelfBypassProperty, value);
                ((HighShelf)filter).Bypass = value;
            }
        }
    }
}
