/*
 * Edits one high-pass or low-pass filter; the shared type list is set once and the filter name
 * prefixes each bound device attribute.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ObveVan.DALROTO.Views.Devices.EQ
{
    /// <summary>
    /// Interaction logic for EQControlPass.xaml
    /// </summary>
    public partial class EQControlPass : UserControl
    {
        private EQControlPass()
        {
            InitializeComponent();

            string[] filterTypes = new string[] { "Bessel", "B\'worth", "L-R" };
            TypeBox.ItemsSource = filterTypes;
        }

        /// <summary>
        /// Each editor binds to attributes named after the filter. For example, "User Low Pass"
        /// binds "User Low Pass Frequency", "User Low Pass Type", "User Low Pass Slope" and "User
        /// Low Pass Bypass".
        /// </summary>
        public EQControlPass(string FilterName) : this()
        {
            filterName.Content = FilterName;
            FrequencyValue.DeviceAttributeName = FilterName + " Frequency";
            TypeValue.DeviceAttributeName = FilterName + " Type";
            SlopeValue.DeviceAttributeName = FilterName + " Slope";
            BypassValue.DeviceAttributeName = FilterName + " Bypass";
        }
    }
}
