                    
/*
 * Collects the numeric layout of AVDECC control frames as compile-time constants: subtype and
 * message-type codes, AEM status and command codes, and byte offsets and fixed lengths for the
 * AECP header and for the READ_DESCRIPTOR, SET_NAME, SET_CONTROL and GET_CONTROL commands and
 * responses. Offsets count bytes from the start of the frame, and each offset steps past the field
 * before it, so the gap to the next offset gives a field's width. Nothing here runs, so no call
 * order or shared state is involved.
 */
namespace AVDECC_UDP
{
    /// <summary>
    /// Constants Defined for ANSI/IEEE Std. 1722.1-2011 AVDECC Discovery, Enumeration, Connection Management and Control (AEM)
    /// </summary>
    internal static class AEMCommandConstants
    {
        /// <summary>
        /// Four equals the number of leading bytes that UDP_Communicator.SendCommand overwrites
        /// with the sequence number, most significant byte first, and that ReceiveCallback reverses
        /// to read it back.
        /// </summary>
        public const int EXTENDED_SEQ_NUM_SIZE = 4;
        /// <summary>
        /// Subtype data occupies bytes 0 to 3. These three header constants are ushort while the
        /// AEM offsets below are int, so arithmetic that mixes them yields int.
        /// </summary>
        public const ushort JDKSAVDECC_COMMON_CONTROL_HEADER_OFFSET_SUBTYPE_DATA =
             0;
        /// <summary>
        /// The stream ID runs from byte 4 up to the 12-byte header length, so it is eight bytes
        /// wide.
        /// </summary>
        public const ushort JDKSAVDECC_COMMON_CONTROL_HEADER_OFFSET_STREAM_ID   =
             4;
        /// <summary>
        /// Twelve is also the controller entity ID offset in every AECP layout below, so the
        /// AECP-specific fields begin right after this common header.
        /// </summary>
        public const ushort JDKSAVDECC_COMMON_CONTROL_HEADER_LEN                =
             12;
        /// <summary>
        /// Subtype codes are sparse bytes: nothing is defined between 0x02 and 0x79, or at 0x7d, so
        /// a received subtype may match none of these constants.
        /// </summary>
        public const byte JDKSAVDECC_SUBTYPE_61883_IIDC    = 0x00 ;
        public const byte JDKSAVDECC_SUBTYPE_MMA           = 0x01 ;
        public const byte JDKSAVDECC_SUBTYPE_ADP           = 0x7a ;
        public const byte JDKSAVDECC_SUBTYPE_AECP          = 0x7b ;
        public const byte JDKSAVDECC_SUBTYPE_ACMP          = 0x7c ;
        public const byte JDKSAVDECC_SUBTYPE_MAAP          = 0x7e ;
        public const byte JDKSAVDECC_SUBTYPE_EXPERIMENTAL  = 0x7f ;
        /// <summary>
        /// The READ_DESCRIPTOR command has the sequence ID at 20 and the command type at 22. After
        /// them come the configuration index, a reserved field, the descriptor type and the
        /// descriptor index at 24, 26, 28 and 30, each two bytes wide.
        /// </summary>
        public const int JDKSAVDECC_AEM_COMMAND_READ_DESCRIPTOR_COMMAND_OFFSET_SEQUENCE_ID =
             20;
        public const int JDKSAVDECC_AEM_COMMAND_READ_DESCRIPTOR_COMMAND_OFFSET_COMMAND_TYPE =
             22;
        public const int JDKSAVDECC_AEM_COMMAND_READ_DESCRIPTOR_COMMAND_OFFSET_CONFIGURATION_INDEX =
             24;
        public const int JDKSAVDECC_AEM_COMMAND_READ_DESCRIPTOR_COMMAND_OFFSET_RESERVED =
             26;
        public const int JDKSAVDECC_AEM_COMMAND_READ_DESCRIPTOR_COMMAND_OFFSET_DESCRIPTOR_TYPE =
             28;
        public const int JDKSAVDECC_AEM_COMMAND_READ_DESCRIPTOR_COMMAND_OFFSET_DESCRIPTOR_INDEX =
             30;
        /// <summary>
        /// 32 is the descriptor index offset 30 plus its two bytes, so the command has no variable
        /// part and is exactly 32 bytes long.
        /// </summary>
        public const int JDKSAVDECC_AEM_COMMAND_READ_DESCRIPTOR_COMMAND_LEN =
             32;
        /// <summary>
        /// The controller entity ID at 12 runs eight bytes, up to the sequence ID at 20. The
        /// response matches the command layout through offset 26.
        /// </summary>
        public const int JDKSAVDECC_AEM_COMMAND_READ_DESCRIPTOR_RESPONSE_OFFSET_CONTROLLER_ENTITY_ID =
             12;
        public const int JDKSAVDECC_AEM_COMMAND_READ_DESCRIPTOR_RESPONSE_OFFSET_SEQUENCE_ID =
             20;
        public const int JDKSAVDECC_AEM_COMMAND_READ_DESCRIPTOR_RESPONSE_OFFSET_COMMAND_TYPE =
             22;
        public const int JDKSAVDECC_AEM_COMMAND_READ_DESCRIPTOR_RESPONSE_OFFSET_CONFIGURATION_INDEX =
             24;
        public const int JDKSAVDECC_AEM_COMMAND_READ_DESCRIPTOR_RESPONSE_OFFSET_RESERVED =
             26;
        /// <summary>
        /// The descriptor body in a response starts at byte 28, where the command carried the
        /// descriptor type and index instead.
        /// </summary>
        public const int JDKSAVDECC_AEM_COMMAND_READ_DESCRIPTOR_RESPONSE_OFFSET_DESCRIPTOR =
             28;
        /// <summary>
        /// 28 equals the descriptor offset, so it counts only the fixed prefix. The returned
        /// descriptor's bytes are added to it; for example, a CONTROL descriptor with no value
        /// details would make 28 + 0x68 = 132 bytes.
        /// </summary>
        public const int JDKSAVDECC_AEM_COMMAND_READ_DESCRIPTOR_RESPONSE_LEN =
             28;
        /// <summary>
        /// Each response code is its command code plus one, so among these values commands are even
        /// and responses odd, and bit 0 separates the two.
        /// </summary>
        public const byte JDKSAVDECC_AECP_MESSAGE_TYPE_AEM_COMMAND             = 0 ;
        public const byte JDKSAVDECC_AECP_MESSAGE_TYPE_AEM_RESPONSE            = 1 ;
        public const byte JDKSAVDECC_AECP_MESSAGE_TYPE_ADDRESS_ACCESS_COMMAND  = 2 ;
        public const byte JDKSAVDECC_AECP_MESSAGE_TYPE_ADDRESS_ACCESS_RESPONSE = 3 ;
        public const byte JDKSAVDECC_AECP_MESSAGE_TYPE_AVC_COMMAND             = 4 ;
        public const byte JDKSAVDECC_AECP_MESSAGE_TYPE_AVC_RESPONSE            = 5 ;
        public const byte JDKSAVDECC_AECP_MESSAGE_TYPE_VENDOR_UNIQUE_COMMAND   = 6 ;
        public const byte JDKSAVDECC_AECP_MESSAGE_TYPE_VENDOR_UNIQUE_RESPONSE  = 7 ;
        public const byte JDKSAVDECC_AECP_MESSAGE_TYPE_HDCP_APM_COMMAND        = 8 ;
        public const byte JDKSAVDECC_AECP_MESSAGE_TYPE_HDCP_APM_RESPONSE       = 9 ;
        /// <summary>
        /// The extended pair jumps to 14 and 15. No constant is defined for values 10 through 13.
        /// </summary>
        public const byte JDKSAVDECC_AECP_MESSAGE_TYPE_EXTENDED_COMMAND        = 14;
        public const byte JDKSAVDECC_AECP_MESSAGE_TYPE_EXTENDED_RESPONSE       = 15;
        /// <summary>
        /// The generic AEM header uses the same positions as the per-command layouts: entity ID at
        /// 12, sequence ID at 20 and command type at 22.
        /// </summary>
        public const int JDKSAVDECC_AECPDU_AEM_OFFSET_CONTROLLER_ENTITY_ID =
             12               ;
        public const int JDKSAVDECC_AECPDU_AEM_OFFSET_SEQUENCE_ID =
             20               ;
        public const int JDKSAVDECC_AECPDU_AEM_OFFSET_COMMAND_TYPE =
             22               ;
        /// <summary>
        /// 24 is the command-type offset 22 plus two bytes. Command-specific fields start here,
        /// which is where READ_DESCRIPTOR's configuration index and SET_NAME's descriptor type sit.
        /// </summary>
        public const int JDKSAVDECC_AECPDU_AEM_LEN =
             24               ;
        /// <summary>
        /// The common AECP layout has the same entity ID and sequence ID positions but no command
        /// type.
        /// </summary>
        public const int JDKSAVDECC_AECPDU_COMMON_OFFSET_CONTROLLER_ENTITY_ID =
             12                     ;
        public const int JDKSAVDECC_AECPDU_COMMON_OFFSET_SEQUENCE_ID =
             20                     ;
        /// <summary>
        /// 22 is the sequence ID offset 20 plus two bytes. It is two shorter than the AEM header
        /// because the command type is absent.
        /// </summary>
        public const int JDKSAVDECC_AECPDU_COMMON_LEN =
             22                     ;
        /// <summary>
        /// Upper bound for control data length. It is larger than every fixed command or response
        /// length in this class, the largest of which is 96 for SET_NAME.
        /// </summary>
        public const int JDKSAVDECC_AECP_MAX_CONTROL_DATA_LENGTH =
             524;
        /// <summary>
        /// The vendor-unique layout keeps the entity ID and sequence ID positions of the AEM
        /// layout.
        /// </summary>
        public const int JDKSAVDECC_AECP_VENDOR_OFFSET_CONTROLLER_ENTITY_ID          =
             12                       ;
        public const int JDKSAVDECC_AECP_VENDOR_OFFSET_SEQUENCE_ID          =
             20                       ;
        /// <summary>
        /// The protocol ID takes the place of the command type at 22 and, with the length of 28,
        /// spans six bytes.
        /// </summary>
        public const int JDKSAVDECC_AECP_VENDOR_OFFSET_PROTOCOL_ID          =
             22                       ;
        /// <summary>
        /// 28 is 22 plus the six protocol ID bytes. Any vendor payload comes after this fixed part.
        /// </summary>
        public const int JDKSAVDECC_AECP_VENDOR_LEN                         =
             28                       ;
        /** \brief AEM Status - success*/
        public const byte JDKSAVDECC_AEM_STATUS_SUCCESS               = 0  ;
        /** \brief AEM Status - not implemented*/
        public const byte JDKSAVDECC_AEM_STATUS_NOT_IMPLEMENTED       = 1  ;
        /** \brief AEM Status - no such descriptor*/
        public const byte JDKSAVDECC_AEM_STATUS_NO_SUCH_DESCRIPTOR    = 2  ;
        /** \brief AEM Status - entity locked*/
        public const byte JDKSAVDECC_AEM_STATUS_ENTITY_LOCKED         = 3  ;
        /** \brief AEM Status - entity acquired*/
        public const byte JDKSAVDECC_AEM_STATUS_ENTITY_ACQUIRED       = 4  ;
        /** \brief AEM Status - not authenticated*/
        public const byte JDKSAVDECC_AEM_STATUS_NOT_AUTHENTICATED     = 5  ;
        /** \brief AEM Status - authentication disabled*/
        public const byte JDKSAVDECC_AEM_STATUS_AUTHENTICATION_DISABLED = 6  ;
        /** \brief AEM Status - bad arguments*/
        public const byte JDKSAVDECC_AEM_STATUS_BAD_ARGUMENTS         = 7  ;
        /** \brief AEM Status - no resources*/
        public const byte JDKSAVDECC_AEM_STATUS_NO_RESOURCES          = 8  ;
        /** \brief AEM Status - in progress*/
        public const byte JDKSAVDECC_AEM_STATUS_IN_PROGRESS           = 9  ;
        /** \brief AEM Status - entity misbehaving*/
        public const byte JDKSAVDECC_AEM_STATUS_ENTITY_MISBEHAVING    = 10 ;
        /** \brief AEM Status - not supported*/
        public const byte JDKSAVDECC_AEM_STATUS_NOT_SUPPORTED         = 11 ;
        /** \brief AEM Status - stream is running*/
        public const byte JDKSAVDECC_AEM_STATUS_STREAM_IS_RUNNING     = 12 ;
        /// <summary>
        /// AEM command codes are ushort values that run without gaps from 0x0000 to 0x004A, which
        /// is 75 codes and matches the count below.
        /// </summary>
        public const ushort JDKSAVDECC_AEM_COMMAND_ACQUIRE_ENTITY =
             0x0000;
        public const ushort JDKSAVDECC_AEM_COMMAND_LOCK_ENTITY =
             0x0001;
        public const ushort JDKSAVDECC_AEM_COMMAND_ENTITY_AVAILABLE =
             0x0002;
        public const ushort JDKSAVDECC_AEM_COMMAND_CONTROLLER_AVAILABLE =
             0x0003;
        /** \brief AEM Command ReadDescriptor*/
        public const ushort JDKSAVDECC_AEM_COMMAND_READ_DESCRIPTOR =
             0x0004;
        public const ushort JDKSAVDECC_AEM_COMMAND_WRITE_DESCRIPTOR =
             0x0005;
        /// <summary>
        /// From SET_CONFIGURATION through GET_MATRIX, each SET code is even and its GET is the next
        /// odd code, for example SET_NAME 0x0010 and GET_NAME 0x0011.
        /// </summary>
        public const ushort JDKSAVDECC_AEM_COMMAND_SET_CONFIGURATION =
             0x0006;
        public const ushort JDKSAVDECC_AEM_COMMAND_GET_CONFIGURATION =
             0x0007;
        /** \brief AEM Command SetStreamFormat*/
        public const ushort JDKSAVDECC_AEM_COMMAND_SET_STREAM_FORMAT =
             0x0008;
        public const ushort JDKSAVDECC_AEM_COMMAND_GET_STREAM_FORMAT =
             0x0009;
        public const ushort JDKSAVDECC_AEM_COMMAND_SET_VIDEO_FORMAT =
             0x000A;
        public const ushort JDKSAVDECC_AEM_COMMAND_GET_VIDEO_FORMAT =
             0x000B;
        public const ushort JDKSAVDECC_AEM_COMMAND_SET_SENSOR_FORMAT =
             0x000C;
        public const ushort JDKSAVDECC_AEM_COMMAND_GET_SENSOR_FORMAT =
             0x000D;
        public const ushort JDKSAVDECC_AEM_COMMAND_SET_STREAM_INFO =
             0x000E;
        public const ushort JDKSAVDECC_AEM_COMMAND_GET_STREAM_INFO =
             0x000F;
        public const ushort JDKSAVDECC_AEM_COMMAND_SET_NAME =
             0x0010;
        public const ushort JDKSAVDECC_AEM_COMMAND_GET_NAME =
             0x0011;
        public const ushort JDKSAVDECC_AEM_COMMAND_SET_ASSOCIATION_ID =
             0x0012;
        public const ushort JDKSAVDECC_AEM_COMMAND_GET_ASSOCIATION_ID =
             0x0013;
        public const ushort JDKSAVDECC_AEM_COMMAND_SET_SAMPLING_RATE =
             0x0014;
        public const ushort JDKSAVDECC_AEM_COMMAND_GET_SAMPLING_RATE =
             0x0015;
        public const ushort JDKSAVDECC_AEM_COMMAND_SET_CLOCK_SOURCE =
             0x0016;
        public const ushort JDKSAVDECC_AEM_COMMAND_GET_CLOCK_SOURCE =
             0x0017;
        /// <summary>
        /// SET_CONTROL and GET_CONTROL, like SET_NAME, have full command and response layouts at
        /// the end of this class.
        /// </summary>
        public const ushort JDKSAVDECC_AEM_COMMAND_SET_CONTROL =
             0x0018;
        public const ushort JDKSAVDECC_AEM_COMMAND_GET_CONTROL =
             0x0019;
        public const ushort JDKSAVDECC_AEM_COMMAND_INCREMENT_CONTROL =
             0x001A;
        public const ushort JDKSAVDECC_AEM_COMMAND_DECREMENT_CONTROL =
             0x001B;
        public const ushort JDKSAVDECC_AEM_COMMAND_SET_SIGNAL_SELECTOR =
             0x001C;
        public const ushort JDKSAVDECC_AEM_COMMAND_GET_SIGNAL_SELECTOR =
             0x001D;
        public const ushort JDKSAVDECC_AEM_COMMAND_SET_MIXER =
             0x001E;
        public const ushort JDKSAVDECC_AEM_COMMAND_GET_MIXER =
             0x001F;
        public const ushort JDKSAVDECC_AEM_COMMAND_SET_MATRIX =
             0x0020;
        public const ushort JDKSAVDECC_AEM_COMMAND_GET_MATRIX =
             0x0021;
        public const ushort JDKSAVDECC_AEM_COMMAND_START_STREAMING =
             0x0022;
        public const ushort JDKSAVDECC_AEM_COMMAND_STOP_STREAMING =
             0x0023;
        public const ushort JDKSAVDECC_AEM_COMMAND_REGISTER_UNSOLICITED_NOTIFICATION =
             0x0024;
        public const ushort JDKSAVDECC_AEM_COMMAND_DEREGISTER_UNSOLICITED_NOTIFICATION =
             0x0025;
        public const ushort JDKSAVDECC_AEM_COMMAND_IDENTIFY_NOTIFICATION =
             0x0026;
        public const ushort JDKSAVDECC_AEM_COMMAND_GET_AVB_INFO =
             0x0027;
        public const ushort JDKSAVDECC_AEM_COMMAND_GET_AS_PATH =
             0x0028;
        public const ushort JDKSAVDECC_AEM_COMMAND_GET_COUNTERS =
             0x0029;
        public const ushort JDKSAVDECC_AEM_COMMAND_REBOOT =
             0x002A;
        public const ushort JDKSAVDECC_AEM_COMMAND_GET_AUDIO_MAP =
             0x002B;
        public const ushort JDKSAVDECC_AEM_COMMAND_ADD_AUDIO_MAPPINGS =
             0x002C;
        public const ushort JDKSAVDECC_AEM_COMMAND_REMOVE_AUDIO_MAPPINGS =
             0x002D;
        public const ushort JDKSAVDECC_AEM_COMMAND_GET_VIDEO_MAP =
             0x002E;
        public const ushort JDKSAVDECC_AEM_COMMAND_ADD_VIDEO_MAPPINGS =
             0x002F;
        public const ushort JDKSAVDECC_AEM_COMMAND_REMOVE_VIDEO_MAPPINGS =
             0x0030;
        public const ushort JDKSAVDECC_AEM_COMMAND_GET_SENSOR_MAP =
             0x0031;
        public const ushort JDKSAVDECC_AEM_COMMAND_ADD_SENSOR_MAPPINGS =
             0x0032;
        public const ushort JDKSAVDECC_AEM_COMMAND_REMOVE_SENSOR_MAPPINGS =
             0x0033;
        public const ushort JDKSAVDECC_AEM_COMMAND_START_OPERATION =
             0x0034;
        public const ushort JDKSAVDECC_AEM_COMMAND_ABORT_OPERATION =
             0x0035;
        public const ushort JDKSAVDECC_AEM_COMMAND_OPERATION_STATUS =
             0x0036;
        public const ushort JDKSAVDECC_AEM_COMMAND_AUTH_ADD_KEY =
             0x0037;
        public const ushort JDKSAVDECC_AEM_COMMAND_AUTH_DELETE_KEY =
             0x0038;
        public const ushort JDKSAVDECC_AEM_COMMAND_AUTH_GET_KEY_LIST =
             0x0039;
        public const ushort JDKSAVDECC_AEM_COMMAND_AUTH_GET_KEY =
             0x003A;
        public const ushort JDKSAVDECC_AEM_COMMAND_AUTH_ADD_KEY_TO_CHAIN =
             0x003B;
        public const ushort JDKSAVDECC_AEM_COMMAND_AUTH_DELETE_KEY_FROM_CHAIN =
             0x003C;
        public const ushort JDKSAVDECC_AEM_COMMAND_AUTH_GET_KEYCHAIN_LIST =
             0x003D;
        public const ushort JDKSAVDECC_AEM_COMMAND_AUTH_GET_IDENTITY =
             0x003E;
        public const ushort JDKSAVDECC_AEM_COMMAND_AUTH_ADD_TOKEN =
             0x003F;
        public const ushort JDKSAVDECC_AEM_COMMAND_AUTH_DELETE_TOKEN =
             0x0040;
        public const ushort JDKSAVDECC_AEM_COMMAND_AUTHENTICATE =
             0x0041;
        public const ushort JDKSAVDECC_AEM_COMMAND_DEAUTHENTICATE =
             0x0042;
        public const ushort JDKSAVDECC_AEM_COMMAND_ENABLE_TRANSPORT_SECURITY =
             0x0043;
        public const ushort JDKSAVDECC_AEM_COMMAND_DISABLE_TRANSPORT_SECURITY =
             0x0044;
        public const ushort JDKSAVDECC_AEM_COMMAND_ENABLE_STREAM_ENCRYPTION =
             0x0045;
        public const ushort JDKSAVDECC_AEM_COMMAND_DISABLE_STREAM_ENCRYPTION =
             0x0046;
        /// <summary>
        /// The pairing shifts here: SET_MEMORY_OBJECT_LENGTH is odd at 0x0047 and its GET is
        /// 0x0048, and the stream-backup pair does the same. Parity alone therefore cannot tell a
        /// SET from a GET.
        /// </summary>
        public const ushort JDKSAVDECC_AEM_COMMAND_SET_MEMORY_OBJECT_LENGTH =
             0x0047;
        public const ushort JDKSAVDECC_AEM_COMMAND_GET_MEMORY_OBJECT_LENGTH =
             0x0048;
        public const ushort JDKSAVDECC_AEM_COMMAND_SET_STREAM_BACKUP =
             0x0049;
        public const ushort JDKSAVDECC_AEM_COMMAND_GET_STREAM_BACKUP =
             0x004A;
        /// <summary>
        /// 0x7FFF lies far outside the 0x0000 to 0x004A run, so a table indexed by command code and
        /// sized to the command count would not cover it.
        /// </summary>
        public const ushort JDKSAVDECC_AEM_COMMAND_EXPANSION =
             0x7FFF;
        /// <summary>
        /// 75 is 0x004A + 1, the count of consecutive codes from ACQUIRE_ENTITY through
        /// GET_STREAM_BACKUP. EXPANSION is not included.
        /// </summary>
        public const ushort JDKSAVDECC_AEM_NUM_COMMANDS =
             75            ;
        /// <summary>
        /// The SET_NAME header positions 12, 20 and 22 match the generic AEM header.
        /// </summary>
        public const int JDKSAVDECC_AEM_COMMAND_SET_NAME_COMMAND_OFFSET_CONTROLLER_ENTITY_ID =
             12;
        public const int JDKSAVDECC_AEM_COMMAND_SET_NAME_COMMAND_OFFSET_SEQUENCE_ID =
             20;
        public const int JDKSAVDECC_AEM_COMMAND_SET_NAME_COMMAND_OFFSET_COMMAND_TYPE =
             22;
        /// <summary>
        /// Unlike READ_DESCRIPTOR, the descriptor type and index come first, at 24 and 26. The
        /// configuration index moves to 30, after the name index at 28.
        /// </summary>
        public const int JDKSAVDECC_AEM_COMMAND_SET_NAME_COMMAND_OFFSET_DESCRIPTOR_TYPE =
             24;
        public const int JDKSAVDECC_AEM_COMMAND_SET_NAME_COMMAND_OFFSET_DESCRIPTOR_INDEX =
             26;
        public const int JDKSAVDECC_AEM_COMMAND_SET_NAME_COMMAND_OFFSET_NAME_INDEX =
             28;
        public const int JDKSAVDECC_AEM_COMMAND_SET_NAME_COMMAND_OFFSET_CONFIGURATION_INDEX =
             30;
        /// <summary>
        /// The name starts at 32 and, with the total length of 96, fills a fixed 64 bytes.
        /// </summary>
        public const int JDKSAVDECC_AEM_COMMAND_SET_NAME_COMMAND_OFFSET_NAME =
             32;
        /// <summary>
        /// 96 is 32 + 64, so the command length stays the same whatever the name holds.
        /// </summary>
        public const int JDKSAVDECC_AEM_COMMAND_SET_NAME_COMMAND_LEN =
             96;
        /// <summary>
        /// The SET_NAME response repeats the command layout offset for offset, so one set of
        /// positions parses both.
        /// </summary>
        public const int JDKSAVDECC_AEM_COMMAND_SET_NAME_RESPONSE_OFFSET_CONTROLLER_ENTITY_ID =
             12;
        public const int JDKSAVDECC_AEM_COMMAND_SET_NAME_RESPONSE_OFFSET_SEQUENCE_ID =
             20;
        public const int JDKSAVDECC_AEM_COMMAND_SET_NAME_RESPONSE_OFFSET_COMMAND_TYPE =
             22;
        public const int JDKSAVDECC_AEM_COMMAND_SET_NAME_RESPONSE_OFFSET_DESCRIPTOR_TYPE =
             24;
        public const int JDKSAVDECC_AEM_COMMAND_SET_NAME_RESPONSE_OFFSET_DESCRIPTOR_INDEX =
             26;
        public const int JDKSAVDECC_AEM_COMMAND_SET_NAME_RESPONSE_OFFSET_NAME_INDEX =
             28;
        public const int JDKSAVDECC_AEM_COMMAND_SET_NAME_RESPONSE_OFFSET_CONFIGURATION_INDEX =
             30;
        public const int JDKSAVDECC_AEM_COMMAND_SET_NAME_RESPONSE_OFFSET_NAME =
             32;
        /// <summary>
        /// The response length equals the command length of 96.
        /// </summary>
        public const int JDKSAVDECC_AEM_COMMAND_SET_NAME_RESPONSE_LEN =
             96;
        /// <summary>
        /// SET_CONTROL shares SET_NAME's header and descriptor positions up to offset 26.
        /// </summary>
        public const int JDKSAVDECC_AEM_COMMAND_SET_CONTROL_COMMAND_OFFSET_CONTROLLER_ENTITY_ID =
             12;
        public const int JDKSAVDECC_AEM_COMMAND_SET_CONTROL_COMMAND_OFFSET_SEQUENCE_ID =
             20;
        public const int JDKSAVDECC_AEM_COMMAND_SET_CONTROL_COMMAND_OFFSET_COMMAND_TYPE =
             22;
        public const int JDKSAVDECC_AEM_COMMAND_SET_CONTROL_COMMAND_OFFSET_DESCRIPTOR_TYPE =
             24;
        public const int JDKSAVDECC_AEM_COMMAND_SET_CONTROL_COMMAND_OFFSET_DESCRIPTOR_INDEX =
             26;
        /// <summary>
        /// Control values begin at 28, right after the descriptor index.
        /// </summary>
        public const int JDKSAVDECC_AEM_COMMAND_SET_CONTROL_COMMAND_OFFSET_VALUES =
             28;
        /// <summary>
        /// 28 equals the values offset, so it covers only the fixed part. The full command is 28
        /// plus the byte count of the values; for example, two value bytes make 30.
        /// </summary>
        public const int JDKSAVDECC_AEM_COMMAND_SET_CONTROL_COMMAND_LEN =
             28;
        public const int JDKSAVDECC_AEM_COMMAND_SET_CONTROL_RESPONSE_OFFSET_CONTROLLER_ENTITY_ID =
             12;
        public const int JDKSAVDECC_AEM_COMMAND_SET_CONTROL_RESPONSE_OFFSET_SEQUENCE_ID =
             20;
        public const int JDKSAVDECC_AEM_COMMAND_SET_CONTROL_RESPONSE_OFFSET_COMMAND_TYPE =
             22;
        public const int JDKSAVDECC_AEM_COMMAND_SET_CONTROL_RESPONSE_OFFSET_DESCRIPTOR_TYPE =
             24;
        public const int JDKSAVDECC_AEM_COMMAND_SET_CONTROL_RESPONSE_OFFSET_DESCRIPTOR_INDEX =
             26;
        /// <summary>
        /// Response values also begin at 28.
        /// </summary>
        public const int JDKSAVDECC_AEM_COMMAND_SET_CONTROL_RESPONSE_OFFSET_VALUES =
             28;
        /// <summary>
        /// As in the command, 28 is the fixed prefix only, and the values add their own length.
        /// </summary>
        public const int JDKSAVDECC_AEM_COMMAND_SET_CONTROL_RESPONSE_LEN =
             28;
        /// <summary>
        /// GET_CONTROL uses the same header and descriptor positions but defines no values field in
        /// the command.
        /// </summary>
        public const int JDKSAVDECC_AEM_COMMAND_GET_CONTROL_COMMAND_OFFSET_CONTROLLER_ENTITY_ID =
             12;
        public const int JDKSAVDECC_AEM_COMMAND_GET_CONTROL_COMMAND_OFFSET_SEQUENCE_ID =
             20;
        public const int JDKSAVDECC_AEM_COMMAND_GET_CONTROL_COMMAND_OFFSET_COMMAND_TYPE =
             22;
        public const int JDKSAVDECC_AEM_COMMAND_GET_CONTROL_COMMAND_OFFSET_DESCRIPTOR_TYPE =
             24;
        public const int JDKSAVDECC_AEM_COMMAND_GET_CONTROL_COMMAND_OFFSET_DESCRIPTOR_INDEX =
             26;
        /// <summary>
        /// Here 28 is the whole command: the descriptor index at 26 plus its two bytes.
        /// </summary>
        public const int JDKSAVDECC_AEM_COMMAND_GET_CONTROL_COMMAND_LEN =
             28;
        /// <summary>
        /// The response header positions match the command.
        /// </summary>
        public const int JDKSAVDECC_AEM_COMMAND_GET_CONTROL_RESPONSE_OFFSET_CONTROLLER_ENTITY_ID =
             12;
        public const int JDKSAVDECC_AEM_COMMAND_GET_CONTROL_RESPONSE_OFFSET_SEQUENCE_ID =
             20;
        public const int JDKSAVDECC_AEM_COMMAND_GET_CONTROL_RESPONSE_OFFSET_COMMAND_TYPE =
             22;
        public const int JDKSAVDECC_AEM_COMMAND_GET_CONTROL_RESPONSE_OFFSET_DESCRIPTOR_TYPE =
             24;
        public const int JDKSAVDECC_AEM_COMMAND_GET_CONTROL_RESPONSE_OFFSET_DESCRIPTOR_INDEX =
             26;
        /// <summary>
        /// Values in the response start at 28, exactly where the command ends.
        /// </summary>
        public const int JDKSAVDECC_AEM_COMMAND_GET_CONTROL_RESPONSE_OFFSET_VALUES =
             28;
        /// <summary>
        /// Like SET_CONTROL, 28 is the fixed prefix only. The response is 28 bytes plus its values,
        /// while the command is exactly 28.
        /// </summary>
        public const int JDKSAVDECC_AEM_COMMAND_GET_CONTROL_RESPONSE_LEN =
             28;
    }
}
