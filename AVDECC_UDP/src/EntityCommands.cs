/*
 * Reads and writes the fields of an AEM entity descriptor in a byte buffer, each field at a fixed
 * offset from pos. jdksavdecc_descriptor_entity_read checks the range once for all 312 bytes and
 * then calls every getter to fill the struct. Entity.StoreDescriptor uses it to decode a reply at
 * offset 32. The fields sit end to end: current_configuration, the last one, starts at 310, is two
 * bytes wide and ends at 312, the size the reader validates. The setters write single fields into
 * the caller's buffer at the same offsets their getters read, and they do no range check of their
 * own.
 */
using System;

namespace AVDECC_UDP
{
    static class EntityCommands
    {
        /// <summary>
        /// Returns the result of jdksavdecc_validate_range, and only a non-negative result fills p.
        /// On failure p keeps its previous contents, and Entity.StoreDescriptor treats any negative
        /// value as failure.
        /// </summary>
        public static int jdksavdecc_descriptor_entity_read(ref jdksavdecc_descriptor_entity p, byte[] buf, int pos, uint len)
        {
            int r = Utilities.jdksavdecc_validate_range(pos, len, 312);
            if (r >= 0)
            {
                {
                    p.descriptor_type = jdksavdecc_descriptor_entity_get_descriptor_type(buf, pos);
                    p.descriptor_index = jdksavdecc_descriptor_entity_get_descriptor_index(buf, pos);
                    // The entity id takes bytes 4 to 11, so vendor_id starts at 12.
                    p.entity_entity_id = jdksavdecc_descriptor_entity_get_entity_entity_id(buf, pos);
                    p.vendor_id = jdksavdecc_descriptor_entity_get_vendor_id(buf, pos);
                    p.entity_model_id = jdksavdecc_descriptor_entity_get_entity_model_id(buf, pos);
                    p.entity_capabilities = jdksavdecc_descriptor_entity_get_entity_capabilities(buf, pos);
                    p.talker_stream_sources = jdksavdecc_descriptor_entity_get_talker_stream_sources(buf, pos);
                    p.talker_capabilities = jdksavdecc_descriptor_entity_get_talker_capabilities(buf, pos);
                    p.listener_stream_sinks = jdksavdecc_descriptor_entity_get_listener_stream_sinks(buf, pos);
                    p.listener_capabilities = jdksavdecc_descriptor_entity_get_listener_capabilities(buf, pos);
                    p.controller_capabilities = jdksavdecc_descriptor_entity_get_controller_capabilities(buf, pos);
                    p.available_index = jdksavdecc_descriptor_entity_get_available_index(buf, pos);
                    p.association_id = jdksavdecc_descriptor_entity_get_association_id(buf, pos);
                    // Each of the four string fields gets 64 bytes, which is the gap between
                    // offsets: 48 to 112, 116 to 180, 180 to 244 and 244 to 308.
                    p. entity_name = jdksavdecc_descriptor_entity_get_entity_name(buf, pos);
                    p. vendor_name_string = jdksavdecc_descriptor_entity_get_vendor_name_string(buf, pos);
                    p. model_name_string = jdksavdecc_descriptor_entity_get_model_name_string(buf, pos);
                    p. firmware_version = jdksavdecc_descriptor_entity_get_firmware_version(buf, pos);
                    p. group_name = jdksavdecc_descriptor_entity_get_group_name(buf, pos);
                    p. serial_number = jdksavdecc_descriptor_entity_get_serial_number(buf, pos);
                    p.configurations_count = jdksavdecc_descriptor_entity_get_configurations_count(buf, pos);
                    p.current_configuration = jdksavdecc_descriptor_entity_get_current_configuration(buf, pos);
                }
            }
            return r;
        }

        /// <summary>
        /// The descriptor type is the first two bytes at pos itself, with no added offset.
        /// </summary>
        public static UInt16 jdksavdecc_descriptor_entity_get_descriptor_type(byte[] buf, int pos) 
        {
            return  Utilities.jdksavdecc_uint16_get(buf, pos);
        }

        /// <summary>
        /// Like every setter here, this writes into the array the caller passed, at the offset its
        /// getter reads.
        /// </summary>
        public static void jdksavdecc_descriptor_entity_set_descriptor_type(UInt16 v, ref byte[] buf, int pos) 
        {
            Utilities.jdksavdecc_uint16_set(v, ref buf, pos);
        }

        public static UInt16 jdksavdecc_descriptor_entity_get_descriptor_index(byte[] buf, int pos) 
        {
            return  Utilities.jdksavdecc_uint16_get(buf, pos + 2);
        }

        public static void jdksavdecc_descriptor_entity_set_descriptor_index(UInt16 v, ref byte[] buf, int pos) 
        {
            Utilities.jdksavdecc_uint16_set(v, ref buf, pos + 2);
        }

