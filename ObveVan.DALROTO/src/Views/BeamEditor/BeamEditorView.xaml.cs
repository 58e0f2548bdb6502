/*
 * Hosts a beam-steering editor for one device configuration, read from the DataContext as a
 * RegistryObject, and keeps a Save button in step with edits made in the embedded BeamWareControl.
 * On Initialized it sets the configuration's InBeamsteering attribute to True, applies stored
 * settings, runs the wizard in simple mode and subscribes change handlers, and once loaded those
 * handlers route into SaveButtonVisible. The close button reconciles the mapping setting, may
 * offer to save, clears InBeamsteering on the dispatcher and unsubscribes the static
 * DetailedBeamControl event. Virtual Device configurations are saved at once instead of showing
 * the Save button.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ObveVan.DALROTO.Framework.Wpf;
using Unity;
using System.Windows.Threading;

namespace ObveVan.DALROTO.Views.BeamEditor {
    public partial class BeamEditorView : UserControl {
        /// <summary>
        /// DataContext is assigned before InitializeComponent because the Initialized handler
        /// already casts it to a RegistryObject holding a Device.Configuration.
        /// </summary>
        public BeamEditorView(object _data_context) {
            DataContext = _data_context;

            // find configuration
            Objects.Device.Configuration config = (DataContext as Objects.RegistryObject).Data as Objects.Device.Configuration;

            InitializeComponent();
        }

        BeamWare1.PressureCalculator lowCalc;
        BeamWare1.PressureCalculator medCalc;
        BeamWare1.PressureCalculator highCalc;

        int currentLevel = 0;
        /// <summary>
        /// Holds ShowDetailed as it stood at the last initialization or load; the Loaded handler
        /// compares against it to notice a switch from detailed to simple mode.
        /// </summary>
        bool startDetailed = false;


        ObjectsViewModel.DeviceAttributeControl vm;

        private void autoCalcCheck_CheckedChanged(object sender, EventArgs e) {
            // The Focused check copies the box into ShowMapping only while it has focus, so
            // changes that happen while focus is elsewhere leave the stored setting alone.
            if ((sender as System.Windows.Forms.CheckBox).Focused) {
                ObjectModel.Settings.BeamWareSettingsManager.Instance.ShowMapping = BeamWareControl.LineArrayApplication.panelMappingSettings.autoCalcCheck.Checked;
            }
        }

        private void textBoxComments_TextChanged(object sender, EventArgs e) {
            if (IsLoaded) {
                SaveButtonVisible();                
            }
        }

        void Project_SBPropertyChangedEvent(string property, object sender) {
            // Reacts only once loaded and in detailed beam control mode; the SuspendEvents
            // notification and an empty property name are ignored, and Save appears only when the
            // first related RHArray has at least one lobe.
            if (IsLoaded && BeamWare1.SBTools.DetailedBeamControl) {
                if (property != "SuspendEvents" && property != "") {
                    if ((BeamWareControl.RegistryObject.GetRelatedObject(typeof(BeamWare2.Objects.RHArray), 0).Data as BeamWare2.Objects.RHArray).Lobes.Count > 0) {
                        SaveButtonVisible();
                    }
                }
            }
        }

        private void SBTools_DetailedBeamControlChangedEvent() {
            // Hidden, unlike Collapsed, keeps the buttons' layout space while they are not shown.
            if (BeamWare1.SBTools.DetailedBeamControl) {
                ImportButton.Visibility = Visibility.Visible;
                ExportButton.Visibility = Visibility.Visible;
            }
            else {
                ImportButton.Visibility = Visibility.Hidden;
                ExportButton.Visibility = Visibility.Hidden;
            }
        }

        private void BeamEditorView_Loaded(object sender, RoutedEventArgs e) {

            // Settings are pushed again on every load, not only at initialization.
            BeamWareControl.LineArrayApplication.ApplySettings(ObjectModel.Settings.BeamWareSettingsManager.Instance.BeamWare2Settings);

            // Runs the wizard only when the mode has switched to simple since startDetailed was
            // recorded; if it was already simple at initialization, the Initialized handler ran
            // the wizard and startDetailed is false. Example: startDetailed true and ShowDetailed
            // now false, so the wizard runs and a true result marks unsaved changes.
            if (!ObjectModel.Settings.BeamWareSettingsManager.Instance.ShowDetailed && startDetailed) {
                if (BeamWareControl.RunWizard()) {
                    SaveButtonVisible();
                }
            }

            startDetailed = ObjectModel.Settings.BeamWareSettingsManager.Instance.ShowDetailed;

        }

        void LineArrayApplication_ShowOptions(object sender, EventArgs e) {
            // find MainWindow & fire external window options menu command
            DependencyObject parent = VisualTreeHelper.GetParent(this);
            // Climbs the visual tree until a ShellWindow or the root is reached; if the root is
            // not a ShellWindow, no command is executed.
            while (VisualTreeHelper.GetParent(parent) != null && !(parent is ShellWindow)) {
                parent = VisualTreeHelper.GetParent(parent);
            }

            if(parent is ShellWindow) {
                (parent as ShellWindow).PreferencesMenuItem.Command.Execute(null);
            }
        }

        void ColumnOrder_OrderMatchChanged(object sender, RoutedEventArgs e) {
            // Only a change that leaves the column order unmatched counts as an edit; returning to
            // a matching order does not hide the button.
            if (!ColumnOrder.OrderMatch && IsLoaded) {
                SaveButtonVisible();
            }
        }

        void myLineArray_AudioPropertiesChangedEvent(object sender) {
            if (IsLoaded) {
                SaveButtonVisible();
            }
        }

        void comboBoxLobeCount_SelectedValueChanged(object sender, EventArgs e) {
            if (IsLoaded) {
                SaveButtonVisible();
            }
        }

        private void SaveButtonVisible() {
            // A Virtual Device configuration is saved at once through Save_Button_Click, whose
            // arguments are unused, so null is passed; every other type only reveals the Save
            // button.
            if (((DataContext as Objects.RegistryObject).Data as Objects.Device.Configuration).ConfigurationType == "Virtual Device") {
                Save_Button_Click(null, null);
            }
            else {
                SaveButton.Visibility = Visibility.Visible;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e) {
            // Closing handler: the configuration and its device decide whether the user is
            // prompted, the editor saves silently, or neither.
            Objects.Device.Configuration device_configuration = (DataContext as Objects.RegistryObject).Data
                                                                    as Objects.Device.Configuration;
            Objects.Device device = device_configuration.Device;

            // reset user settings
            if (!(ObjectModel.Settings.BeamWareSettingsManager.Instance.ShowMapping == BeamWareControl.LineArrayApplication.ExtendedSideview.AutoCalculateMapping)) {
                ObjectModel.Settings.BeamWareSettingsManager.Instance.ShowMapping = BeamWareControl.LineArrayApplication.ExtendedSideview.AutoCalculateMapping;
                    
                ObjectModel.Settings.BeamWareSettingsManager.Instance.ApplySettings();
            }

            // if configuration change
            if ((device != null || device_configuration.ConfigurationType.Contains("Group")) && SaveButton.IsVisible) {
                MessageBoxResult result = MessageBox.Show(@"You have made changes to the Beam Steering without saving. Would you like to save them now?", @"Beam Steering", MessageBoxButton.YesNoCancel);
                // if save first
                if (result == MessageBoxResult.Yes)
                    BeamWareControl.SaveToDevices(SaveButton);
                // else pass
                if (result == MessageBoxResult.No) { }
                // cancel closing
                if (result == MessageBoxResult.Cancel) { return; }
            }
            else if (device == null && !device_configuration.ConfigurationType.Contains("Group"))
                BeamWareControl.Save();


            // Queued on the dispatcher, so the attribute is set to False and its Value change is
            // announced after this handler finishes rather than during it.
            Dispatcher.BeginInvoke(
              (Action)(() => {
                  // set value
                  device_configuration.Attributes["InBeamsteering"].Value = false.ToString();
                  (device_configuration.Attributes["InBeamsteering"] as ObveVan.DALROTO.Objects.DALROTOObject).RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
              }));


            // DISPOSE
            BeamWare1.SBTools.DetailedBeamControlChangedEvent -= SBTools_DetailedBeamControlChangedEvent;
            // Whatever IDisposable the view's Tag holds is disposed as the last closing step.
            var animation = Tag as IDisposable;
            animation.Dispose();
        }

        private void Save_Button_Click(object sender, RoutedEventArgs e) {
            OrderButton.IsChecked = false;
            BeamWareControl.SaveToDevices(SaveButton);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
        }

        private void UserControl_Initialized(object sender, EventArgs e) {
            // Counterpart of the close handler: InBeamsteering becomes the string True here and
            // False when the editor closes.
            Objects.Device.Configuration configuration = (DataContext as Objects.RegistryObject).Data as Objects.Device.Configuration;
            configuration.Attributes["InBeamsteering"].Value = true.ToString();

            BeamWareControl.LineArrayApplication.panelProjectStatus.textBoxModel.Text = configuration.Model;

            // Apart from the checkbox and options handlers, each handler subscribed here checks
            // IsLoaded before calling SaveButtonVisible, so events raised before loading do not
            // show Save.
            BeamWareControl.LineArrayApplication.panelICConfiguration.comboBoxLobeCount.SelectedValueChanged += comboBoxLobeCount_SelectedValueChanged;
            BeamWareControl.LineArrayApplication.panelICConfiguration.myLineArray.AudioPropertiesChangedEvent += myLineArray_AudioPropertiesChangedEvent;
            // Only the first audience area, index 0, is watched for side view changes.
            BeamWareControl.LineArrayApplication.Project.GetAudienceArea(0).SideViewChangedEvent += MyLineArray_SideViewChangedEvent;

            BeamWareControl.LineArrayApplication.panelMappingSettings.autoCalcCheck.CheckedChanged += autoCalcCheck_CheckedChanged;

            BeamWareControl.LineArrayApplication.ShowOptions += LineArrayApplication_ShowOptions;

            ColumnOrder.OrderMatchChanged += ColumnOrder_OrderMatchChanged;

            this.Loaded += BeamEditorView_Loaded;

            BeamWareControl.LineArrayApplication.ApplySettings(ObjectModel.Settings.BeamWareSettingsManager.Instance.BeamWare2Settings);
            // In simple mode the wizard runs now and a true result counts as an unsaved change; in
            // detailed mode Import and Export are shown instead.
            if (!ObjectModel.Settings.BeamWareSettingsManager.Instance.ShowDetailed) {
                if (BeamWareControl.RunWizard()) 
                    SaveButtonVisible();
            }
            else {
                ImportButton.Visibility = Visibility.Visible;
                ExportButton.Visibility = Visibility.Visible;
            }

            // Recorded so that BeamEditorView_Loaded can detect a later switch out of detailed
            // mode.
            startDetailed = ObjectModel.Settings.BeamWareSettingsManager.Instance.ShowDetailed;

            // this event has to live outside of this class because it persists after the close of the beeamedit control
            BeamWare1.SBTools.DetailedBeamControlChangedEvent += SBTools_DetailedBeamControlChangedEvent;

            // this event controls when save is visible
            BeamWareControl.LineArrayApplication.Project.SBPropertyChangedEvent += new BeamWare1.SBPropertyChangedEventHandler(Project_SBPropertyChangedEvent);

            BeamWareControl.LineArrayApplication.panelProjectStatus.textBoxComments.TextChanged += new EventHandler(textBoxComments_TextChanged);
        }

        void MyLineArray_SideViewChangedEvent(BwBase.BeamWare1.ISideView sender) {
            if (IsLoaded) {
                SaveButtonVisible();
            }
        }

        private void button_Export_EASE_Data_Click(object sender, RoutedEventArgs e) {

            // The export call receives a generated XGLC file name and returns the name to use;
            // only a non-empty result is copied to the EASE Data folder and confirmed.
            string fileName = BeamWareControl.LineArrayApplication.ExportEASEData_Click(BeamWareControl.GenerateFileName_XGLC());

            if (!fileName.Equals("")) {
                // Call BeamWareControl function to export files to EASE Data folder
                BeamWareControl.Export_EASE_Data(fileName);
                // Display pop-up message
                MessageBox.Show("Export files to EASE Data folder - Done!", "DALROTO", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        private void ImportButton_Click(object sender, RoutedEventArgs e) {
            // Import and Export forward to the line array application's own setup menu handlers
            // with the same sender and arguments.
            BeamWareControl.LineArrayApplication.menuItemImportSetup_Click(sender, e);
        }

        private void ExportButton_Click(object sender, RoutedEventArgs e) {
            BeamWareControl.LineArrayApplication.menuItemExportSetup_Click(sender, e);
        }

        
    }
}
