/*
 * Binds a device's attributes to the AVDECC controls of its related end station, writes attribute
 * values back to those controls, and keeps polling prioritized controls on background threads.
 * CreateDeviceAttributes runs on a ThreadManager action: it waits for the Device and its controls,
 * then makes up to three passes that create missing attributes and bind them through
 * CreateDeviceAttribute. PrioritizeDeviceAttribute files control registry objects into one of two
 * sets and starts at most one polling loop per set, tracked in _PollingPriorityVariables.
 * UpdateVariables raises the UpdatingVariables flag while it re-enumerates, and the pollers pause
 * while that flag is set. The _initialized flag is cleared at the start of setup and
 * re-enumeration and set at the end, and HasDSP reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ManagedAVDECCLib;
using System.Threading;
using ObveVan.DALROTO.Objects;
using SystemDictionaries = ObveVan.DALROTO.Objects.SystemDictionaries;

namespace ObveVan.DALROTO.Modules.IEEE_1722_1
{
    public class DeviceAttributeManager : Objects.Device.AttributeManager
    {
        /// <summary>
        /// Attributes with these exact names go to the highest-priority set, which sleeps 5 ms
        /// between polling passes instead of 200 ms.
        /// </summary>
        static string[] _HighestPriorityVariableNames = 
            { "Input Meter RMS", "Input Meter Peak", "Output Meter 1 RMS", "Output Meter 1 Peak", "Input Signal Clipping"};

        /// <summary>
        /// Maps a control registry object's Id to that registry object; the values are what the
        /// polling loop for this set reads.
        /// </summary>
        private Dictionary<object, Objects.RegistryObject> _HighPriorityVariables = new Dictionary<object, Objects.RegistryObject>();
        private Dictionary<object, Objects.RegistryObject> _HighestPriorityVariables = new Dictionary<object, Objects.RegistryObject>();
        /// <summary>
        /// Holds the two priority dictionaries themselves, compared by reference, to mark which
        /// sets already have a running polling loop.
        /// </summary>
        private HashSet<object> _PollingPriorityVariables = new HashSet<object>();
        /// <summary>
        /// While false, HasDSP reports false even if the end station has controls.
        /// </summary>
        private bool _initialized = false;

        /// <summary>
        /// Does nothing for an attribute that already has a related control, or whose name matches
        /// no end-station control. Otherwise it wraps the control in a registry object, binds the
        /// attribute's Value to the control's ValueAsString, and adds two sibling attributes bound
        /// to its MinimumsString and MaximumsString. For example, an attribute named X gains "X
        /// MINIMUM" and "X MAXIMUM".
        /// </summary>
        public override void CreateDeviceAttribute(Objects.Device.Attribute _device_attribute)
        {
            if (_device_attribute.GetRelatedObject(typeof(AVDECCControl)) != null) return;

            int i = 0;
            // Checks Device every 100 ms and gives up without binding after 50 failed checks,
            // about 5 seconds.
            while (Device == null)
            {
                if (++i > 50) return;
                Thread.Sleep(100);
            }

            // The device must already have a related EndStation, because its Data is read here
            // without a null check.
            EndStation end_station = Device.GetRelatedObject(typeof(EndStation)).Data as EndStation;
            if (end_station.Controls.Keys.Contains(_device_attribute.Name))
            {
                AVDECCControl control = end_station.Controls[_device_attribute.Name];

                Objects.RegistryObject control_registry_object = new Objects.RegistryObject(control);
                _device_attribute.RelateObject(control_registry_object);
                _device_attribute.RegistryObject.BindToObservableProperty(
                    control_registry_object.ObservableProperties["ValueAsString"],
                    _device_attribute.RegistryObject.ObservableProperties["Value"]);

                // The third constructor argument is passed as null for both the minimum and the
                // maximum sibling.
                Objects.Device.Attribute minimum_attribute = new Objects.Device.Attribute(_device_attribute.DeviceConfiguration, _device_attribute.Name + " MINIMUM", null);
                minimum_attribute.RelateObject(control_registry_object);
                minimum_attribute.RegistryObject.BindToObservableProperty(
                    control_registry_object.ObservableProperties["MinimumsString"],
                    minimum_attribute.RegistryObject.ObservableProperties["Value"]);

                Objects.Device.Attribute maximum_attribute = new Objects.Device.Attribute(_device_attribute.DeviceConfiguration, _device_attribute.Name + " MAXIMUM", null);
                maximum_attribute.RelateObject(control_registry_object);
                maximum_attribute.RegistryObject.BindToObservableProperty(
                    control_registry_object.ObservableProperties["MaximumsString"],
                    maximum_attribute.RegistryObject.ObservableProperties["Value"]);
            }
        } // CreateDeviceAttribute

        /// <summary>
        /// The work runs on a ThreadManager action, so this call returns before any attribute is
        /// bound.
        /// </summary>
        public override void CreateDeviceAttributes()
        {
            ThreadManager.Instance.AddAction(
                () =>
                {
                    _initialized = false;

                    int i = 0;
                    while (Device == null)
                    {
                        if (++i > 50) return;
                        Thread.Sleep(100);
                    }

                    // A device with no related EndStation skips binding, and _initialized still
                    // ends up true.
                    if (Device.GetRelatedObject(typeof(EndStation)) != null)
                    {
                        // Only devices flagged IsObveVan get attributes; others return with
                        // _initialized left false.
                        if (!Device.IsObveVan.Value) return;

                        EndStation end_station = Device.GetRelatedObject(typeof(EndStation)).Data as EndStation;

                        // Waits with no time limit until the end station reports at least one
                        // control.
                        while (end_station.Controls.Keys.Count == 0)
                            Thread.Sleep(100);

                        // Device.Attributes stays locked for all binding passes, so other code
                        // that locks it waits until binding ends.
                        lock (Device.Attributes)
                        {
                            // Makes at most three passes and stops early once a pass finds the
                            // control count unchanged and every control already bound. An
                            // attribute bound during a pass counts as unbound in that pass, so any
                            // new binding forces a second pass. For example, with 10 controls the
                            // first pass binds all 10 with boundCount 0, and the second pass
                            // counts 10 of 10 and breaks.
                            for (int j = 0; j < 3; j++)
                            {
                                int count = end_station.Controls.Keys.Count;
                                int boundCount = 0;
                                for (int k = 0; k < count; k++)
                                {
                                    // An exception for one control is swallowed, so the pass goes
                                    // on with the next index.
                                    try
                                    {
                                        // Keys are read by index on every step; keys added after
                                        // count was taken are picked up on the next pass.
                                        string attribute_name = Enumerable.ElementAt(end_station.Controls.Keys, k);
                                        Objects.Device.Attribute attribute = Device.Attributes[attribute_name];

                                        if (attribute == null)
                                        {
                                            // The new attribute takes the control's read-only flag
                                            // and its current value string.
                                            attribute = new Objects.Device.Attribute(
                                                Device,
                                                attribute_name,
                                                end_station.Controls[attribute_name].IsReadOnly, 
                                                end_station.Controls[attribute_name].ValueAsString, 
                                                true);
                                        }

                                        // Only attributes with no related AVDECCControl are bound;
                                        // the rest add to boundCount for the early-exit test.
                                        if (attribute.RelatedObjects[typeof(AVDECCControl)].Count == 0)
                                        {
                                            CreateDeviceAttribute(attribute);
                                        }
                                        else
                                            boundCount++;
                                        // Convert runs for every attribute on every pass, whether
                                        // it was just bound or already bound.
                                        attribute.Convert();
                                    }

                                    catch(Exception) {}
                                }

                                Thread.Sleep(100);

                                if (count == end_station.Controls.Keys.Count && count == boundCount) break;
                            }
                        } // lock (Device.Attributes)

                        // HasDSP is set true after the passes, even when all three ran without
                        // every control being bound.
                        Device.RegistryObject.ObservableProperties["HasDSP"].Value = true;
                    }
                    _initialized = true;
                }, false);
        } // CreateDeviceAttributes

        /// <summary>
        /// Writes the attribute's Value to the end-station control of the same name. This only
        /// happens when the attribute has a related control, that control is not read-only, and the
        /// name is not "CURRENT PRESET".
        /// </summary>
        public override void SetDeviceAttributeValue(Objects.Device.Attribute _device_attribute)
        {
            if (_device_attribute.GetRelatedObject(typeof(AVDECCControl)) != null)
            {
                AVDECCControl control = _device_attribute.GetRelatedObject(typeof(AVDECCControl)).Data as AVDECCControl;

                if (!control.IsReadOnly && _device_attribute.Name != "CURRENT PRESET")
                {
                    int i = 0;
                    // Uses the same wait for Device as the other methods, about 5 seconds at most
                    // before returning without writing.
                    while (Device == null)
                    {
                        if (++i > 50) return;
                        Thread.Sleep(100);
                    }

                    string s = _device_attribute.Value;

                    EndStation end_station = Device.GetRelatedObject(typeof(EndStation)).Data as EndStation;
                    end_station.SetControl(_device_attribute.Name, s);
                    // Attributes whose names contain "PASS FILTER" are converted again right after
                    // the write.
                    if (_device_attribute.Name.Contains("PASS FILTER"))
                    {
                        _device_attribute.Convert();
                    }
                }
            }
        } // SetDeviceAttributeValue

        /// <summary>
        /// The set is chosen once, from this attribute's name, and the related controls of
        /// converter outputs go into that same set. With _is_high_priority false, the same controls
        /// are removed instead of added.
        /// </summary>
        public override void PrioritizeDeviceAttribute(Objects.Device.Attribute _device_attribute, bool _is_high_priority = true)
        {
            Dictionary<object, Objects.RegistryObject> priority_variables =
                Enumerable.Contains(_HighestPriorityVariableNames, _device_attribute.Name) ?
                _HighestPriorityVariables : _HighPriorityVariables;

            // A new polling loop is started only when none runs for the set, so each set has at
            // most one loop.
            bool startPoller = false;
            bool registry_object_found = false;
            Objects.RegistryObject registry_object = null;
            object registry_object_id = null;

            // The attribute's own control is handled first; converter outputs below can also mark
            // registry_object_found.
            registry_object = _device_attribute.GetRelatedObject(typeof(AVDECCControl));
            if (registry_object != null)
                registry_object_id = registry_object.Id;

            if (registry_object != null)
            {
                registry_object_found = true;
                lock (priority_variables)
                {
                    if (_is_high_priority)
                        priority_variables[registry_object_id] = registry_object;
                    else
                        priority_variables.Remove(registry_object_id);
                }
            }

            // Converters are looked up by this attribute's name; a null list skips the output
            // handling.
            List<Objects.Device.Attribute.Converter> converters = SystemDictionaries.DeviceAttributeConverters.SystemDictionary[_device_attribute.Name];

            if (converters != null)
            {
                foreach (Objects.Device.Attribute.Converter converter in converters)
                {
                    // A converter applies only when its IsCobraNet flag is the opposite of
                    // Device.IsIEEE_1722_1, so IEEE 1722.1 devices use only the non-CobraNet
                    // converters.
                    if (Device.IsIEEE_1722_1 == !converter.IsCobraNet)
                    {
                        if (Enumerable.Contains(converter.InputNames, _device_attribute.Name))
                        {
                            for (int i = 0; i < converter.OutputNames.Length; i++)
                            {
                                string attribute_name = converter.OutputNames[i];
                                Objects.Device.Attribute attribute = Device.Attributes[attribute_name];

                                if (attribute != null)
                                {
                                    registry_object = attribute.GetRelatedObject(typeof(AVDECCControl));
                                    if (registry_object != null)
                                        registry_object_id = registry_object.Id;

                                    if (registry_object != null)
                                    {
                                        registry_object_found = true;
                                        lock (priority_variables)
                                        {
                                            if (_is_high_priority)
                                                priority_variables[registry_object_id] = registry_object;
                                            else
                                                priority_variables.Remove(registry_object_id);
                                        }
                                    }
                                } // if
                            } // for
                        } // if
                    } // if
                } // foreach
            } // if

            // The poller starts only if the set is non-empty, this call found at least one
            // control, and Add succeeds, which fails when a loop already runs for the set. Both
            // locks are always taken in this order, the set first and then
            // _PollingPriorityVariables, here and inside the loop.
            lock (priority_variables)
                lock (_PollingPriorityVariables)
                    startPoller = priority_variables.Count > 0 && registry_object_found && _PollingPriorityVariables.Add(priority_variables);
            if (startPoller)
            {
                ThreadManager.Instance.AddAction(
                    () =>
                    {
                        // The loop ends only when Device stays null for about 5 seconds or the set
                        // becomes empty. Both exits remove the set from _PollingPriorityVariables,
                        // so a later call can start a new loop.
                        while (true)
                        {
                            int i = 0;
                            while (Device == null)
                            {
                                if (++i > 50)
                                {
                                    lock (priority_variables)
                                        lock (_PollingPriorityVariables)
                                            _PollingPriorityVariables.Remove(priority_variables);
                                    return;
                                }
                                Thread.Sleep(100);
                            }

                            // While the device is updating variables, the loop checks again every
                            // 100 ms and reads nothing.
                            if (!Device.UpdatingVariables)
                            {
                                List<Objects.RegistryObject> registry_objects;

                                lock (priority_variables)
                                {
                                    if (priority_variables.Count == 0)
                                    {
                                        lock (_PollingPriorityVariables)
                                            _PollingPriorityVariables.Remove(priority_variables);
                                        return;
                                    }
                                    // Works on a copy so the set's lock is not held while each
                                    // control is read.
                                    registry_objects = priority_variables.Values.ToList();
                                }

                                object b2 = Device.RegistryObject.ObservableProperties["HasDSP"].Value;
                                // The highest-priority set waits 5 ms after each pass and the
                                // other set waits 200 ms.
                                int sleepTime = (priority_variables == _HighestPriorityVariables) ? 5 : 200;

                                foreach (Objects.RegistryObject registry_object2 in registry_objects)
                                {
                                    // A pass stops partway through if an update starts during it.
                                    if (Device.UpdatingVariables) break;
                                    // While either beam-steering attribute converts to true, no
                                    // control is read and the loop sleeps sleepTime for each
                                    // registry object instead.
                                    if (!(Convert.ToBoolean(Device.Attributes["InBeamsteering"].Value) || Convert.ToBoolean(Device.Attributes["WritingBeamSteering"].Value)))
                                    {
                                        // Locks the attribute registry object related to this
                                        // control for the duration of the read.
                                        lock (registry_object2.GetRelatedObject(typeof(Objects.Device.Attribute)))
                                        {
                                            AVDECCControl control = registry_object2.Data as AVDECCControl;
                                            EndStation end_station = Device.GetRelatedObject(typeof(EndStation)).Data as EndStation;
                                            object o1 = end_station.Controls[control.Name].ValueAsString;

                                            // Calls GetControlWait with the control's name on the
                                            // end station of the current Device.
                                            end_station.GetControlWait(control.Name);
                                            if (control.Name.Contains("SHELVING"))
                                            {

                                            }
                                            object o2 = registry_object2.ObservableProperties["ValueAsString"].Value;

                                            // Only the high set adds a 20 ms pause after each
                                            // control; the highest set reads its controls back to
                                            // back.
                                            if (priority_variables != _HighestPriorityVariables) Thread.Sleep(20);
                                        } // lock
                                    } // if
                                    else
                                    {
                                        Thread.Sleep(sleepTime);
                                    }
                                } // foreach

                                Thread.Sleep(sleepTime);
                            }
                            else
                            {
                                Thread.Sleep(100);
                            }
                        } // while
                    }, false);
            } // if
        } // PrioritizeDeviceAttribute

        public override void CheckCurrentFirmware()
        {
        } // CheckCurrentFirmware

        public override void UpdateFirmware()
        {
        } // UpdateFirmware

        public override System.Collections.IEnumerable GetFirmwareVersions_All()
        {
            return null;
        } // GetFirmwareVersions_All

        public override System.Collections.IEnumerable GetFirmwareVersions_Compatible()
        {
            return null;
        } // GetFirmwareVersions_Compatible

        /// <summary>
        /// Runs synchronously on the calling thread. It raises UpdatingVariables first, which
        /// pauses both pollers, and lowers it only at the end.
        /// </summary>
        public override void UpdateVariables()
        {
            Device.RegistryObject.ObservableProperties["UpdatingVariables"].Value = true;

            _initialized = false;

            if (Device.GetRelatedObject(typeof(EndStation)) != null)
            {
                EndStation end_station = Device.GetRelatedObject(typeof(EndStation)).Data as EndStation;

                // Waits one second before calling Reenumerate on the end station.
                Thread.Sleep(1000);
                end_station.Reenumerate();

                // Control names without an attribute, or without a related control object, are
                // skipped.
                foreach (string name in end_station.Controls.Keys)
                {
                    // Control names without an attribute or a related control object are skipped.
                    Objects.Device.Attribute attribute = Device.Attributes[name];
                    if (attribute == null) continue;
                    // Locks each attribute's registry object while reading the ValueAsString of
                    // its related control.
                    lock (attribute.RegistryObject)
                    {
                        Objects.RegistryObject control_registry_object = attribute.RegistryObject.GetRelatedObject(typeof(AVDECCControl));
                        if (control_registry_object == null) continue;
                        object o = control_registry_object.ObservableProperties["ValueAsString"].Value;
                    } // lock
                } // foreach
            } // if

            _initialized = true;

            Device.RegistryObject.ObservableProperties["UpdatingVariables"].Value = false;
        } // UpdateVariables

        /// <summary>
        /// Returns false when there is no related end station or before _initialized is set;
        /// otherwise true exactly when the end station has at least one control.
        /// </summary>
        public override bool HasDSP
        {
            get
            {
                Objects.RegistryObject end_station_object = Device.GetRelatedObject(typeof(EndStation));
                if (end_station_object == null) return false;
                EndStation end_station = end_station_object.Data as EndStation;
                if (!_initialized) return false;
                return end_station.Controls.Keys.Count > 0;
            }
        } // HasDSP
    } // class DeviceAttributeManager
} // namespace DALROTO.Modules.IEEE_1722_1