        /// <summary>
        /// An eight-byte id at bytes 4 to 11.
        /// </summary>
        public static jdksavdecc_eui64 jdksavdecc_descriptor_entity_get_entity_entity_id(byte[] buf, int pos) 
        {
            return  Utilities.jdksavdecc_eui64_get(buf, pos + 4);
        }

        public static void jdksavdecc_descriptor_entity_set_entity_entity_id(jdksavdecc_eui64 v, ref byte[] buf, int pos) 
        {
            Utilities.jdksavdecc_eui64_set(v, ref buf, pos + 4);
        }

        /// <summary>
        /// vendor_id and entity_model_id are adjacent 4-byte fields at 12 and 16.
        /// </summary>
        public static UInt32 jdksavdecc_descriptor_entity_get_vendor_id(byte[] buf, int pos) 
        {
            return  Utilities.jdksavdecc_uint32_get(buf, pos + 12);
        }

        public static void jdksavdecc_descriptor_entity_set_vendor_id(UInt32 v, ref byte[] buf, int pos) 
        {
            Utilities.jdksavdecc_uint32_set(v, ref buf, pos + 12);
        }

        public static UInt32 jdksavdecc_descriptor_entity_get_entity_model_id(byte[] buf, int pos) 
        {
            return  Utilities.jdksavdecc_uint32_get(buf, pos + 16);
        }

        public static void jdksavdecc_descriptor_entity_set_entity_model_id(UInt32 v, ref byte[] buf, int pos) 
        {
            Utilities.jdksavdecc_uint32_set(v, ref buf, pos + 16);
        }

        /// <summary>
        /// A 4-byte field at bytes 20 to 23.
        /// </summary>
        public static UInt32 jdksavdecc_descriptor_entity_get_entity_capabilities(byte[] buf, int pos) 
        {
            return  Utilities.jdksavdecc_uint32_get(buf, pos + 20);
        }

        public static void jdksavdecc_descriptor_entity_set_entity_capabilities(UInt32 v, ref byte[] buf, int pos) 
        {
            Utilities.jdksavdecc_uint32_set(v, ref buf, pos + 20);
        }

        /// <summary>
        /// The next four 2-byte fields run from 24 to 31: talker sources, talker capabilities,
        /// listener sinks and listener capabilities.
        /// </summary>
        public static UInt16 jdksavdecc_descriptor_entity_get_talker_stream_sources(byte[] buf, int pos) 
        {
            return  Utilities.jdksavdecc_uint16_get(buf, pos + 24);
        }

        public static void jdksavdecc_descriptor_entity_set_talker_stream_sources(UInt16 v, ref byte[] buf, int pos) 
        {
            Utilities.jdksavdecc_uint16_set(v, ref buf, pos + 24);
        }

        public static UInt16 jdksavdecc_descriptor_entity_get_talker_capabilities(byte[] buf, int pos) 
        {
            return  Utilities.jdksavdecc_uint16_get(buf, pos + 26);
        }

        public static void jdksavdecc_descriptor_entity_set_talker_capabilities(UInt16 v, ref byte[] buf, int pos) 
        {
            Utilities.jdksavdecc_uint16_set(v, ref buf, pos + 26);
        }

        public static UInt16 jdksavdecc_descriptor_entity_get_listener_stream_sinks(byte[] buf, int pos) 
        {
            return  Utilities.jdksavdecc_uint16_get(buf, pos + 28);
        }

        public static void jdksavdecc_descriptor_entity_set_listener_stream_sinks(UInt16 v, ref byte[] buf, int pos) 
        {
            Utilities.jdksavdecc_uint16_set(v, ref buf, pos + 28);
        }

        public static UInt16 jdksavdecc_descriptor_entity_get_listener_capabilities(byte[] buf, int pos) 
        {
            return  Utilities.jdksavdecc_uint16_get(buf, pos + 30);
        }

        public static void jdksavdecc_descriptor_entity_set_listener_capabilities(UInt16 v, ref byte[] buf, int pos) 
        {
            Utilities.jdksavdecc_uint16_set(v, ref buf, pos + 30);
        }

        /// <summary>
        /// controller_capabilities takes bytes 32 to 35, and available_index follows at 36 to 39.
        /// </summary>
        public static UInt32 jdksavdecc_descriptor_entity_get_controller_capabilities(byte[] buf, int pos) 
        {
            return  Utilities.jdksavdecc_uint32_get(buf, pos + 32);
        }

        public static void jdksavdecc_descriptor_entity_set_controller_capabilities(UInt32 v, ref byte[] buf, int pos) 
        {
            Utilities.jdksavdecc_uint32_set(v, ref buf, pos + 32);
        }

        public static UInt32 jdksavdecc_descriptor_entity_get_available_index(byte[] buf, int pos) 
        {
            return  Utilities.jdksavdecc_uint32_get(buf, pos + 36);
        }

