/*
 * Reads the CONTROL descriptor out of a READ_DESCRIPTOR response and builds GET_CONTROL and
 * SET_CONTROL commands. The descriptor reader fills the fixed fields. The three entry readers each
 * find one value-details entry through value_entry_pos, which adds the descriptor's own
 * values_offset to the descriptor start and steps by the entry size. Both command writers share
 * control_command_write, which lays down the AEM header through AEMCommands and then the
 * descriptor type and index. Every reader and writer checks the range with
 * Utilities.jdksavdecc_validate_range before touching the buffer and reports failure as -1 or
 * false.
 */
namespace AVDECC_UDP
{
    /// <summary>
    /// CONTROL descriptor and GET/SET_CONTROL fields. Commands take pos, where the AECPDU starts;
    /// descriptor reads take the whole READ_DESCRIPTOR response frame, whose descriptor starts at
    /// 32 (the 4-byte sequence prefix and the 28-byte response header).
    /// </summary>
    static class ControlCommands
    {
        /// <summary>
        /// Offsets inside the descriptor, values_offset among them, count from here, so both the
        /// values_offset field and the entries it points to are found relative to this constant.
        /// </summary>
        const int DescriptorStart = AEMCommandConstants.EXTENDED_SEQ_NUM_SIZE + AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_READ_DESCRIPTOR_RESPONSE_LEN;

        public static int jdksavdecc_descriptor_control_read(ref jdksavdecc_descriptor_control p, byte[] buf, int pos, uint len)
        {
            // Only the fixed part is checked; the value details that follow are reached later
            // through value_entry_pos, which checks them separately. Returns the offset past the
            // fixed part, or -1 with p left as it was.
            int r = Utilities.jdksavdecc_validate_range(pos, len, ControlCommandConstants.JDKSAVDECC_DESCRIPTOR_CONTROL_LEN);
            if (r >= 0)
            {
                p.descriptor_type = Utilities.jdksavdecc_uint16_get(buf, pos + ControlCommandConstants.JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_DESCRIPTOR_TYPE);
                p.descriptor_index = Utilities.jdksavdecc_uint16_get(buf, pos + ControlCommandConstants.JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_DESCRIPTOR_INDEX);
                p.object_name = Utilities.jdksavdecc_string_get(buf, pos + ControlCommandConstants.JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_OBJECT_NAME);
                p.control_value_type = Utilities.jdksavdecc_uint16_get(buf, pos + ControlCommandConstants.JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_CONTROL_VALUE_TYPE);
                p.number_of_values = Utilities.jdksavdecc_uint16_get(buf, pos + ControlCommandConstants.JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_NUMBER_OF_VALUES);
            }
            return r;
        }

        public static int jdksavdecc_aem_command_get_control_write(jdksavdecc_aem_command_get_control p, ref byte[] buf, int pos, uint len)
        {
            // GET_CONTROL carries no values, so the shared writer produces the whole command.
            return control_command_write(p.aem_header, p.descriptor_type, p.descriptor_index, ref buf, pos, len);
        }

        /// <summary>
        /// Writes the command up to the values, which the caller appends.
        /// </summary>
        public static int jdksavdecc_aem_command_set_control_write(jdksavdecc_aem_command_set_control p, ref byte[] buf, int pos, uint len)
        {
            return control_command_write(p.aem_header, p.descriptor_type, p.descriptor_index, ref buf, pos, len);
        }

        static int control_command_write(jdksavdecc_aecpdu_aem aem_header, ushort descriptor_type, ushort descriptor_index, ref byte[] buf, int pos, uint len)
        {
            // The check covers the AEM header and both descriptor fields, so the header write
            // inside, which checks a shorter span, cannot fail and its result is not looked at.
            int r = Utilities.jdksavdecc_validate_range(pos, len, AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_GET_CONTROL_COMMAND_LEN);
            if (r >= 0)
            {
                AEMCommands.jdksavdecc_aecpdu_aem_write(aem_header, ref buf, pos, len);
                Utilities.jdksavdecc_uint16_set(descriptor_type, ref buf, pos + AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_GET_CONTROL_COMMAND_OFFSET_DESCRIPTOR_TYPE);
                Utilities.jdksavdecc_uint16_set(descriptor_index, ref buf, pos + AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_GET_CONTROL_COMMAND_OFFSET_DESCRIPTOR_INDEX);
            }
            return r;
        }

