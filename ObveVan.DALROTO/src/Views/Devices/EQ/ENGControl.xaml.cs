/*
 * Builds the channel filter and mute panel for a device or device group. On load it walks the
 * visual trees of the 32 filter type and slope controls: backgrounds become transparent, control
 * content is centred vertically, and any element named "Arrow" is painted with the theme accent
 * brush. The four mute buttons share channelMuteToggle, and the DSP flush button uses the same
 * device dispatch. Both expect DataContext to be a RegistryObject whose Data is a Configuration,
 * and both treat a configuration whose type contains "Group" as a set of related device
 * configurations.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using ObveVan.DALROTO.Objects;
using static ObveVan.DALROTO.Objects.Device;
using ObveVan.DALROTO.Framework.Wpf.Controls.DelayBindings.DelayBinding;

namespace ObveVan.DALROTO.Views.Devices.EQ
{
    // Create an ENG Control
    public partial class ENGControl : UserControl
    {
        private bool groupMode = false;

        /// <summary>
        /// Styling is deferred to the Loaded event because a templated control such as a ComboBox
        /// has no visual children for VisualTreeHelper to return until its template is applied.
        /// </summary>
        private ENGControl()
        {
            this.InitializeComponent();

            this.Loaded += FilterControl_Loaded;
        }

        /// <summary>
        /// There are four channels, each with two filter slots. Each slot has a high-pass and a
        /// low-pass control for both type and slope, so 4 × 2 × 4 = 32 controls are restyled.
        /// </summary>
        private void FilterControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.ProcessElement(ch1highPass1Type);
            this.ProcessElement(ch1lowPass1Type);
            this.ProcessElement(ch1highPass1Slope);
            this.ProcessElement(ch1lowPass1Slope);
            
            this.ProcessElement(ch1highPass2Type);
            this.ProcessElement(ch1lowPass2Type);
            this.ProcessElement(ch1highPass2Slope); 
            this.ProcessElement(ch1lowPass2Slope);

            this.ProcessElement(ch2highPass1Type);
            this.ProcessElement(ch2lowPass1Type);
            this.ProcessElement(ch2highPass1Slope);
            this.ProcessElement(ch2lowPass1Slope);

            this.ProcessElement(ch2highPass2Type);
            this.ProcessElement(ch2lowPass2Type);
            this.ProcessElement(ch2highPass2Slope);
            this.ProcessElement(ch2lowPass2Slope);

            this.ProcessElement(ch3highPass1Type);
            this.ProcessElement(ch3lowPass1Type);
            this.ProcessElement(ch3highPass1Slope);
            this.ProcessElement(ch3lowPass1Slope);

            this.ProcessElement(ch3highPass2Type);
            this.ProcessElement(ch3lowPass2Type);
            this.ProcessElement(ch3highPass2Slope);
            this.ProcessElement(ch3lowPass2Slope);

            this.ProcessElement(ch4highPass1Type);
            this.ProcessElement(ch4lowPass1Type);
            this.ProcessElement(ch4highPass1Slope);
            this.ProcessElement(ch4lowPass1Slope);

            this.ProcessElement(ch4highPass2Type);
            this.ProcessElement(ch4lowPass2Type);
            this.ProcessElement(ch4highPass2Slope);
            this.ProcessElement(ch4lowPass2Slope);
        }

        /// <summary>
        /// Recursive depth-first walk. Each descendant is restyled before its own children are
        /// visited, and the recursion ends at elements with no visual children.
        /// </summary>
        private void ProcessElement(DependencyObject _parent_object)
        {
            int count = VisualTreeHelper.GetChildrenCount(_parent_object);
            for (int loop = 0; loop < count; loop++)
            {
                DependencyObject _child_object = VisualTreeHelper.GetChild(_parent_object, loop);

                // Set the ArrowAccent to ThemeAccentColor
                if ((_child_object as FrameworkElement).Name == "Arrow")
                    (_child_object as System.Windows.Shapes.Path).Fill = (Brush)this.FindResource("ThemeAccentColor");

                // Control and Border are separate branches, so an element gets at most one of the
                // two background settings. Other elements, such as panels and shapes, are left
                // unchanged apart from the Arrow fill.
                if (_child_object is Control)
                {
                    (_child_object as Control).Background = Brushes.Transparent;
                    (_child_object as Control).VerticalContentAlignment = VerticalAlignment.Center;
                }
                else if (_child_object is Border)
                {
                    (_child_object as Border).Background = Brushes.Transparent;
                }
                ProcessElement(_child_object);
            }
        }

        /// <summary>
        /// Chains to the private constructor, so the XAML is loaded and the Loaded handler is
        /// attached before anything else runs.
        /// </summary>
        public ENGControl(bool groupMode)
            : this()
        {
        }

        private void AdjustBinding(bool groupMode, string filterName)
        {
        }

        /// <summary>
        /// Forces the owning ComboBox to select an item when that item raises Selected. This only
        /// works when the item is declared directly inside the ComboBox, so that Parent is the
        /// ComboBox itself.
        /// </summary>
        private void ComboBoxItem_Selected(object sender, RoutedEventArgs e)
        {
            ComboBoxItem item = (ComboBoxItem)sender;
            ((ComboBox)item.Parent).SelectedItem = item;
        }

        /// <summary>
        /// Tag must hold an IDisposable, set elsewhere. Disposing it is the button's only action.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            IDisposable toClient = this.Tag as IDisposable;
            toClient.Dispose();
        }

        /// <summary>
        /// Replaces whatever binding the target property has with a two-way binding to the source's
        /// "Value" property. Changes flow back to the source only after the given delay.
        /// </summary>
        private void createDelayBinding(
            ObveVan.DALROTO.ObjectsViewModel.DeviceAttributeControl source,
            TimeSpan delay,
            DependencyObject target,
            DependencyProperty property)
        {
            // first clear the original binding
            BindingOperations.ClearBinding(target, property);

            // The old binding is cleared before this point, so only the delayed binding remains on
            // the target property.
            DelayBindingExtension delayExtension = new DelayBindingExtension("Value");
            delayExtension.Source = source;
            delayExtension.Mode = BindingMode.TwoWay;
            delayExtension.UpdateSourceDelay = delay;

            // then create delay binding
            DelayBindingOperations.SetBinding(target, property, delayExtension);
        }

        /// <summary>
        /// Each mute button passes its own channel number, 1 to 4. This number selects the
        /// attribute key "Mute N" and the message text.
        /// </summary>
        private void mute1ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            channelMuteToggle(1);
        }

        private void mute2ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            channelMuteToggle(2);
        }

        private void mute3ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            channelMuteToggle(3);
        }

        private void mute4ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            channelMuteToggle(4);
        }

        private void channelMuteToggle(int channel)
        {
            if (this.DataContext != null)
            {
                Configuration configuration = (this.DataContext as RegistryObject).Data as Configuration;

                // The current state is read from the configuration's attribute, not from the
                // device. For example, channel 2 reading "True" means the button will unmute.
                bool isMuted = Convert.ToBoolean(configuration.Attributes["Mute " + (channel).ToString()].Value);

                // In offline mode only the stored configuration is flipped, for example "True"
                // becomes "False", and no device is touched.
                if (Configuration.IsOfflineMode)
                {
                    configuration.Attributes["Mute " + (channel).ToString()].Value = (!isMuted).ToString();
                }
                else
                {
                    // The message names the target state: an already muted channel 3 yields
                    // "Mute.3.Off", and an unmuted one yields "Mute.3.On".
                    string message = "Mute." + channel.ToString() + "." + (isMuted ? "Off" : "On");

                    // For a group, the group configuration's own flag is flipped first. The change
                    // is then pushed to the device behind each related configuration, and
                    // configurations without a device are skipped.
                    if (configuration.ConfigurationType.Contains("Group"))
                    {
                        configuration.Attributes["Mute " + (channel).ToString()].Value = (!isMuted).ToString();

                        foreach (RegistryObject deviceObject in configuration.RelatedObjects[typeof(Configuration)])
                        {
                            Device device = (deviceObject.Data as Configuration).Device;

                            if (device != null)
                            {
                                // CobraNet devices get the native text message. Non-Iconyx devices
                                // get their per-channel attribute flipped. Iconyx devices fall
                                // through to the single MUTE attribute.
                                if (device.IsCobraNet)
                                {
                                    device.SendMessage(message, ObveVan.DALROTO.Objects.Device.Message.FormatType.Native);
                                }
                                else if (device.IsIconyx == false)
                                {
                                    device.Attributes["Mute " + (channel).ToString()].Value = (!isMuted).ToString();
                                }
                                else
                                {
                                    // The Iconyx MUTE value ignores the channel number: "255"
                                    // mutes and "0" unmutes. A muted channel therefore writes "0".
                                    string value = (isMuted) ? "0" : "255";
                                    device.Attributes["MUTE"].Value = value;
                                }
                            }
                        }
                    }
                    else
                    {
                        // For a single, non-group configuration online, only the bound device is
                        // written. The branch order is the same as in the group loop.
                        Device device = configuration.Device;
                        if (device != null)
                        {
                            if (device.IsCobraNet)
                            {
                                device.SendMessage(message, ObveVan.DALROTO.Objects.Device.Message.FormatType.Native);
                            }
                            else if (device.IsIconyx == false)
                            {
                                device.Attributes["Mute " + (channel).ToString()].Value = (!isMuted).ToString();
                            }
                            else
                            {
                                string value = (isMuted) ? "0" : "255";
                                device.Attributes["MUTE"].Value = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks each target device to flush its DSP by writing "255" to its "DSP FLUSH" attribute.
        /// A group fans out over its related configurations in the same way the mute toggle does.
        /// </summary>
        private void flushDSPButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null)
            {
                Configuration configuration = (this.DataContext as RegistryObject).Data as Configuration;

                if (configuration.ConfigurationType.Contains("Group"))
                {
                    foreach (RegistryObject deviceObject in configuration.RelatedObjects[typeof(Configuration)])
                    {
                        Device device = (deviceObject.Data as Configuration).Device;

                        if (device != null)
                        {
                            // CobraNet devices receive nothing from this button. Only non-CobraNet
                            // devices get the attribute write.
                            if (device.IsCobraNet)
                            {
                            }
                            else
                            {
                                device.Attributes["DSP FLUSH"].Value = "255";
                            }
                        }
                    }
                }
                else
                {
                    // A non-group configuration flushes only its own device, and nothing happens
                    // if no device is attached.
                    Device device = configuration.Device;
                    if (device != null)
                    {
                        if (device.IsCobraNet)
                        {
                        }
                        else
                        {
                            device.Attributes["DSP FLUSH"].Value = "255";
                        }
                    }
                }
            }
        }
    }
}
