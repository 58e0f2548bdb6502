/*
 * Hosts a BeamWare1 line-array editor in BeamWareHost and moves beam-steering data between it, an
 * RHArray and the device Configuration held by the DataContext's RegistryObject. GetFromDevice
 * refreshes or rebuilds the RHArray through the configuration's BeamSteeringManager and decodes
 * the column 00 attributes into it. It brackets that work with the IsBeamSteeringReady attribute,
 * and the editor is then filled with setProjectPropertiesFromRHArray. Save and export paths first
 * copy the editor back with getProjectPropertiesToRHArray, then hand device writes to
 * ThreadManager and return UI changes through the Dispatcher.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using BeamWare1;
using System.Threading;
using System.Windows.Interop;
using ObveVan.DALROTO.ObjectModel.Settings;
using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.Framework.Wpf;
using ObveVan.DALROTO.Modules;
using System.IO.Packaging;
using ObveVan.DALROTO.Modules.AFMG.BeamSteering;
using System.Printing;
using System.Printing.Interop;
using System.Printing.IndexedProperties;
using System.Drawing.Printing;
using System.IO;
using System.Xml.Schema;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using BeamWare2.Communication;
using Configuration = ObveVan.DALROTO.Objects.Device.Configuration;

namespace ObveVan.DALROTO.Views.BeamEditor{
    /// <summary>
    /// Interaction logic for UserControl_BeamWare.xaml
    /// </summary>
    public partial class UserControl_BeamWare : UserControl {

        /// <summary>
        /// Each control gets its own editor, created before either constructor body runs so that
        /// settings can be applied ahead of InitializeComponent.
        /// </summary>
        private BeamWare1.LineArrayApplication line_array_application =
            new BeamWare1.LineArrayApplication();

		public Visual Capture;

        public UserControl_BeamWare() {
            // Accessed through the type, so this switches calculations off for every editor until
            // a later step sets the flag false again.
            LineArrayApplication.DisableCalculations = true;
            line_array_application.ApplySettings(BeamWareSettingsManager.Instance.BeamWare2Settings);
            this.InitializeComponent();
        }
        /// <summary>
        /// This constructor loads from the device and places the editor in the host immediately,
        /// without waiting on IsBeamSteeringReady as the DataContextChanged path does.
        /// </summary>
        public UserControl_BeamWare(object _data_context):this()
        {
            this.DataContext = _data_context;
            line_array_application.ApplySettings(BeamWareSettingsManager.Instance.BeamWare2Settings);

            GetFromDevice();
            line_array_application.setProjectPropertiesFromRHArray(_RHArray);

            this.BeamWareHost.Child = line_array_application;
            Brush background = (Brush)this.FindResource("ThemeDarkBackgroundBrush");
        }

        public BeamWare1.LineArrayApplication LineArrayApplication { get { return line_array_application; } }

        private Device _Device
        {
            get
            {
                // Takes the first related Device; there is no catch here, so a failing lookup
                // reaches the caller, while a result that is not a Device becomes null.
                return (this.RegistryObject.GetRelatedObject(typeof(Device), 0).Data as Device);
            }
        }

        private BeamWare2.Objects.RHArray _RHArray
        {
            get
            {
                // Any failure of the lookup yields null, which GetFromDevice treats as having no
                // array yet. The registry is queried on every read, so after CreateObjects this
                // returns the newly created array.
                try
                {
                    return (this.RegistryObject.GetRelatedObject(typeof(BeamWare2.Objects.RHArray), 0).Data as BeamWare2.Objects.RHArray);
                }
                catch
                {
                    return null;
                }
            }
        }

        public ObveVan.DALROTO.Objects.RegistryObject RegistryObject
        {
            get { return this.DataContext as ObveVan.DALROTO.Objects.RegistryObject; }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.RegistryObject != null)
            {
                GetFromDevice();

                // Queued on the dispatcher, the lambda sleeps in 50 ms steps while
                // IsBeamSteeringReady reads "False", then fills the editor from the RHArray and
                // hosts it. GetFromDevice, called just above, normally sets the flag back to
                // "True", so the loop usually ends at once.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new Action(() => {
                        while ((this.RegistryObject.Data as Configuration).Attributes["IsBeamSteeringReady"].Value == false.ToString())
                            Thread.Sleep(50);
                        line_array_application.setProjectPropertiesFromRHArray(_RHArray);
                        this.BeamWareHost.Child = line_array_application;

                        BeamWareHost.Loaded += BeamWareHost_Loaded;
                    }));
            }
        }

        private void BeamWareHost_Loaded(object sender, RoutedEventArgs e)
        {
            if (BeamWareSettingsManager.Instance.ShowDetailed)
            {

                // The increment and the decrement must stay paired so that SuspendEvents returns
                // to its previous count around the flag change.
                BeamWare1.LineArrayApplication.SuspendEvents++;
                BeamWare1.LineArrayApplication.DisableCalculations = false;
                BeamWare1.LineArrayApplication.SuspendEvents--;
            }

            if (!SBTools.MetricUnits.Equals(GeneralSettingsManager.Instance.Metric))
                SBTools.MetricUnits = GeneralSettingsManager.Instance.Metric;
        }


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // No button is passed, so the hide step at the end of SaveToDevices does nothing.
            SaveToDevices(null);
        }

        /// <summary>
        /// Copies the editor into the RHArray on the calling thread before queuing the manager's
        /// Save, so the queued save sees the current edits.
        /// </summary>
        public void Save()
        {
            (this.BeamWareHost.Child as BeamWare1.LineArrayApplication).getProjectPropertiesToRHArray(_RHArray);

            Configuration configuration = (this.RegistryObject.Data as Configuration);

            ThreadManager.Instance.AddAction(new Action(() => { configuration.BeamSteeringManager.Save(); }));

        }

        public void GetFromDevice()
        {
            Configuration configuration = (this.RegistryObject.Data as Configuration);
            // Set to "False" first so the waiting loop in UserControl_DataContextChanged holds
            // until this method ends; the last line sets it to "True" even when decoding failed.
            configuration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();

            BeamWare2.Objects.RHArrayType array_type =
                Modules.AFMG.BeamSteering.Manager._GetRHArrayType(this.RegistryObject.Data as Configuration);

            // A missing array, or one whose ArrayType differs from the type derived from the
            // configuration, is rebuilt by CreateObjects(true); a matching one is refreshed from
            // the device instead.
            if (_RHArray == null)
                configuration.BeamSteeringManager.CreateObjects(true);
            else
            {
                if (array_type != _RHArray.ArrayType)
                    configuration.BeamSteeringManager.CreateObjects(true);
                else
                    configuration.BeamSteeringManager.GetFromDevice("FF");
            }
            // An Error array type skips all decoding and leaves the refreshed or rebuilt array as
            // it is.
            if (array_type != BeamWare2.Objects.RHArrayType.Error)
            {
                // Any exception while reading or decoding these attributes is swallowed, so the
                // array may be only partly updated when the ready flag is set.
                try
                {
                    // The lobe data is wrapped with position 1, the array type and the device name
                    // before anything is applied.
                    RHColumnData dataLobe = new RHColumnData(configuration.Attributes["Microcontroller.Column 00.Beamsteering Lobe Data"].ValueBytes );

                    dataLobe.PosInArray = 1;
                    dataLobe.ArrayType = array_type;
                    dataLobe.ArrayLabel = configuration.DeviceName;
                    
                    // 1. Is there FP data?
                    if (configuration.Attributes["Microcontroller.Column 00.Beamsteering Focal Point Data"].Value != null)
                    {
                        // 2. TEST if it has coherent data
                        if (!configuration.Attributes["Microcontroller.Column 00.Beamsteering Focal Point Data"].Value.All(c => c == 'F'))
                        {
                            // 3. do the update
                            dataLobe.DecodeFP(configuration.Attributes["Microcontroller.Column 00.Beamsteering Focal Point Data"].ValueBytes);
                        }
                    }

                    // Runs after the optional focal point decode, so dataLobe already carries that
                    // data when the array updates.
                    _RHArray.UpdateFromHardware(dataLobe);

                    // 1. Is there extra data?
                    if (configuration.Attributes["Microcontroller.Column 00.Beamsteering Audience Data"].Value != null)
                    {
                        // 2. TEST if it has coherent data
                        if (!configuration.Attributes["Microcontroller.Column 00.Beamsteering Audience Data"].Value.All( c => c =='F' ) )
                        {
                            // 3. do the update
                            _RHArray.UpdateFromHardwareExtraData(configuration.Attributes["Microcontroller.Column 00.Beamsteering Audience Data"].ValueBytes);
                        }
                        else
                        {
                            // Audience data made only of 'F' characters resets position, cradle
                            // angle and comment to these defaults; the else branch below sets the
                            // same four values and the two must stay equal.
                            _RHArray.BeamWare1Properties.setValue("Szene.LineArrays[0].Position.Y", 0);
                            _RHArray.BeamWare1Properties.setValue("Szene.LineArrays[0].Position.Z", 2);
                            _RHArray.BeamWare1Properties.setValue("Szene.LineArrays[0].CradleAngle", 0);
                            _RHArray.BeamWare1Properties.setValue("Szene.ProjectComment", "");
                        }
                    }
                    else
                    {
                        _RHArray.BeamWare1Properties.setValue("Szene.LineArrays[0].Position.Y", 0);
                        _RHArray.BeamWare1Properties.setValue("Szene.LineArrays[0].Position.Z", 2);
                        _RHArray.BeamWare1Properties.setValue("Szene.LineArrays[0].CradleAngle", 0);
                        _RHArray.BeamWare1Properties.setValue("Szene.ProjectComment", "");
                    }

                }
                catch (Exception)
                {
                }
            }
            configuration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
        }

        /// <summary>
        /// Copies the editor into the RHArray and reads the device, the preset-zero flag and the
        /// lobe count on the calling thread, then queues the writes on ThreadManager. Without a
        /// device, the configuration is saved either as an array, with failures reported, or
        /// through Save. With a device, the data goes to columns or, for empty working memory with
        /// no lobes, to preset "00", which is then reloaded. Project_changeMade is cleared right
        /// away, before the queued save has run.
        /// </summary>
        public void SaveToDevices(Button _SaveButton)
        {
            (this.BeamWareHost.Child as BeamWare1.LineArrayApplication).getProjectPropertiesToRHArray(_RHArray);
            Configuration configuration = (this.RegistryObject.Data as Configuration);
            Device device = configuration.Device;
            bool onPresetZero = (configuration.Attributes["Working Memory Lobe Data Present"].Value == "False");
            int lobes = line_array_application.Project.Array.LobeParameter.Lobes.Count();



            ThreadManager.Instance.AddAction(new Action(() =>
            {
                if (device == null)
                {
                    if (configuration.ConfigurationType.Contains("Array"))
                    {
                        string[] messages = configuration.BeamSteeringManager.SaveToArray();
                        // Only the first message containing "Failed\r\n" opens a box; that box
                        // lists all messages in reverse order, and the loop then stops.
                        foreach (var msg in messages)
                        {
                            if (msg.Contains("Failed\r\n"))
                            {
                                MessageBox.Show(string.Join(Environment.NewLine, messages.Reverse()) +
                                    Environment.NewLine + Environment.NewLine + "Please power cycle your device and try again.",
                                    "Beam Steer Failed! " + configuration.Name);
                                break;
                            }
                        }
                    }
                    else
                        configuration.BeamSteeringManager.Save();
                }
                else
                {
                    string saveResult = "";
                    // Preset "00" is used only when working memory holds no lobe data and the
                    // editor has no lobes; every other case goes to SaveToColumns.
                    if (onPresetZero && lobes == 0)
                    {
                        device.Attributes["Preset"].Value = "00";

                        saveResult = device.BeamSteeringManager.SaveMetadataToColumnsPreset();

                        // A result without "Fail" raises both flags to "True" and loads the
                        // preset; otherwise the flags stay as they were.
                        if (!saveResult.Contains("Fail"))
                        {
                            device.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
                            device.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                            device.Attributes["InBeamsteering"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();

                            device.Attributes["Preset Address"].Value = "00";
                            device.SendMessage("Preset.Load");

                            // The follow-up waits 5 s, then polls in 100 ms steps until the device
                            // reports no network error, waits 1 s more, refreshes, and finally
                            // clears both flags on the dispatcher.
                            ThreadManager.Instance.AddAction(new Action(() =>
                            {

                                Thread.Sleep(5000);
                                while (device.IsNetworkError)
                                    Thread.Sleep(100);

                                Thread.Sleep(1000);
                                device.BeamSteeringManager.GetFromDevice("FF");

                                Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    device.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
                                    device.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                                    device.Attributes["InBeamsteering"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
                                }));


                            }));
                        }
                    }
                    else
                    {
                        saveResult = device.BeamSteeringManager.SaveToColumns();
                    }

                    if (saveResult.Contains("Failed\r\n"))
                    {
                        MessageBox.Show(saveResult, "Beam Steer Failed! " + device.Name);
                    }
                }

                // Marshalled through the dispatcher so the button changes on the UI thread;
                // nothing happens when no button was passed.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (_SaveButton != null)
                        _SaveButton.Visibility = Visibility.Hidden;
                }));
            }));

            (this.BeamWareHost.Child as BeamWare1.LineArrayApplication).Project_changeMade = false;
        }

        public string GenerateFileName_XGLC()
        {
            (this.BeamWareHost.Child as BeamWare1.LineArrayApplication).getProjectPropertiesToRHArray(_RHArray);

            Configuration configuration = (this.RegistryObject.Data as Configuration);

            return (configuration.BeamSteeringManager.GenerateFileName_XGLC());
        }

        public void Export_EASE_Data(string _file_name)
        {
            (this.BeamWareHost.Child as BeamWare1.LineArrayApplication).getProjectPropertiesToRHArray(_RHArray);

            Configuration configuration = (this.RegistryObject.Data as Configuration);
            // The file name must be set before Export_EASE_Data, which is called directly on the
            // caller's thread.
            configuration.BeamSteeringManager.FileName_XGLC = _file_name;

            configuration.BeamSteeringManager.Export_EASE_Data();
        }



        /// <summary>
        /// Queues SaveToDevicePreset for the related device, then renders BeamWareHost into an XPS
        /// document held in memory and shows its first page in a new window. Returns before any of
        /// this when the configuration has no device.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            (this.BeamWareHost.Child as BeamWare1.LineArrayApplication).getProjectPropertiesToRHArray(_RHArray);
            Configuration configuration = (this.RegistryObject.Data as Configuration);
            Device device = configuration.Device;

            if (device == null)
                return;

            ThreadManager.Instance.AddAction(new Action(() =>
            {
                device.BeamSteeringManager.SaveToDevicePreset();
            }));

            (this.BeamWareHost.Child as BeamWare1.LineArrayApplication).Project_changeMade = false;



            MemoryStream memoryStream = new MemoryStream();
            Package package = Package.Open(memoryStream, FileMode.CreateNew, FileAccess.ReadWrite);
            string memoryStreamUriString = @"memorystream://" + device.Attributes["Preset"].Value + ".xps";
            Uri packageUri = new Uri(memoryStreamUriString);
            PackageStore.AddPackage(packageUri, package);
            using (XpsDocument doc = new XpsDocument(
                package, CompressionOption.Maximum, memoryStreamUriString))
            {

                XpsDocumentWriter writer = XpsDocument.CreateXpsDocumentWriter(doc);
                writer.Write(BeamWareHost);
                Capture = doc.GetFixedDocumentSequence().DocumentPaginator.GetPage(0).Visual;
                doc.Close();
            }
            // Removing the entry lets a later click with the same preset register that URI again.
            PackageStore.RemovePackage(packageUri);

            // Capture is a Visual object.
            Window test = new Window();
            VisualBrush newBrush = new VisualBrush();
            newBrush.Visual = Capture;
            test.Background = newBrush;
            test.SnapsToDevicePixels = true;
            test.Show();

           
        }
        /// <summary>
        /// Queues a device sequence that selects and loads the current preset, each step waiting in
        /// 10 ms polls for an attribute to change. Meanwhile the editor is loaded at once from the
        /// matching configuration's RHArray.
        /// </summary>
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            Configuration configuration = (this.RegistryObject.Data as Configuration);

            Device device = _Device;

            ThreadManager.Instance.AddAction(new Action(() =>
            {
                device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Loading Preset " + device.Attributes["Preset"].Value[1];
                device.SendMessage("ADC.Off");
                device.SendMessage("7-Segment Display Dots.On");
                device.DeviceMessageManager.ReceiveDelay = 10;
                while (!Convert.ToBoolean(device.Attributes["7-Segment Display Dots.On"].Value))
                {
                    Thread.Sleep(10);
                }
                // Uses the second character of Preset, so preset "03" gives address "83"; the next
                // loop waits until ICCurrentPreset has that same second character.
                device.Attributes["Preset Address"].Value = "8" + device.Attributes["Preset"].Value[1];
                device.SendMessage("Preset.Select");
                while (device.Attributes["ICCurrentPreset"].Value[1] != device.Attributes["Preset"].Value[1])
                {
                    Thread.Sleep(10);
                }
                device.SendMessage("Preset.Load");
                while (Convert.ToBoolean(device.Attributes["7-Segment Display Dots.On"].Value))
                {
                    Thread.Sleep(10);

                }
                device.DeviceMessageManager.ReceiveDelay = 2000;
                device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value += " - Done!";
                device.SendMessage("ADC.On");
            }));


           // Preset is parsed as hexadecimal and offset by one to index the device's related
           // configurations: preset "0A" gives 10, so index 11.
           BeamWare2.Objects.RHArray array = (device.RelatedObjects[typeof(Configuration)][Convert.ToInt32(device.Attributes["Preset"].Value, 16) + 1].GetRelatedObject(typeof(BeamWare2.Objects.RHArray), 0).Data as BeamWare2.Objects.RHArray);

            line_array_application.setProjectPropertiesFromRHArray(array);
        }


        /// <summary>
        /// If lobes are already written and the user answers No, the existing steering is kept: the
        /// editor is loaded with DetailedBeamControl on, calculations are enabled, the flag is
        /// reset and false is returned. Yes, or an array without lobes, runs the library wizard and
        /// returns its result.
        /// </summary>
        public bool RunWizard()
        {
            if (_RHArray.Lobes.Count > 0)
            {
                if (MessageBoxResult.No == MessageBox.Show("Your array already has steering written to it. Would you like to re-run the wizard?", "DALROTO", MessageBoxButton.YesNo))
                {
                    SBTools.DetailedBeamControl = true;
                    line_array_application.setProjectPropertiesFromRHArray(_RHArray);
                    LineArrayApplication.DisableCalculations = false;
                    SBTools.DetailedBeamControl = false;
                    return false;
                }
            }

            return line_array_application.RunWizard(_RHArray);
        }
    }
}
