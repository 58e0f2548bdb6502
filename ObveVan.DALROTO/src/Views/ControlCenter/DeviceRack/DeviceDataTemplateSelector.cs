/*
 * Chooses the data template for each rack item by testing the item's runtime type in a fixed order
 * and returning the matching template property, which is set from XAML. RegistryObject items are
 * split by their configuration into the group or speaker template. View-model items map to
 * per-feature templates, with the generic DeviceViewModel tested last. Anything unmatched falls
 * through to the base selector.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ObveVan.DALROTO.Objects;
using static ObveVan.DALROTO.Objects.Device;

namespace ObveVan.DALROTO.Views.ControlCenter.DeviceRack
{
    public class DeviceDataTemplateSelector : DataTemplateSelector
    {
        public DeviceDataTemplateSelector()
        {
        }

        /// <summary>
        /// An unset template property is null, and that null is what gets returned for its type.
        /// </summary>
        public DataTemplate ExpanderDeviceDataTemplate { get; set; }
        public DataTemplate BeamDeviceDataTemplate { get; set; }
        public DataTemplate PresetsDeviceDataTemplate { get; set; }
        public DataTemplate DelayDeviceDataTemplate { get; set; }
        public DataTemplate GainDeviceDataTemplate { get; set; }
        public DataTemplate InputsDeviceDataTemplate { get; set; }
        public DataTemplate InputsFailoverDeviceDataTemplate { get; set; }
        public DataTemplate EQDeviceDataTemplate { get; set; }
        public DataTemplate VUMetersDeviceDataTemplate { get; set; }
        public DataTemplate SpeakerDeviceDataTemplate { get; set; }
        public DataTemplate DeviceGroupDataTemplate { get; set; }
        public DataTemplate CompressorDataTemplate { get; set; }
        public DataTemplate InfoDataTemplate { get; set; }
        public DataTemplate StatusDataTemplate { get; set; }
        public DataTemplate ZoneDataTemplate { get; set; }

        /// <summary>
        /// Order matters because the tests are 'is' checks. DeviceGroupViewModel is assignable to
        /// DeviceViewModel (see AddDevice in the rack view model), so the group test must come
        /// before the DeviceViewModel test or groups would get the speaker template.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Check for specific types first
            if (item is RegistryObject)
            {
                // A ConfigurationType containing "Group" anywhere (for example "SpeakerGroup")
                // selects the group template. Any other string selects the speaker template.
                if (((item as RegistryObject).Data as ObveVan.DALROTO.Objects.Device.Configuration).ConfigurationType.Contains("Group"))
                    return DeviceGroupDataTemplate;
                else
                    return SpeakerDeviceDataTemplate;
            }
            else if (item is Devices.VUMetersDeviceViewModel)
                return VUMetersDeviceDataTemplate;
            else if (item is Devices.EQDeviceViewModel)
                return EQDeviceDataTemplate;
            else if (item is Devices.InputSourceDeviceViewModel)
            {
                if (item is RegistryObject)
                {
                    if (((item as RegistryObject).Data as ObveVan.DALROTO.Objects.Device.Configuration).IsMini)
                        return InputsFailoverDeviceDataTemplate;
                    else
                        return InputsDeviceDataTemplate;
                }
                return InputsDeviceDataTemplate;
            }
            else if (item is Devices.GainDeviceViewModel)
                return GainDeviceDataTemplate;
            else if (item is Devices.DelayDeviceViewModel)
                return DelayDeviceDataTemplate;
            else if (item is Devices.PresetsDeviceViewModel)
                return PresetsDeviceDataTemplate;
            else if (item is Devices.BeamDeviceViewModel)
                return BeamDeviceDataTemplate;
            else if (item is Devices.CompressorDeviceViewModel)
                return CompressorDataTemplate;
            else if (item is Devices.StatusDeviceViewModel)
                return StatusDataTemplate;
            else if (item is Devices.InfoDeviceViewModel)
                return InfoDataTemplate;
            else if (item is Devices.ExpanderDeviceViewModel)
                return ExpanderDeviceDataTemplate;
            else if (item is Devices.DeviceGroupViewModel)
                return DeviceGroupDataTemplate;
            else if (item is Devices.DeviceViewModel)
                return SpeakerDeviceDataTemplate;

            // DataTemplateSelector's base implementation returns null, which leaves WPF to use its
            // default presentation for the item.
            return base.SelectTemplate(item, container);
        }
    }
}
