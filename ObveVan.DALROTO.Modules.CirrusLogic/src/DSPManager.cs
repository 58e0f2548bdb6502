/*
 * Drives a DSP device over SNMP. It finds which known OID prefix the device answers under, links
 * device attributes to SNMP variables, and writes attribute changes back. It also polls
 * prioritized variables in background loops and runs firmware upload, download and flash-save
 * jobs. CreateDeviceAttributes sets OID_Prefix in a queued action, and CreateDeviceAttribute waits
 * for it before it maps a non-CobraNet attribute to an OID. SNMP calls go through DoPollerAction
 * or DoPollerBulkAction, which run them under this instance's lock and retry invalid replies.
 * MonitorFirmwareJob relates each firmware job to this manager and copies its progress into device
 * attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CobraNet.PACNFirm;
using ObveVan.DALROTO.Objects;
using static ObveVan.DALROTO.Objects.Device;
using SystemDictionaries = ObveVan.DALROTO.Objects.SystemDictionaries;
using SnmpLibrary;
using CalriLix.SolreNix;
using Attribute = ObveVan.DALROTO.Objects.Device.Attribute;
using Version = CobraNet.PACNFirm.Version;

namespace ObveVan.DALROTO.Modules.CirrusLogic.CobraNet
  {
  public class DSPManager : AttributeManager
    {
    #region Private Fields
    private Updater _PACNFirm_Updater;
    private Deployer _PACNFirm_Deployer;
    /// <summary>
    /// Firmware versions found in DSPFolder. This stays null until DSPFolder is set to a value
    /// different from its current one, so the version lists are empty before that.
    /// </summary>
    private VersionVector _VersionVector;

    private string dspFolder = "";

    /// <summary>
    /// Variables of normal-priority attributes, keyed by their registry object's Id, and read by
    /// the 200 ms poll loop.
    /// </summary>
    private Dictionary<object, RegistryObject> _HighPriorityVariables = new Dictionary<object,RegistryObject>();
    /// <summary>
    /// Variables of attributes named in _HighestPriorityVariableNames, polled every 20 ms through
    /// their own SNMP manager.
    /// </summary>
    private Dictionary<object, RegistryObject> _HighestPriorityVariables = new Dictionary<object, RegistryObject>();
    /// <summary>
    /// Holds each priority dictionary that has a poll loop running. Add returning false here is
    /// what keeps a second loop from starting for the same dictionary.
    /// </summary>
    private HashSet<object> _PollingPriorityVariables = new HashSet<object>();
    #endregion


    #region Constructors
    public DSPManager()
      {
      // Normal reads, the two priority poll loops and writes each get their own manager, so these
      // kinds of SNMP traffic do not share one.
      PAPoller2_Manager_Get = new SNMPManager();


      PAPoller2_Manager_Get_HighPriority = new SNMPManager();
      PAPoller2_Manager_Get_HighestPriority = new SNMPManager();
      PAPoller2_Manager_Set = new SNMPManager();

      // Job and Unit objects need a typed registry collection before any firmware job or unit is
      // related.
      SystemRegistry.Instance.EnsureTypedCollection(typeof(global::CobraNet.PACNFirm.Job));
      SystemRegistry.Instance.EnsureTypedCollection(typeof(global::CobraNet.PACNFirm.Unit));
      // The updater is later initialized from DSPFolder and used for version scans and uploads.
      // The deployer is used only by SaveToFlash.
      _PACNFirm_Updater = new global::CobraNet.PACNFirm.Updater();
      _PACNFirm_Deployer = new global::CobraNet.PACNFirm.Deployer();
      }
    #endregion


    #region Public Properties
    public SNMPManager PAPoller2_Manager_Get { get; set; }
    public SNMPManager PAPoller2_Manager_Get_HighPriority { get; set; }
    public SNMPManager PAPoller2_Manager_Get_HighestPriority { get; set; }
    public SNMPManager PAPoller2_Manager_Set { get; set; }

    public string DSPFolder
      {
      get { return dspFolder; }
      set
        {
        // The updater is re-initialized and rescanned only on a real change. Setting "" on a new
        // instance matches the initial value, so nothing is scanned and _VersionVector stays null.
        if (value != dspFolder)
          {
          dspFolder = value;
          _PACNFirm_Updater.init(dspFolder);
          _VersionVector = _PACNFirm_Updater.find_all();
          }
        }
      }

    public override bool HasDSP
      {
      // Returns false both while OID_Prefix is still null, before detection ends, and after
      // CreateDeviceAttributes finds no known prefix and stores an empty string.
      get { return !string.IsNullOrEmpty(OID_Prefix); }
      }
    #endregion


    #region Public Methods
    /// <summary>
    /// Releases the updater and deployer after the base disposal. Nulling them makes a repeated
    /// call skip them.
    /// </summary>
    public override void Dispose()
      {
      base.Dispose();

      if (_PACNFirm_Updater != null)
        {
        _PACNFirm_Updater.Dispose();
        _PACNFirm_Updater = null;
        }

      if (_PACNFirm_Deployer != null)
        {
        _PACNFirm_Deployer.Dispose();
        _PACNFirm_Deployer = null;
        }
      }

    private static int _ActiveThreadCount = 0;
    private static object _ActiveThreadCountLock = new object();

    /// <summary>
    /// Runs an SNMP call under this instance's lock and retries while the reply is invalid, unless
    /// the reply reports a missing variable, which is returned at once. The pause between tries
    /// grows by 1 ms per try, up to 10 ms, so the default 10 attempts sleep at most 1+2+...+10 = 55
    /// ms. The last reply is returned even if it is still invalid, so callers check valid.
    /// </summary>
    public SNMPVariable DoPollerAction(Func<SNMPVariable> _poller_func, int _AttemptsCount = 10)
      {
      int count = 0;
      SNMPVariable _poller = null;

      try
        {
        // Monitor locks are reentrant, so callers that already hold lock(this), such as
        // SetDeviceAttributeValue and the poll loop, can call this without blocking themselves.
        lock (this)
          _poller = _poller_func();
        }
      catch (Exception e)
        {
        throw;
        }
      if (_poller.value != "SNMP: Variable does not exist")
        {
        int attemptCounter = 0;
        while (!_poller.valid)
          {
          if (count < 10)
            count++;
          System.Threading.Thread.Sleep(count);
          lock (this)
            _poller = _poller_func();
          if (++attemptCounter == _AttemptsCount)
            break;
          }
        }
      return _poller;
      }
    /// <summary>
    /// Bulk form of DoPollerAction, where only the first reply decides whether to retry. With 1000
    /// attempts the sleeps are 1 to 10 ms for the first ten tries and 10 ms after that, about 55 +
    /// 990 × 10 = 9955 ms in the worst case.
    /// </summary>
    public SNMPVariable[] DoPollerBulkAction(Func<SNMPVariable[]> _poller_func, int _AttemptsCount = 1000)
      {
      int count = 0;
      SNMPVariable[] snmpVariable = null;
      lock (this)
        snmpVariable = _poller_func();
      if (snmpVariable[0].value != "SNMP: Variable does not exist")
        {
        int attemptCounter = 0;
        while (!snmpVariable[0].valid)
          {
          if (count < 10)
            count++;
          Thread.Sleep(count);
          lock (this)
            snmpVariable = _poller_func();
          if (++attemptCounter == _AttemptsCount)
            break;
          }
        }
      return snmpVariable;
      }

    public delegate SNMPVariable PollerAction(string _ip, string _oid);
    public delegate SNMPVariable[] PollerBulkAction(string _ip, string[] _oid);

    static Queue<Action<string, string>> PollerQueue = new Queue<Action<string, string>>();
    private static void ProcessPollerQueue()
      {
      
      }
    #endregion

    
    #region Private Methods

    public string OID_Prefix { get; set; }

    /// <summary>
    /// Links one attribute to its SNMP variable. The variable is read once and its value copied to
    /// the attribute. The variable is then registered, related to the device and the attribute, and
    /// bound to the attribute's Value. Attributes that are already linked are skipped.
    /// </summary>
    public override void CreateDeviceAttribute(Attribute _device_attribute)
      {
      if (_device_attribute.GetRelatedObject(typeof(SNMPVariable)) != null)
        return;
        
// Only non-CobraNet names depend on OID_Prefix. This spins in 10 ms steps until
// CreateDeviceAttributes stores a prefix, or stores an empty string when none is found.
if (_device_attribute.Name.StartsWith("CobraNet." ) == false)
      while (OID_Prefix == null)
        {
        System.Threading.Thread.Sleep(10);
        }

      List<string> oids_list = SystemDictionaries.OIDs.SystemDictionary[_device_attribute.Name];

      // CobraNet names accept any listed OID. With an empty OID_Prefix every OID passes, since
      // every string starts with the empty string.
      if (oids_list != null)
        foreach (string oid in oids_list)
          if (_device_attribute.Name.StartsWith("CobraNet.") || oid.StartsWith(OID_Prefix))
            {

          DSPDevice.Coefficient coefficient =  SystemDictionaries.DSPDeviceCoefficients.SystemDictionary[oid] as DSPDevice.Coefficient;

          if (coefficient != null)
            {
            _device_attribute.IsReadOnly = coefficient.IsReadOnly;

            // construct variable name from MIB OID
            string variable_name = oid;
            // Appends the attribute name's last IndexCount dot-separated parts to the OID. For the
            // name "Gain.Input.4.2" and an IndexCount of 2, the parts are "4" and "2", giving oid
            // + ".4.2".
            for (int i = 0; i < coefficient.IndexCount; i++)
              {
              string[] tmp = _device_attribute.Name.Split('.');
              variable_name = variable_name + "." + ( tmp[tmp.Length - coefficient.IndexCount + i]);
              }

            SNMPVariable variable = null;

            string device_ip = Device.GetRelatedObject(typeof(global::CalriLix.SolreNix.Device)).ObservableProperties["ip"].Value as string;

            variable = this.DoPollerAction(() =>
              {
              return this.PAPoller2_Manager_Get.get(device_ip, variable_name);
              });

            // An invalid read leaves the attribute unlinked, so a later call tries again.
            if (!variable.valid)
              return;
            _device_attribute.RegistryObject.ObservableProperties["Value"].Value = variable.value;

            // Variables are registered under ip + "." + OID. An attribute that resolves to an
            // already registered OID on the same device therefore reuses that registry object.
            RegistryObject variable_register =  SystemRegistry.Instance[typeof(SNMPVariable)][variable.ip + "." + variable.name];

            if (variable_register == null)
              {
              variable_register = new RegistryObject(variable, "ip", SystemRegistry.Instance, "name");
              }

            Device.RelateObject(variable_register);
            _device_attribute.RelateObject(variable_register);

            // Binds the attribute's Value to the variable's "value" property, which the poll loops
            // and SetDeviceAttributeValue update.
            _device_attribute.RegistryObject.BindToObservableProperty(variable_register.ObservableProperties["value"], _device_attribute.RegistryObject.ObservableProperties["Value"]);
            }
          // Returns after the first matching OID, so at most one variable is linked per attribute.
          return;
          }
      }

    /// <summary>
    /// Writes the attribute's Value to its linked SNMP variable when the two differ, then queues a
    /// save request for most attributes. Nothing happens for an attribute with no linked variable
    /// or an unchanged value.
    /// </summary>
    public override void SetDeviceAttributeValue(Attribute _device_attribute)
      {
      if (_device_attribute.GetRelatedObject(typeof(SNMPVariable)) != null)
        {
        SNMPVariable var = _device_attribute.GetRelatedObject(typeof(SNMPVariable)).Data as SNMPVariable;
        if (var != null)
          {
          if (var.value != _device_attribute.Value)
            {
            string ip = var.ip;
            string oid = var.name;

            // The write is retried until the device returns a valid reply, for at most three
            // rounds of DoPollerAction's attempts.
            for (int _round = 0; _round < 3; _round++)
              {
              SNMPVariable res = null;
              lock (this)
                {
                switch (var.type)
                  {
                  // For integer variables the text is parsed first. If parsing or the integer
                  // write throws, the same value is sent as a string instead.
                  case 2: // integer
                    try
                      {
                      res = this.DoPollerAction(() =>
                      {
                      return this.PAPoller2_Manager_Set.set(ip, oid, int.Parse(_device_attribute.Value));
                      });
                      }
                    catch
                      {
                      res = this.DoPollerAction(() =>
                      {
                      return this.PAPoller2_Manager_Set.set(ip, oid, _device_attribute.Value);
                      });
                      }
                    break;
                  default:
                    res = this.DoPollerAction(() =>
                    {
                    return this.PAPoller2_Manager_Set.set(ip, oid, _device_attribute.Value);
                    });
                    break;
                  }
                }
              if (res.valid)
                {
                // Stores the value the device replied with, not the one requested, in the
                // variable's "value" property.
                _device_attribute.GetRelatedObject(typeof(SNMPVariable)).ObservableProperties["value"].Value = res.value;
                res = null;
                break;
                }
              res = null;
              }

            // Test-signal and CobraNet attributes skip the save request. For all others it is
            // queued whether or not a write round got a valid reply.
            if (!(_device_attribute.Name.Contains("Pink Noise") ||
            _device_attribute.Name.Contains("Sine Wave") ||
            _device_attribute.Name.Contains("Test Tone") ||
            _device_attribute.Name.StartsWith("CobraNet.")))
              {
              // Non-Iconyx configurations set SaveToDSP to true and raise change notifications,
              // also on a group configuration that holds this one. Iconyx configurations instead
              // queue an "Auto Save" message to the device.
              if (!_device_attribute.DeviceConfiguration.IsIconyx)
                {
                ThreadManager.Instance.AddAction(() => 
                  {
   _device_attribute.DeviceConfiguration.Attributes["SaveToDSP"].Value = true.ToString();
  _device_attribute.DeviceConfiguration.Attributes["SaveToDSP"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();

  if (_device_attribute.DeviceConfiguration.IsGrouped)
    {
    RegistryObject grouping_configuration = _device_attribute.DeviceConfiguration.GetRelatedObject(typeof(Configuration));
    if (grouping_configuration != null && (grouping_configuration.Data as Configuration).ConfigurationType.Contains("Group"))
      {
      (grouping_configuration.Data as Configuration).Attributes["SaveToDSP"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
      }
    }

                  });
            }
                else
                  ThreadManager.Instance.AddAction(() =>
                    {
                    _device_attribute.DeviceConfiguration.Device.SendMessage("Auto Save", ObveVan.DALROTO.Objects.Device.Message.FormatType.Text);
                    });
                }
              }
            }
          }
        }

    public override void CreateDeviceAttributes()
      {
      ThreadManager.Instance.AddAction(() =>
        {
        SNMPVariable variable = null;
        while (true)
          {
          string ip = Device.GetRelatedObject(typeof(global::CalriLix.SolreNix.Device)).ObservableProperties["ip"].Value as string;

          if (ip != "0.0.0.0")
            {
            variable = DoPollerAction(() => { return PAPoller2_Manager_Get.get_next(ip, "1.3.6"); });
            if (variable.valid)
              {
              break;
              }
            }
          Thread.Sleep(100);
          }

        string device_ip = Device.GetRelatedObject(typeof(global::CalriLix.SolreNix.Device)).ObservableProperties["ip"].Value as string;

        // get_next returns the OID that follows the prefix. If that OID lies under a different
        // known prefix, that prefix is taken instead. An invalid reply moves on to the next
        // prefix.
        foreach (string oid_prefix in SystemDictionaries.OIDs.SystemDictionary.Prefixes)
          {
          variable = DoPollerAction(() => { return this.PAPoller2_Manager_Get.get_next(device_ip, oid_prefix); });
          if (variable.valid)
            {
            if (variable.name.StartsWith(oid_prefix))
              {
              OID_Prefix = oid_prefix;
              break;
              }
            else
              {
              foreach (string prefix in SystemDictionaries.OIDs.SystemDictionary.Prefixes)
                {
                if (variable.name.StartsWith(prefix))
                  {
                  OID_Prefix = prefix;
                  break;
                  }
                }
              if (string.IsNullOrEmpty(OID_Prefix) == false)
                {
                break;
                }
              }
            }
          }
        // An empty prefix ends the waits in CreateDeviceAttribute and leaves HasDSP false. The
        // device's HasDSP property is set to true only when a prefix was found.
        if (OID_Prefix == null)
          {
          OID_Prefix = string.Empty;
          return;
          }

        Device.RegistryObject.ObservableProperties["HasDSP"].Value = true;

        });
      }

    /// <summary>
    /// Re-reads every SNMP variable related to the device, with UpdatingVariables true during the
    /// pass. A valid reply that differs replaces the registry object's Data. Any valid reply,
    /// changed or not, raises a change notification on the first related attribute's Value. Invalid
    /// replies leave the old data in place.
    /// </summary>
    public override void UpdateVariables()
      {
      SNMPVariable variable = null;
      Device.RegistryObject.ObservableProperties["UpdatingVariables"].Value = true;

      foreach (RegistryObject variable_registry_object in (RegistryObjectCollection)Device.RelatedObjects[typeof(SNMPVariable)])
        {
        variable = (SNMPVariable)variable_registry_object.Data;
        string ip = variable.ip;
        string oid = variable.name;

        variable = DoPollerAction(() => { return PAPoller2_Manager_Get.get(ip, oid); });

        if (variable.valid)
          {
          if ((variable_registry_object.Data as SNMPVariable).value != variable.value)
            variable_registry_object.Data = variable;
          else
            variable = null;

          (((RegistryObjectCollection)variable_registry_object.RelatedObjects[typeof(Attribute)])[0].Data as Attribute).RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
          }
        else
          variable = null;
        }

      Device.RegistryObject.ObservableProperties["UpdatingVariables"].Value = false;
      }


    /// <summary>
    /// Attributes with these names go into the highest-priority set, polled every 20 ms through
    /// their own manager. All other names use the 200 ms set.
    /// </summary>
    private static string[] _HighestPriorityVariableNames = new string[]
    {
    "Name",
    "Mute All",
    "Wink LED",
    "Input Meter RMS",
    "Input Meter Peak",
    "Output Meter 1 RMS",
    "Output Meter 1 Peak",
    "Output Meter 2 RMS",
    "Output Meter 2 Peak",
    "Output Meter 3 RMS",
    "Output Meter 3 Peak",
    "Feedback Meter 1 RMS",
    "Feedback Meter 1 Peak",
    "Feedback Meter 2 RMS",
    "Feedback Meter 2 Peak",
    "Feedback Meter 3 RMS",
    "Feedback Meter 3 Peak",
    "Feedback Meter 4 RMS",
    "Feedback Meter 4 Peak",
    "Feedback Meter 5 RMS",
    "Feedback Meter 5 Peak",
    "Feedback Meter 6 RMS",
    "Feedback Meter 6 Peak",
    "User Compressor Reduction",
    "User Compressor Region",
    "Ducker Active",
    "CobraNet Flash Writing"
    };
    /// <summary>
    /// Adds or removes an attribute's SNMP variable in one priority set, and starts that set's poll
    /// loop if none is running. Converter outputs fed by this attribute are handled the same way
    /// and go into the set chosen by the input attribute's name.
    /// </summary>
    public override void PrioritizeDeviceAttribute(Attribute _device_attribute, bool _is_high_priority )
      {
       var priority_variables = _HighestPriorityVariableNames.Contains(_device_attribute.Name) ? _HighestPriorityVariables : _HighPriorityVariables;
         var papoller2_manager = _HighestPriorityVariableNames.Contains(_device_attribute.Name) ? PAPoller2_Manager_Get_HighestPriority : PAPoller2_Manager_Get_HighPriority;


      bool is_first_item = false;
      bool should_poll_dsp = false;
      RegistryObject variable_registry_object = null;

      object variable_registry_object_key = null;

      variable_registry_object = _device_attribute.GetRelatedObject(typeof(SNMPVariable));
      if (variable_registry_object != null)
        variable_registry_object_key = variable_registry_object.Id;


      if (variable_registry_object != null)
        {
        should_poll_dsp = true;
        lock (priority_variables)
          if (_is_high_priority)
            priority_variables[variable_registry_object_key] = variable_registry_object;
          else
            priority_variables.Remove(variable_registry_object_key);
        }

      // A converter applies only when its CobraNet flag matches the device's and it lists this
      // attribute as an input. Each of its output attributes that has a linked variable is then
      // added or removed like the input.
      List<Attribute.Converter> converters = SystemDictionaries.DeviceAttributeConverters.SystemDictionary[_device_attribute.Name];
      if (converters != null)
        foreach (Attribute.Converter converter in converters)
          {
          if (Device.IsCobraNet == converter.IsCobraNet && converter.InputNames.Contains(_device_attribute.Name))
            {
            
              for (int i = 0; i < converter.OutputNames.Length; i++)
                {
                string converted_name = converter.OutputNames[i];
                Attribute converted_attribute = Device.Attributes[converted_name];
                if (converted_attribute != null)
                  {
                  variable_registry_object = converted_attribute.GetRelatedObject(typeof(SNMPVariable));
                  if (variable_registry_object != null)
                    variable_registry_object_key = variable_registry_object.Id;
                  if (variable_registry_object != null)
                    {
                    should_poll_dsp = true;
                    lock (priority_variables)
                      if (_is_high_priority)
                        priority_variables[variable_registry_object_key] = variable_registry_object;
                      else
                        priority_variables.Remove(variable_registry_object_key);
                    }
                  }
                }
            }
          }

      // Only a call that finds no poll loop running for a non-empty set starts one. Later calls
      // just change the set the running loop reads under lock.
      lock (priority_variables)
        lock (_PollingPriorityVariables)
          is_first_item = priority_variables.Count > 0 && should_poll_dsp && _PollingPriorityVariables.Add(priority_variables);
      if (is_first_item)
        {
        ThreadManager.Instance.AddAction(() =>
          {
          while (true)
            {
           

            // Until a DSP prefix is detected, the loop waits in 1 s steps and keeps its entry in
            // _PollingPriorityVariables.
            if (Device.HasDSP == false)
              {
              System.Threading.Thread.Sleep(1000);
              continue;
              }
            List<RegistryObject> priority_variable_registry_objects;
            lock (priority_variables)
              {
              // The loop ends only when every variable has been removed from this priority set. A
              // later call that adds to the set then starts a new loop.
              if (priority_variables.Count == 0)
                {
                lock (_PollingPriorityVariables)
                  _PollingPriorityVariables.Remove(priority_variables);
                break;
                }
              // The values are copied under the lock, so the poll below works on a snapshot while
              // other threads change the set.
              priority_variable_registry_objects = priority_variables.Values.ToList();
              }

            int nap_time_ms = priority_variables == _HighestPriorityVariables ? 20 : 200;

            List<string> variable_oids = new List<string>();

            foreach (RegistryObject priority_variable_registry_object in priority_variable_registry_objects)
              {
              SNMPVariable variable = priority_variable_registry_object.Data as SNMPVariable;
              variable_oids.Add(variable.name);
              }

            // Polling is skipped while SavingToDSP is true, which SaveToFlash sets for the length
            // of a flash save.
            if (Convert.ToBoolean(Device.Attributes["SavingToDSP"].Value) == false)
              {
              while (variable_oids.Count > 0) // get the values that have changed
                {
                List<string> subset_names = new List<string>();
                // OIDs are requested in batches of at most 30, so 65 OIDs give bulk gets of 30, 30
                // and 5.
                while (subset_names.Count < 30 && variable_oids.Count > 0)
                  {
                  subset_names.Add(variable_oids[0]);
                  variable_oids.RemoveAt(0);
                  }
                SNMPVariable[] variables = null;
                // This instance's lock is held for the whole bulk retry, so writes and reads on
                // this manager wait until it ends.
                lock (this)
                  variables = DoPollerBulkAction(() =>
                  {
                  return papoller2_manager.get(Device.IP, subset_names.ToArray());
                  }, 1000);

                // Matches replies to the snapshot by OID name. A reply updates "value" only when
                // it is valid and differs from the current value's string form, so unchanged
                // values raise no change.
                foreach (RegistryObject priority_variable_registry_object in priority_variable_registry_objects)
                  {
                  SNMPVariable priority_variable_registry_object_variable = priority_variable_registry_object.Data as SNMPVariable;

                  foreach (SNMPVariable variable in variables)
                    {
                    if (variable.name == priority_variable_registry_object_variable.name)
                      {
                      if (variable.valid)
                        {
                        if ((priority_variable_registry_object.ObservableProperties["value"].Value).ToString() != variable.value)
                          {
                          priority_variable_registry_object.ObservableProperties["value"].Value = variable.value;
                          }
                        }
                      break;
                      }
                    }
                  }

                }
              }

            // The pause is 20 ms for the highest-priority set and 200 ms for the other, counted
            // after the whole pass.
            System.Threading.Thread.Sleep(nap_time_ms);
            }
          });
        }
      }

    /// <summary>
    /// Reads the device's current firmware. Any Job already related to the device is unrelated
    /// first, then an upload job runs to completion. On done == 1, the job's resulting Unit is
    /// related to the device. The job's registry object, which MonitorFirmwareJob related to this
    /// manager, is then disposed.
    /// </summary>
    public override void CheckCurrentFirmware()
      {
      if (Device.GetRelatedObject(typeof(Job)) != null)
        Device.RegistryObject.UnrelateObject(Device.GetRelatedObject(typeof(Job)));
      Job job = _PACNFirm_Updater.upload(Device.IP);
      MonitorFirmwareJob(job);

      if (job.done == 1)
        {
        Unit unit = job.result();
        Device.RelateObject(new RegistryObject(unit, "mac", SystemRegistry.Instance, ""));
        GetRelatedObject(typeof(Job)).Dispose();
        Device.Attributes["DSP Firmware Job Done"].RegistryObject.ObservableProperties["Value"].Value = true.ToString(); ;
        }
      }

    /// <summary>
    /// Downloads the version whose name matches SelectedFirmwareVersion's string; if several match,
    /// the last one in the vector wins. It returns quietly when nothing is selected. It throws when
    /// no name matches or the unit's check_update returns null. It needs a Unit related to the
    /// device, as CheckCurrentFirmware sets up. Settings are saved to flash before "Restart DSP" is
    /// sent.
    /// </summary>
    [UserCommandAttrubute]
    public override void UpdateFirmware()
      {
      if (SelectedFirmwareVersion == null) return;
      Unit unit = Device.GetRelatedObject(typeof(Unit)).Data as Unit;
      Version version = null;
      for (int i = 0; i < _VersionVector.length; i++)
        {
        if (_VersionVector.at(i).name == SelectedFirmwareVersion.ToString())
          {
          version = _VersionVector.at(i);
          }
        }

      if (version == null)
        {
        throw new Exception("Error finding firmware version");
        }
      if (unit.check_update(version) == null)
        {
        throw new Exception("Unknown firmware version");
        }
      Job job = unit.download3(version, 0, 1, 2);
      MonitorFirmwareJob(job);

      GetRelatedObject(typeof(Job)).Dispose();
      SaveToFlash();
      Device.SendMessage("Restart DSP", ObveVan.DALROTO.Objects.Device.Message.FormatType.Text);
      Device.Attributes["DSP Firmware Job Done"].RegistryObject.ObservableProperties["Value"].Value = true.ToString(); ;
      }

    /// <summary>
    /// Filters the scanned versions through isVersionAmpCompatible. The list is empty when no
    /// version vector exists yet.
    /// </summary>
    public override System.Collections.IEnumerable GetFirmwareVersions_All()
      {
      List<string> res = new List<string>();
      if (_VersionVector != null)
        {
        for (int i = 0; i < _VersionVector.length; i++)
          {
          if (isVersionAmpCompatible(_VersionVector.at(i)))
            {
            res.Add(_VersionVector.at(i).name);
            }
          }
        }
      return res;
      }

    /// <summary>
    /// Lists the names of versions whose model, cut from the file name by modelFromVersionName,
    /// equals the device model. The list is empty when no version vector exists.
    /// </summary>
    public override System.Collections.IEnumerable GetFirmwareVersions_Compatible()
      {
      List<string> res = new List<string>();
      Unit unit = Device.GetRelatedObject(typeof(Unit)).Data as Unit;
      if (_VersionVector != null)
        {
        for (int i = 0; i < _VersionVector.length; i++)
          {
          if (isVersionCompatible(_VersionVector.at(i)))
            {
            res.Add(_VersionVector.at(i).name);
            }
          }
        }
      return res;
      }
    private bool isVersionAmpCompatible(Version v)
      {
      Attribute def_amps = SystemDictionaries.DeviceModels.SystemDictionary["Series.All.Model.Device." + Device.Model + ".Amp"];
      Attribute mdl_amps = SystemDictionaries.DeviceModels.SystemDictionary["Series.All.Model.Device." + modelFromVersionName(v.name) + ".Amp"];
      return false; // always programed through DSP.Program_Amplifier
      }
    private bool isVersionCompatible(Version v)
      {
      if (Device.Model == null) return false;

      // The device model is normalized before comparing: "/" becomes "-" and "²" becomes
      // "Squared", so a model "A/B" matches a file model "A-B". The non-empty check keeps an empty
      // model from matching the "" returned for unrecognized file names.
      string model = modelFromVersionName(v.name);
      // Fix to the model "FM640d/d2"
      if (Device.Model.Replace("/", "-").Replace("²", "Squared") == model && Device.Model != "")
        {
        return true;
        }
      return false;
      }
    /// <summary>
    /// Cuts the model out of a firmware file name. The substring starts at index 3, and its length
    /// comes from the index of the first marker found, checked in the order "Rv", "Rx", "IIv",
    /// "IIx". Names of 3 characters or fewer, or with none of these markers, give "".
    /// </summary>
    private string modelFromVersionName(string v)
      {
      // example 1: AD20Rv4-15.bin
      // example 2: apdSP-2x8Rv6-51.bin
      // example 3: AA1208-FMIIv5-20.bin
      // example 4: AA1208-FMIIx5-20.bin

      if (v.Length > 3)
        {
        if (v.Contains("Rv"))//example 1 - 2
          {
          return v.Substring(3, v.IndexOf("Rv") - 2);
          }
        if (v.Contains("Rx"))
          {
          return v.Substring(3, v.IndexOf("Rx") - 2);
          }
        if (v.Contains("IIv"))//example 3
          {
          return v.Substring(3, v.IndexOf("IIv") - 1);
          }
        if (v.Contains("IIx"))//example 4
          {
          return v.Substring(3, v.IndexOf("IIx") - 1);
          }
        }
      return "";
      }
    /// <summary>
    /// Saves the device's settings to flash. SavingToDSP stays true for the whole save, which
    /// pauses the priority poll loops. Two device messages are sent 250 ms apart, then a Deployer
    /// job runs to completion. SaveToDSP stays true afterwards if the job did not reach done == 1,
    /// so an unfinished save still shows as pending.
    /// </summary>
    public void SaveToFlash()
      {
      Device.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].Value = true.ToString() ;
      // desired dac settings tō flash:
      Device.SendMessage("DAC.Save", ObveVan.DALROTO.Objects.Device.Message.FormatType.Text);
      Thread.Sleep(250);
      Device.SendMessage("Save Delay", ObveVan.DALROTO.Objects.Device.Message.FormatType.Text);
      Thread.Sleep(250);

      Job jb = _PACNFirm_Deployer.save_dsp_args(Device.IP);
      MonitorFirmwareJob(jb);

      Device.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
      Device.Attributes["SaveToDSP"].RegistryObject.ObservableProperties["Value"].Value = (jb.done != 1).ToString();

      GetRelatedObject(typeof(Job)).Dispose();

      // A group configuration that holds this one is told to refresh its SaveToDSP value.
      if (Device.CurrentConfiguration.IsGrouped)
        {
        RegistryObject grouping_configuration = Device.CurrentConfiguration.GetRelatedObject(typeof(Configuration));
        if (grouping_configuration != null && (grouping_configuration.Data as Configuration).ConfigurationType.Contains("Group"))
          {
          (grouping_configuration.Data as Configuration).Attributes["SaveToDSP"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
          }
        }
      }
    
    /// <summary>
    /// Blocks the calling thread until the job's done value leaves 0. On each pass, and once more
    /// at the end, it copies percent and status into the device's firmware job attributes. It
    /// relates the job to this manager, so callers dispose it afterwards through
    /// GetRelatedObject(typeof(Job)). "DSP Firmware Job Done" is set false here and left for
    /// callers to set true.
    /// </summary>
    private void MonitorFirmwareJob(Job _job)
      {
      RegistryObject job_registry_object = new RegistryObject(_job);
      this.RelateObject(job_registry_object);
      while ((int)job_registry_object.ObservableProperties["done"].Value == 0)
        {
        Device.Attributes["DSP Firmware Job Done"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
        Device.Attributes["DSP Firmware Job Percent"].RegistryObject.ObservableProperties["Value"].Value = (job_registry_object.ObservableProperties["percent"].Value).ToString();
        Device.Attributes["DSP Firmware Job Status"].RegistryObject.ObservableProperties["Value"].Value = job_registry_object.ObservableProperties["status"].Value;
        }
      Device.Attributes["DSP Firmware Job Percent"].RegistryObject.ObservableProperties["Value"].Value = (job_registry_object.ObservableProperties["percent"].Value).ToString();
      Device.Attributes["DSP Firmware Job Status"].RegistryObject.ObservableProperties["Value"].Value = job_registry_object.ObservableProperties["status"].Value;
      }

    #endregion

    }
  }
