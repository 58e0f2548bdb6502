/*
 * Code-behind for the zone rack view. It makes the zone combo box re-measure after each selection
 * change, so the box's size can follow the newly selected item.
 */
using System.Windows;
using System.Windows.Controls;
using ObveVan.DALROTO.Objects;

namespace ObveVan.DALROTO.Views.ControlCenter.DeviceRack
{
    /// <summary>
    /// Interaction logic for ZoneRacksView.xaml
    /// </summary>
    public partial class ZoneRacksView : UserControl
    {
        public ZoneRacksView()
        {
            InitializeComponent();                     
        }

        private void zoneCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.zoneCombo.InvalidateMeasure();
        }

    }
}