        public static ushort jdksavdecc_aem_command_get_control_get_descriptor_index(byte[] buf, int pos)
        {
            // No range check here: buf must hold the full response header, or the read throws
            // IndexOutOfRangeException.
            return Utilities.jdksavdecc_uint16_get(buf, pos + AEMCommandConstants.JDKSAVDECC_AEM_COMMAND_GET_CONTROL_RESPONSE_OFFSET_DESCRIPTOR_INDEX);
        }

        /// <summary>
        /// Finds value entry index in the descriptor's value details (at the descriptor's
        /// values_offset), each entry size bytes long. Returns -1 when the entry lies beyond the
        /// frame.
        /// </summary>
        static int value_entry_pos(byte[] descriptor, uint index, int size)
        {
            // Example: values_offset 104, index 2 and 9-byte entries give 32 + 104 + 18 = 154, so
            // the entry spans bytes 154 to 162.
            int pos = DescriptorStart + Utilities.jdksavdecc_uint16_get(descriptor, DescriptorStart + ControlCommandConstants.JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_VALUES_OFFSET) + (int)index * size;
            // Only the sign of the range result matters; a frame of 162 bytes fails the example
            // above, and one of 163 passes.
            return Utilities.jdksavdecc_validate_range(pos, (uint)descriptor.Length, size) < 0 ? -1 : pos;
        }

        /// <summary>
        /// A linear entry is minimum, maximum, step, default and current, then the 2-byte unit and
        /// the 2-byte localized string reference.
        /// </summary>
        public static bool read_jdksavdecc_control_linear_uint8_entry(ref jdksavdecc_control_linear_uint8_entry e, byte[] descriptor, uint index)
        {
            // The entry is 9 bytes: five one-byte values, the unit and the string reference. The
            // caller picks the reader that matches control_value_type and keeps index below
            // number_of_values; only the frame bound is checked.
            int pos = value_entry_pos(descriptor, index, 5 + 4);
            if (pos < 0) return false;
            e.minimum = descriptor[pos];
            e.maximum = descriptor[pos + 1];
            e.step = descriptor[pos + 2];
            e._default = descriptor[pos + 3];
            e.current = descriptor[pos + 4];
            e.unit = Utilities.jdksavdecc_uint16_get(descriptor, pos + 5);
            e.str = Utilities.jdksavdecc_uint16_get(descriptor, pos + 7);
            return true;
        }

        public static bool read_jdksavdecc_control_linear_uint16_entry(ref jdksavdecc_control_linear_uint16_entry e, byte[] descriptor, uint index)
        {
            // Five 2-byte values plus 4 bytes give 14-byte entries, each value big-endian.
            int pos = value_entry_pos(descriptor, index, 5 * 2 + 4);
            if (pos < 0) return false;
            e.minimum = Utilities.jdksavdecc_uint16_get(descriptor, pos);
            e.maximum = Utilities.jdksavdecc_uint16_get(descriptor, pos + 2);
            e.step = Utilities.jdksavdecc_uint16_get(descriptor, pos + 4);
            e._default = Utilities.jdksavdecc_uint16_get(descriptor, pos + 6);
            e.current = Utilities.jdksavdecc_uint16_get(descriptor, pos + 8);
            e.unit = Utilities.jdksavdecc_uint16_get(descriptor, pos + 10);
            e.str = Utilities.jdksavdecc_uint16_get(descriptor, pos + 12);
            return true;
        }

        public static bool read_jdksavdecc_control_linear_float_entry(ref jdksavdecc_control_linear_float_entry e, byte[] descriptor, uint index)
        {
            // Five 4-byte floats plus 4 bytes give 24-byte entries; jdksavdecc_float_get rebuilds
            // each float from its big-endian bit pattern.
            int pos = value_entry_pos(descriptor, index, 5 * 4 + 4);
            if (pos < 0) return false;
            e.minimum = Utilities.jdksavdecc_float_get(descriptor, pos);
            e.maximum = Utilities.jdksavdecc_float_get(descriptor, pos + 4);
            e.step = Utilities.jdksavdecc_float_get(descriptor, pos + 8);
            e._default = Utilities.jdksavdecc_float_get(descriptor, pos + 12);
            e.current = Utilities.jdksavdecc_float_get(descriptor, pos + 16);
            e.unit = Utilities.jdksavdecc_uint16_get(descriptor, pos + 20);
            e.str = Utilities.jdksavdecc_uint16_get(descriptor, pos + 22);
            return true;
        }
    }
}
