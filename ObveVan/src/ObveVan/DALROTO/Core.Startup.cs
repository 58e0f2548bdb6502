/*
 * Builds the application core at startup and then keeps device discovery running in the
 * background. The constructor registers types, creates an empty timestamped log file, and tries to
 * create the CobraNet, Dante and IEEE 1722.1 managers. It reads the engineering flag from the
 * Windows Registry, creates the default storage, groups and zone, loads the dictionaries and
 * registers the usable network adapters, starting one AVB manager per adapter. It then queues
 * endless loops on the ThreadManager that refresh adapters, discover devices per protocol and
 * check for network errors. Each discovered device is handed to the matching Initialize method,
 * which queues its own action. Dante discovery and RefreshDevice share lock(this).
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Diagnostics;

using Objects = ObveVan.DALROTO.Objects;
using Modules = ObveVan.DALROTO.Modules;
using Device = ObveVan.DALROTO.Objects.Device;
using Microsoft.Win32;
using System.Linq;

namespace ObveVan.DALROTO
{
    /// <summary>
    /// The DALROTO Core.
    /// </summary>
    public partial class Core
    {
        #region Methods
        /// <summary>
        /// Tests one bit by masking it with 2^n and shifting it back to position 0. For example,
        /// value 10 (binary 1010) with bit 1 gives a mask of 2, 10 &amp; 2 = 2, and 2 &gt;&gt; 1 =
        /// 1, so the result is true; with bit 2 it gives 10 &amp; 4 = 0, so the result is false.
        /// Bit numbers 0 through 31 fit the uint mask.
        /// </summary>
        private bool BitValue(uint value, uint zeroBasedBitNum)
        {
            // Math.Pow returns a double, which is cast to uint to form a mask with only the
            // requested bit set.
            uint returnValue = value & (uint)Math.Pow(2, zeroBasedBitNum);
            uint shiftedValue = returnValue >> (int)zeroBasedBitNum;

            // After the shift the value is 0 or 1, and Convert.ToBoolean turns any nonzero uint
            // into true.
            return Convert.ToBoolean(shiftedValue);
        }
        #endregion

        #region Properties
        /// <summary>
        /// True if the application is busy.
        /// </summary>
        public bool IsBusy { get; set; }

        /// <summary>
        /// True if the project being opened is the current project.
        /// </summary>
        public bool CanOpenProject { get; set; }

        /// <summary>
        /// True if the engineering level has been set in the Windows Registry.
        /// </summary>
        public bool Engineering { get; private set; }

        /// <summary>
        /// Path of the session log file. It is set only when the constructor creates the file, and
        /// stays null if that step throws.
        /// </summary>
        public string LogFile
        {
            get;
            private set;
        }
        /// <summary>
        /// The constructor sets this to DEBUG, and callers may change it afterwards.
        /// </summary>
        public Objects.LogRecord.LogLevel LogLevel
        { 
            get;
            set;
        }
        #endregion

        #region Functions
        #endregion

        #region Dictionary Initialization
        /// <summary>
        /// Instantiate the Core.
        /// </summary>
        /// <remarks>Local Logging Disabled.</remarks>
        public Core()
        {
            ((Objects::Registry)Objects::SystemRegistry.Instance).AddType(typeof(Core));
            ((Objects::Registry)Objects::SystemRegistry.Instance).AddType(typeof(Modules::AFMG.BeamSteering.Manager));
            ((Objects::Registry)Objects::SystemRegistry.Instance).AddType(typeof(Modules::AFMG.BeamSteering.ADAUManager));

            // The constructor starts in a busy, closed-project, non-engineering state. The
            // Engineering flag can only become true from the Registry read below.
            IsBusy = true;
            CanOpenProject = false;
            Engineering = false;

            LogLevel = Objects::LogRecord.LogLevel.DEBUG;

            // Creates the log folder and the log file. Any failure is swallowed, which leaves
            // LogFile null and lets startup continue.
            try
            {
                var logPath = Path.Combine(System.Environment.CurrentDirectory, "logs");
                if (!Directory.Exists(logPath))
                {
                    if (Directory.CreateDirectory(logPath) == null)
                    {
                        throw new Exception("Couldn't create log folder");
                    }
                }
                // The name holds the day, the abbreviated month name, the year and the 24-hour
                // time. Semicolons stand in for the colons of the time because Windows file names
                // cannot contain colons. MMM follows the current culture.
                var fileName = "DALROTO II - " + DateTime.Now.ToString("dd-MMM-yyyy HH;mm;ss") + ".log";
                var theLogPath = Path.Combine(logPath, fileName);
                // File.Create creates the file, or truncates an existing one with the same name.
                // Closing the stream at once leaves an empty file that is not held open.
                var fs = File.Create(theLogPath);
                if(fs == null)
                {
                    throw new Exception("Couldn't create log file");
                }
                // LogFile is assigned only after File.Create has succeeded, so it never points at
                // a file that failed to be created.
                LogFile = theLogPath;
                fs.Close();
            }
            catch (Exception)
            {
                /** ignore **/
            }

            // Wraps this Core in a registry object. At the end of the constructor, that object's
            // IsBusy observable property is cleared.
            Objects::RegistryObject registryObject = new Objects::RegistryObject(this);

            #region Hardware Module Instantiation
            // Each manager has its own try, so a failure leaves only that manager's field null
            // while the others are still created. Every background loop checks these fields for
            // null before using them.
            try
            {
                CobraNet_Manager = new Modules::CirrusLogic.CobraNet.Manager();
            }
            catch (Exception)
            {
            }

            try
            {
                Dante_Manager = new Modules.Dante.Manager();
            }
            catch (Exception)
            {
            }

            try
            {
                IEEE_1722_1_Manager = new Modules.IEEE_1722_1.Manager();
            }
            catch (Exception)
            {
            }
            #endregion

            // Reads the engineering level from HKLM, read-only. If the key or the value is
            // missing, the access throws and the catch leaves Engineering false.
            try
            {
                RegistryKey theKey;
                string theValue;

                theKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ObveVan\DALROTO_Engineering", false);
                theValue = theKey.GetValue("Engineering").ToString();

                // Only the exact, case-sensitive string "True" enables engineering. Any other
                // value, such as "true" or "1", leaves it false.
                this.Engineering = (theValue == "True") ? true : false;
            }
            catch (Exception)
            {
            }

            new Objects::Registry.Storage("New Project");
            ((Objects::Registry)Objects::SystemRegistry.Instance).CreateStorage();

            // The named groups and zone "0" are created by construction alone, and no local keeps
            // a reference to them.
            new Objects::Group("Selected Objects");
            new Objects::Group("Unselected Objects");
            new Objects::Group("Out");
            new Objects::Group("In");
            new Objects::Group("All Devices");
            new Objects::Group("Domain Devices");
            new Objects::Group("Active Devices");
            new Objects::Group("Active Device Groups");
            new Objects::Group("Mismatched Configurations");
            new Objects::Zone("0");

            Console.WriteLine("Initializing System Dictionaries...");
            // The dictionaries load synchronously, in this order, before any adapter is registered
            // or any background loop is queued.
            InitializeDictionary_DeviceModels();
            InitializeDictionary_OIDsFromTXT();
            InitializeDictionary_OIDsFromXMLDirectory(@"xml_dsp");
            InitializeDictionary_SigmaStudioDSP();
            InitializeDictionary_DeviceAttributeDefaultValues();
            InitializeDictionary_DeviceAttributeConverters();
            InitializeDictionary_DeviceMessages();
            InitializeDictionary_ObservablePropertyLogLevels();
            // Only wired Ethernet and Wi-Fi interface types can become NetworkAdapter objects.
            var selectableNetworkAdapters = new NetworkInterfaceType[] { NetworkInterfaceType.Ethernet,
                 NetworkInterfaceType.FastEthernetT, NetworkInterfaceType.GigabitEthernet, NetworkInterfaceType.Wireless80211
            };

            var networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            // Sorting by interface name, with a culture-sensitive compare, makes NetworkAdapter
            // objects get created in name order.
            Array.Sort(networkInterfaces, (x, y) => String.Compare(x.Name, y.Name));
            for (int j = 0; j < networkInterfaces.Length; j++) // For each Network Interface in all of the detected Network Interfaces...
            {
                var networkInterface = networkInterfaces[j];

                // If it is of type IEEE 802.3 or 802.11...
                if (selectableNetworkAdapters.Contains(networkInterface.NetworkInterfaceType))
                {
                    // And it's not a VPN...
                    if(!networkInterface.Description.Contains("Virtual Adapter") && !networkInterface.Description.Contains("Virtual Ethernet Adapter"))
                    {
                        // A description containing "Bluetooth" excludes the interface unless its
                        // type is Wireless80211. All the description tests are case-sensitive
                        // substring matches.
                        if(!networkInterface.Description.Contains("Bluetooth") || networkInterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                        {
                            if(!networkInterface.Description.Contains("VPN"))
                                new Objects::NetworkAdapter(networkInterface);
                        }
                    }
                }
                networkInterface = null;
            }
            selectableNetworkAdapters = null;
            networkInterfaces = null;

            // Each adapter gets its own AVB manager, which receives the units' discovery frames.
            // An adapter the manager cannot bind to is skipped.
            var adapters = ((Objects::Registry)Objects::SystemRegistry.Instance)[typeof(Objects::NetworkAdapter)];
            for (int j = 0; j < adapters.Count; j++)
            {
                try
                {
                    StartAVBManager(new Modules::SOLDERO.AVB.Manager(adapters[j].Data as Objects::NetworkAdapter));
                }
                catch (Exception)
                {
                }
            }

            #region Update Network Adapters ~ Runtime
            // Adapter refresh loop: every 10 seconds, forever, each manager that was created
            // re-reads its adapters.
            Objects::ThreadManager.Instance.AddAction(() =>
            {
                while(true)
                {
                    // Call for an update.
                    if (CobraNet_Manager != null)
                        CobraNet_Manager.UpdateAdapters();

                    if (Dante_Manager != null)
                        Dante_Manager.UpdateAdapters();

                    if (IEEE_1722_1_Manager != null)
                        IEEE_1722_1_Manager.UpdateAdapters();

                    // Each pass forces a full garbage collection and then waits for pending
                    // finalizers, before it sleeps.
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();

                    System.Threading.Thread.Sleep(10000);
                }
            }, false, System.Threading.ThreadPriority.Normal);
            #endregion

            #region Discovering CobraNet Devices
            // CobraNet discovery loop, once a second. Unlike the Dante and IEEE 1722.1 loops, it
            // has no try/catch and takes no lock. Devices reported with an IP conflict are not
            // initialized but are still covered by CheckOnlineDevices.
            Objects::ThreadManager.Instance.AddAction(() =>
            {
                while (true)
                {
                    if (CobraNet_Manager != null)
                    {
                        var deviceList = CobraNet_Manager.DiscoverDevices();

                        // For each device found on the CobraNet Network...
                        for (int i = 0; i < deviceList.Count; i++)
                        {
                            var theDevice = deviceList[i];

                            // Only initialize the device if there aren't any IP conflicts...
                            if (!theDevice.IsIPConflict)
                            {
                                // Initialize the Device...
                                InitializeCobraNetDevice(theDevice);
                            }
                        }

                        // Check for offline devices.
                        CobraNet_Manager.CheckOnlineDevices();

                        deviceList.Clear();
                        deviceList = null;
                    }

                    // Discover devices once a second.
                    System.Threading.Thread.Sleep(1000);
                }
            }, false, System.Threading.ThreadPriority.Normal);
            #endregion

            #region Discovering Dante Devices
            // The whole discovery pass runs under lock(this), and the wait after it runs outside
            // the lock. RefreshDevice takes the same lock, so a refresh never overlaps a Dante
            // discovery pass. Exceptions are swallowed so the loop keeps running.
            Objects::ThreadManager.Instance.AddAction(() =>
            {
                while (true)
                {
                    // hit becomes true for any returned device, including one with an IP conflict
                    // that is not initialized.
                    bool hit = false;
                    lock (this)
                    {
                        try
                        {
                            if (Dante_Manager != null)
                            {
                                var devices = Dante_Manager.DiscoverDevices();

                                for (int i = 0; i < devices.Count; i++)
                                {
                                    var device = devices[i];
                                    if (!device.IsIPConflict)
                                    {
                                        InitializeDanteDevice(device);
                                    }
                                    hit = true;
                                }

                                devices.Clear();
                                devices = null;

                                Dante_Manager.CheckOnlineDevices();
                            }

                        }
                        catch (Exception)
                        {
                        }
                    }
                    // A pass that returned at least one device waits 500 ms, and an empty pass
                    // waits 1000 ms. For example, two devices found gives a 500 ms wait, and none
                    // gives 1000 ms.
                    System.Threading.Thread.Sleep(hit ? 500 : 1000);
                }
            }, false, System.Threading.ThreadPriority.Normal);
            #endregion

            #region Discovering IEEE 1722.1 Devices
            // IEEE 1722.1 discovery loop. Unlike CobraNet and Dante, it applies no IP-conflict
            // filter and takes no lock. Exceptions are caught only inside the null check of the
            // manager.
            Objects::ThreadManager.Instance.AddAction(new Action(() =>
            {
                while (true)
                {
                    bool hit = false;
                    if (IEEE_1722_1_Manager != null)
                    {
                        try
                        {
                            var deviceList = IEEE_1722_1_Manager.DiscoverDevices();

                            for (int i = 0; i < deviceList.Count; i++)
                            {
                                var theDevice = deviceList[i];
                                // Every device in each returned list is queued for initialization
                                // and sets hit, which shortens the next wait to 500 ms.
                                InitializeIEEE_1722_1Device(theDevice);
                                hit = true;
                            }

                            IEEE_1722_1_Manager.CheckOnlineDevices();

                            deviceList.Clear();
                            deviceList = null;
                        }
                        catch (Exception){}
                    }
                    System.Threading.Thread.Sleep(hit ? 500 : 1000);
                }
            }), false, System.Threading.ThreadPriority.Normal);
            #endregion
            
            #region Testing for Network Errors
            // Network error loop, every 3 seconds. The Device list from the registry is locked
            // only while it is copied into an array, so the checks below run without holding that
            // lock.
            Objects::ThreadManager.Instance.AddAction(new Action(() =>
            {
                while (true)
                {
                    Objects::RegistryObject[] devices = null;
                    lock (((Objects::Registry)Objects::SystemRegistry.Instance)[typeof(Device)])
                    {
                        devices = new Objects::RegistryObject[((Objects::Registry)Objects::SystemRegistry.Instance)[typeof(Device)].Count];
                        ((Objects::Registry)Objects::SystemRegistry.Instance)[typeof(Device)].CopyTo(devices, 0);
                    }
                    
                    foreach (Objects::RegistryObject deviceRegistryObject in devices)
                    {
                        Device theDevice = deviceRegistryObject.Data as Device;

                        // A device is skipped until its initializer has set Initialized. An Iconyx
                        // device is also skipped while its WritingBeamSteering attribute equals
                        // true.ToString(), which is "True".
                        if (theDevice.Initialized &&
                            !(theDevice.IsIconyx && 
                            theDevice.CurrentConfiguration.Attributes["WritingBeamSteering"].Value == true.ToString()))
                        {
                            // A device that is updating variables is also skipped.
                            // CheckNetworkError queues its own action, so each pass queues one
                            // check for each eligible device.
                            if (!theDevice.UpdatingVariables)
                                CheckNetworkError(theDevice);
                        }
                    }
                    System.Threading.Thread.Sleep(3000);
                }
            }), false, System.Threading.ThreadPriority.Normal);
            #endregion
            Objects::ThreadManager.Instance.AddAction(() =>
            {
            }, false, System.Threading.ThreadPriority.Normal);

            // Clearing the busy flag happens after all the loops have been queued, and some of
            // them may still be starting when this runs.
            registryObject.ObservableProperties["IsBusy"].Value = false;
        }

        #region Dispose of Config Objects
        /// <summary>
        /// Under lock(this), the device is refreshed through the Dante manager first. Then the
        /// device's registry object is disposed, and then the configuration's registry object.
        /// </summary>
        public void RefreshDevice(Device.Configuration _theDeviceConfiguration)
        {
            lock (this)
            {
                Dante_Manager.RefreshDevice(_theDeviceConfiguration.Device);
                _theDeviceConfiguration.Device.RegistryObject.Dispose();
                _theDeviceConfiguration.RegistryObject.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// Checks for and resolves network communication errors.
        /// </summary>
        public void CheckNetworkError(Device _device)
        {
            // The check runs as a queued action. It applies only to ObveVan devices with a DSP,
            // and it returns early when no message manager exists yet.
            Objects::ThreadManager.Instance.AddAction(() =>
            {
                if (_device.IsObveVan == true &&
                    _device.HasDSP)
                {
                    if (_device.DeviceMessageManager == null)
                        return;
                    var deviceLobeData = _device.Attributes["Microcontroller.Beamsteering Lobe Data"].RegistryObject;
                    // Locking the lobe-data registry object serializes this check with any other
                    // code that locks the same object.
                    lock(deviceLobeData)
                    {
                        // A non-null MAC Address value means a reply arrived since the last clear.
                        // The device is then marked ready and error-free, the value is cleared, a
                        // new request is sent, and the wait count resets to "0".
                        if (_device.Attributes["Test PASSBridge.MAC Address"].RegistryObject.ObservableProperties["Value"].Value != null)
                        {
                            _device.CurrentConfiguration.RegistryObject.ObservableProperties["IsReady"].Value = true;
                            _device.IsNetworkError = false;
                            var x = _device.CurrentConfiguration.RegistryObject.ObservableProperties["IsNetworkError"].Value;
                            if (_device.CurrentConfiguration.IsGrouped)
                            {
                                var y = _device.CurrentConfiguration.GetRelatedObject(typeof(Device.Configuration), 0).ObservableProperties["IsNetworkError"].Value;
                            }
                            _device.Attributes["Test PASSBridge.MAC Address"].RegistryObject.ObservableProperties["Value"].Value = null;
                            _device.SendMessage("Test PASSBridge.Get MAC Address");
                            _device.Attributes["Network Wait Count"].Value = "0";
                        }
                        else
                        {
                            // With no reply, the count advances once per check. For example, the
                            // count goes 0 (request sent) to 1, then 2, then 3, and reaching 4
                            // flags IsNetworkError; with the 3-second loop, that is about 12
                            // seconds.
                            var waitCount = Convert.ToByte(_device.Attributes["Network Wait Count"].Value);
                            // Convert.ToByte turns a null value into 0, so the first check on a
                            // fresh device sends the request.
                            if(waitCount == 0)
                            {
                                _device.SendMessage("Test PASSBridge.Get MAC Address");
                            }
                            // waitCount is a byte, so in the default unchecked context it wraps
                            // from 255 to 0. That wrap brings back the request-sending branch on
                            // the following check.
                            waitCount++;
                            if (waitCount >= 4)
                            {
                                _device.IsNetworkError = true;
                                var y = _device.CurrentConfiguration.RegistryObject.ObservableProperties["IsNetworkError"].Value;
                                if (_device.CurrentConfiguration.IsGrouped)
                                {
                                    var z = _device.CurrentConfiguration.GetRelatedObject(typeof(Device.Configuration), 0).ObservableProperties["IsNetworkError"].Value;
                                }
                            }
                            _device.Attributes["Network Wait Count"].Value = waitCount.ToString();
                        }
                        // While the error flag is set, a request goes out on every check, not just
                        // when the count is 0.
                        if(_device.IsNetworkError)
                        {
                            _device.SendMessage("Test PASSBridge.Get MAC Address");
                        }
                    }
                }
                return;
            }, false, System.Threading.ThreadPriority.Normal);
        }
        #endregion

        /// <summary>
        /// Initializes a device on the CobraNet system.
        /// </summary>
        /// <param name="_device">The device object whose attributes will be read.</param>
        public void InitializeCobraNetDevice(Device _device)
        {
            // The initialization runs as a queued action. Initialized stays false until the whole
            // sequence finishes, so the network error loop ignores the device until then.
            Objects::ThreadManager.Instance.AddAction(() =>
            {
                #region Runtime of Init
                _device.Initialized = false;

                var deviceName = _device.CurrentConfiguration.RegistryObject.ObservableProperties["DeviceName"].Value;

                // IS IT OBVEVAN?
                if (_device.IsObveVan != true)
                {
                    _device.Model = "Unknown";
                    _device.CurrentConfiguration.Model = "Unknown";
                    _device.FirmwareVersion = "N/A";
                    _device.CurrentConfiguration.FirmwareVersion = "N/A";
                    _device.RegistryObject.ObservableProperties["IsBusy"].Value = false;
                    return;
                }
                // Polls every 10 ms, with no timeout, until the CobraNet DSP manager has an OID
                // prefix. The attribute conversions below run only after that.
                while ((_device.DSPManager as Modules::CirrusLogic.CobraNet.DSPManager).OID_Prefix == null)
                    System.Threading.Thread.Sleep(10);

                var deviceGroup = _device.CurrentConfiguration.RegistryObject.ObservableProperties["Group"].Value;
                var currentDeviceGroupPosition = _device.CurrentConfiguration.RegistryObject.ObservableProperties["GroupPosition"].Value;

                _device.Attributes["CobraNet.sysDescr"].Convert(); // This gives unit type info on Iconyx devices.

                string theModel = _device.Attributes["Unit Model"].Value;

                #region READ A VALUE FROM EVERYTHING
                _device.Attributes["CobraNet.stdUserInteger.11"].Convert();
                #endregion

                // The two suffix rules are independent. A model containing "²" with N columns,
                // where N > 1, gains "-N". A model starting with "ICL" gains " Dual" for 2 columns
                // or " Triple" for 3, and any other count adds nothing. A null column value
                // converts to 0, so no suffix is added.
                if (theModel.Contains(@"²") && Convert.ToInt32(_device.Attributes["Total Columns"].Value) > 1)
                {
                    theModel += "-" + _device.Attributes["Total Columns"].Value;
                }
                if (theModel.StartsWith(@"ICL") && Convert.ToInt32(_device.Attributes["Total Columns"].Value) > 1)
                {
                    if (Convert.ToInt32(_device.Attributes["Total Columns"].Value) == 2)
                        theModel += " Dual";
                    else if (Convert.ToInt32(_device.Attributes["Total Columns"].Value) == 3)
                        theModel += " Triple";
                }

                _device.Model = theModel;
                _device.CurrentConfiguration.Model = _device.Model;

                object deviceGroupPosition = _device.GroupPosition;
                #endregion

                // The message manager is created after the model is resolved, and ReceiveMessages
                // is started before the first SendMessage below.
                _device.DeviceMessageManager = new Modules.CirrusLogic.CobraNet.MicrocontrollerManager(_device);
                _device.RelateObject(_device.DeviceMessageManager);
                _device.DeviceMessageManager.ReceiveMessages();
                if (_device.IsIconyx)
                {
                    // For Iconyx, the column index is set to "00" before the Switch to Ethernet
                    // message is sent in the device's own message format.
                    _device.Attributes["Column Index"].Value = "00";
                    _device.SendMessage("Switch to Ethernet", _device.MessageFormatType);

                    _device.Attributes["CobraNet.stdUserInteger.3"].Convert(); // This gives number of columns on Iconyx devices.

                    _device.CurrentConfiguration.BeamSteeringManager = new Modules.AFMG.BeamSteering.Manager();
                    _device.CurrentConfiguration.RelateObject(_device.CurrentConfiguration.BeamSteeringManager);

                    // IsBeamSteeringReady is set to "False" before the beam-steering objects are
                    // created, and both steps happen only when the DSP manager reports a DSP.
                    if (_device.DSPManager.HasDSP == true)
                    {
                        _device.Attributes["IsBeamSteeringReady"].Value = false.ToString();

                        _device.CurrentConfiguration.BeamSteeringManager.CreateObjects(true);
                    }
                }

                // The status and version reads run only for CobraNet devices.
                if (_device.IsCobraNet)
                {
                    _device.SendMessage("LED.Off");
                    _device.SendMessage("Read Delay");
                    _device.ReadSerialNumber();
                    // StatusGet is set before UpdateStatus is called.
                    _device.DeviceMessageManager.StatusGet = true;
                    _device.DeviceMessageManager.UpdateStatus();
                    _device.ReadMicrocontrollerVersion();
                }

                _device.RegistryObject.ObservableProperties["IsBusy"].Value = false;
                // The change notification is raised explicitly after IsBusy is set.
                _device.RegistryObject.ObservableProperties["IsBusy"].OnPropertyChanged();
                _device.CheckProjectConfiguration();
                // Initialized is set last, after CheckProjectConfiguration, so the network error
                // checks begin only once every earlier step has finished.
                _device.Initialized = true;
                return;
            }, false, System.Threading.ThreadPriority.Normal);
        }

        /// <summary>
        /// Initialize a Dante device.
        /// </summary>
        /// <param name="_device">The Dante device.</param>
        public void InitializeDanteDevice(Device _device)
        {
            Objects::ThreadManager.Instance.AddAction(() =>
            {
                // The DSP manager is created and related before the ObveVan check, so a device
                // that is not ObveVan still ends up with a Dante DSP manager.
                _device.Initialized = false;
                _device.IsBusy = true;
                _device.DSPManager = new Modules::Dante.DeviceAttributeManager();
                _device.RelateObject(_device.DSPManager);

                // A device that is not ObveVan returns here with Initialized still false and
                // IsBusy still true.
                if (_device.IsObveVan != true)
                {
                    _device.Model = "Unknown";
                    _device.CurrentConfiguration.Model = "Unknown";
                    _device.FirmwareVersion = "N/A";
                    _device.CurrentConfiguration.FirmwareVersion = "N/A";
                    return;
                }
                // Device attributes are created before the message manager, which then starts
                // receiving and requests a status update.
                _device.DSPManager.CreateDeviceAttributes();

                _device.DeviceMessageManager = new Modules::Dante.DeviceMessageManager(_device);
                _device.RelateObject(_device.DeviceMessageManager);
                _device.DeviceMessageManager.ReceiveMessages();
                _device.DeviceMessageManager.UpdateStatus();

                // The device's Model is copied into the Unit Model attribute and into the
                // configuration's observable Model property.
                _device.Attributes["Unit Model"].Value = _device.Model;
                _device.CurrentConfiguration.RegistryObject.ObservableProperties["Model"].Value = _device.Model;
                _device.CurrentConfiguration.FirmwareVersion = _device.FirmwareVersion;

                _device.ReadMicrocontrollerVersion();
                _device.ReadAmpSerialNumber();
                _device.ReadAmpDSPVersion();

                #region Graceful Delay
                // Polls every 500 ms, with no timeout, until the configuration reports ready. Beam
                // steering is not set up before that.
                while (!_device.CurrentConfiguration.IsReady)
                {
                    System.Threading.Thread.Sleep(500);
                }
                #endregion
                // A Mini device gets the ADAU beam-steering manager, and any other device gets the
                // standard manager. The constructor registers both types.
                if (_device.IsMini)
                {
                    _device.CurrentConfiguration.BeamSteeringManager = new Modules::AFMG.BeamSteering.ADAUManager();
                    _device.CurrentConfiguration.RelateObject(_device.CurrentConfiguration.BeamSteeringManager);
                }
                else
                {
                    _device.CurrentConfiguration.BeamSteeringManager = new Modules::AFMG.BeamSteering.Manager();
                    _device.CurrentConfiguration.RelateObject(_device.CurrentConfiguration.BeamSteeringManager);
                }
                // The readiness flag is set to "False" through the observable property before
                // CreateObjects(true) runs.
                _device.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
                _device.CurrentConfiguration.BeamSteeringManager.CreateObjects(true);
                _device.CheckProjectConfiguration();
                // Initialized is set before IsBusy is cleared, and both come after
                // CheckProjectConfiguration.
                _device.Initialized = true;
                _device.IsBusy = false;

                return;
            }, false, System.Threading.ThreadPriority.Normal);
        }

        /// <summary>
        /// Initialize an IEEE 1722.1 device.
        /// </summary>
        /// <param name="_device">The IEEE 1722.1 device.</param>
        public void InitializeIEEE_1722_1Device(Device _device)
        {
            // This follows the same order as the Dante initializer, but it has no ObveVan check.
            // Every discovered device gets attributes, messaging and beam steering.
            Objects::ThreadManager.Instance.AddAction(() =>
            {
                _device.Initialized = false;
                _device.IsBusy = true;
                // Unlike the Dante initializer, the FirmwareVersion is not copied onto the
                // configuration.
                _device.DSPManager = new Modules.IEEE_1722_1.DeviceAttributeManager();
                _device.RelateObject(_device.DSPManager);
                _device.DSPManager.CreateDeviceAttributes();

                _device.DeviceMessageManager = new Modules::IEEE_1722_1.DeviceMessageManager(_device);
                _device.RelateObject(_device.DeviceMessageManager);
                _device.DeviceMessageManager.ReceiveMessages();
                _device.DeviceMessageManager.UpdateStatus();

                _device.Attributes["Unit Model"].Value = _device.Model;
                _device.CurrentConfiguration.RegistryObject.ObservableProperties["Model"].Value = _device.Model;

                _device.ReadMicrocontrollerVersion();
                _device.ReadAmpSerialNumber();
                _device.ReadAmpDSPVersion();

                #region Graceful Delay
                // This is the same unbounded 500 ms wait for IsReady that the Dante initializer
                // uses.
                while (!_device.CurrentConfiguration.IsReady)
                {
                    System.Threading.Thread.Sleep(500);
                }
                #endregion
                if (_device.IsMini)
                {
                    _device.CurrentConfiguration.BeamSteeringManager = new Modules::AFMG.BeamSteering.ADAUManager();
                    _device.CurrentConfiguration.RelateObject(_device.CurrentConfiguration.BeamSteeringManager);
                }
                else
                {
                    _device.CurrentConfiguration.BeamSteeringManager = new Modules::AFMG.BeamSteering.Manager();
                    _device.CurrentConfiguration.RelateObject(_device.CurrentConfiguration.BeamSteeringManager);
                }
                _device.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
                _device.CurrentConfiguration.BeamSteeringManager.CreateObjects(true);
                _device.CheckProjectConfiguration();
                _device.Initialized = true;
                _device.IsBusy = false;

                return;
            }, false, System.Threading.ThreadPriority.Normal);
        }

        /// <summary>
        /// Starts an AVB Manager found during a Manager Enumeration.  The Manager will then start discovering devices.
        /// </summary>
        /// <param name="_manager">The AVB Manager to instantiate.</param>
        public void StartAVBManager(Modules::SOLDERO.AVB.Manager _manager)
        {
            // The manager's received frames are read once a second, forever, and each newly
            // discovered AVB device is initialized. There is no null check on _manager.
            Objects::ThreadManager.Instance.AddAction(() =>
            {
                while (true)
                {
                    // This loop has no try/catch. The constructor's catch covers only the
                    // manager's construction and this queuing call, not later passes of the loop.
                    var deviceList = _manager.ReceiveUDPMessages();

                    for (int i = 0; i < deviceList.Count; i++)
                    {
                        var device = deviceList[i];
                        InitializeAVBDevice(device);
                    }

                    System.Threading.Thread.Sleep(1000);
                }
            }, false, System.Threading.ThreadPriority.Normal);
        }

        public void StartManager(Modules::IEEE_1722_1.Manager _manager)
        {
        }
    }
}
