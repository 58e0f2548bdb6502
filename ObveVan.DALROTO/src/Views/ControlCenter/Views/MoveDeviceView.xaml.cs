/*
 * A WPF control lets the user add the device configuration bound to it into the group represented
 * by a clicked label, and a converter decides which array groups are offered as targets. When the
 * DataContext is a plain string, the control swaps it for the registry object of a new virtual
 * configuration with that model. The label click handler follows these steps in order. It may
 * first build a fresh virtual configuration from the model and then align the fault relay setting.
 * It then relates the configuration to the clicked item, fixes the ordering of hybrid members,
 * copies group parameters and the group name, detaches the configuration from "Active Devices" and
 * from its zones, and closes the hosting popup.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ObveVan.DALROTO.Objects;
using SystemDictionaries = ObveVan.DALROTO.Objects.SystemDictionaries;
using ObveVan.DALROTO.ObjectModel.Settings;


namespace ObveVan.DALROTO.Views.ControlCenter.Views
{
    using Configuration = ObveVan.DALROTO.Objects.Device.Configuration;

    /// <summary>
    /// Interaction logic for MoveDeviceView.xaml
    /// </summary>
    public partial class MoveDeviceView : UserControl
    {

        #region Methods

        public MoveDeviceView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Uses the clicked element's DataContext as the target and this control's DataContext as
        /// the configuration to add. It does nothing if the control's DataContext is not a
        /// RegistryObject. It ends by closing this.Parent as a Popup, so the control is expected to
        /// sit directly inside one.
        /// </summary>
        private void Label_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            RegistryObject device = (sender as FrameworkElement).DataContext as RegistryObject;
            RegistryObject config = this.DataContext as RegistryObject;


            if (config == null)
                return;

            object obj;

            // A virtual configuration that belongs to no group is not used directly: a new one is
            // built from its model, so repeated adds from the same catalog entry each produce a
            // separate configuration.
            if ((config.Data as Configuration).ConfigurationType == "Virtual Device" && (config.RelatedObjects[typeof(Group)] as RegistryObjectCollection).Count == 0)
            {
                string model = (config.Data as Configuration).Model;
                Configuration tempConfig = new Configuration("Virtual Device", model);
                tempConfig.Model = model;
                tempConfig.Name = model;
                // Models ending in "-RN" get widened limits: user delay maximum 170, shelf gain
                // ±14, EQ gain minimum -30 and EQ bandwidth maximum 2.2. Every matching key in the
                // default-values dictionary must also exist in the new configuration's attributes.
                if (model.EndsWith("-RN"))
                {
                    tempConfig.Attributes["User Delay Maximum"].Value = "170";

                    foreach (string key in (SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary as KeyTree<string, string>).Keys)
                    {
                        if (key.EndsWith("Shelf Gain Maximum"))
                            tempConfig.Attributes[key].Value = "14";
                        if (key.EndsWith("Shelf Gain Minimum"))
                            tempConfig.Attributes[key].Value = "-14";
                        if (key.Contains("EQ") && key.EndsWith("Gain Minimum"))
                            tempConfig.Attributes[key].Value = "-30";
                        // Formatting uses the current culture, so under a culture with a comma
                        // decimal separator the stored value is "2,2" rather than "2.2".
                        if (key.Contains("EQ") && key.EndsWith("Bandwidth Maximum"))
                            tempConfig.Attributes[key].Value = 2.2.ToString(CultureInfo.CurrentCulture);
                    }
                }
                tempConfig.FirmwareVersion = "Virtual Firmware";
                if (tempConfig.IsIconyx)
                {
                    // Column count and reorder values come from the model dictionary under
                    // "Series.All.Model.Device.<model>.Columns" and ".Reorder". An attribute is
                    // only written when its entry exists.
                    var ColumnsAttr = (SystemDictionaries.DeviceModels.SystemDictionary as StringKeyTree<ObveVan.DALROTO.Objects.Device.Attribute>)["Series.All.Model.Device." + model + ".Columns"];
                    if (ColumnsAttr != null)
                        tempConfig.Attributes["Total Columns"].Value = ColumnsAttr.Value;

                    var ReorderAttribute = (SystemDictionaries.DeviceModels.SystemDictionary as StringKeyTree<ObveVan.DALROTO.Objects.Device.Attribute>)["Series.All.Model.Device." + model + ".Reorder"];
                    if (ReorderAttribute != null)
                        tempConfig.Attributes["Reorder"].Value = ReorderAttribute.Value;
                    // Mini units get the ADAU beam-steering manager and all other Iconyx units get
                    // the standard one. The manager is related to the configuration before
                    // CreateObjects(true) builds its objects.
                    if (tempConfig.IsMini)
                    {
                        tempConfig.BeamSteeringManager = new ObveVan.DALROTO.Modules.AFMG.BeamSteering.ADAUManager();
                    }
                    else
                    {
                        tempConfig.BeamSteeringManager = new ObveVan.DALROTO.Modules.AFMG.BeamSteering.Manager();
                    }
                    tempConfig.RelateObject(tempConfig.BeamSteeringManager);
                    tempConfig.BeamSteeringManager.CreateObjects(true);
                    // Only the first matching substring sets a flag, checked in this order: "16-8"
                    // sets unit 0, "24-16" unit 1, and "32-24" or an ICL model containing "Triple"
                    // unit 2.
                    if (model.Contains("16-8"))
                    {
                        tempConfig.Attributes["IsLM Unit 0"].Value = "True";
                    }
                    else if (model.Contains("24-16"))
                    {
                        tempConfig.Attributes["IsLM Unit 1"].Value = "True";
                    }
                    else if (model.Contains("32-24"))
                    {
                        tempConfig.Attributes["IsLM Unit 2"].Value = "True";
                    }
                    else if (model.Contains("ICL") && model.Contains("Triple"))
                    {
                        tempConfig.Attributes["IsLM Unit 2"].Value = "True";
                    }
                }
                // From here on the handler works on the new configuration, and the object
                // originally bound as DataContext is left unchanged.
                config = tempConfig.RegistryObject;
            }


            // The stored attribute is compared with the bool setting's ToString(), "True" or
            // "False". The branch is skipped when they already agree.
            if ((config.Data as Configuration).Attributes["Fault Normally Open"].Value != AdvancedSettingsManager.Instance.FaultRelayNormallyOpen.ToString())
            {
                // CobraNet devices are changed by sending a message, where Iconyx units get an
                // explicit "Fault.On" or "Fault.Off" and others get "Fault.Toggle". Only
                // non-CobraNet devices have the attribute itself overwritten.
                if ( (config.Data as Configuration).IsCobraNet )
                {
                    string sCommand = "Fault.";
                    if( (config.Data as Configuration).IsIconyx )
                    {
                        sCommand += ( AdvancedSettingsManager.Instance.FaultRelayNormallyOpen ) ? "On" : "Off";
                        (config.Data as Configuration).SendMessage(sCommand);
                    }
                    else
                    {
                        sCommand += "Toggle";

                        if ((AdvancedSettingsManager.Instance.FaultRelayNormallyOpen.ToString() != (config.Data as Configuration).Attributes["Fault Normally Open"].Value))
                        {
                            (config.Data as Configuration).SendMessage(sCommand);
                        }
                    }
                }
                else
                {
                    (config.Data as Configuration).Attributes["Fault Normally Open"].Value = AdvancedSettingsManager.Instance.FaultRelayNormallyOpen.ToString();
                }
            }

            // The configuration is related to the clicked item before its related configurations
            // are reordered and re-indexed below.
            config.RelateObject(device);


            // When the clicked item is hybrid and the last entry in its configuration list is not,
            // the first hybrid entry is moved to the end by removing it and adding it again. For
            // example, [H, A, B] becomes [A, B, H].
            if ((device.Data as Configuration).IsHybrid)
            {
                if (!((((device.Data as Configuration).RelatedObjects[typeof(Configuration)] as RegistryObjectCollection)[((device.Data as Configuration).RelatedObjects[typeof(Configuration)] as RegistryObjectCollection).Count - 1]).Data as Configuration).IsHybrid)
                {
                    for (int i = 0; i < ((device.Data as Configuration).RelatedObjects[typeof(Configuration)] as RegistryObjectCollection).Count; i++)
                    {
                        if ((((device.Data as Configuration).RelatedObjects[typeof(Configuration)] as RegistryObjectCollection)[i].Data as Configuration).IsHybrid)
                        {
                            RegistryObject ob = (((device.Data as Configuration).RelatedObjects[typeof(Configuration)] as RegistryObjectCollection)[i]);
                            ((device.Data as Configuration).RelatedObjects[typeof(Configuration)] as RegistryObjectCollection).RemoveObject(ob);
                            ((device.Data as Configuration).RelatedObjects[typeof(Configuration)] as RegistryObjectCollection).AddObject(ob);
                            break;
                        }
                    }
                }
            }


            (device.RelatedObjects[typeof(Configuration)] as RegistryObjectCollection).SetObjectIndices();

            obj = device.ObservableProperties["IsIconyx"].Value;
            obj = (device.Data as Configuration).Attributes["Total Columns"].Value;

            // The clicked item's beam-steering objects are rebuilt with CreateObjects(false),
            // unlike the CreateObjects(true) used for a newly built configuration.
            if ((device.Data as Configuration).BeamSteeringManager != null)
            {
                (device.Data as Configuration).BeamSteeringManager.CreateObjects(false);
            }

            obj = (((device.Data as Configuration).Attributes["User Delay Maximum"] as DALROTOObject).RegistryObject.ObservableProperties["Value"]).Value;

            obj = device.ObservableProperties["IsCobraNet"].Value;
            obj = device.ObservableProperties["IsIEEE_1722_1"].Value;
            obj = (((device.Data as Configuration).Attributes["AES Mode"] as DALROTOObject).RegistryObject.ObservableProperties["Value"]).Value;

            // Clamp any existing optional params in the device to match the add
            (config.Data as Configuration).AddGroupParametersFrom(device.Data as Configuration, false);

            // Clone the group name to the found config along with it's optional parameters
            (config.Data as Configuration).Group = (device.Data as Configuration).Name;


            // The configuration leaves the "Active Devices" group and every zone. The loop always
            // removes index 0 until the zone collection is empty, so the shrinking count causes no
            // skipped entries.
            config.UnrelateObject((SystemRegistry.Instance[typeof(Group)] as RegistryObjectCollection)["Active Devices"]);
            while ((config.RelatedObjects[typeof(Zone)] as RegistryObjectCollection).Count > 0)
            {
                config.UnrelateObject(config.GetRelatedObject(typeof(Zone), 0));
            }

            // Only the first related Device, if there is one, is marked active.
            if (config.GetRelatedObject(typeof(Device), 0) != null)
            {
                config.GetRelatedObject(typeof(Device), 0).ObservableProperties["IsActive"].Value = true;
            }

            (this.Parent as System.Windows.Controls.Primitives.Popup).IsOpen = false;
        }

        /// <summary>
        /// A string DataContext is treated as a model name and replaced by a catalog virtual
        /// configuration. Setting DataContext raises this event again, but with a RegistryObject,
        /// so the replacement happens once.
        /// </summary>
        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is String)
            {
                var s = new Configuration("Virtual Device", "Catalog Device");
                s.Model = e.NewValue.ToString();
                this.DataContext = s.RegistryObject;
            }
        }
        #endregion
    }


    /// <summary>
    /// Expects six bound values in this order: group type, model, array flag, total columns, amp
    /// flag and hybrid columns. Each value must be null or of the type it is cast to. Anything
    /// other than an array group, or a null in the first three values, yields Visible.
    /// </summary>
    internal class GroupVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string gType = (string)values[0];
            string model = (string)values[1];
            bool? array = (bool?)values[2];
            string totalCols = (string)values[3];
            bool? isAmp = (bool?)values[4];
            string hybridCols = (string)values[5];

            if (gType != null && model != null && array.HasValue)
            {
                if (gType.Contains("Array Group"))
                {
                    // An array group is collapsed unless the array flag is true, an amp entry
                    // exists for the model and the total column count is 1 or 2. The amp's name
                    // prefix must also match the group type's family.
                    if (!array.Value)
                        return Visibility.Collapsed;

                    // "Squared" in the model is replaced by "²" before the lookup so it matches
                    // the dictionary key spelling.
                    var ampAttribute = (SystemDictionaries.DeviceModels.SystemDictionary as StringKeyTree<Device.Attribute>)["Series.All.Model.Device." + model.Replace("Squared", "²") + ".Amp"];
                    // A null total-columns value counts as 0 and therefore collapses the group,
                    // and a non-numeric string makes int.Parse throw.
                    int modCols = totalCols != null ? int.Parse(totalCols) : 0;
                    if (ampAttribute != null && (modCols == 1 || modCols == 2))
                    {
                        string ampValue = ampAttribute.Value;
                        if (gType.StartsWith("Iconyx"))
                        {
                            if (ampValue.StartsWith("Iconyx") || ampValue.StartsWith("ICR") ||
                                ampValue.StartsWith("IC8"))
                            {
                                return Visibility.Visible;
                            }
                            else if (ampValue.StartsWith("IC16-"))
                            {
                                // IC16 amps join Iconyx groups only when the amp flag is exactly
                                // false, so null fails, and the hybrid column count is below 3,
                                // with null counted as 0.
                                if (isAmp == false && (hybridCols != null ? int.Parse(hybridCols) : 0) < 3)
                                {
                                    return Visibility.Visible;
                                }
                            }
                        }
                        else if (gType.StartsWith("ICLiveX")) // make sure to do this before Live
                        {
                            // ICLiveX groups depend only on the model containing "X", not on the
                            // amp value.
                            if (model.Contains("X"))
                                return Visibility.Visible;
                        }
                        else if (gType.StartsWith("ICLive "))
                        {
                            if (ampValue.StartsWith("ICL"))
                            {
                                // ICLive groups take ICL amps whose model lacks "X". Models
                                // containing "-LM" additionally need the same amp-flag and
                                // hybrid-column test used for IC16 amps.
                                if (!model.Contains("X"))
                                {
                                    // Triple models have the LM module, so restrict the add here so that mono/dual models can't add Triples
                                    if (!model.Contains("-LM"))
                                    {
                                        return Visibility.Visible;
                                    }
                                    else if (isAmp == false && (hybridCols != null ? int.Parse(hybridCols) : 0) < 3)
                                    {
                                        // allow those items to be mixed
                                        return Visibility.Visible;
                                    }
                                }
                            }
                        }
                        else if (gType.StartsWith("ICC"))
                        {
                            if (ampValue.StartsWith("ICC"))
                            {
                                return Visibility.Visible;
                            }
                        }
                        else if (gType.StartsWith("IC²"))
                        {
                            // IC² groups accept amp values starting with either "ICS" or "IC²".
                            if (ampValue.StartsWith("ICS") || ampValue.StartsWith("IC²"))
                            {
                                return Visibility.Visible;
                            }
                        }
                    }
                    return Visibility.Collapsed;
                }
            }
            return Visibility.Visible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The converter is one-way, so bindings using it must not write back to the source.
            throw new NotSupportedException("Cannot convert back");
        }
    }

}
