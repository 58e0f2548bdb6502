namespace AVDECC_UDP
{
    /// <summary>
    /// Sends a frame (4-byte sequence prefix, then the AECPDU) and returns its sequence id, or 0
    /// when it was not sent.
    /// </summary>
    public delegate uint SendCommandDelegate(byte[] command);
    public delegate bool IsInflightCommandDelegate(uint sequenceID);

    /// <summary>
    /// A node of the entity model (entity, configuration, control) that is read from the target
    /// entity with READ_DESCRIPTOR and named with SET_NAME, through the end station's delegates.
    /// </summary>
    public abstract class Describable
    {
        protected ushort configurationIndex;

        protected Describable(ulong entityID,
                              ulong controllerEntityID,
                              SendCommandDelegate sendCommand,
                              IsInflightCommandDelegate isInflightCommand,
                              IsInflightCommandDelegate isTimedOutCommand)
        {
            TargetEntityID = entityID;
            ControllerEntityID = controllerEntityID;
            SendCommand = sendCommand;
            IsInflightCommand = isInflightCommand;
            IsTimedOutCommand = isTimedOutCommand;
        }

        /// <summary>
        /// Set by StoreDescriptor once a descriptor has been parsed.
        /// </summary>
        public bool DescriptorRead { get; protected set; }

        protected ulong TargetEntityID { get; }
        protected ulong ControllerEntityID { get; }
        protected SendCommandDelegate SendCommand { get; }
        protected IsInflightCommandDelegate IsInflightCommand { get; }
        protected IsInflightCommandDelegate IsTimedOutCommand { get; }

        public abstract ushort DescriptorType { get; }
        public abstract ushort DescriptorIndex { get; }
        public abstract string Name { get; set; }

        /// <summary>
        /// Parses a READ_DESCRIPTOR response frame.
        /// </summary>
        public abstract bool StoreDescriptor(byte[] descriptor);

        public virtual bool ProcessNameResponse(byte[] response)
        {
            return false;
        }

        /// <summary>
        /// Sends READ_DESCRIPTOR for this node and returns the sequence id. The ENTITY and
        /// CONFIGURATION descriptors are read with configuration index 0, as IEEE 1722.1 asks.
        /// </summary>
        public uint ReadDescriptor()
        {
            byte[] cmd = aem_command(AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_READ_DESCRIPTOR, AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_READ_DESCRIPTOR_COMMAND_LEN);
            ushort configuration = DescriptorType > (ushort)AEMCommands.jdksavdecc_aem_descriptor_type.CONFIGURATION ? configurationIndex : (ushort)0;
            Utilities.jdksavdecc_uint16_set(configuration, ref cmd, AEMCommandConstants.EXTENDED_SEQ_NUM_SIZE + AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_READ_DESCRIPTOR_COMMAND_OFFSET_CONFIGURATION_INDEX);
            Utilities.jdksavdecc_uint16_set(DescriptorType, ref cmd, AEMCommandConstants.EXTENDED_SEQ_NUM_SIZE + AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_READ_DESCRIPTOR_COMMAND_OFFSET_DESCRIPTOR_TYPE);
            Utilities.jdksavdecc_uint16_set(DescriptorIndex, ref cmd, AEMCommandConstants.EXTENDED_SEQ_NUM_SIZE + AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_READ_DESCRIPTOR_COMMAND_OFFSET_DESCRIPTOR_INDEX);
            return SendCommand(cmd);
        }

        /// <summary>
        /// Sends SET_NAME for name nameIdx of this node in configuration cfg and returns the
        /// sequence id. The stored name changes when the response is processed.
        /// </summary>
        public uint SetName(string name, ushort nameIdx, ushort cfg)
        {
            byte[] cmd = aem_command(AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_SET_NAME, AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_SET_NAME_COMMAND_LEN);
            Utilities.jdksavdecc_uint16_set(DescriptorType, ref cmd, AEMCommandConstants.EXTENDED_SEQ_NUM_SIZE + AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_SET_NAME_COMMAND_OFFSET_DESCRIPTOR_TYPE);
            Utilities.jdksavdecc_uint16_set(DescriptorIndex, ref cmd, AEMCommandConstants.EXTENDED_SEQ_NUM_SIZE + AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_SET_NAME_COMMAND_OFFSET_DESCRIPTOR_INDEX);
            Utilities.jdksavdecc_uint16_set(nameIdx, ref cmd, AEMCommandConstants.EXTENDED_SEQ_NUM_SIZE + AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_SET_NAME_COMMAND_OFFSET_NAME_INDEX);
            Utilities.jdksavdecc_uint16_set(cfg, ref cmd, AEMCommandConstants.EXTENDED_SEQ_NUM_SIZE + AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_SET_NAME_COMMAND_OFFSET_CONFIGURATION_INDEX);
            Utilities.jdksavdecc_string_set(name, ref cmd, AEMCommandConstants.EXTENDED_SEQ_NUM_SIZE + AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_SET_NAME_COMMAND_OFFSET_NAME);
            return SendCommand(cmd);
        }

        /// <summary>
        /// A frame for an AEM command of aecpduLength bytes, addressed to the target entity, with
        /// its header and command type filled in.
        /// </summary>
        byte[] aem_command(ushort command_type, int aecpduLength)
        {
            byte[] cmd = new byte[AEMCommandConstants.EXTENDED_SEQ_NUM_SIZE + aecpduLength];
            jdksavdecc_aecpdu_aem aem = new jdksavdecc_aecpdu_aem();
            Utilities.jdksavdecc_eui64_init_from_uint64(ref aem.aecpdu_header.controller_entity_id, ControllerEntityID);
            aem.command_type = command_type;
            AEMCommands.jdksavdecc_aecpdu_aem_write(aem, ref cmd, AEMCommandConstants.EXTENDED_SEQ_NUM_SIZE, (uint)cmd.Length);
            AEMCommands.common_hdr_init(AEMCommandConstants.JDKSAVDECC_AECP_MESSAGE_TYPE_AEM_COMMAND, ref cmd, TargetEntityID,
                (ushort)(aecpduLength - AEMCommandConstants.JDKSAVDECC_COMMON_CONTROL_HEADER_LEN));
            return cmd;
        }
    }
}
