/*
 * Hosts the EQ controls for a device and a hidden-on-close graphical EQ window that shares the
 * control's data context. The window is created once, either by a background dispatcher call after
 * construction or when the show button is clicked. Whenever the data context changes, it is pushed
 * to the window and the list of filters that can be added is rebuilt. Adding a filter creates the
 * matching editor control and removes its name from the list. The frequency converter maps hertz
 * onto a banded slider scale and back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObveVan.DALROTO.Objects;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Automation.Peers;
using System.Windows.Media.Effects;

namespace ObveVan.DALROTO.Views.Devices.EQ
{
    /// <summary>
    /// Interaction logic for EQControlContainer.xaml
    /// </summary>
    public partial class EQControlContainer : UserControl
    {
        /// <summary>
        /// Created lazily and kept for the control's lifetime: closing only hides it, so later
        /// shows reuse the same instance until the owner window closes.
        /// </summary>
        Window EQWindow = null;

        public EQControlContainer()
        {
            InitializeComponent();

            // This ensures that the EQ can correctly size itself relative to the window it is associated to
            Dispatcher.BeginInvoke(new Action(SetUpEQWindow), System.Windows.Threading.DispatcherPriority.Background);
        }

        /// <summary>
        /// Calls SetUpEQWindow first, so the window exists even if the button is clicked before the
        /// background setup has run.
        /// </summary>
        private void ShowGraphicalEQButton_Click(object sender, RoutedEventArgs e)
        {
            SetUpEQWindow();
            EQWindow.Show();
            EQWindow.BringIntoView();
        }

        /// <summary>
        /// Does nothing once EQWindow exists, so the constructor's dispatcher call and any number
        /// of button clicks build and wire the window only once.
        /// </summary>
        private void SetUpEQWindow()
        {
            if (EQWindow == null)
            {
                EQWindow = new FilterWindow();
                EQWindow.DataContext = DataContext;
                EQWindow.Closing += EQWindow_Closing;

                // If the control is not yet in a window, it falls back to the application's main
                // window, so that window's Closed event can still tear the EQ window down.
                Window owner = Window.GetWindow(this);
                if (owner == null && Application.Current != null)
                    owner = Application.Current.MainWindow;
                if (owner != null && owner != EQWindow)
                    owner.Closed += OwnerWindow_Closed;
            }
        }

        /// <summary>
        /// The Closing handler is removed first, because otherwise it would cancel this Close and
        /// leave the EQ window alive after its owner has gone.
        /// </summary>
        private void OwnerWindow_Closed(object sender, EventArgs e)
        {
            if (EQWindow != null)
            {
                EQWindow.Closing -= EQWindow_Closing;
                EQWindow.Close();
            }
        }

        void EQWindow_Closing(object sender, CancelEventArgs e)
        {
            // Cancelling and hiding keeps the window and its bindings for the next Show.
            e.Cancel = true;
            EQWindow.Hide();
        }

        /// <summary>
        /// The EQ window follows every data-context change. The filter list is rebuilt only when
        /// the context is a RegistryObject wrapping a Device; other contexts leave it as it was.
        /// </summary>
        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (EQWindow != null)
                EQWindow.DataContext = DataContext;

            if (DataContext != null)    
            {
                if (DataContext is RegistryObject)
                {
                    if ((DataContext as RegistryObject).Data is Device)
                    {
                        // Clearing happens before the CobraNet check, so a device that is not
                        // CobraNet ends up with an empty filter list.
                        filterList.Items.Clear();
                        string[] filterNames = null;
                        if (((DataContext as RegistryObject).Data as Device).IsCobraNet)
                        {
                            filterNames = new string[] { "User High Pass", "User Low Shelf", "User EQ 1", "User EQ 2", "User EQ 3", "User EQ 4", "User EQ 5", "User EQ 6", "User EQ 7", "User EQ 8", "User High Shelf", "User Low Pass" };
                        }
                        if (filterNames != null)
                        {
                            foreach (string filter in filterNames)
                            {
                                filterList.Items.Add(filter);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// "User EQ n" and the shelf names match the first test and get a shelf/PEQ editor. The
        /// high and low pass names match the second test and get a pass editor. Each name is then
        /// removed from the list, so each filter can be added only once until the data context
        /// changes.
        /// </summary>
        private void addNewFilterButton_Click(object sender, RoutedEventArgs e)
        {
            if (filterList.SelectedItem != null)
            {
                string filterName = (filterList.SelectedItem as String);
                if (filterName.Contains("EQ") || filterName.Contains("Shelf"))
                {
                    EQControlShelfPEQ eqcontrol = new EQControlShelfPEQ(filterName);
                    eqControls.Children.Add(eqcontrol);
                    eqcontrol.DataContext = DataContext;
                }
                if (filterName.Contains("High Pass") || filterName.Contains("Low Pass"))
                {
                    EQControlPass eqcontrol = new EQControlPass(filterName);
                    eqControls.Children.Add(eqcontrol);
                    eqcontrol.DataContext = DataContext;
                }
                // The selection is cleared before the name is removed, so the list's selected item
                // no longer points at an entry that is about to disappear.
                filterList.SelectedIndex = -1;
                filterList.Items.Remove(filterName);
            }
        }

        
    }

    /// <summary>
    /// Slider units are the band index times ten. Frequencies inside a band truncate down to the
    /// band's lower step. For example, 2500 Hz gives (1500/1000)+18 = 19, which becomes 190. A null
    /// value gives 1.
    /// </summary>
    internal class FrequencySliderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return 1;
            int freq = System.Convert.ToInt32(value);

            // Frequency is banded into slider points
            // 20-100 Hz, 100-1000Hz, 1,000 - 10,000Hz, and 10,000+Hz
            // 8 points for 20-100 in 10Hz steps
            // 9 points for 100-1,000 steps
            // 9 points for 1,000-10,000 steps
            // 9 points for 10,000 - 100,000 steps.
            // Globally scales by a factor of 10 to Provide an increased resolution
            
            double band = 1;
            // The integer division happens before the cast. For example, 55 Hz gives (35/10)+1 =
            // 4, so the slider position is 40.
            if (freq < 100)
                band = (double)((freq - 20) / 10) + 1;
            else if (freq < 1000)
                band = (double)((freq - 100) / 100) + 9;
            else if (freq < 10000)
                band = (double)((freq - 1000) / 1000) + 18;
            else
                band = (double)((freq - 10000) / 10000) + 27;
            return (band)*10.0;
        }

        /// <summary>
        /// Reverses the mapping. For example, 190 gives band 19, which gives 1000+1000*(19-18) =
        /// 2000 Hz, and 40 gives band 4, which gives 20+10*3 = 50 Hz. Positions between steps
        /// produce fractional frequencies. A null value gives 20.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return 20;

            double band = (double)value / 10.0;

            if (band >= 1.0 && band < 9.0)
                return (double)20 + ((double)10 * (band - 1.0));
            else if (band < 18.0)
                return (double)100 + ((double)100 * (band - (double)9));
            else if (band < 27.0)
                return (double)1000 + ((double)1000 * (band - (double)18));
            else
                return (double)10000 + ((double)10000 * (band - 27.0));
        }
    }
}