        public static void jdksavdecc_descriptor_entity_set_available_index(UInt32 v, ref byte[] buf, int pos) 
        {
            Utilities.jdksavdecc_uint32_set(v, ref buf, pos + 36);
        }

        /// <summary>
        /// The association id takes bytes 40 to 47 and ends where the entity name begins.
        /// </summary>
        public static jdksavdecc_eui64 jdksavdecc_descriptor_entity_get_association_id(byte[] buf, int pos) 
        {
            return  Utilities.jdksavdecc_eui64_get(buf, pos + 40);
        }

        public static void jdksavdecc_descriptor_entity_set_association_id(jdksavdecc_eui64 v, ref byte[] buf, int pos) 
        {
            Utilities.jdksavdecc_eui64_set(v, ref buf, pos + 40);
        }

        /// <summary>
        /// The entity name takes bytes 48 to 111.
        /// </summary>
        public static string jdksavdecc_descriptor_entity_get_entity_name(byte[] buf, int pos) 
        {
            return Utilities.jdksavdecc_string_get(buf, pos + 48);
        }

        public static void jdksavdecc_descriptor_entity_set_entity_name(string v, ref byte[] buf, int pos) 
        {
            Utilities.jdksavdecc_string_set(v, ref buf, pos + 48);
        }

        /// <summary>
        /// vendor_name_string and model_name_string are 16-bit numbers at 112 and 114, read with
        /// jdksavdecc_uint16_get rather than as text.
        /// </summary>
        public static UInt16 jdksavdecc_descriptor_entity_get_vendor_name_string(byte[] buf, int pos) 
        {
            return  Utilities.jdksavdecc_uint16_get(buf, pos + 112);
        }

        public static void jdksavdecc_descriptor_entity_set_vendor_name_string(UInt16 v, ref byte[] buf, int pos) 
        {
            Utilities.jdksavdecc_uint16_set(v, ref buf, pos + 112);
        }

        public static UInt16 jdksavdecc_descriptor_entity_get_model_name_string(byte[] buf, int pos) 
        {
            return  Utilities.jdksavdecc_uint16_get(buf, pos + 114);
        }

        public static void jdksavdecc_descriptor_entity_set_model_name_string(UInt16 v, ref byte[] buf, int pos) 
        {
            Utilities.jdksavdecc_uint16_set(v, ref buf, pos + 114);
        }

        /// <summary>
        /// The firmware version takes bytes 116 to 179.
        /// </summary>
        public static string jdksavdecc_descriptor_entity_get_firmware_version(byte[] buf, int pos) 
        {
            return Utilities.jdksavdecc_string_get(buf, pos + 116);
        }

        public static void jdksavdecc_descriptor_entity_set_firmware_version(string v, ref byte[] buf, int pos) 
        {
            Utilities.jdksavdecc_string_set(v, ref buf, pos + 116);
        }

        /// <summary>
        /// The group name takes bytes 180 to 243.
        /// </summary>
        public static string jdksavdecc_descriptor_entity_get_group_name(byte[] buf, int pos) 
        {
            return Utilities.jdksavdecc_string_get(buf, pos + 180);
        }

        public static void jdksavdecc_descriptor_entity_set_group_name(string v, ref byte[] buf, int pos) 
        {
            Utilities.jdksavdecc_string_set(v, ref buf, pos + 180);
        }

        /// <summary>
        /// The serial number takes bytes 244 to 307.
        /// </summary>
        public static string jdksavdecc_descriptor_entity_get_serial_number(byte[] buf, int pos) 
        {
            return Utilities.jdksavdecc_string_get(buf, pos + 244);
        }

        public static void jdksavdecc_descriptor_entity_set_serial_number(string v, ref byte[] buf, int pos) 
        {
            Utilities.jdksavdecc_string_set(v, ref buf, pos + 244);
        }

        /// <summary>
        /// configurations_count takes bytes 308 and 309, and Entity.Enumerate uses it as its loop
        /// bound.
        /// </summary>
        public static UInt16 jdksavdecc_descriptor_entity_get_configurations_count(byte[] buf, int pos) 
        {
            return  Utilities.jdksavdecc_uint16_get(buf, pos + 308);
        }

        public static void jdksavdecc_descriptor_entity_set_configurations_count(UInt16 v, ref byte[] buf, int pos) 
        {
            Utilities.jdksavdecc_uint16_set(v, ref buf, pos + 308);
        }

        /// <summary>
        /// current_configuration takes bytes 310 and 311 and is the last field in the descriptor.
        /// </summary>
        public static UInt16 jdksavdecc_descriptor_entity_get_current_configuration(byte[] buf, int pos) 
        {
            return  Utilities.jdksavdecc_uint16_get(buf, pos + 310);
        }

        public static void jdksavdecc_descriptor_entity_set_current_configuration(UInt16 v, ref byte[] buf, int pos) 
        {
            Utilities.jdksavdecc_uint16_set(v, ref buf, pos + 310);
        }
    }
}
