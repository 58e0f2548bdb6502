/*
 * Holds the byte offsets and fixed length of a CONFIGURATION descriptor body. The block comment
 * above the constants repeats the same table.
 */
namespace AVDECC_UDP
{
    /// <summary>
    /// Constants Defined for ANSI/IEEE Std. 1722.1-2011 AVDECC Descriptors (ATDECC) - AVDECC Configuration Descriptor
    /// </summary>
    internal static class ConfigurationCommandConstants
    {
/* Common information */
    /* ---------------------------------------------------------------------- */
    /* JDKSAVDECC_DESCRIPTOR_CONFIGURATION_OFFSET_DESCRIPTOR_TYPE        0x0000 */
    /* JDKSAVDECC_DESCRIPTOR_CONFIGURATION_OFFSET_DESCRIPTOR_INDEX       0x0002 */
    /* JDKSAVDECC_DESCRIPTOR_CONFIGURATION_OFFSET_OBJECT_NAME            0x0004 */
    /* JDKSAVDECC_DESCRIPTOR_CONFIGURATION_OFFSET_LOCALIZED_DESCRIPTION  0x0044 */

    /* Configuration specific */
    /* ---------------------------------------------------------------------- */
    /* JDKSAVDECC_DESCRIPTOR_CONFIGURATION_OFFSET_DESCRIPTOR_COUNTS_COUNT 0x0046 */
    /* JDKSAVDECC_DESCRIPTOR_CONFIGURATION_OFFSET_DESCRIPTOR_COUNTS */
    /* JDKSAVDECC_DESCRIPTOR_CONFIGURATION_OFFSET_DESCRIPTOR_COUNTS_OFFSET   0x0048*/
    public const int JDKSAVDECC_DESCRIPTOR_CONFIGURATION_OFFSET_DESCRIPTOR_TYPE =
         0x0000;
    public const int JDKSAVDECC_DESCRIPTOR_CONFIGURATION_OFFSET_DESCRIPTOR_INDEX =
         0x0002;
    /// <summary>
    /// The object name runs from 0x0004 to 0x0044, 64 bytes, the same width as the SET_NAME name
    /// field.
    /// </summary>
    public const int JDKSAVDECC_DESCRIPTOR_CONFIGURATION_OFFSET_OBJECT_NAME =
         0x0004;
    public const int JDKSAVDECC_DESCRIPTOR_CONFIGURATION_OFFSET_LOCALIZED_DESCRIPTION =
         0x0044;
    /// <summary>
    /// The number of descriptor-count entries sits at 0x0046. The two-byte field at 0x0048 holds
    /// where that list starts.
    /// </summary>
    public const int JDKSAVDECC_DESCRIPTOR_CONFIGURATION_OFFSET_DESCRIPTOR_COUNTS_COUNT =
         0x0046;
    public const int JDKSAVDECC_DESCRIPTOR_CONFIGURATION_OFFSET_DESCRIPTOR_COUNTS_OFFSET =
         0x0048;
    /// <summary>
    /// The list begins at 0x004A, which equals the fixed length. The entries therefore add to the
    /// descriptor beyond the 74 bytes that LEN counts.
    /// </summary>
    public const int JDKSAVDECC_DESCRIPTOR_CONFIGURATION_OFFSET_DESCRIPTOR_COUNTS =
         0x004A;
    public const int JDKSAVDECC_DESCRIPTOR_CONFIGURATION_LEN =
         0x004A;
    }
}
