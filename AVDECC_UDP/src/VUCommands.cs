/*
 * Writes the vendor-unique AECP header into a command buffer and reads fields back from a reply,
 * at AEMCommandConstants offsets relative to pos. jdksavdecc_aecpdu_vendor_write first validates
 * JDKSAVDECC_AECP_VENDOR_LEN bytes from pos and leaves buf untouched on a negative result.
 * Otherwise it writes the common AECP header and then the protocol id.
 */
using System;

namespace AVDECC_UDP
{
    static class VUCommands
    {
        public static int jdksavdecc_aecpdu_vendor_write(jdksavdecc_aecpdu_vendor p, ref byte[] buf, uint pos, uint len)
        {
            int r = Utilities.jdksavdecc_validate_range((int)pos, len, AEMCommandConstants.JDKSAVDECC_AECP_VENDOR_LEN);
            if (r >= 0)
            {
                {
                    AEMCommands.jdksavdecc_aecpdu_common_write(p.aecpdu_header, ref buf, pos, len);
                }
                jdksavdecc_aecpdu_vendor_set_protocol_id(p.protocol_id, ref buf, (int)pos);
            }
            return r;
        }

        public static UInt16 jdksavdecc_aecpdu_vendor_get_sequence_id(byte[] buf, int pos)
        {
            return Utilities.jdksavdecc_uint16_get(buf, pos + AEMCommandConstants.JDKSAVDECC_AECP_VENDOR_OFFSET_SEQUENCE_ID);
        }

        public static jdksavdecc_eui48 jdksavdecc_aecpdu_vendor_get_protocol_id(byte[] buf, int pos)
        {
            return Utilities.jdksavdecc_eui48_get(buf, pos + AEMCommandConstants.JDKSAVDECC_AECP_VENDOR_OFFSET_PROTOCOL_ID);
        }

        static void jdksavdecc_aecpdu_vendor_set_protocol_id(jdksavdecc_eui48 v, ref byte[] buf, int pos)
        {
            Utilities.jdksavdecc_eui48_set(v, ref buf, pos + AEMCommandConstants.JDKSAVDECC_AECP_VENDOR_OFFSET_PROTOCOL_ID);
        }
    }
}
