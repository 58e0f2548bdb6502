namespace AVDECC_UDP
{
    /// <summary>
    /// AECP headers and AEM command fields. pos is where the AECPDU starts, which is 4 in a UDP
    /// frame, after the sequence number the communicator puts in front.
    /// </summary>
    static class AEMCommands
    {
        public enum jdksavdecc_aecp_message_type : ushort
        {
            AEM_RESPONSE = AEMCommandConstants.JDKSAVDECC_AECP_MESSAGE_TYPE_AEM_RESPONSE,
            VENDOR_COMMAND = AEMCommandConstants.JDKSAVDECC_AECP_MESSAGE_TYPE_VENDOR_UNIQUE_COMMAND,
            VENDOR_RESPONSE = AEMCommandConstants.JDKSAVDECC_AECP_MESSAGE_TYPE_VENDOR_UNIQUE_RESPONSE,
        }

        public enum jdksavdecc_aem_descriptor_type : ushort
        {
            CONFIGURATION = 0x0001,
            CONTROL = 0x001A,
        }

        public enum jdksavdecc_aem_command : ushort
        {
            AEM_COMMAND_SET_CONTROL = AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_SET_CONTROL,
            AEM_COMMAND_GET_CONTROL = AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_GET_CONTROL,
        }

        /// <summary>
        /// Writes the 12-byte control header of an AECP frame at offset 4: subtype AECP with the
        /// control bit, the message type, status 0, the control data length (the bytes that follow
        /// the target entity id) and the target entity id.
        /// </summary>
        public static void common_hdr_init(ushort message_type, ref byte[] buf, ulong target_entity_id, ushort control_data_length)
        {
            jdksavdecc_aecpdu_common_control_header h = new jdksavdecc_aecpdu_common_control_header();
            h.message_type = message_type;
            h.control_data_length = control_data_length;
            Utilities.jdksavdecc_eui64_init_from_uint64(ref h.target_entity_id, target_entity_id);
            control_header_write(h, buf, AEMCommandConstants.EXTENDED_SEQ_NUM_SIZE);
        }

        static void control_header_write(jdksavdecc_aecpdu_common_control_header h, byte[] buf, int pos)
        {
            buf[pos] = 0x80 | AEMCommandConstants.JDKSAVDECC_SUBTYPE_AECP;
            buf[pos + 1] = (byte)(h.message_type & 0x0F);
            Utilities.jdksavdecc_uint16_set((ushort)((h.status << 11) | (h.control_data_length & 0x07FF)), ref buf, pos + 2);
            Utilities.jdksavdecc_eui64_set(h.target_entity_id, ref buf, pos + AEMCommandConstants.JDKSAVDECC_COMMON_CONTROL_HEADER_OFFSET_STREAM_ID);
        }

        public static int jdksavdecc_aecpdu_common_write(jdksavdecc_aecpdu_common p, ref byte[] buf, uint pos, uint len)
        {
            int r = Utilities.jdksavdecc_validate_range((int)pos, len, AEMCommandConstants.JDKSAVDECC_AECPDU_COMMON_LEN);
            if (r >= 0)
            {
                control_header_write(p.header, buf, (int)pos);
                Utilities.jdksavdecc_eui64_set(p.controller_entity_id, ref buf, (int)pos + AEMCommandConstants.JDKSAVDECC_AECPDU_COMMON_OFFSET_CONTROLLER_ENTITY_ID);
                Utilities.jdksavdecc_uint16_set(p.sequence_id, ref buf, (int)pos + AEMCommandConstants.JDKSAVDECC_AECPDU_COMMON_OFFSET_SEQUENCE_ID);
            }
            return r;
        }

        /// <summary>
        /// Writes the AEM header (common header and command type) that every AEM command starts
        /// with. Returns the offset after it, or -1 when it does not fit.
        /// </summary>
        public static int jdksavdecc_aecpdu_aem_write(jdksavdecc_aecpdu_aem p, ref byte[] buf, int pos, uint len)
        {
            int r = Utilities.jdksavdecc_validate_range(pos, len, AEMCommandConstants.JDKSAVDECC_AECPDU_AEM_LEN);
            if (r >= 0)
            {
                jdksavdecc_aecpdu_common_write(p.aecpdu_header, ref buf, (uint)pos, len);
                Utilities.jdksavdecc_uint16_set(p.command_type, ref buf, pos + AEMCommandConstants.JDKSAVDECC_AECPDU_AEM_OFFSET_COMMAND_TYPE);
            }
            return r;
        }

        /// <summary>
        /// Reads the AEM header. The top bit of the command type (the unsolicited flag) is dropped.
        /// </summary>
        public static int jdksavdecc_aecpdu_aem_read(ref jdksavdecc_aecpdu_aem p, byte[] buf, int pos, uint len)
        {
            int r = Utilities.jdksavdecc_validate_range(pos, len, AEMCommandConstants.JDKSAVDECC_AECPDU_AEM_LEN);
            if (r >= 0)
            {
                p.aecpdu_header.header.message_type = (ushort)(buf[pos + 1] & 0x0F);
                p.aecpdu_header.header.status = (byte)jdksavdecc_common_control_header_get_status(buf, pos);
                p.aecpdu_header.header.control_data_length = jdksavdecc_common_control_header_get_control_data_length(buf, pos);
                p.aecpdu_header.header.target_entity_id = Utilities.jdksavdecc_eui64_get(buf, pos + AEMCommandConstants.JDKSAVDECC_COMMON_CONTROL_HEADER_OFFSET_STREAM_ID);
                p.aecpdu_header.controller_entity_id = Utilities.jdksavdecc_eui64_get(buf, pos + AEMCommandConstants.JDKSAVDECC_AECPDU_COMMON_OFFSET_CONTROLLER_ENTITY_ID);
                p.aecpdu_header.sequence_id = Utilities.jdksavdecc_uint16_get(buf, pos + AEMCommandConstants.JDKSAVDECC_AECPDU_COMMON_OFFSET_SEQUENCE_ID);
                p.command_type = (ushort)(Utilities.jdksavdecc_uint16_get(buf, pos + AEMCommandConstants.JDKSAVDECC_AECPDU_AEM_OFFSET_COMMAND_TYPE) & 0x7FFF);
            }
            return r;
        }

        public static uint jdksavdecc_common_control_header_get_status(byte[] buf, int pos)
        {
            return (uint)(buf[pos + 2] >> 3);
        }

        public static ushort jdksavdecc_common_control_header_get_control_data_length(byte[] buf, int pos)
        {
            return (ushort)(Utilities.jdksavdecc_uint16_get(buf, pos + 2) & 0x07FF);
        }

        public static ushort jdksavdecc_aem_command_read_descriptor_get_configuration_index(byte[] buf, int pos)
        {
            return Utilities.jdksavdecc_uint16_get(buf, pos + AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_READ_DESCRIPTOR_COMMAND_OFFSET_CONFIGURATION_INDEX);
        }

        /// <summary>
        /// In a response the descriptor itself starts at 28 with its type and index, where the
        /// command carries the same two fields.
        /// </summary>
        public static ushort jdksavdecc_aem_command_read_descriptor_get_descriptor_type(byte[] buf, int pos)
        {
            return Utilities.jdksavdecc_uint16_get(buf, pos + AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_READ_DESCRIPTOR_COMMAND_OFFSET_DESCRIPTOR_TYPE);
        }

        public static ushort jdksavdecc_aem_command_read_descriptor_get_descriptor_index(byte[] buf, int pos)
        {
            return Utilities.jdksavdecc_uint16_get(buf, pos + AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_READ_DESCRIPTOR_COMMAND_OFFSET_DESCRIPTOR_INDEX);
        }

        public static int jdksavdecc_aem_command_set_name_response_read(ref jdksavdecc_aem_command_set_name_response p, byte[] buf, int pos, uint len)
        {
            int r = Utilities.jdksavdecc_validate_range(pos, len, AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_SET_NAME_RESPONSE_LEN);
            if (r >= 0)
            {
                jdksavdecc_aecpdu_aem_read(ref p.aem_header, buf, pos, len);
                p.descriptor_type = Utilities.jdksavdecc_uint16_get(buf, pos + AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_SET_NAME_RESPONSE_OFFSET_DESCRIPTOR_TYPE);
                p.descriptor_index = Utilities.jdksavdecc_uint16_get(buf, pos + AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_SET_NAME_RESPONSE_OFFSET_DESCRIPTOR_INDEX);
                p.name_index = Utilities.jdksavdecc_uint16_get(buf, pos + AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_SET_NAME_RESPONSE_OFFSET_NAME_INDEX);
                p.configuration_index = Utilities.jdksavdecc_uint16_get(buf, pos + AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_SET_NAME_RESPONSE_OFFSET_CONFIGURATION_INDEX);
                p.name = Utilities.jdksavdecc_string_get(buf, pos + AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_SET_NAME_RESPONSE_OFFSET_NAME);
            }
            return r;
        }
    }

    /// <summary>
    /// AEM command codes and the ENTITY descriptor type that ProcessResponse dispatches on.
    /// </summary>
    enum AEM_Command : ushort
    {
        ENTITY = 0x0000,
        READ_DESCRIPTOR = AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_READ_DESCRIPTOR,
        SET_NAME = AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_SET_NAME,
    }
}

namespace IEEE.IEEE_1722_1.MAAP
{
    static class AVDECC_Protocol_Data_Unit_MAAP
    {
        /// <summary>
        /// The status field of an AECP response.
        /// </summary>
        public enum JDKSAVDECC_AECP_STATUS_CODE : byte
        {
            SUCCESS = AVDECC_UDP.AEMCommandConstants.JDKSAVDECC_AEM_STATUS_SUCCESS,
        }
    }
}
