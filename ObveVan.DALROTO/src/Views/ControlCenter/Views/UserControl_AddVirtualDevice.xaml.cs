/*
 * Lets the user pick a stored virtual device configuration and merge it into the real device shown
 * in the DataContext. The DataContext must be a RegistryObject whose Data is a
 * Device.Configuration, and the list holds configurations of the same model with no Device
 * attached. Clicking an entry copies its attribute values into the real device's configuration on
 * a ThreadManager action. The same action puts the real configuration in the virtual one's place
 * in its device group, or in "Active Devices" and its zones. It then disposes the virtual entry
 * and posts back to the dispatcher to re-enable the list and close the parent popup.
 */
#region namespaces

using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.Views.Devices;
using ObveVan.DALROTO.ObjectsViewModel;

#endregion

namespace ObveVan.DALROTO.Views.ControlCenter.Views
{
	/// <summary>
	/// Interaction logic for UserControl_AddVirtualDevice.xaml
	/// </summary>
	public partial class UserControl_AddVirtualDevice : UserControl
	{
		public UserControl_AddVirtualDevice()
		{
			this.InitializeComponent();

			this.DataContextChanged += this.UserControl_AddVirtualDevice_DataContextChanged;
			this.IsVisibleChanged += this.UserControl_AddVirtualDevice_IsVisibleChanged;
		}

		/// <summary>
		/// Refills the list each time the control's Visibility is Visible. This filter is stricter
		/// than the DataContext one: it also drops the configuration named "Catalog Device" and the
		/// one held in DeviceControl.CopiedDeviceConfiguration.
		/// </summary>
		private void UserControl_AddVirtualDevice_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (this.Visibility == System.Windows.Visibility.Visible)
			{
				ObveVan.DALROTO.Objects.Device device = ((this.DataContext as ObveVan.DALROTO.Objects.RegistryObject).Data as ObveVan.DALROTO.Objects.Device.Configuration).Device;

				this.VirtualDevices.ItemsSource = ((Registry)SystemRegistry.Instance)[typeof(Device.Configuration)].Where(_registry_object => ((_registry_object.Data as Device.Configuration).Model == device.Model) &&
																																						( (_registry_object.Data as Device.Configuration).Device == null) &&
																																						((_registry_object.Data as Device.Configuration).Name != "Catalog Device") &&
																																						(_registry_object.Equals(DeviceControl.CopiedDeviceConfiguration.RegistryObject) == false));
			}
		}

		/// <summary>
		/// Contexts that are not a RegistryObject are ignored. The Where query is deferred, so the
		/// registry is read when the list enumerates it, not here.
		/// </summary>
		private void UserControl_AddVirtualDevice_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if ((this.DataContext is ObveVan.DALROTO.Objects.RegistryObject) == false)
			{
				return;
			}

			ObveVan.DALROTO.Objects.Device device = ((this.DataContext as ObveVan.DALROTO.Objects.RegistryObject).Data as ObveVan.DALROTO.Objects.Device.Configuration).Device;

