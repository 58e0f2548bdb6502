/*
 * Reads and writes SigmaStudio DSP parameters of an AVB unit through its message manager, and
 * keeps each parameter attribute in step with an "Online." mirror that holds the last value known
 * on the unit. CreateDeviceAttribute sends a read, decodes the reply left in "ReceivedData" and
 * updates both attributes, while SetDeviceAttributeValue sends a write only when the mirror
 * differs. PrioritizeDeviceAttribute files attributes and their converters' DSP outputs into one
 * of two maps. Each map is polled by at most one background loop, which re-reads its attributes
 * until the map is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using ObveVan.DALROTO.Objects;
using SystemDictionaries = ObveVan.DALROTO.Objects.SystemDictionaries;
using static ObveVan.DALROTO.Objects.Device;
using Attribute = ObveVan.DALROTO.Objects.Device.Attribute;

namespace ObveVan.DALROTO.Modules.SOLDERO.AVB
{
  public class DeviceAttributeManager : AttributeManager
  {

    public override void CreateDeviceAttribute(Attribute _device_attribute)
    {
      if(!this.HasDSP) return;

      #region !SigmaStudioDSPObject

      SigmaStudioDSPObject _sigmastudiodsp_object = SystemDictionaries.SigmaStudioDSP.SystemDictionary[_device_attribute.Name] as SigmaStudioDSPObject;//SigmaStudioDSPObject
      if (_sigmastudiodsp_object == null) return;
      if (_device_attribute.Name.StartsWith("User EQ"))
      {
      }
      string _parameter_address = _sigmastudiodsp_object.ParameterAddress;
      byte[] _data_bytes = null;
      List<byte> _message_bytes = new List<byte>();
      // The read request is five bytes: 0x05 matches its length, followed by command 0x14, the
      // address high and low bytes, and the parameter size.
      _message_bytes.Add((byte)0x05);
      _message_bytes.Add((byte)0x14);
      // The address is hex text, so "01A2" gives the bytes 0x01 then 0xA2.
      short _address_short = System.Convert.ToInt16(_sigmastudiodsp_object.ParameterAddress, 16);
      _message_bytes.Add((byte)(_address_short >> 8));
      _message_bytes.Add((byte)(_address_short & 0xFF));
      _message_bytes.Add((byte)_sigmastudiodsp_object.ParameterSize);
      int _value_int;
      // The reply is read from "ReceivedData" right after the send; this lock is shared with
      // writes and keeps any other request from this manager out of that gap.
      lock (this)
      {
        _device_attribute.DeviceConfiguration.Device.DeviceMessageManager.SendMessage(_message_bytes.ToArray(), false, true);
        _data_bytes = this.Device.Attributes["ReceivedData"].ValueBytes;
        // The first 8 reply bytes are dropped; a reply shorter than 8 bytes gives a negative array
        // size and throws, which the polling loop catches.
        byte[] _message_remainder_bytes = new byte[_data_bytes.Length - 8];
        for (int i = 0; i < _message_remainder_bytes.Length; i++)
        {
          _message_remainder_bytes[i] = _data_bytes[i + 8];
        }

        Message.Format.Data _data = SystemDictionaries.DeviceMessages.SystemDictionary["AVB.Read DSP Parameter"].Formats[9].Recognize(_message_remainder_bytes);

        if (_data == null) return; // If it doesn't fit, don't bother.

        // Recognized fields land in same-named attributes, including "Read DSP Data", which is
        // parsed next as hex ("1A" gives 26).
        foreach (KeyValuePair<string, byte[]> _entry in _data.ContentValues)
        {
          this.Device.Attributes[_entry.Key].ValueBytes = _entry.Value;
        }

        _value_int = System.Convert.ToInt32(this.Device.Attributes["Read DSP Data"].Value, 16);
      }
      #endregion

      Attribute _online_device_attribute = this.Device.Attributes[string.Concat("Online.", _device_attribute.Name)];
      // On the first read the mirror is empty, so it is related to the attribute and their Value
      // properties are bound before both get the value as uppercase, unpadded hex.
      if (_online_device_attribute.Value == null)
      {
        _device_attribute.RelateObject(_online_device_attribute);
        _device_attribute.RegistryObject.BindToObservableProperty(_online_device_attribute.RegistryObject.ObservableProperties["Value"], _device_attribute.RegistryObject.ObservableProperties["Value"]);

        _online_device_attribute.Value = _value_int.ToString("X");
        _device_attribute.Value = _value_int.ToString("X");
      }
      else
      {
        int _online_device_attribute_value_int = System.Convert.ToInt32(_online_device_attribute.Value, 16) ;
        // Later reads assign only when the value changes: a mirror of "1A" and a read of 0x1B set
        // both attributes to "1B".
        if (_value_int != _online_device_attribute_value_int)
        {
          _online_device_attribute.Value = _value_int.ToString("X");
          _device_attribute.Value = _value_int.ToString("X");
        }
      }
    }

    private void GetOnlineValue(Attribute _online_device_attribute)
    {

    }

    #region Priority Variables
    /// <summary>
    /// Both maps are keyed by RegistryObject Id, so prioritizing an attribute twice keeps one
    /// entry.
    /// </summary>
    private Dictionary<object, RegistryObject> _HighPriorityVariables = new Dictionary<object, RegistryObject>();
    private Dictionary<object, RegistryObject> _HighestPriorityVariables = new Dictionary<object, RegistryObject>();
    /// <summary>
    /// Holds the maps whose polling loop is currently running.
    /// </summary>
    private HashSet<object> _PollingPriorityVariables = new HashSet<object>();

    /// <summary>
    /// Meter attributes go to the highest map, and all other attributes go to the high map.
    /// </summary>
    private static string[] _HighestPriorityVariableNames = 
  {
    "Input Meter RMS",
    "Input Meter Peak",
    "Output Meter 1 RMS",
    "Output Meter 1 Peak",
    "Output Meter 2 RMS",
    "Output Meter 2 Peak",
    "Output Meter 3 RMS",
    "Output Meter 3 Peak"
  };
    #endregion

    public override void PrioritizeDeviceAttribute(Attribute _device_attribute, bool _is_high_priority)
    {
      Dictionary<object, RegistryObject> priority_variables = System.Linq.Enumerable.Contains(_HighestPriorityVariableNames, _device_attribute.Name) ? _HighestPriorityVariables : _HighPriorityVariables;
      

      bool _is_priority_variable = false;
      // Only an attribute that has a SigmaStudio entry joins or leaves the map itself.
      SigmaStudioDSPObject _sigmastudiodsp_object = SystemDictionaries.SigmaStudioDSP.SystemDictionary[_device_attribute.Name] as SigmaStudioDSPObject;//SigmaStudioDSPObject
      if (_sigmastudiodsp_object != null)
      {
        _is_priority_variable = true;
        lock (priority_variables)
        {
          if (_is_high_priority)
          {
            priority_variables[_device_attribute.RegistryObject.Id] = _device_attribute.RegistryObject;
          }
          else
          {
            priority_variables.Remove(_device_attribute.RegistryObject.Id);
          }
        }
      }


      
      List<Attribute.Converter> _converters = SystemDictionaries.DeviceAttributeConverters.SystemDictionary[_device_attribute.Name];
      if (_converters != null)
      {
        foreach (Attribute.Converter _converter in _converters)
        {
          // A converter counts only if this attribute is one of its inputs; each existing output
          // with a SigmaStudio entry then follows the input into or out of the map.
          if (System.Linq.Enumerable.Contains(_converter.InputNames, _device_attribute.Name))
          {
            for (int i = 0; i < _converter.OutputNames.Length; i++)
            {
              string _device_attribute_name = _converter.OutputNames[i];
              Attribute _converter_output_device_attribute = this.Device.Attributes[_device_attribute_name];
              if (_converter_output_device_attribute != null)
              {
                _sigmastudiodsp_object = SystemDictionaries.SigmaStudioDSP.SystemDictionary[_converter_output_device_attribute.Name] as SigmaStudioDSPObject;//SigmaStudioDSPObject
                if (_sigmastudiodsp_object != null)
                {
                  _is_priority_variable = true;
                  lock (priority_variables)
                  {
                    if (_is_high_priority)
                    {
                      priority_variables[_converter_output_device_attribute.RegistryObject.Id] = _converter_output_device_attribute.RegistryObject;
                    }
                    else
                    {
                      priority_variables.Remove(_converter_output_device_attribute.RegistryObject.Id);
                    }
                  }
                }
              }
            }
          }
        }
      }

      // A loop starts only if the map has entries, this call touched a DSP parameter, and Add
      // succeeds, which fails while a loop is already running. The locks are taken map first, then
      // set, the same order the loop uses when it exits.
      bool _start_poller;
      lock (priority_variables)
        lock (_PollingPriorityVariables)
          _start_poller = priority_variables.Count > 0 && _is_priority_variable && _PollingPriorityVariables.Add(priority_variables);
      if (_start_poller)
      {
        ThreadManager.Instance.AddAction(delegate 
        {
          while (true)
          {
            List<RegistryObject> _priority_variables;
            // Entries are copied under the map lock and read outside it, so prioritize calls do
            // not wait on device traffic.
            lock (priority_variables)
            {
              // Removal from the set happens under the map lock, so an attribute added after this
              // check starts a fresh loop.
              if (priority_variables.Count == 0)
              {
                lock (_PollingPriorityVariables)
                  _PollingPriorityVariables.Remove(priority_variables);
                return;
              }
              else
              {
                _priority_variables = priority_variables.Values.ToList();
              }
            }

            foreach (RegistryObject _priority_variable in _priority_variables)
            {
              lock (_priority_variable)
              {
                Attribute _priority_device_attribute = _priority_variable.Data as Attribute;
                try
                {
                  // Passes run back to back with no pause between them.
                  this.CreateDeviceAttribute(_priority_device_attribute);
                }
                catch (Exception)
                {
                  // A reply that cannot be read is skipped; polling continues with the next attribute.
                }
              }
            }
          }
        }, false, System.Threading.ThreadPriority.Normal, "");
      }
    }

    public override void SetDeviceAttributeValue(Attribute _device_attribute)
    {
      #region !SigmaStudioDSPObject

      SigmaStudioDSPObject _sigmastudiodsp_object = SystemDictionaries.SigmaStudioDSP.SystemDictionary[_device_attribute.Name] as SigmaStudioDSPObject;
      if (_sigmastudiodsp_object == null) return;

      Attribute _device_online_attribute = this.Device.Attributes[string.Concat("Online.", _device_attribute.Name)];
      if (_device_online_attribute.Value != _device_attribute.Value)
      {
        List<byte> _message_bytes = new List<byte>();

        // The length byte counts 4 header bytes plus 4 value bytes per unit of ParameterSize.
        byte _message_length = (byte)(4 + (4 * _sigmastudiodsp_object.ParameterSize));
        _message_bytes.Add(_message_length);
        _message_bytes.Add((byte)0x13);
        short _address_short = System.Convert.ToInt16(_sigmastudiodsp_object.ParameterAddress, 16);
        // The command is 0x13 instead of the read's 0x14, and the high address byte gets bits 0xA0
        // set.
        _message_bytes.Add((byte)((_address_short >> 8) | 0xA0));
        _message_bytes.Add((byte)(_address_short & 0xFF));
        // The value is zero-padded to ParameterSize × 8 hex digits and split into pairs: size 1
        // and "1A" give "0000001A", the bytes 00 00 00 1A, and a length of 8.
        string _hex_string = string.Format(string.Concat("{0:X", (_sigmastudiodsp_object.ParameterSize * 8).ToString(), "}"), System.Convert.ToInt32(_device_attribute.Value, 16));
        List<byte> _value_bytes = new List<byte>();
        for (int i = 0; i < _hex_string.Length; i += 2)
        {
          _value_bytes.Add(System.Convert.ToByte(_hex_string.Substring(i, 2), 16));
        }
        _message_bytes.AddRange(_value_bytes.ToArray());
        lock (this)
        {
          this.Device.DeviceMessageManager.SendMessage(_message_bytes.ToArray(), false, false);
        }

        // The mirror is stored in the read path's uppercase, unpadded hex ("001a" becomes "1A"),
        // so later comparisons match.
        int _value_int = System.Convert.ToInt32(_device_attribute.Value, 16);
        _device_online_attribute.Value = _value_int.ToString("X");
      }
      #endregion
    }

    /// <summary>
    /// Reads every SigmaStudio DSP parameter from the unit.
    /// </summary>
    public override void CreateDeviceAttributes()
    {
      // The keys are copied to a list, so the loop walks a fixed set of names.
      foreach (string _name in SystemDictionaries.SigmaStudioDSP.SystemDictionary.Keys.ToList())
      {
        // A new attribute reads its parameter as the indexer creates it; only one that was there
        // already is read again here.
        bool _exists = this.Device.Attributes.ContainsKey(_name);
        Attribute _device_attribute = this.Device.Attributes[_name];
        if (_exists)
        {
          this.CreateDeviceAttribute(_device_attribute);
        }
      }
    }

    public override void UpdateVariables()
    {
      this.CreateDeviceAttributes();
    }

    /// <summary>
    /// The DSP parameters are there only while the unit reports the status "FFDF".
    /// </summary>
    public override bool HasDSP
    {
      get { return this.Device.Attributes["AVB Status"].Value == "FFDF"; }
    }

    public override void CheckCurrentFirmware()
    {
    }

    public override void UpdateFirmware()
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// This returns null rather than an empty sequence, as does the compatible list below, so
    /// callers must check for null.
    /// </summary>
    public override System.Collections.IEnumerable GetFirmwareVersions_All()
    {
      return null;
    }

    public override System.Collections.IEnumerable GetFirmwareVersions_Compatible()
    {
      return null;
    }
  }
}
