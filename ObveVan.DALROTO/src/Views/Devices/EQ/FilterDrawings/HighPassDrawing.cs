/*
 * Ties a high-pass filter's centre frequency, bypass state, slope and type to WPF dependency
 * properties on an IndianRed drawing. Each change callback copies the new value into the HighPass
 * model when the two differ, then raises Refresh through RefreshMe. The CLR setters call SetValue
 * first, so the callback has already updated the model when the setter's own assignment runs. The
 * base completion handler has no grey-out rule for pass filters, so bypass only hides this
 * drawing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ObveVan.DALROTO.Views.Devices.EQ.Filters;

namespace ObveVan.DALROTO.Views.Devices.EQ.FilterDrawings
{
    public class HighPassDrawing : FilterDrawing
    {
        public HighPassDrawing() : base(FilterType.HighPass, Colors.IndianRed)
        {
        }
        /// <summary>
        /// HighShelfDrawing registers the name CenterFrequency as well. WPF allows this because the
        /// owner types differ.
        /// </summary>
        public static readonly DependencyProperty HighPassCenterFrequencyProperty =
             DependencyProperty.Register("CenterFrequency", typeof(int), typeof(HighPassDrawing),
             new PropertyMetadata(OnCenterFrequencyValueChanged));
        static void OnCenterFrequencyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HighPassDrawing control = (HighPassDrawing)obj;
            int Frequency = (int)args.NewValue;
            // Comparing with the model first avoids raising Refresh when the model already holds
            // this value.
            if (((HighPass)control.filter).CenterFrequency != Frequency)
            {
                ((HighPass)control.filter).CenterFrequency = Frequency;
                control.RefreshMe();
            }
        }
        public override int CenterFrequency
        {
            get
            {
                // This reads the dependency property, not the model, so the two agree only while
                // changes go through SetValue.
                return (int) GetValue(HighPassCenterFrequencyProperty);
            }
            set
            {
                // The base AllowUpdate getter always returns true, so SetValue is the path taken,
                // and the model is updated through the callback.
                if (AllowUpdate)
                {
                    SetValue(HighPassCenterFrequencyProperty, value);
                }
                else
                {
                    ((HighPass)filter).CenterFrequency = value;
                    this.RefreshMe();
                }
            }
        }
        public static readonly DependencyProperty HighPassBypassProperty =
            DependencyProperty.Register("Bypass", typeof(bool),
            typeof(HighPassDrawing), new PropertyMetadata(OnBypassValueChanged));

        static void OnBypassValueChanged(DependencyObject obj,
         DependencyPropertyChangedEventArgs args)
        {
            HighPassDrawing control = (HighPassDrawing)obj;
            bool bypass = (bool)args.NewValue;
            if (((HighPass)control.filter).Bypass != bypass)
            {
                ((HighPass)control.filter).Bypass = bypass;
                control.RefreshMe();
            }
        }
        public override bool Bypass
        {
            get
            {
                return (bool)GetValue(HighPassBypassProperty);
            }
            set
            {
                // SetValue runs the callback only when the property value changes. The direct
                // model write after it also covers the case where the property already held this
                // value.
                SetValue(HighPassBypassProperty, value);
                ((HighPass)filter).Bypass = value;
            }
        }
        public static readonly DependencyProperty HighPassSlopeProperty =
             DependencyProperty.Register("Slope", typeof(int), typeof(HighPassDrawing),
             new PropertyMetadata(OnSlopeValueChanged));
        static void OnSlopeValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HighPassDrawing control = (HighPassDrawing)obj;
            // The dependency property is named Slope, but its value is stored in the model as
            // Order.
            int Order = (int)args.NewValue;
            if (((HighPass)control.filter).Order != Order)
            {
                ((HighPass)control.filter).Order = Order;
                control.RefreshMe();
            }
        }
        public int Slope
        {
            get { return (int)GetValue(HighPassSlopeProperty); }
            set
            {
                SetValue(HighPassSlopeProperty, value);
                ((HighPass)filter).Order = value;
            }
        }
        public static readonly DependencyProperty HighPassTypeProperty =
             DependencyProperty.Register("Type", typeof(string), typeof(HighPassDrawing),
             new PropertyMetadata(OnTypeValueChanged));
        static void OnTypeValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HighPassDrawing control = (HighPassDrawing)obj;
            string type = (string)args.NewValue;
            // The strings are compared by content, so setting the same type text again causes no
            // Refresh.
            if (((HighPass)control.filter).Type != type)
            {
                ((HighPass)control.filter).Type = type;
                control.RefreshMe();
            }
        }
        public string Type
        {
            get { return (string)GetValue(HighPassTypeProperty); }
            set
            {
                SetValue(HighPassTypeProperty, value);
                ((HighPass)filter).Type = value;
            }
        }
    }
}
