/*
 * Represents one AVDECC configuration descriptor of a remote entity. StoreDescriptor parses the
 * raw descriptor bytes into conf_desc and into two parallel lists of descriptor types and counts.
 * Enumerate then walks those lists to create one Control per control descriptor and read each one.
 * Enumerate finds nothing until StoreDescriptor has succeeded, because the lists start empty.
 * ConfigurationCommands holds the readers and writers for each field, at fixed offsets from the
 * start of the descriptor. Enumerate blocks the calling thread, polling the in-flight delegate
 * every 10 ms, until each control's read is no longer in flight.
 */
using System.Collections.Generic;

namespace AVDECC_UDP
{
    class Configuration : Describable
    {
        /// <summary>
        /// Descriptor types from the descriptor-counts table, in table order; entry i pairs with
        /// descriptorCounts[i], so both lists are always cleared and filled together.
        /// </summary>
        private List<ushort> descriptorTypes;
        private List<ushort> descriptorCounts;
        /// <summary>
        /// Controls built by Enumerate, keyed by descriptor index as a decimal string, for example
        /// "0", "1", "2".
        /// </summary>
        private Dictionary<string, Control> controls;
        /// <summary>
        /// Type and index are preset in the constructor, so DescriptorType and DescriptorIndex have
        /// values before any descriptor is stored.
        /// </summary>
        jdksavdecc_descriptor_configuration conf_desc;

        public Configuration(
            ushort index, 
            ulong entityID,
            ulong controllerEntityID,
            SendCommandDelegate sendCommand,
            IsInflightCommandDelegate isInflightCommand,
            IsInflightCommandDelegate isTimedOutCommand) : base(entityID,controllerEntityID, sendCommand,isInflightCommand, isTimedOutCommand)
        {
            controls = new Dictionary<string, Control>();
            descriptorCounts = new List<ushort>();
            descriptorTypes = new List<ushort>();
            configurationIndex = index;
            conf_desc.descriptor_type = (ushort)AEMCommands.jdksavdecc_aem_descriptor_type.CONFIGURATION;
            conf_desc.descriptor_index = index;
        }

        public Dictionary<string, Control> Controls
        {
            get
            {
                return controls;
            }
        }

        /// <summary>
        /// Rebuilds controls from the counts table. For each CONTROL entry with count n it creates
        /// controls with indexes 0 to n-1 and reads their descriptors one at a time; an entry of
        /// type 0x001A with count 3 yields keys "0", "1" and "2". A second CONTROL entry would
        /// repeat those keys, and Dictionary.Add throws ArgumentException.
        /// </summary>
        public bool Enumerate()
        {
            bool retVal = true;

            controls.Clear();

            for ( int desctypecount = 0; desctypecount < descriptorTypes.Count; desctypecount++)
            {
                ushort desc_count = descriptorCounts[desctypecount];
                ushort desc_type = descriptorTypes[desctypecount];

                if (desc_type != JDKSAVDECC_DESCRIPTOR_CONTROL) continue;

                for (ushort desc_index = 0; desc_index < desc_count; desc_index++)
                {
                    // Each control shares this configuration's index, entity IDs and delegates, so
                    // its commands go through the same send and in-flight tracking.
                    Control ctrl = new Control(configurationIndex, desc_index, TargetEntityID, ControllerEntityID, SendCommand, IsInflightCommand, IsTimedOutCommand);
                    controls.Add(desc_index.ToString(), ctrl);
                    // The returned sequence number is what IsInflightCommand is polled with below.
                    uint thisSeq = ctrl.ReadDescriptor();

                    // Waits for this read before starting the next, with no time limit; the loop
                    // ends only when IsInflightCommand reports false.
                    while (IsInflightCommand(thisSeq))
                    {
                        /* sleep override */
                        System.Threading.Thread.Sleep(10);
                    }
                }
            }

            return retVal;
        }

        public override ushort DescriptorType
        {
            get
            {
                return conf_desc.descriptor_type;
            }
        }

        public override ushort DescriptorIndex
        {
            get
            {
                return conf_desc.descriptor_index;
            }
        }

        public override string Name
        {
            get
            {
                return conf_desc.object_name;
            }

            set
            {
            }
        }

        /// <summary>
        /// Descriptor type code of a control, compared against each table entry in Enumerate.
        /// </summary>
        const ushort JDKSAVDECC_DESCRIPTOR_CONTROL = 0x001A;

