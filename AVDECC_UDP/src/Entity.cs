/*
 * Holds one entity's descriptor and its list of configurations, and fills both from replies that
 * EndStation routes here. EndStation sends the entity read, waits for its id to leave flight, and
 * then calls Enumerate. Enumerate repeats that same send, wait and check for each configuration
 * the descriptor counts. StoreDescriptor parses the reply into entity_desc, and the accessors read
 * straight from that struct, so they reflect only the last stored reply. The Name and GroupName
 * setters send SET_NAME commands, and ProcessNameResponse writes the replied name back into the
 * struct.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace AVDECC_UDP
{
    class Entity : Describable
    {
        #region Constructors
        public Entity(ulong entityID,
                      ulong controllerEntityID,
                      SendCommandDelegate sendCommand,
                      IsInflightCommandDelegate isInflightCommand,
                      IsInflightCommandDelegate isTimedOutCommand)
            : base(entityID, controllerEntityID, sendCommand, isInflightCommand, isTimedOutCommand)
        {
            this.configurations = new List<Configuration>();
        }
        #endregion

        // State (private)
        List<Configuration> configurations;
        /// <summary>
        /// StoreDescriptor and ProcessNameResponse write into this struct in place through ref.
        /// </summary>
        jdksavdecc_descriptor_entity entity_desc;

        /// <summary>
        /// Reads configurations one at a time and blocks until each read finishes or times out. A
        /// configurations_count of 0 leaves the list empty. A configuration that times out, or whose
        /// reply does not parse, stays in the list without its descriptor.
        /// </summary>
        public void Enumerate()
        {
            configurations.Clear();
            /// Enumerate configurations
            for (UInt16 i = 0; i < ConfigurationsCount; i++)
            {
                Configuration config = new Configuration(i,
                                                    TargetEntityID,
                                                    ControllerEntityID,
                                                    this.SendCommand,
                                                    this.IsInflightCommand,
                                                    this.IsTimedOutCommand);

                // Each configuration is added before its read is sent because ProcessResponse
                // finds it by descriptor index and drops any reply past the list's end.
                configurations.Add(config);
                uint seqID = config.ReadDescriptor(); // read configuration descriptor
                while (IsInflightCommand(seqID))
                {
                    Thread.Sleep(10);
                }
                // A reply is stored before its id is released, so a configuration whose reply did
                // not parse stays without its descriptor, as one that timed out does.
                if (!IsTimedOutCommand(seqID) && config.DescriptorRead)
                {
                    config.Enumerate();
                }
            }
        }

        #region Accessors

        public List<Configuration> Configurations
        {
            get { return this.configurations; }
        }

        public override UInt16 DescriptorType
        {
            get { return entity_desc.descriptor_type; }
        }

        public override UInt16 DescriptorIndex
        {
            get { return entity_desc.descriptor_index; }
        }

        /// <summary>
        /// The setter sends SET_NAME with name index 0. The getter keeps returning the old name
        /// until ProcessNameResponse stores the reply.
        /// </summary>
        public override string Name
        {
            get { return entity_desc.entity_name; }
            set
            {
                SetName( value, 0, 0 );
            }
        }
        /// <summary>
        /// Parses from byte 32 of the prefixed reply. DescriptorRead follows the parse result, so a
        /// later failed parse clears it. An exception returns false and leaves DescriptorRead as it
        /// was.
        /// </summary>
        public override bool StoreDescriptor(byte[] descriptor)
        {
            try
            {
                int r = EntityCommands.jdksavdecc_descriptor_entity_read(ref entity_desc, descriptor, 32, (uint)descriptor.Length);
                this.DescriptorRead = (r >= 0);
                return DescriptorRead;
            }
            catch{
            }
            return false;
        }

        public override bool ProcessNameResponse(byte[] response)
        {
            jdksavdecc_aem_command_set_name_response name_resp = new jdksavdecc_aem_command_set_name_response();
            // Parsing starts at offset 4, past the sequence-id prefix, and a reply that fails to
            // parse changes nothing.
            int r = AEMCommands.jdksavdecc_aem_command_set_name_response_read(ref name_resp, response, 4, (uint)response.Length);
            if (r < 0)
            {
                return false;
            }
            // Index 0 maps to the entity name and 1 to the group name, matching what the two
            // setters send. The name is stored whatever the reply's status, and other indices
            // store nothing but still return the status check.
            if (name_resp.name_index == 0)
            {
                entity_desc.entity_name = name_resp.name;
            }
            else if (name_resp.name_index == 1)
            {
                entity_desc.group_name = name_resp.name;
            }
            return (name_resp.aem_header.aecpdu_header.header.status == (uint)IEEE.IEEE_1722_1.MAAP.AVDECC_Protocol_Data_Unit_MAAP.JDKSAVDECC_AECP_STATUS_CODE.SUCCESS);
        }

        #region Properties (private)
        jdksavdecc_eui64 EntityID
        {
            get { return entity_desc.entity_entity_id; }
        }

        public UInt32 VendorID
        {
            get { return entity_desc.vendor_id; }
        }

        public UInt32 EntityModelID
        {
            get { return entity_desc.entity_model_id; }
        }

        UInt32 EntityCapabilities
        {
            get { return entity_desc.entity_capabilities; }
        }

        UInt16 TalkerStreamSources
        {
            get { return entity_desc.talker_stream_sources; }
        }

        UInt16 TalkerCapabilities
        {
            get { return entity_desc.talker_capabilities; }
        }

        UInt16 ListenerStreamSinks
        {
            get { return entity_desc.listener_stream_sinks; }
        }

        UInt16 ListenerCapabilities
        {
            get { return entity_desc.listener_capabilities; }
        }

        UInt32 ControllerCapabilities
        {
            get { return entity_desc.controller_capabilities; }
        }

        UInt32 AvailableIndex
        {
            get { return entity_desc.available_index; }
        }

        jdksavdecc_eui64 AssociationID
        {
            get { return entity_desc.association_id; }
        }

        UInt16 VendorNameString
        {
            get { return entity_desc.vendor_name_string; }
        }

        UInt16 ModelNameString
        {
            get { return entity_desc.model_name_string; }
        }

        public string FirmwareVersion
        {
            get { return entity_desc.firmware_version; }
        }

        public string GroupName
        {
            get { return entity_desc.group_name; }
            set
            {
                SetName( value, 1, 0 );
            }
        }
        public string SerialNumber
        {
            get { return entity_desc.serial_number; }
        }

        /// <summary>
        /// Read from the stored descriptor and used as the upper bound of Enumerate's loop.
        /// </summary>
        UInt16 ConfigurationsCount
        {
            get { return entity_desc.configurations_count; }
        }

        UInt16 CurrentConfiguration
        {
            get { return entity_desc.current_configuration; }
        }
        #endregion Properties (private)
        #endregion Accessors

        #region Implementation

        #region Methods (private)

        Configuration get_config_desc_by_index(UInt16 config_desc_index)
        {
            return null;
        }

        int send_set_config_cmd()
        {
            return 0;
        }

        int send_get_config_cmd()
        {
            return 0;
        }

        int send_set_name_cmd(string new_name)
        {
            return 0;
        }

        int send_get_name_cmd()
        {
            return 0;
        }

        int send_set_group_name_cmd(string new_name)
        {
            return 0;
        }

        int send_get_group_name_cmd()
        {
            return 0;
        }

        #endregion  Methods (private)

        #endregion Implementation
    }
}
