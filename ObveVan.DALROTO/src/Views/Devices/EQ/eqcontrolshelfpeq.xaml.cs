/*
 * Edits one shelf or parametric EQ filter, binding frequency and gain device attributes named
 * after the filter, and bandwidth only for EQ filters.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ObveVan.DALROTO.Views.Devices.EQ
{
    /// <summary>
    /// Interaction logic for EQControlShelfPEQ.xaml
    /// </summary>
    public partial class EQControlShelfPEQ : UserControl
    {
        private EQControlShelfPEQ()
        {
            InitializeComponent();
        }

        public EQControlShelfPEQ(string FilterName) : this()
        {
            filterName.Content = FilterName;
            FrequencyValue.DeviceAttributeName = FilterName + " Frequency";
            GainValue.DeviceAttributeName = FilterName + " Gain";

            // "User EQ n" filters show the bandwidth editor and bind "<name> Bandwidth". Shelf
            // filters collapse it and leave its attribute name unset. A name matching neither test
            // keeps the XAML's default visibility.
            if (FilterName.Contains("EQ"))
            {
                bandwidthGrid.Visibility = Visibility.Visible;
                BandwidthValue.DeviceAttributeName = FilterName + " Bandwidth";
            } else if(FilterName.Contains("Shelf"))
            {
                bandwidthGrid.Visibility = Visibility.Collapsed;
            }
        }
    }
}