        /// <summary>
        /// Parses the descriptor starting at byte 32 of the buffer, then fills the type and count
        /// lists. Any exception is swallowed and reported as false.
        /// </summary>
        public override bool StoreDescriptor(byte[] descriptor)
        {
            try
            {
                int res = ConfigurationCommands.jdksavdecc_descriptor_configuration_read(ref conf_desc,
                    descriptor, 32, (uint)descriptor.Length);

                if (res >= 0)
                {
                    // Cleared only after the fixed fields parse, so a negative range check leaves
                    // conf_desc and the previous lists untouched.
                    descriptorTypes.Clear();
                    descriptorCounts.Clear();

                    // Each table entry is 4 bytes, type then count. With base =
                    // descriptor_counts_offset + EXTENDED_SEQ_NUM_SIZE + 28, entry ii's type is at
                    // base + 4*ii. The count loop starts adder at 2, so entry 1's count sits at
                    // base + 6.
                    ushort adder = 0;
                    for (uint ii = 0; ii < descriptor_counts_count; ii++)
                    {
                        descriptorTypes.Add(Utilities.jdksavdecc_uint16_get(descriptor, descriptor_counts_offset + AEMCommandConstants.EXTENDED_SEQ_NUM_SIZE + 28 + adder));

                        adder += 4;
                    }

                    adder = 2;
                    for (uint ii = 0; ii < descriptor_counts_count; ii++)
                    {
                        descriptorCounts.Add(Utilities.jdksavdecc_uint16_get(descriptor, descriptor_counts_offset + AEMCommandConstants.EXTENDED_SEQ_NUM_SIZE + 28 + adder));

                        adder += 4;
                    }

                    // Set only on the success path.
                    DescriptorRead = true;
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        ushort descriptor_counts_count
        {
            get { return conf_desc.descriptor_counts_count; }
        }

        ushort descriptor_counts_offset
        {
            get { return conf_desc.descriptor_counts_offset; }
        }
    }
    /// <summary>
    /// Field accessors for a configuration descriptor beginning at pos: type +0, index +2, name +4,
    /// localized description +68, counts count +70, counts offset +72.
    /// </summary>
    static class ConfigurationCommands
    {
        /// <summary>
        /// Asks validate_range about 74 bytes at pos, which ends with the two-byte field at +72. A
        /// negative result is returned before p is touched; otherwise every field of p is filled
        /// and r is returned.
        /// </summary>
        public static int jdksavdecc_descriptor_configuration_read(ref jdksavdecc_descriptor_configuration p, byte[] buf, int pos, uint len)
        {
            int r = Utilities.jdksavdecc_validate_range(pos, len, 74);
            if (r < 0) return r;

            p.descriptor_type = ConfigurationCommands.jdksavdecc_descriptor_configuration_get_descriptor_type(buf, pos);
            p.descriptor_index = ConfigurationCommands.jdksavdecc_descriptor_configuration_get_descriptor_index(buf, pos);
            p.object_name = ConfigurationCommands.jdksavdecc_descriptor_configuration_get_object_name(buf, pos);
            p.localized_description = ConfigurationCommands.jdksavdecc_descriptor_configuration_get_localized_description(buf, pos);
            p.descriptor_counts_count = ConfigurationCommands.jdksavdecc_descriptor_configuration_get_descriptor_counts_count(buf, pos);
            p.descriptor_counts_offset = ConfigurationCommands.jdksavdecc_descriptor_configuration_get_descriptor_counts_offset(buf, pos);

            return r;
        }

        public static ushort jdksavdecc_descriptor_configuration_get_descriptor_type(byte[] buf, int pos)
        {
            return Utilities.jdksavdecc_uint16_get(buf, pos + 0);
        }

        public static void jdksavdecc_descriptor_configuration_set_descriptor_type(ushort v, ref byte[] buf, int pos)
        {
            Utilities.jdksavdecc_uint16_set(v, ref buf, pos + 0);
        }

        public static ushort jdksavdecc_descriptor_configuration_get_descriptor_index(byte[] buf, int pos)
        {
            return Utilities.jdksavdecc_uint16_get(buf, pos + 2);
        }

        public static void jdksavdecc_descriptor_configuration_set_descriptor_index(ushort v, ref byte[] buf, int pos)
        {
            Utilities.jdksavdecc_uint16_set(v, ref buf, pos + 2);
        }

        public static string jdksavdecc_descriptor_configuration_get_object_name(byte[] buf, int pos)
        {
            // The name field runs from +4 up to the next field at +68, which leaves 64 bytes.
            return Utilities.jdksavdecc_string_get(buf, pos + 4);
        }

        public static void jdksavdecc_descriptor_configuration_set_object_name(string v, ref byte[] buf, int pos)
        {
            Utilities.jdksavdecc_string_set(v, ref buf, pos + 4);
        }

        public static ushort jdksavdecc_descriptor_configuration_get_localized_description(byte[] buf, int pos)
        {
            return Utilities.jdksavdecc_uint16_get(buf, pos + 68);
        }

        public static void jdksavdecc_descriptor_configuration_set_localized_description(ushort v, ref byte[] buf, int pos)
        {
            Utilities.jdksavdecc_uint16_set(v, ref buf, pos + 68);
        }

        public static ushort jdksavdecc_descriptor_configuration_get_descriptor_counts_count(byte[] buf, int pos)
        {
            return Utilities.jdksavdecc_uint16_get(buf, pos + 70);
        }

        public static void jdksavdecc_descriptor_configuration_set_descriptor_counts_count(ushort v, ref byte[] buf, int pos)
        {
            Utilities.jdksavdecc_uint16_set(v, ref buf, pos + 70);
        }

        public static ushort jdksavdecc_descriptor_configuration_get_descriptor_counts_offset(byte[] buf, int pos)
        {
            return Utilities.jdksavdecc_uint16_get(buf, pos + 72);
        }

        public static void jdksavdecc_descriptor_configuration_set_descriptor_counts_offset(ushort v, ref byte[] buf, int pos)
        {
            Utilities.jdksavdecc_uint16_set(v, ref buf, pos + 72);
        }
    }
}
