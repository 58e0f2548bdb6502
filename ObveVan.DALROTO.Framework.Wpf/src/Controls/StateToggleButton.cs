/*
 * A Button that flips a bool State dependency property on each click, so State can be bound and
 * styled like a toggle.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace ObveVan.DALROTO.Framework.Wpf.Controls
{
    public class StateToggleButton : Button
    {
        public bool State
        {
            set { SetValue(ToggleButtonStateProperty,value);}
            get { return (bool)GetValue(ToggleButtonStateProperty); }
        }

        public StateToggleButton()
        {
            Click += new RoutedEventHandler(ToggleButton_Click);
        }

        void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            State = !State;
        }

        /// <summary>
        /// Registered without metadata, so State starts as false.
        /// </summary>
        public static readonly DependencyProperty ToggleButtonStateProperty =
            DependencyProperty.Register("State", typeof(Boolean), typeof(StateToggleButton));
    }
}
