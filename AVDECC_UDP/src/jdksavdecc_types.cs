/*
 * Holds the decoded fields of AECP headers, AEM commands and descriptors as plain structs that
 * AEMCommands and ControlCommands fill from frames and write into them. The AEM structs nest: an
 * AEM command contains the AEM header, which contains the common AECPDU header, which contains the
 * control header.
 */
namespace AVDECC_UDP
{
    /// <summary>
    /// IEEE 1722.1 field groups as plain values. The byte layouts live in the *Commands classes,
    /// which read and write these from and to network buffers.
    /// </summary>
    struct jdksavdecc_eui48
    {
        /// <summary>
        /// Only the low 48 bits are used; jdksavdecc_eui48_init_from_uint64 masks the rest and the
        /// 6-byte writer drops them.
        /// </summary>
        public ulong value;
    }

    struct jdksavdecc_eui64
    {
        public ulong value;
    }

    /// <summary>
    /// The 12-byte AVTP control header: subtype, message type, status and control data length,
    /// then the target entity id.
    /// </summary>
    struct jdksavdecc_aecpdu_common_control_header
    {
        /// <summary>
        /// Only the low 4 bits reach the frame or come from it.
        /// </summary>
        public ushort message_type;
        /// <summary>
        /// Written into the top 5 bits of the 16-bit field by shifting left 11, and read back as
        /// the top 5 bits of that field's first byte.
        /// </summary>
        public byte status;
        /// <summary>
        /// The field is 11 bits on the wire: the writer masks with 0x07FF, so 2048 would go out as
        /// 0.
        /// </summary>
        public ushort control_data_length;
        public jdksavdecc_eui64 target_entity_id;
    }

    struct jdksavdecc_aecpdu_common
    {
        public jdksavdecc_aecpdu_common_control_header header;
        public jdksavdecc_eui64 controller_entity_id;
        public ushort sequence_id;
    }

    struct jdksavdecc_aecpdu_aem
    {
        public jdksavdecc_aecpdu_common aecpdu_header;
        /// <summary>
        /// Reads keep 15 bits, clearing the top (unsolicited) bit, so a response compares equal to
        /// the command code.
        /// </summary>
        public ushort command_type;
    }

    struct jdksavdecc_aecpdu_vendor
    {
        public jdksavdecc_aecpdu_common aecpdu_header;
        public jdksavdecc_eui48 protocol_id;
    }

    struct jdksavdecc_aem_command_set_name_response
    {
        public jdksavdecc_aecpdu_aem aem_header;
        public ushort descriptor_type;
        public ushort descriptor_index;
        public ushort name_index;
        public ushort configuration_index;
        /// <summary>
        /// Read up to the first NUL within the 64-byte field.
        /// </summary>
        public string name;
    }

    struct jdksavdecc_aem_command_get_control
    {
        public jdksavdecc_aecpdu_aem aem_header;
        public ushort descriptor_type;
        public ushort descriptor_index;
    }

    struct jdksavdecc_aem_command_set_control
    {
        public jdksavdecc_aecpdu_aem aem_header;
        public ushort descriptor_type;
        public ushort descriptor_index;
    }

    struct jdksavdecc_descriptor_entity
    {
        public ushort descriptor_type;
        public ushort descriptor_index;
        public jdksavdecc_eui64 entity_entity_id;
        public uint vendor_id;
        public uint entity_model_id;
        public uint entity_capabilities;
        public ushort talker_stream_sources;
        public ushort talker_capabilities;
        public ushort listener_stream_sinks;
        public ushort listener_capabilities;
        public uint controller_capabilities;
        public uint available_index;
        public jdksavdecc_eui64 association_id;
        public string entity_name;
        public ushort vendor_name_string;
        public ushort model_name_string;
        public string firmware_version;
        public string group_name;
        public string serial_number;
        public ushort configurations_count;
        public ushort current_configuration;
    }

    struct jdksavdecc_descriptor_configuration
    {
        public ushort descriptor_type;
        public ushort descriptor_index;
        public string object_name;
        public ushort localized_description;
        public ushort descriptor_counts_count;
        public ushort descriptor_counts_offset;
    }

    struct jdksavdecc_descriptor_control
    {
        public ushort descriptor_type;
        public ushort descriptor_index;
        public string object_name;
        public ushort control_value_type;
        /// <summary>
        /// The count of value-details entries, and the bound for the index given to the entry
        /// readers.
        /// </summary>
        public ushort number_of_values;
    }
}
