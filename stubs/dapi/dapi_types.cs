// Stand-in declarations for the native Dante SDK types (families aud_, dapi, dante_, conmon_,
// db_browse_, dr_, ddh_) that ManagedDanteLib names. The original wrapper had the SDK linked
// in; here its functions come from the stand-in library libdapi.so (dapi.c beside this file).
// Pointer-only types are empty; the few read by value carry the fields that the callers read, in
// the layout dapi.c uses.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

public struct dante_domain_handler { }
internal struct aud_env { }
internal struct dapi { }
internal struct dante_runtime { }
internal struct dante_sockets { }
internal struct dante_device_id { }
internal struct dante_id64 { }
internal struct dante_domain_uuid_string { }
internal struct dante_version { }
internal struct dante_version_build { }
internal struct db_browse { }
internal struct db_browse_network { }
internal struct db_browse_device { }
internal struct db_browse_channel { }
internal struct db_browse_context_t { }
internal struct dr_devices { }
internal struct dr_device { }
internal struct dr_device_open { }
internal struct dr_rxchannel { }
internal struct dr_txchannel { }
internal struct dr_txlabel_t { }
internal struct ddh_changes { }
internal struct change_t { }
internal struct conmon_client { }
internal struct conmon_client_config { }
internal struct conmon_client_event { }
internal struct conmon_client_subscription { }
internal struct conmon_endpoint_addresses_t { }
internal struct conmon_message_body_t { }
internal struct conmon_message_head { }
internal struct conmon_networks_t { }
internal struct conmon_vendor_id_t { }
internal struct conmon_audinate_clock_uuid_t { }
internal struct conmon_audinate_haremote_port_stats { }
internal struct conmon_audinate_id_value32 { }
internal struct conmon_audinate_ifstats { }
internal struct conmon_audinate_interface { }
internal struct conmon_audinate_model_id_t { }
internal struct conmon_audinate_port_status { }
internal struct conmon_audinate_port_status_ext2 { }
internal struct conmon_audinate_port_status_ext3 { }
internal struct conmon_audinate_serial_port { }
internal struct conmon_audinate_switch_vlan_config { }
internal struct conmon_audinate_unicast_port_status { }
internal struct conmon_audinate_message_flagset { }
internal struct dante_access_policy { }
internal enum ddh_state { }
internal enum dr_device_state_t { }
internal enum dr_device_component_t { }

/// <summary>One local network interface: its index, IPv4 address (network order), MAC and name.</summary>
internal unsafe struct aud_interface_identifier_t
{
	public uint index;
	public uint ipv4;
	public fixed byte mac[6];
	public fixed sbyte name[34];
}

/// <summary>The interfaces a browse runs on; none means the devices of the current domain.</summary>
internal unsafe struct db_browse_config_t
{
	public uint num_interface_indexes;
	public fixed uint interface_indexes[4];
}

internal unsafe struct dante_domain_uuid
{
	public fixed byte data[16];
}

internal unsafe struct dante_domain_info
{
	public dante_domain_uuid uuid;
	public fixed sbyte name[64];
}

/// <summary>A device's process: the device id holds the MAC in its first six bytes.</summary>
internal unsafe struct dante_instance_id
{
	public fixed byte device_id[8];
	public ushort process_id;
}

internal struct dante_ipv4_address
{
	public uint host;
	public ushort port;
}

/// <summary>The body an upgrade control is built in: the room it has and the size it has so far.</summary>
internal struct conmon_message_size_info
{
	public ushort max_body_size;
	public ushort body_size;
}

/// <summary>The firmware file an upgrade control names and an upgrade status is about.</summary>
internal unsafe struct conmon_audinate_upgrade_source_file
{
	public sbyte* filename;
}

internal enum conmon_audinate_upgrade_state : ushort
{
	Writing = 1,
	Done,
	Failed
}

/// <summary>How far the unit's upgrade is: its state and the bytes of the file written so far.</summary>
internal struct conmon_audinate_upgrade_status
{
	public conmon_audinate_upgrade_state state;
	public uint current;
	public uint total;
}

/// <summary>Called with each message a unit sends to the conmon client, as the runtime steps.</summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal unsafe delegate void conmon_client_message_callback(conmon_client* client, conmon_message_head* head, conmon_message_body_t* body);

/// <summary>The domain manager settings that DDM_SetConfigArg takes from "--ddm=", "--user=" and
/// "--pass=" arguments (the DDM host is held as domain_name).</summary>
internal unsafe struct dapi_utils_ddm_config
{
	public fixed sbyte domain_name[128];
	public ushort domain_router_port;
	public fixed sbyte user[64];
	public fixed sbyte password[64];
}

internal partial class Module1
{
	// The SDK's example event loop and utility step, linked into the original image.
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe uint conmon_examples_event_loop_init(conmon_client* client);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe uint conmon_examples_event_loop_run_once(timeval* timeout);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe uint conmon_examples_event_loop_run_until(timeval* abs_time);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe uint run_event_loop_body(timeval* timeout_p);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe void dapi_utils_print_domain_changes(ddh_changes* ev);

	/// <summary>Processes what the runtime has pending and returns, waiting at most timeout_ms.</summary>
	[DllImport("dapi", CallingConvention = CallingConvention.Cdecl)]
	internal static extern unsafe uint dapi_utils_step(dante_runtime* runtime, uint timeout_ms, int flags);

	/// <summary>Sends a control message body of the vendor's layout to the unit of that Dante name; 0 once the unit takes it.</summary>
	[DllImport("dapi", CallingConvention = CallingConvention.Cdecl)]
	internal static extern unsafe uint conmon_client_send_control_message(conmon_client* client, sbyte* name, conmon_vendor_id_t* vendor_id, conmon_message_body_t* body, ushort body_size);

	/// <summary>The callback that the units' messages go to; the caller keeps the delegate alive.</summary>
	[DllImport("dapi", CallingConvention = CallingConvention.Cdecl)]
	internal static extern unsafe uint conmon_client_set_message_callback(conmon_client* client, conmon_client_message_callback callback);

	/// <summary>Non-zero while the domain handler's connect loop may go on; DDM_StopConnect clears it.</summary>
	internal static int user_event_loop_pause;
}
