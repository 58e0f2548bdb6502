/*
 * Code-behind for the rack view. It feeds the list box from whatever DataContext is set, swallows
 * bring-into-view requests from list items, and exposes a ViewIcons flag that defaults to true.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ObveVan.DALROTO.Views.ControlCenter.DeviceRack
{
    /// <summary>
    /// Interaction logic for DeviceRackView.xaml
    /// </summary>
    public partial class DeviceRackView : UserControl
    {
        public static readonly DependencyProperty ViewIconsProperty =
                DependencyProperty.Register("ViewIcons", typeof(System.Boolean),
                typeof(DeviceRackView),
                new PropertyMetadata(true));

        public DeviceRackView()
        {
            InitializeComponent();
            this.DataContextChanged += (sender, e) =>
                {
                    // If the new DataContext is not an IEnumerable, the 'as' cast yields null and
                    // the list box is emptied.
                    ZoneDevicesListBox.ItemsSource = this.DataContext as System.Collections.IEnumerable;
                };                        
        }
        
        /// <summary>
        /// This event is to disable scrolling into view
        /// </summary>
        public void ListBoxItem_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Marking the request handled stops the enclosing ScrollViewer from scrolling a
            // focused or clicked item into view.
            e.Handled = true;
        } // fun: ListBoxItem_RequestBringIntoView        

        #region "Dependency Properties"
        public bool ViewIcons
        {
            get { return (bool)GetValue(ViewIconsProperty); }
            set { SetValue(ViewIconsProperty, value); }
        }
        #endregion "Dependency Properties"
    }
}