			this.VirtualDevices.ItemsSource = ((Registry)SystemRegistry.Instance)[typeof(Device.Configuration)].Where(_registry_object => ((_registry_object.Data as Device.Configuration).Model == device.Model) &&
																																					( (_registry_object.Data as Device.Configuration).Device == null));
		}

		#region add virtual device in DALROTO

		/// <summary>
		/// The sender's DataContext is the clicked list entry, which is the virtual device's
		/// registry object.
		/// </summary>
		private void Label_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			RegistryObject virtual_device_registry_object = (sender as FrameworkElement).DataContext as RegistryObject;

			Device.Configuration virtual_device = virtual_device_registry_object.Data as Device.Configuration;

			if (virtual_device_registry_object != null)
			{
				// The list stays disabled and the cursor stays a wait cursor until the background
				// action posts back to the dispatcher at its end.
				this.VirtualDevices.IsHitTestVisible = false;

				this.Cursor = System.Windows.Input.Cursors.Wait;

				Device.Configuration device_configuration = (this.DataContext as ObveVan.DALROTO.Objects.RegistryObject).Data as ObveVan.DALROTO.Objects.Device.Configuration;
				Device device = device_configuration.Device;

				// The target configuration and device are read here, on the UI thread, and
				// captured by the action, which runs through ThreadManager at normal priority.
				ThreadManager.Instance.AddAction(() =>
					{
						// "SavingToDSP" stays "True" for the whole copy and is set back to "False"
						// only after the group and zone swaps.
						device_configuration.Attributes["SavingToDSP"].Value = true.ToString();
						Thread.Sleep(500);

						// Attributes whose names are in this list, and "IsBeamSteeringReady", are
						// never copied; attributes with a null value are skipped too.
						string[] copy_exceptions = new string[] { "Total Columns",
																	"Column Index",
																	"Current Preset",
																	"Loaded Preset",
																	"7-Segment Display.On",
																	"7-Segment Display Dots.On",
																	"IsLM Unit 0",
																	"IsLM Unit 1",
																	"IsLM Unit 2",
																	"IsLM Unit 3",
																	"Wink LED"};

						foreach (RegistryObject attribute_registry_object in virtual_device_registry_object.RelatedObjects[typeof(Device.Attribute)])
						{
							Device.Attribute a = attribute_registry_object.Data as Device.Attribute;
							if (a.Name == "IsBeamSteeringReady")
								continue;
							if (copy_exceptions.Contains(a.Name))
								continue;

							if (a.Value != null)
							{
								// "Mute All" is not written as a plain value. When it differs from
								// the device's current value, it is sent as the message
								// "Mute.All.On" or "Mute.All.Off", and when the device is offline
								// the value is also stored locally.
								if (a.Name == "Mute All")
								{
									if (a.Value != device.Attributes["Mute All"].Value)
									{
										bool mute_all_new_value = Convert.ToBoolean(a.Value);
										if (device.IsOnline == false)
											device_configuration.Attributes["Mute All"].RegistryObject.ObservableProperties["Value"].Value = (mute_all_new_value == true ? "True" : "False");
										string mute_all_msg = "Mute.All." + (mute_all_new_value == true ? "On" : "Off");
										device_configuration.SendMessage(mute_all_msg, Device.Message.FormatType.Long);
									}

								}
								else
								{
									// Each other attribute is written through its observable
									// "Value" property, with a 10 ms pause after each write.
									device_configuration.Attributes[a.Name].RegistryObject.ObservableProperties["Value"].Value = a.Value;
									Thread.Sleep(10);
								}
							}
						}

						// Beam steering objects are recreated only after all attribute values are
						// in place.
						if (device.BeamSteeringManager != null)
							device.BeamSteeringManager.CreateObjects(false);

						// The index is read before UnrelateObject so the real configuration takes
						// the same slot. For example, a virtual device at index 2 in a "Device
						// Group" is replaced by the real configuration inserted at index 2.
						if (virtual_device.IsGrouped)
						{
							RegistryObject registry_object_device_group = virtual_device_registry_object.GetRelatedObject(typeof(Device.Configuration), (int)(VirtualDevice.Levels.Group));

							if (registry_object_device_group != null)
							{
								lock (registry_object_device_group)
								{
									if ((registry_object_device_group.Data as Device.Configuration).ConfigurationType == "Device Group")
									{
										int index = registry_object_device_group.RelatedObjects[typeof(Device.Configuration)].IndexOf(virtual_device_registry_object);
										virtual_device_registry_object.UnrelateObject(registry_object_device_group);

										((RegistryObjectCollection)registry_object_device_group.RelatedObjects[typeof(Device.Configuration)]).InsertObject(index, device.CurrentConfiguration.RegistryObject);

										device.CurrentConfiguration.RelateObject(registry_object_device_group);
									}
								}
							}
						}
						else
						{
							// The same swap is done under a lock on the "Active Devices" group.
							lock (((RegistryObjectCollection)SystemRegistry.Instance[typeof(Group)])["Active Devices"])
							{
								int index = ((RegistryObjectCollection)SystemRegistry.Instance[typeof(Group)])["Active Devices"].RelatedObjects[typeof(Device.Configuration)].IndexOf(virtual_device_registry_object);
								virtual_device_registry_object.UnrelateObject(((RegistryObjectCollection)SystemRegistry.Instance[typeof(Group)])["Active Devices"]);
								((RegistryObjectCollection)((RegistryObjectCollection)SystemRegistry.Instance[typeof(Group)])["Active Devices"].RelatedObjects[typeof(Device.Configuration)]).InsertObject(index, device.CurrentConfiguration.RegistryObject);
								device.CurrentConfiguration.RelateObject(((RegistryObjectCollection)SystemRegistry.Instance[typeof(Group)])["Active Devices"]);

								// Each pass takes the zone at the Zone level and inserts the real
								// configuration at the virtual one's index in it. It then
								// unrelates the virtual device from that zone, until no related
								// zones remain.
								while (virtual_device_registry_object.RelatedObjects[typeof(Zone)].Count > 0)
								{
									RegistryObject registry_object_zone = virtual_device_registry_object.GetRelatedObject(typeof(Zone), (int)(VirtualDevice.Levels.Zone));

									index = registry_object_zone.RelatedObjects[typeof(Device.Configuration)].IndexOf(virtual_device_registry_object);
									virtual_device_registry_object.UnrelateObject(registry_object_zone);

									(registry_object_zone.RelatedObjects[typeof(Device.Configuration)]).InsertObject(index, device.CurrentConfiguration.RegistryObject);

									device.CurrentConfiguration.RelateObject(registry_object_zone);
								}
							}
						}

						device_configuration.Attributes["SavingToDSP"].Value = false.ToString();
						// The device is marked active, and the virtual entry is disposed, only
						// after all swaps are done.
						device.RegistryObject.ObservableProperties["IsActive"].Value = true;

						virtual_device_registry_object.Dispose();

						// UI changes must go back through the dispatcher. The control's Parent is
						// cast to a Popup and closed.
						this.Dispatcher.BeginInvoke(
							new Action(() =>
							{
								this.VirtualDevices.IsHitTestVisible = true;
								this.Cursor = null;
								
								(this.Parent as System.Windows.Controls.Primitives.Popup).IsOpen = false;
							}));
					}, false, System.Threading.ThreadPriority.Normal);
			}
		}
		#endregion
	}
}
