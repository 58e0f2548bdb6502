/*
 * Holds the byte offsets of a CONTROL descriptor body, its fixed length, and the maximum length of
 * the variable value details that follow. The block comment repeats the same table. Each field's
 * width is the gap between its offset and the next.
 */
namespace AVDECC_UDP
{
    /// <summary>
    /// Constants Defined for ANSI/IEEE Std. 1722.1-2011 AVDECC Descriptors (ATDECC) - AVDECC Control Descriptor
    /// </summary>
    internal static class ControlCommandConstants
    {
/* Generic */
/* ---------------------------------------------------------------------- */
/* JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_DESCRIPTOR_TYPE                   0x0000 */
/* JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_DESCRIPTOR_INDEX                  0x0002 */
/* JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_OBJECT_NAME                       0x0004 */
/* JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_LOCALIZED_DESCRIPTION             0x0044 */
/* JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_BLOCK_LATENCY                     0x0046 */
/* JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_CONTROL_LATENCY                   0x004A */
/* JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_CONTROL_DOMAIN                    0x004E */
/* JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_CONTROL_VALUE_TYPE                0x0050 */
/* JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_CONTROL_TYPE                      0x0052 */
/* JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_RESET_TIME                        0x005A */
/* JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_VALUES_OFFSET                     0x005E */
/* JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_NUMBER_OF_VALUES                  0x0060 */
/* JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_SIGNAL_TYPE                       0x0062 */
/* JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_SIGNAL_INDEX                      0x0064 */
/* JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_SIGNAL_OUTPUT                     0x0066 */
/* JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_VALUE_DETAILS                     0x0068 */
/* JDKSAVDECC_DESCRIPTOR_CONTROL_LEN                                      0x0068 */
/* Information */
/* ---------------------------------------------------------------------- */
/* JDKSAVDECC_DESCRIPTOR_CONTROL_VALUE_DETAILS_MAX_LENGTH                 404 */
    public const int JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_DESCRIPTOR_TYPE =
         0x0000;
    public const int JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_DESCRIPTOR_INDEX =
         0x0002;
    /// <summary>
    /// The object name spans 0x0004 to 0x0044, 64 bytes.
    /// </summary>
    public const int JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_OBJECT_NAME =
         0x0004;
    public const int JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_LOCALIZED_DESCRIPTION =
         0x0044;
    /// <summary>
    /// Block latency and control latency are four bytes each: 0x46 to 0x4A and 0x4A to 0x4E.
    /// </summary>
    public const int JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_BLOCK_LATENCY =
         0x0046;
    public const int JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_CONTROL_LATENCY =
         0x004A;
    /// <summary>
    /// Control domain and control value type are two bytes each, ending at 0x52.
    /// </summary>
    public const int JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_CONTROL_DOMAIN =
         0x004E;
    public const int JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_CONTROL_VALUE_TYPE =
         0x0050;
    /// <summary>
    /// The control type spans eight bytes, from 0x52 to 0x5A. The reset time that follows spans
    /// four bytes, up to 0x5E.
    /// </summary>
    public const int JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_CONTROL_TYPE =
         0x0052;
    public const int JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_RESET_TIME =
         0x005A;
    /// <summary>
    /// Values offset, number of values, signal type, signal index and signal output are two bytes
    /// each, filling 0x5E to 0x68.
    /// </summary>
    public const int JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_VALUES_OFFSET =
         0x005E;
    public const int JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_NUMBER_OF_VALUES =
         0x0060;
    public const int JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_SIGNAL_TYPE =
         0x0062;
    public const int JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_SIGNAL_INDEX =
         0x0064;
    public const int JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_SIGNAL_OUTPUT =
         0x0066;
    public const int JDKSAVDECC_DESCRIPTOR_CONTROL_OFFSET_VALUE_DETAILS =
         0x0068;
    /// <summary>
    /// The fixed length 0x68, which is 104, equals the value details offset, so it excludes the
    /// value details.
    /// </summary>
    public const int JDKSAVDECC_DESCRIPTOR_CONTROL_LEN =
         0x0068;
    /// <summary>
    /// Value details add at most 404 bytes, so a full CONTROL descriptor is at most 104 + 404 = 508
    /// bytes.
    /// </summary>
    public const int JDKSAVDECC_DESCRIPTOR_CONTROL_VALUE_DETAILS_MAX_LENGTH =
         404;
    }
}
