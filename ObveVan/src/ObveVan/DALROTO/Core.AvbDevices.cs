/*
 * Builds the object tree of an AVB device from the product id in its "AVB Status" attribute. The
 * id picks which shared groups the device joins, its model name, and whether its channel objects
 * also join those groups. Channel counts come from hexadecimal attributes. The file also refreshes
 * CobraNet discovery and serials, and reports whether an IEEE 1722.1 manager is present.
 */
using System;
using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.Modules;

namespace ObveVan.DALROTO
{
	public partial class Core
    {
        /// <summary>
        /// Static, so one registry is shared by every Core instance.
        /// </summary>
        public static Registry SavedConfigurations = new Registry();

        /// <summary>
        /// The message and attribute managers are stored on the device in the same expression that
        /// relates them, so the device properties are set before the product-specific steps run.
        /// </summary>
        public void InitializeAVBDevice(Device _device)
        {
            // SOLDERO AVB
            _device.RelateObject(_device.DeviceMessageManager = new Modules.SOLDERO.AVB.DeviceMessageManager());
            _device.RelateObject(new Modules.SOLDERO.AVB.DeviceStreamManager());
            _device.RelateObject(_device.DSPManager = new Modules.SOLDERO.AVB.DeviceAttributeManager());
            
            // Product
            string product_id = _device.Attributes["AVB Status"].Value;
            
            // Groups
            if (product_id == "0080" || product_id == "00C0" || product_id == "02C0")
            {
                // Product 00C0 passes both group checks and joins Out and In, while 0080 and 02C0
                // join only Out.
                _device.RelateObject(SystemRegistry.Instance[typeof(Group)]["Out"]);
            }
                        
            if (product_id == "0040" || product_id == "00C0" || product_id == "FFDF")
            {
                _device.RelateObject(SystemRegistry.Instance[typeof(Group)]["In"]);
            }
            
            // Model
            if (product_id == "02C0")
            {
                _device.Model = "SOLDERO AV2USB";
            }
            else if (product_id == "FFDF")
            {
                _device.Model = "RH AVB Iconyx";
            }
            else
            {
                _device.Model = "AVB device";
            }
            // Keeps the current configuration's model in step with the device model chosen above.
            _device.CurrentConfiguration.Model = _device.Model;
            
            // Out channels
            int ChannelCount = System.Convert.ToInt32(_device.Attributes["Channels.Out.Count"].Value, 16);
            for (int i = 0; i < ChannelCount; i++)
            {
                Device.OutputChannel c = new Device.OutputChannel();
                c.Index = i;
                c.Name = "Out " + (i + 1).ToString();
                _device.RelateObject(c);
                
                if (product_id == "02C0")
                {
                    // Only product 02C0 also ties each output channel to the Out group.
                    c.RelateObject(SystemRegistry.Instance[typeof(Group)]["Out"]);
                }
            }
            
            // In channels
            ChannelCount = System.Convert.ToInt32(_device.Attributes["Channels.In.Count"].Value, 16);
            for (int i = 0; i < ChannelCount; i++)
            {
                Device.InputChannel c = new Device.InputChannel();
                c.Index = i;
                c.Name = "In " + (i + 1).ToString();
                _device.RelateObject(c);
                
                if(product_id == "FFDF")
                {
                    // Only product FFDF also ties each input channel to the In group.
                    c.RelateObject(SystemRegistry.Instance[typeof(Group)]["In"]);
                }
            }

            // Support for beam steering
            _device.RelateObject(new Modules.AFMG.BeamSteering.Manager());
        }
    

        public void UpdateOnlineDevices()
        {
            // Discovery runs first, so the serial update sees newly found devices.
            CobraNet_Manager.DiscoverDevices();
            CobraNet_Manager.UpdateOnlineSerials();
        }

        public bool HasIEEE_1722_1
        {
            get
            {
                return IEEE_1722_1_Manager != null;
            }
        }
        
        public void UpdateOnlineVariables()
        {

        }
    }
}
