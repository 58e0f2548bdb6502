/*
 * Declares the static state and the unmanaged entry points a native-interop layer works through:
 * fixed-address static fields that unmanaged code can point at, plus extern methods bound to Win32
 * (KERNEL32, WS2_32, IPHLPAPI), the C and C++ runtimes (ucrtbase, VCRUNTIME140, msvcp140) and the
 * dapi library. Handles such as dapi*, dr_devices*, db_browse* and conmon_client* are opaque
 * pointers. One extern creates each handle, writing it through an out pointer, and the others take
 * that same pointer, so callers thread it through a chain of calls. Socket-style externs share
 * dante_sockets and timeval with Winsock select, which lets their outputs drive a wait loop. Many
 * accessors read a conmon_message_body_t*, pairing a ushort count getter with an at-index getter.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
	/// <summary>
	/// FixedAddressValueType gives this static value one address for the life of the application
	/// domain, so a pointer to it handed to unmanaged code stays valid. The same attribute on every
	/// static field below serves that purpose. The field holds a b.Progress value and starts
	/// zeroed, like any static, until something writes it.
	/// </summary>
	[global::System.Runtime.CompilerServices.FixedAddressValueType]
	internal static b.Progress firstProgress;

	/// <summary>
	/// Fixed-address int. As a 32-bit signed count it wraps from 2,147,483,647 to -2,147,483,648
	/// when incremented in an unchecked context, which is the C# default unless checked arithmetic
	/// is turned on.
	/// </summary>
	[global::System.Runtime.CompilerServices.FixedAddressValueType]
	internal static int firstCount;

	[global::System.Runtime.CompilerServices.FixedAddressValueType]
	internal static b.Progress secondProgress;

	[global::System.Runtime.CompilerServices.FixedAddressValueType]
	internal static int secondCount;

	[global::System.Runtime.CompilerServices.FixedAddressValueType]
	internal static b.Progress thirdProgress;

	/// <summary>
	/// A C# bool field occupies one byte in memory. Unmanaged code that receives this field's
	/// address must read and write a single byte holding 0 or 1, not a four-byte Win32 BOOL.
	/// </summary>
	[global::System.Runtime.CompilerServices.FixedAddressValueType]
	internal static bool stateFlag;

	[global::System.Runtime.CompilerServices.FixedAddressValueType]
	internal static b.Progress fourthProgress;

	/// <summary>
	/// Typed as a pointer to parameterless unmanaged function pointers, so it marks a slot within
	/// an array of callbacks rather than a single callback. It shares its element type with
	/// __onexitbegin_app_domain, so subtracting the two pointers counts entries, not bytes. An end
	/// three elements past begin means three callbacks, which is 12 bytes with 4-byte pointers or
	/// 24 with 8-byte ones.
	/// </summary>
	[global::System.Runtime.CompilerServices.FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Opaque pointer with no type information. Code that reads it must cast it back to whatever
	/// type was stored, because the runtime cannot check that cast.
	/// </summary>
	[global::System.Runtime.CompilerServices.FixedAddressValueType]
	internal static unsafe void* nativeContext;

	[global::System.Runtime.CompilerServices.FixedAddressValueType]
	internal static int nativeValue;

	/// <summary>
	/// A uint that caps at 4,294,967,295. Its fixed address lets unmanaged code update the count in
	/// place while it updates the two callback-array pointers.
	/// </summary>
	[global::System.Runtime.CompilerServices.FixedAddressValueType]
	internal static unsafe uint __exit_list_size_app_domain;

	[global::System.Runtime.CompilerServices.FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// Reverses EncodePointer within the same process, so DecodePointer(EncodePointer(p)) returns
	/// p. Encoding mixes in a per-process secret, so an encoded value means nothing in another
	/// process. Encoding null does not give null, so an encoded field must be decoded before any
	/// null test. The reliability contract lets calls appear inside a constrained execution region.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	public static unsafe extern void* DecodePointer(void* _Ptr);

	/// <summary>
	/// Accepts any pointer, including null, and returns an obscured form that only DecodePointer in
	/// this process turns back into the original. SuppressUnmanagedCodeSecurity skips the
	/// permission stack walk the runtime would otherwise make on each unmanaged call, which cuts
	/// the per-call cost.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	public static extern unsafe void* EncodePointer(void* _Ptr);

	/// <summary>
	/// Cdecl means the caller pops the arguments after the call. SetLastError = true makes the
	/// marshaler save the thread's Win32 error right after the call; that value can then be read
	/// through Marshal.GetLastWin32Error even if later runtime work changes the live value.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcp140.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ayq(sbyte* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* ayr(uint p0);

	/// <summary>
	/// Returns dante_domain_uuid by value, so the caller receives its own copy.
	/// dante_domain_uuid_cmp and dante_domain_handler_set_current_domain_by_uuid accept the same
	/// struct by value, so the result can go straight into either without conversion.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe dante_domain_uuid dante_domain_handler_get_current_domain_uuid(dante_domain_handler* p0);

	/// <summary>
	/// Takes the same dante_sockets structure that dante_runtime_get_sockets_and_timeout fills. A
	/// socket set gathered for a select wait can therefore be handed back here for processing. The
	/// uint result is a status.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dante_runtime_process_with_sockets(dante_runtime* p0, dante_sockets* p1);

	/// <summary>
	/// Winsock ignores p0, which is kept only for Berkeley compatibility. Each fd_set is rewritten
	/// in place to hold only its ready sockets, so sets must be rebuilt before every call and then
	/// tested with __WSAFDIsSet. A null timeval blocks until a socket is ready, and a zero timeval
	/// polls and returns at once. The result is the total of ready sockets, 0 on timeout, or -1 on
	/// error. When all three sets are empty, Winsock fails instead of sleeping.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("WS2_32.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int select(int p0, fd_set* p1, fd_set* p2, fd_set* p3, timeval* p4);

	/// <summary>
	/// Fills a dante_sockets set and a timeval. The timeval is the same type select takes as p4, so
	/// this output can bound a select wait directly. For example, 0 seconds and 250000 microseconds
	/// limits the wait to a quarter second.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dante_runtime_get_sockets_and_timeout(dante_runtime* p0, dante_sockets* p1, timeval* p2);

	/// <summary>
	/// Returns a uint status and writes the opened dr_device* through p2; p1 is a byte string.
	/// DllImport("dapi") names no extension, so the Windows loader appends .dll when it resolves
	/// the library.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe uint dr_device_open_remote(dr_devices* p0, sbyte* p1, dr_device** p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint db_browse_device_reconfirm(db_browse_device* p0, uint p1, uint p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe uint db_browse_rediscover(db_browse* p0, uint p1);

	/// <summary>
	/// Returns nothing, so stopping cannot report failure. The db_browse* is the same handle that
	/// db_browse_start_config and db_browse_rediscover take.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe void db_browse_stop(db_browse* p0);

	/// <summary>
	/// Reads a db_browse_config_t through a pointer. db_browse_config_init_defaults writes the same
	/// struct type, which gives a way to populate every field before this call.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe uint db_browse_start_config(db_browse* p0, db_browse_config_t* p1);

	/// <summary>
	/// Same opaque-context pattern as dr_device_set_context, applied to one browsed device. The
	/// GCHandle rule there holds here too whenever the pointer stands for a managed object.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void db_browse_device_set_context(db_browse_device* p0, void* p1);

	/// <summary>
	/// Stores an opaque void* on the device; dr_device_get_context has the matching shape and
	/// returns a void*. A managed object cannot be stored directly. It has to be wrapped in a
	/// GCHandle and converted with GCHandle.ToIntPtr, and that handle must stay allocated for as
	/// long as native code can hand the pointer back.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dr_device_set_context(dr_device* p0, void* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dr_device_open_config_free(dr_device_open* p0);

	/// <summary>
	/// Like dr_device_open_remote, this returns a uint status and writes the resulting dr_device*
	/// through p2. It takes its options from a dr_device_open* built with dr_device_open_config_new
	/// rather than from a byte string.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dr_device_open_with_config(dr_devices* p0, dr_device_open* p1, dr_device** p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dr_device_open_config_enable_interface_by_index(dr_device_open* p0, uint p1, uint p2);

	/// <summary>
	/// Both uuids are passed by value, so each argument is copied into the call. The int result is
	/// the comparison outcome, and the inputs are not changed.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int dante_domain_uuid_cmp(dante_domain_uuid p0, dante_domain_uuid p1);

	/// <summary>
	/// Returns the dr_devices set's domain uuid by value. It can be compared with the handler's
	/// current uuid through dante_domain_uuid_cmp, since both use dante_domain_uuid.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe dante_domain_uuid dr_devices_get_domain_uuid(dr_devices* p0);

	/// <summary>
	/// Returns a byte-string pointer rather than a managed string. To get a .NET string, read it
	/// with Marshal.PtrToStringAnsi or new string(sbyte*); both stop at the first zero byte, so the
	/// text must be NUL-terminated.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe sbyte* db_browse_device_get_name(db_browse_device* p0);

	/// <summary>
	/// Creates the dr_device_open* configuration. dr_device_open_config_enable_interface_by_index
	/// adjusts it, dr_device_open_with_config reads it to open a device, and
	/// dr_device_open_config_free accepts it at the end. p0 is a byte-string argument.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe dr_device_open* dr_device_open_config_new(sbyte* p0);

	/// <summary>
	/// The index is a uint, and db_browse_network_get_num_devices also returns uint. A loop counter
	/// of that type therefore spans the full count with no conversion.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe db_browse_device* db_browse_network_device_at_index(db_browse_network* p0, uint p1);

	/// <summary>
	/// Returns the db_browse_network* that the device-count and device-at-index functions read
	/// from. db_browse_device_get_network returns the same type, starting from a single device
	/// instead of the browse object.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe db_browse_network* db_browse_get_network(db_browse* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe uint db_browse_network_get_num_devices(db_browse_network* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe sbyte* dr_rxchannel_get_subscription(dr_rxchannel* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* dr_rxchannel_get_name(dr_rxchannel* p0);

	/// <summary>
	/// Reports receive channels through two out parameters. p1 receives a ushort, and p2 receives a
	/// dr_rxchannel**, an array of channel pointers, which is why p2 is a triple pointer. The uint
	/// result is a status.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe uint dr_device_get_rxchannels(dr_device* p0, ushort* p1, dr_rxchannel*** p2);

	/// <summary>
	/// The index here is a uint, although dr_device_num_txchannels returns a ushort. A count read
	/// from that function widens to uint without loss when used as the loop bound.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe dr_txchannel* dr_device_txchannel_at_index(dr_device* p0, uint p1);

	/// <summary>
	/// p2 is caller-provided dr_txlabel_t storage, and the ushort count is passed by pointer, so it
	/// can be both supplied and updated across the call. The uint result is a status.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dr_txchannel_get_txlabels(dr_txchannel* p0, ushort* p1, dr_txlabel_t* p2);

	/// <summary>
	/// Takes a dr_device_component_t by value. dr_device_is_component_stale reads the same
	/// component type and returns uint, so marking and testing use one set of component values.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dr_device_mark_component_stale(dr_device* p0, dr_device_component_t p1);

	/// <summary>
	/// Same out-parameter shape as dr_device_get_rxchannels: a ushort through p1 and an array of
	/// dr_txchannel* through p2.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dr_device_get_txchannels(dr_device* p0, ushort* p1, dr_txchannel*** p2);

	/// <summary>
	/// Channel counts come back as ushort, so a device can report at most 65,535 receive or
	/// transmit channels through these calls.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort dr_device_num_rxchannels(dr_device* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe ushort dr_device_num_txchannels(dr_device* p0);

	/// <summary>
	/// Returns a pointer to a dante_id64 rather than a copy, in a form that
	/// dante_id64_to_dnssd_text, dante_id64_to_hex_string and dante_id64_to_ascii_string accept
	/// directly.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe dante_id64* db_browse_device_get_manufacturer_id(db_browse_device* p0);

	/// <summary>
	/// Writes text for a dante_id64 into p1 and returns a pointer. No length parameter is passed,
	/// so the function cannot bound its writes, and p1 must already be large enough for the whole
	/// result.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* dante_id64_to_dnssd_text(dante_id64* p0, sbyte* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe dante_id64* db_browse_device_get_model_id(db_browse_device* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe dr_device_state_t dr_device_get_state(dr_device* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* dr_device_get_name(dr_device* p0);

	/// <summary>
	/// The code page goes in p0 (65001 for UTF-8). With p3 = -1 the source is read up to its NUL
	/// and the returned count includes the terminator. With p5 = 0 nothing is written and the
	/// required byte count is returned. For example, "café" with -1 needs 6 bytes: c, a and f take
	/// 1 each, é takes 2, and the NUL takes 1. For UTF-8, p6 and p7 must be null. A result of 0
	/// means failure, which GetLastError explains.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcp140.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ays(sbyte* p0);

	/// <summary>
	/// Overloaded with the two-argument ayt declared further down; C# picks between them by
	/// argument count alone.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ayt(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

	/// <summary>
	/// Returns the number of bytes of storage that __CxxRegisterExceptionObject needs for its p1
	/// buffer. That buffer is later passed to __CxxUnregisterExceptionObject, so it must stay valid
	/// for the whole handler.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxQueryExceptionSize();

	/// <summary>
	/// Its int result is the kind of value __CxxUnregisterExceptionObject takes as p1. Checking for
	/// a rethrow first lets the unregister step tell a rethrown exception apart from one that has
	/// finished.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxDetectRethrow(void* p0);

	/// <summary>
	/// Makes the exception described by p0 current while a handler runs, recording it in the
	/// storage at p1. Each registration is balanced by one __CxxUnregisterExceptionObject call on
	/// the same storage.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

	/// <summary>
	/// Decides whether a native C++ exception matches a catch clause. The int result follows
	/// structured exception filter values: 1 means handle here and 0 means keep searching outer
	/// frames.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	/// <summary>
	/// Raises a C++ exception carrying the object at p0, described by the throw information at p1,
	/// and does not return normally. Code placed after the call runs only if the throw is somehow
	/// skipped.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	/// <summary>
	/// Sized form of delete: p1 is the size in bytes of the block being freed. By the C++ rule, a
	/// block from operator new goes back through operator delete, never through free.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe void delete(void* p0, uint p1);

	/// <summary>
	/// Runs the C runtime's invalid-parameter handling and never returns. By default that ends the
	/// process, so no code after a call to it runs.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _invalid_parameter_noinfo_noreturn();

	/// <summary>
	/// The @ escapes the C# keyword new so the method can carry that name. p0 is the byte count to
	/// allocate, and the result is an untyped pointer that must be cast before use.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe void* @new(uint p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcp140.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void ayu();

	/// <summary>
	/// Copies the std::exception_ptr at p1 into p0, and both then refer to the same exception. Each
	/// copy needs its own __ExceptionPtrDestroy so that the shared reference count can reach zero.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcp140.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void __ExceptionPtrCopy(void* p0, void* p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcp140.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void __ExceptionPtrDestroy(void* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ayt(void* p0, uint p1);

	/// <summary>
	/// Unsized overload of delete. C# tells it apart from delete(void*, uint) by argument count
	/// alone.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void delete(void* p0);

	/// <summary>
	/// Frees the message data a std::exception owns. Each copy made with __std_exception_copy must
	/// be destroyed exactly once, or its string leaks or is freed twice.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void __std_exception_destroy(__std_exception_data* p0);

	/// <summary>
	/// Copies the message data of the exception at p0 into p1, duplicating the string when the
	/// source owns it, so the two can then be destroyed independently.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern uint aud_system_error_get_last();

	/// <summary>
	/// Takes a uint of the same type that aud_system_error_get_last returns, so the two chain
	/// directly: read the last system error, then convert it into this library's error numbering.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern uint aud_error_from_system_error(uint p0);

	/// <summary>
	/// Copies p2 bytes from p1 to p0 correctly even when the regions overlap, unlike memcpy, and
	/// returns p0. For example, shifting bytes 0 to 7 of a buffer to offset 2 keeps their order,
	/// because the copy runs back to front when the destination lies above the source.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* memmove(void* p0, void* p1, uint p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* conmon_client_get_dns_domain_name(conmon_client* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* conmon_client_get_dante_device_name(conmon_client* p0);

	/// <summary>
	/// Parses optional whitespace, an optional sign and leading digits, and stops at the first
	/// other character. "42abc" gives 42, while "abc" and "0" both give 0, so zero cannot signal a
	/// parse error.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int atoi(sbyte* p0);

	/// <summary>
	/// The size comes back as ushort, so a body described by this function is at most 65,535 bytes.
	/// conmon_audinate_init_interface_control then writes into a body buffer that already exists.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_interface_control_get_size(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void conmon_audinate_init_interface_control(conmon_message_body_t* p0, uint p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_client_set_request_limit(conmon_client* p0, uint p1);

	/// <summary>
	/// Stores a void* on the client, and conmon_client_context is the matching getter. The GCHandle
	/// rule described at dr_device_set_context applies whenever the pointer stands for a managed
	/// object.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void conmon_client_set_context(conmon_client* p0, void* p1);

	/// <summary>
	/// Creates a conmon client from a dapi* and a conmon_client_config*, writing it through p2 and
	/// returning a uint status. conmon_client_config_new produces that config type, and
	/// conmon_client_delete takes the client at the end.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe uint conmon_client_new_dapi(dapi* p0, conmon_client_config* p1, conmon_client** p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe conmon_client_config* conmon_client_config_new(sbyte* p0);

	/// <summary>
	/// Same void* context pattern as the other setters, with dr_devices_get_context as the matching
	/// getter.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dr_devices_set_context(dr_devices* p0, void* p1);

	/// <summary>
	/// Writes a new dr_devices* through p1, built from an existing dapi*. That dapi* must already
	/// have been produced by dapi_new.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe uint dr_devices_new_dapi(dapi* p0, dr_devices** p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe void db_browse_config_init_defaults(db_browse_config_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void db_browse_set_context(db_browse* p0, void* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint db_browse_set_max_sockets(db_browse* p0, uint p1);

	/// <summary>
	/// Creates a db_browse* from a dapi* and a uint and writes it through p2. db_browse_set_context
	/// and db_browse_get_context attach an opaque pointer to it and read it back.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe uint db_browse_new_dapi(dapi* p0, uint p1, db_browse** p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void dante_domain_handler_set_context(dante_domain_handler* p0, void* p1);

	/// <summary>
	/// Fills caller-supplied aud_interface_identifier_t storage. p2 is a uint passed by value, so
	/// it can tell the function how many entries fit but cannot itself carry back how many were
	/// written.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe uint aud_interface_get_identifiers(aud_env* p0, aud_interface_identifier_t* p1, uint p2);

	/// <summary>
	/// Returns nothing, so a failed teardown cannot be reported. conmon_client_delete, by contrast,
	/// returns a uint status.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe void dapi_delete(dapi* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe uint conmon_client_delete(conmon_client* p0);

	/// <summary>
	/// The environment, runtime and domain handler are all fetched from one dapi*. None of these
	/// three getters returns a status, so a null pointer is the only failure signal they could
	/// give.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe dante_domain_handler* dapi_get_domain_handler(dapi* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe dante_runtime* dapi_get_runtime(dapi* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe aud_env* dapi_get_env(dapi* p0);

	/// <summary>
	/// Writes a new dapi* through p0 and returns a uint status. That pointer is the root that
	/// dr_devices_new_dapi, db_browse_new_dapi and conmon_client_new_dapi all take.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe uint dapi_new(dapi** p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe conmon_networks_t* conmon_client_get_networks(conmon_client* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* dr_devices_get_context(dr_devices* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* db_browse_get_context(db_browse* p0);

	/// <summary>
	/// The readiness checks return uint rather than bool, so a C# caller needs an explicit
	/// comparison such as != 0 to use the result as a condition.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_client_is_remote_ready(conmon_client* p0);

	/// <summary>
	/// Formats error p0 into buffer p1 and returns a pointer. No length is passed, so p1 must be
	/// sized for the longest message the function can write.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* aud_error_message(uint p0, sbyte* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_client_is_local_ready(conmon_client* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_client_event_get_flags(conmon_client_event* p0);

	/// <summary>
	/// An event carries both a flag word and the client it concerns, so one callback can serve
	/// several clients by reading the client from the event.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe conmon_client* conmon_client_event_get_client(conmon_client_event* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe conmon_vendor_id_t* conmon_message_head_get_vendor_id(conmon_message_head* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_message_get_version(conmon_message_body_t* p0);

	/// <summary>
	/// Maps a byte-string device name to a dante_instance_id pointer.
	/// conmon_client_device_name_for_instance_id goes the other way using the same two types.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe dante_instance_id* conmon_client_instance_id_for_device_name(conmon_client* p0, sbyte* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* conmon_client_device_name_for_instance_id(conmon_client* p0, dante_instance_id* p1);

	/// <summary>
	/// The body size comes back as ushort, capping a body at 65,535 bytes. The same head yields the
	/// vendor id as a pointer and writes the instance id into a caller's dante_instance_id.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe ushort conmon_message_head_get_body_size(conmon_message_head* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe void conmon_message_head_get_instance_id(conmon_message_head* p0, dante_instance_id* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* conmon_client_context(conmon_client* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe conmon_endpoint_addresses_t* conmon_client_subscription_get_addresses(conmon_client_subscription* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe dante_instance_id* conmon_client_subscription_get_instance_id(conmon_client_subscription* p0);

	/// <summary>
	/// Subscription fields come back in different forms. Rxstatus and channel type are ushort
	/// values, the device name is a byte-string pointer, and the addresses and instance id are
	/// pointers into native data rather than copies.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_client_subscription_get_rxstatus(conmon_client_subscription* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* conmon_client_subscription_get_device_name(conmon_client_subscription* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_client_subscription_get_channel_type(conmon_client_subscription* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_client_get_next_action_time(conmon_client* p0, timeval* p1);

	/// <summary>
	/// Takes the dante_sockets set that conmon_client_get_sockets fills and a timeval of the kind
	/// conmon_client_get_next_action_time writes. The three calls together with select make up one
	/// wait-and-process cycle.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_client_process_sockets(conmon_client* p0, dante_sockets* p1, timeval* p2);

	/// <summary>
	/// Suspends the thread for p0 milliseconds. A value of 0 gives up the rest of the time slice to
	/// any ready thread of equal priority. The actual delay can exceed p0 because it is rounded to
	/// the system timer tick.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void Sleep(uint p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_client_get_sockets(conmon_client* p0, dante_sockets* p1);

	/// <summary>
	/// Writes into a timeval, the seconds-and-microseconds layout that select and the next-action
	/// functions use. Differences need a borrow: from 5 s 900000 µs to 6 s 100000 µs is 1 s minus
	/// 800000 µs, which is 200000 µs.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint aud_utime_get(timeval* p0);

	/// <summary>
	/// Formats a uint address as text into p1, bounded by the byte size in p2. The uint matches the
	/// type inet_addr and the interface address getters return.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* aud_inet_ntoa(uint p0, sbyte* p1, uint p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_get_lock_status(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_aes67_status_is_enabled_on_reboot(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_aes67_status_is_enabled(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_ptp_logging_network_is_enabled(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_haremote_port_stats_num_timeouts(conmon_audinate_haremote_port_stats* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_haremote_port_stats_num_checksum_fails(conmon_audinate_haremote_port_stats* p0);

	/// <summary>
	/// The packet counters are uint. A difference between two readings computed in unchecked uint
	/// arithmetic stays correct across one wrap: 5 minus 4,294,967,290 gives 11.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_haremote_port_stats_num_sent_packets(conmon_audinate_haremote_port_stats* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_haremote_port_stats_num_recv_packets(conmon_audinate_haremote_port_stats* p0);

	/// <summary>
	/// The port number is an int, unlike the uint counters read from the same port record.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int conmon_audinate_haremote_port_stats_get_port_number(conmon_audinate_haremote_port_stats* p0);

	/// <summary>
	/// Port statistics take two steps: get a conmon_audinate_haremote_port_stats* for a ushort
	/// index, then read each counter from it. conmon_audinate_haremote_stats_status_num_ports
	/// returns the matching ushort bound.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe conmon_audinate_haremote_port_stats* conmon_audinate_haremote_stats_status_port_stats_at_index(conmon_message_body_t* p0, ushort p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_haremote_stats_status_num_ports(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_haremote_status_get_bridge_mode(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_haremote_status_get_supported_bridge_modes(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte conmon_audinate_serial_port_status_available_stop_bits_at_index(conmon_message_body_t* p0, ushort p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte conmon_audinate_serial_port_status_available_parity_at_index(conmon_message_body_t* p0, ushort p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte conmon_audinate_serial_port_status_available_bits_at_index(conmon_message_body_t* p0, ushort p1);

	/// <summary>
	/// The available-value lists (baud rates, bits, parities and stop bits) are each indexed by
	/// ushort and bounded by their own num_available count. The current settings of one port are
	/// read separately, through the conmon_audinate_serial_port* that port_at_index returns.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_serial_port_status_available_baud_rate_at_index(conmon_message_body_t* p0, ushort p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_serial_port_is_configurable(conmon_audinate_serial_port* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte conmon_audinate_serial_port_get_stop_bits(conmon_audinate_serial_port* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte conmon_audinate_serial_port_get_parity(conmon_audinate_serial_port* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte conmon_audinate_serial_port_get_bits(conmon_audinate_serial_port* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_serial_port_get_baud_rate(conmon_audinate_serial_port* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_serial_port_get_mode(conmon_audinate_serial_port* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe conmon_audinate_serial_port* conmon_audinate_serial_port_status_port_at_index(conmon_message_body_t* p0, ushort p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_serial_port_status_num_available_stop_bits(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_serial_port_status_num_available_parities(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_serial_port_status_num_available_bits(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_serial_port_status_num_available_baud_rates(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_serial_port_status_num_ports(conmon_message_body_t* p0);

	/// <summary>
	/// Returns a float straight from native code. Single precision cannot hold most decimal
	/// fractions exactly (0.1f is not exactly 0.1), so equality tests against literals can fail.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe float conmon_audinate_metering_status_get_peak_decay(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe float conmon_audinate_metering_status_get_peak_holdoff(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_metering_status_get_update_rate(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_led_status_led_state_at_index(conmon_message_body_t* p0, ushort p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_led_status_led_colour_at_index(conmon_message_body_t* p0, ushort p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_led_status_led_type_at_index(conmon_message_body_t* p0, ushort p1);

	/// <summary>
	/// The LED count and the per-index type, colour and state all use ushort, so one ushort loop
	/// variable indexes all three per-LED getters.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_led_status_num_leds(conmon_message_body_t* p0);

	/// <summary>
	/// Fills five uint outputs for the state at index p1. All five pointers must refer to writable
	/// storage, such as the addresses of local uint variables in an unsafe block.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void conmon_audinate_gpio_status_state_get_at_index(conmon_message_body_t* p0, ushort p1, uint* p2, uint* p3, uint* p4, uint* p5, uint* p6);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_gpio_status_get_state_num(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_gpio_status_get_fields(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_sys_reset_status_get_mode(conmon_message_body_t* p0);

	/// <summary>
	/// Unlike conmon_audinate_sys_reset_status_get_mode, which returns the mode directly, this
	/// writes the mode through p1 and returns a uint status, so a failure can be reported
	/// separately from the mode.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_sys_reset_control_get_mode(conmon_message_body_t* p0, ushort* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_rx_error_threshold_status_get_reset_time(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_rx_error_threshold_status_get_window(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_rx_error_threshold_status_get_threshold(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_edk_board_status_get_src(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_edk_board_status_get_dig(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_edk_board_status_get_pad(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_edk_board_status_get_rev(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_igmp_version_status_get_version(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_access_status_get_mode(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte conmon_audinate_config_control_get_state(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* conmon_audinate_srate_pullup_get_subdomain(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_srate_pullup_has_subdomain(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_srate_pullup_get_flags(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_srate_pullup_get_flags_known(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_srate_pullup_get_available_count(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_srate_pullup_get_new(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_srate_pullup_get_current(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_srate_pullup_get_mode(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte conmon_audinate_audio_interface_get_channel_mapping(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte conmon_audinate_audio_interface_get_alignment(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte conmon_audinate_audio_interface_get_framing(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte conmon_audinate_audio_interface_get_chans_per_tdm(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_enc_get_available(conmon_message_body_t* p0, uint p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_enc_get_available_count(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_enc_get_new(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_enc_get_current(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_enc_get_mode(conmon_message_body_t* p0);

	/// <summary>
	/// Sample rates use a uint index and return uint values. The encoding getters above return
	/// ushort values for a uint index. Each family's bound comes from its own available_count
	/// getter.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_srate_get_available(conmon_message_body_t* p0, uint p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_srate_get_available_count(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_srate_get_new(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_srate_get_current(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_srate_get_mode(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_clear_config_status_get_status(conmon_message_body_t* p0, uint p1, uint* p2, uint* p3);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe uint conmon_audinate_upgrade_status_get_source_file_info(conmon_message_body_t* p0, uint p1, conmon_audinate_upgrade_source_file* p2);

	/// <summary>
	/// Writes a conmon_audinate_upgrade_status for selector p1 into caller storage and returns a
	/// uint. The control and status forms share conmon_audinate_upgrade_source_file, so one struct
	/// type reads source-file info from either message.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe uint conmon_audinate_upgrade_status_get_upgrade_status(conmon_message_body_t* p0, uint p1, conmon_audinate_upgrade_status* p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_upgrade_control_get_override(conmon_message_body_t* p0, dante_id64* p1, dante_id64* p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_upgrade_control_get_source_file_info(conmon_message_body_t* p0, uint p1, conmon_audinate_upgrade_source_file* p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_upgrade_control_message_get_actions(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe sbyte* dante_id64_to_ascii_string(dante_id64* p0, sbyte* p1, uint p2);

	/// <summary>
	/// Unlike dante_id64_to_ascii_string, this takes no buffer length, so p1 must already be large
	/// enough for the whole hex text.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* dante_id64_to_hex_string(dante_id64* p0, sbyte* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_ifstats_get_link_speed(conmon_audinate_ifstats* p0, conmon_message_body_t* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_ifstats_get_flags(conmon_audinate_ifstats* p0, conmon_message_body_t* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte conmon_audinate_ifstats_get_port_type_index(conmon_audinate_ifstats* p0, conmon_message_body_t* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte conmon_audinate_ifstats_get_port_type(conmon_audinate_ifstats* p0, conmon_message_body_t* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_ifstats_get_rx_errors(conmon_audinate_ifstats* p0, conmon_message_body_t* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_ifstats_get_tx_errors(conmon_audinate_ifstats* p0, conmon_message_body_t* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_ifstats_get_rx_util(conmon_audinate_ifstats* p0, conmon_message_body_t* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_ifstats_get_tx_util(conmon_audinate_ifstats* p0, conmon_message_body_t* p1);

	/// <summary>
	/// Ports are addressed per interface. Pass the same interface index given to
	/// conmon_audinate_ifstats_status_num_interface_ports, plus a ushort port index, to get the
	/// port record that the ifstats getters read.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe conmon_audinate_ifstats* conmon_audinate_ifstats_status_interface_port_at_index(conmon_message_body_t* p0, ushort p1, ushort p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_ifstats_status_num_interface_ports(conmon_message_body_t* p0, ushort p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_ifstats_status_get_capabilities(conmon_message_body_t* p0, uint p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_ifstats_status_num_interfaces(conmon_message_body_t* p0);

	/// <summary>
	/// Writes into p1, bounded by p2 bytes, and returns a pointer. Passing the buffer's real length
	/// in p2 keeps the writes inside it.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* conmon_device_id_to_string(dante_device_id* p0, sbyte* p1, uint p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* conmon_vendor_id_to_string(conmon_vendor_id_t* p0, sbyte* p1, uint p2);

	/// <summary>
	/// Fills a dante_version and a dante_version_build supplied by the caller in one call, rather
	/// than through two separate getters.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void conmon_audinate_manf_versions_status_get_firmware_version_build(conmon_message_body_t* p0, dante_version* p1, dante_version_build* p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void conmon_audinate_manf_versions_status_get_software_version_build(conmon_message_body_t* p0, dante_version* p1, dante_version_build* p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* conmon_audinate_manf_versions_status_get_model_version_string(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_manf_versions_status_get_capabilities(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_manf_versions_status_get_model_version(conmon_message_body_t* p0);

	/// <summary>
	/// Returns the serial id as a pointer in the shape conmon_device_id_to_string takes, so it can
	/// be formatted without copying.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe dante_device_id* conmon_audinate_manf_versions_status_get_serial_id(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* conmon_audinate_manf_versions_status_get_model_name(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe conmon_audinate_model_id_t* conmon_audinate_manf_versions_status_get_model_id(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* conmon_audinate_manf_versions_status_get_manufacturer_name(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe conmon_vendor_id_t* conmon_audinate_manf_versions_status_get_manufacturer(conmon_message_body_t* p0);

	/// <summary>
	/// Formats a conmon_audinate_model_id_t, as returned by the manf_versions and versions getters,
	/// into p1, bounded by p2 bytes.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* conmon_audinate_model_id_to_string(conmon_audinate_model_id_t* p0, sbyte* p1, uint p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void conmon_audinate_versions_status_get_dante_firmware_version_build(conmon_message_body_t* p0, dante_version* p1, dante_version_build* p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void conmon_audinate_versions_status_get_dante_software_version_build(conmon_message_body_t* p0, dante_version* p1, dante_version_build* p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_versions_status_get_clock_protocols(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_versions_status_get_device_status(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* conmon_audinate_versions_status_get_dante_model_name(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe conmon_audinate_model_id_t* conmon_audinate_versions_status_get_dante_model_id(conmon_message_body_t* p0);

	/// <summary>
	/// Returns a conmon_audinate_message_flagset struct by value, so the caller holds a copy that
	/// stays valid after the message body is gone.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe conmon_audinate_message_flagset conmon_audinate_versions_status_get_domain_capability_flags(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_versions_status_get_capability1_flags(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_versions_status_get_preferred_link_speed(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_versions_status_get_readonly_capability_flags(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_versions_status_infer_all_capability_flags(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_versions_status_get_capability_flags(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_versions_status_get_upgrade_version(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_versions_status_get_uboot_version(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_versions_status_get_dante_api_version(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte conmon_audinate_routing_ready_status_link(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_routing_ready_status_num_rxchannels(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_routing_ready_status_num_txchannels(conmon_message_body_t* p0);

	/// <summary>
	/// Readiness comes back as uint, the link as a byte and the channel counts as ushort, each read
	/// from the same routing-ready body.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_routing_ready_status_is_ready(conmon_message_body_t* p0);

	/// <summary>
	/// Writes the byte string followed by a newline to stdout; fputs adds no newline. The result is
	/// nonnegative on success and EOF (-1) on failure.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int puts(sbyte* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_bool_msg_get_value(conmon_message_body_t* p0);

	/// <summary>
	/// Copies element p1 into caller storage of type conmon_audinate_id_value32 and returns a uint,
	/// so a failed read can be told apart from a zero value.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_id_value32_element_at_index(conmon_message_body_t* p0, ushort p1, conmon_audinate_id_value32* p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_id_value32_num_elements(conmon_message_body_t* p0);

	/// <summary>
	/// Writes the low byte of p0 to stdout and returns it as an unsigned char value, or EOF (-1) on
	/// failure. For example, putchar(10) writes a newline and returns 10.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int putchar(int p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte conmon_audinate_id_set_element_at_index(conmon_message_body_t* p0, ushort p1);

	/// <summary>
	/// Writes the byte string to the stream p1 without adding a newline. Pair it with
	/// __acrt_iob_func to reach stdout or stderr.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int fputs(sbyte* p0, _iobuf* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_id_set_num_elements(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* conmon_instance_id_to_string(dante_instance_id* p0, sbyte* p1, uint p2);

	/// <summary>
	/// Of the three per-device lookups in this family, only the instance id is copied into caller
	/// storage. The device name and PTP uuid come back as pointers into native data.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_name_id_instance_id_at_index(conmon_message_body_t* p0, ushort p1, dante_instance_id* p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe conmon_audinate_clock_uuid_t* conmon_audinate_name_id_ptp_uuid_at_index(conmon_message_body_t* p0, ushort p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* conmon_audinate_name_id_device_name_at_index(conmon_message_body_t* p0, ushort p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_name_id_num_devices(conmon_message_body_t* p0);

	/// <summary>
	/// The index is a uint, while conmon_audinate_master_status_num_ports returns ushort; the
	/// ushort count widens to uint without loss.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_master_status_port_state_at_index(conmon_message_body_t* p0, uint p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* conmon_audinate_master_status_get_clock_subdomain_name(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_master_status_num_ports(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_unicast_port_status_get_port_state(conmon_audinate_unicast_port_status* p0, conmon_message_body_t* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_unicast_port_status_max_devices(conmon_audinate_unicast_port_status* p0, conmon_message_body_t* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_unicast_port_status_num_devices(conmon_audinate_unicast_port_status* p0, conmon_message_body_t* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe conmon_audinate_unicast_port_status* conmon_audinate_unicast_clocking_status_port_at_index(conmon_message_body_t* p0, ushort p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_unicast_clocking_status_num_ports(conmon_message_body_t* p0);

	/// <summary>
	/// Extended port records come in two layouts. Most per-port values are read from an ext2 entry,
	/// while the network index is read from an ext3 entry. Each layout has its own
	/// get_port_at_index lookup, so one port's data can need both.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte conmon_audinate_clocking_status_get_port_flag_unicast_delay_request(conmon_message_body_t* p0, conmon_audinate_port_status_ext2* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte conmon_audinate_clocking_status_get_port_flag_user_disabled(conmon_message_body_t* p0, conmon_audinate_port_status_ext2* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte conmon_audinate_clocking_status_get_port_flag_link_down(conmon_message_body_t* p0, conmon_audinate_port_status_ext2* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_clocking_status_get_port_interface_index(conmon_message_body_t* p0, conmon_audinate_port_status_ext2* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_clocking_status_get_port_network_index(conmon_message_body_t* p0, conmon_audinate_port_status_ext3* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_clocking_status_get_port_state(conmon_message_body_t* p0, conmon_audinate_port_status_ext2* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte conmon_audinate_clocking_status_get_port_transport_layer(conmon_message_body_t* p0, conmon_audinate_port_status_ext2* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_clocking_status_get_port_id(conmon_message_body_t* p0, conmon_audinate_port_status_ext2* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte conmon_audinate_clocking_status_get_port_path_type(conmon_message_body_t* p0, conmon_audinate_port_status_ext2* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte conmon_audinate_clocking_status_get_port_ptp_version(conmon_message_body_t* p0, conmon_audinate_port_status_ext2* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe conmon_audinate_port_status_ext3* conmon_audinate_port_status_ext3_get_port_at_index(conmon_message_body_t* p0, ushort p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe conmon_audinate_port_status_ext2* conmon_audinate_port_status_ext2_get_port_at_index(conmon_message_body_t* p0, ushort p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_clocking_status_total_num_ports(conmon_message_body_t* p0);

	/// <summary>
	/// Writes the domain number into the byte at p1 and returns a uint. A failing call may leave
	/// that byte unwritten, so initialising it first keeps its value defined either way.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_clocking_status_get_v2_domain_number(conmon_message_body_t* p0, byte* p1);

	/// <summary>
	/// Turns a ushort state code into a byte-string pointer. No buffer is passed in, so the text
	/// lives in memory the caller did not supply and does not free.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* conmon_audinate_port_state_string(ushort p0);

	/// <summary>
	/// Here the port record comes first and the message body second, the reverse of the
	/// clocking_status ext2 getters. The pointer types differ, so the compiler rejects a swapped
	/// call.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_port_status_get_port_state(conmon_audinate_port_status* p0, conmon_message_body_t* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe conmon_audinate_port_status* conmon_audinate_clocking_status_port_at_index(conmon_message_body_t* p0, ushort p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* conmon_audinate_servo_state_string(ushort p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* conmon_audinate_clock_state_string(ushort p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* conmon_audinate_clock_source_string(ushort p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_clocking_status_get_ext_wc_state(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_clocking_status_get_mute_flags(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_clocking_status_get_subdomain_index(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* conmon_audinate_clocking_status_get_subdomain_name(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe conmon_audinate_clock_uuid_t* conmon_audinate_clocking_status_get_grandmaster_uuid(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe conmon_audinate_clock_uuid_t* conmon_audinate_clocking_status_get_master_uuid(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe conmon_audinate_clock_uuid_t* conmon_audinate_clocking_status_get_uuid(conmon_message_body_t* p0);

	/// <summary>
	/// Drift values are signed ints, so negative readings are meaningful, unlike the uint flag
	/// getters in this group.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int conmon_audinate_clocking_status_get_max_drift(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int conmon_audinate_clocking_status_get_drift(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_clocking_status_get_slave_only_enabled(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_clocking_status_get_multicast_ports_enabled(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_clocking_status_get_unicast_delay_requests(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_clocking_status_is_clock_preferred(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte conmon_audinate_clocking_status_get_clock_stratum(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_clocking_status_get_servo_state(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_clocking_status_get_clock_state(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_clocking_status_get_clock_source(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_clocking_status_get_capabilities(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_clocking_status_num_ports(conmon_message_body_t* p0);

	/// <summary>
	/// Returns a uint bit mask of ports for the VLAN config and index p1. With 32 bits the mask can
	/// describe at most 32 ports; for example, 0x5 has bit 0 and bit 2 set.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_switch_vlan_config_get_vlan_port_mask(conmon_audinate_switch_vlan_config* p0, ushort p1, conmon_message_body_t* p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* conmon_audinate_switch_vlan_config_get_name(conmon_audinate_switch_vlan_config* p0, conmon_message_body_t* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_switch_vlan_config_get_id(conmon_audinate_switch_vlan_config* p0, conmon_message_body_t* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe conmon_audinate_switch_vlan_config* conmon_audinate_switch_vlan_status_config_at_index(conmon_message_body_t* p0, ushort p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_switch_vlan_status_num_configs(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_switch_vlan_status_get_ports_mask(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_switch_vlan_status_max_vlans(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_switch_vlan_status_get_reboot_config_id(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_switch_vlan_status_get_current_config_id(conmon_message_body_t* p0);

	/// <summary>
	/// Forces buffered output on stream p0 out to its destination. Text written with puts or fputs
	/// can otherwise sit in the buffer when output is redirected.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int fflush(_iobuf* p0);

	/// <summary>
	/// There are separate current and reboot readings for each interface setting. Both domain-name
	/// getters take the interface, the body and a uint, and return a byte-string pointer.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* conmon_audinate_interface_status_get_reboot_domain_name(conmon_audinate_interface* p0, conmon_message_body_t* p1, uint p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_interface_get_reboot_gateway(conmon_audinate_interface* p0, conmon_message_body_t* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_interface_get_reboot_dns_server(conmon_audinate_interface* p0, conmon_message_body_t* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_interface_get_reboot_netmask(conmon_audinate_interface* p0, conmon_message_body_t* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_interface_get_reboot_ip_address(conmon_audinate_interface* p0, conmon_message_body_t* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_interface_get_reboot_flags(conmon_audinate_interface* p0, conmon_message_body_t* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_interface_is_reboot_configured(conmon_audinate_interface* p0, conmon_message_body_t* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* conmon_audinate_interface_status_get_domain_name(conmon_audinate_interface* p0, conmon_message_body_t* p1, uint p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_interface_get_gateway(conmon_audinate_interface* p0, conmon_message_body_t* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_interface_get_dns_server(conmon_audinate_interface* p0, conmon_message_body_t* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_interface_get_netmask(conmon_audinate_interface* p0, conmon_message_body_t* p1);

	/// <summary>
	/// IPv4 values come back as uint, the same type inet_addr returns and aud_inet_ntoa formats, so
	/// an address can go straight to text.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_interface_get_ip_address(conmon_audinate_interface* p0, conmon_message_body_t* p1);

	/// <summary>
	/// A MAC address is six bytes, so p[0] through p[5] cover it. The pointer refers to native
	/// data, not a managed copy.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte* conmon_audinate_interface_get_mac_address(conmon_audinate_interface* p0, conmon_message_body_t* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_interface_get_link_speed(conmon_audinate_interface* p0, conmon_message_body_t* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_interface_get_flags(conmon_audinate_interface* p0, conmon_message_body_t* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe conmon_audinate_interface* conmon_audinate_interface_status_interface_at_index(conmon_message_body_t* p0, ushort p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_interface_status_get_flags(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_interface_status_get_mode(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_interface_status_num_interfaces(conmon_message_body_t* p0);

	/// <summary>
	/// The type code is a ushort read from the body. Callers can switch on it, along with
	/// conmon_audinate_message_get_version, before choosing which accessors to use on that body.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_message_get_type(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe uint dante_domain_handler_set_current_domain_by_uuid(dante_domain_handler* p0, dante_domain_uuid p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe dante_domain_info dante_domain_handler_available_domain_with_name(dante_domain_handler* p0, sbyte* p1);

	/// <summary>
	/// Takes the handler and two byte strings and returns a uint status. Both strings must be
	/// NUL-terminated bytes, not UTF-16 .NET strings.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe uint dante_domain_handler_connect(dante_domain_handler* p0, sbyte* p1, sbyte* p2);

	/// <summary>
	/// Writes a byte-string pointer through p1, which is why p1 is a double pointer; the uint
	/// result is a status.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dante_domain_handler_get_identity(dante_domain_handler* p0, sbyte** p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dante_domain_handler_identify(dante_domain_handler* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dante_domain_handler_start_discovery(dante_domain_handler* p0, uint* p1);

	/// <summary>
	/// The ushort p2 limits the value to the range 0 to 65,535.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe uint dante_domain_handler_set_manual_ddm(dante_domain_handler* p0, sbyte* p1, ushort p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint aud_strlcpy(sbyte* p0, sbyte* p1, uint p2);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int strncmp(sbyte* p0, sbyte* p1, uint p2);

	/// <summary>
	/// The index is a uint, matching dante_domain_handler_num_available_domains. Each call returns
	/// a dante_domain_info by value, as dante_domain_handler_available_domain_with_name does when
	/// looking up by name.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe dante_domain_info dante_domain_handler_available_domain_at_index(dante_domain_handler* p0, uint p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe uint dante_domain_handler_num_available_domains(dante_domain_handler* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe dante_domain_info dante_domain_handler_get_current_domain(dante_domain_handler* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe sbyte* ddh_state_to_string(ddh_state p0);

	/// <summary>
	/// Returns a ddh_state value that ddh_state_to_string accepts directly.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe ddh_state dante_domain_handler_get_state(dante_domain_handler* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint ddh_changes_get_error_code(ddh_changes* p0);

	/// <summary>
	/// Formats a uint flag word, of the type ddh_changes_get_change_flags returns, into p1, bounded
	/// by p2 bytes.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* ddh_change_flags_to_string(uint p0, sbyte* p1, uint p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe dante_domain_handler* ddh_changes_get_domain_handler(ddh_changes* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint ddh_changes_get_change_flags(ddh_changes* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* dante_access_policy_to_string(dante_access_policy p0);

	/// <summary>
	/// Writes into a dante_domain_uuid_string struct, so the output size is fixed by that type and
	/// no separate length is passed.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dante_domain_uuid_to_string(dante_domain_uuid* p0, dante_domain_uuid_string* p1);

	/// <summary>
	/// Returns nonzero on success and 0 on failure, with the reason in GetLastError. A handle that
	/// is not a console, such as redirected output, fails.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int SetConsoleMode(void* p0, uint p1);

	/// <summary>
	/// Reads the thread's live Win32 error. The marshaler can run other system calls between
	/// imports, so a value captured through Marshal.GetLastWin32Error on an import with
	/// SetLastError = true is the steadier reading.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern uint GetLastError();

	/// <summary>
	/// Writes the current mode flags through p1. Reading them first lets a caller OR in one flag,
	/// such as 0x0004 for virtual-terminal output, and write them back without clearing the others.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int GetConsoleMode(void* p0, uint* p1);

	/// <summary>
	/// p0 is a DWORD constant: standard output is -11, which as a uint must be passed as
	/// unchecked((uint)-11), that is 0xFFFFFFF5. The result can be INVALID_HANDLE_VALUE on error or
	/// null when there is no such handle.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* GetStdHandle(uint p0);

	/// <summary>
	/// Unlike aud_error_message, this takes no buffer, so the returned text lives in memory the
	/// caller did not supply.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* aud_error_get_name(uint p0);

	/// <summary>
	/// With p1 nonzero the wait is alertable: it returns 0xC0 (WAIT_IO_COMPLETION) early if an
	/// asynchronous procedure call runs, and 0 when the full time has elapsed.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern uint SleepEx(uint p0, int p1);

	/// <summary>
	/// Returns the C runtime stream for index p0: 0 is stdin, 1 is stdout and 2 is stderr. These
	/// are the _iobuf* values that fputs and fflush take.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe _iobuf* __acrt_iob_func(uint p0);

	/// <summary>
	/// Backs the FD_ISSET test. Because select trims each set to its ready sockets, a nonzero
	/// result after select means socket p0 is ready for that set.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("WS2_32.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __WSAFDIsSet(uint p0, fd_set* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint conmon_audinate_upgrade_control_set_override(conmon_message_body_t* p0, dante_id64* p1, dante_id64* p2);

	/// <summary>
	/// Takes the same conmon_message_size_info that conmon_audinate_init_upgrade_control_v3 fills,
	/// so the size tracked during initialisation carries into this setter.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe uint conmon_audinate_upgrade_control_set_source_file(conmon_message_body_t* p0, conmon_message_size_info* p1, conmon_audinate_upgrade_source_file* p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe uint dr_device_get_address(dr_device* p0, dante_ipv4_address* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe uint conmon_audinate_init_upgrade_control_v3(conmon_message_body_t* p0, conmon_message_size_info* p1, uint p2);

	/// <summary>
	/// The control body's size comes back as ushort. conmon_audinate_init_sys_reset_control then
	/// writes into that body, and conmon_audinate_sys_reset_control_set_mode stores the ushort
	/// mode.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ushort conmon_audinate_sys_reset_control_get_size(conmon_message_body_t* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void conmon_audinate_sys_reset_control_set_mode(conmon_message_body_t* p0, ushort p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void conmon_audinate_init_sys_reset_control(conmon_message_body_t* p0, uint p1);

	/// <summary>
	/// Sends an ARP request for destination p0, a network-order address such as inet_addr returns;
	/// p1 may be 0 to let the system pick the source. On input p3 holds the buffer length. An
	/// 8-byte buffer with p3 set to 6 fits an Ethernet address, and on return p3 holds the bytes
	/// written. The result is 0 on success.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("IPHLPAPI.DLL", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint SendARP(uint p0, uint p1, void* p2, uint* p3);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("WS2_32.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint inet_addr(sbyte* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe db_browse_device* db_browse_network_device_with_name(db_browse_network* p0, sbyte* p1);

	/// <summary>
	/// Returns a db_browse_channel* for a uint index; db_browse_channel_get_canonical_name reads
	/// that channel's byte-string name.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe db_browse_channel* db_browse_device_channel_at_index(db_browse_device* p0, uint p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe sbyte* db_browse_channel_get_canonical_name(db_browse_channel* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe db_browse_network* db_browse_device_get_network(db_browse_device* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* dr_device_get_error_state_action(dr_device* p0);

	/// <summary>
	/// A device's error state is read in two parts: a uint error code here and a byte-string action
	/// from dr_device_get_error_state_action.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dr_device_get_error_state_error(dr_device* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dr_device_is_component_stale(dr_device* p0, dr_device_component_t p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* dr_device_get_context(dr_device* p0);

	/// <summary>
	/// Takes the device and a byte-string name and returns a uint status.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("dapi")]
	internal static extern unsafe uint dr_device_close_rename(dr_device* p0, sbyte* p1);

	/// <summary>
	/// Returns uint rather than bool, so callers test the byte-string name with an explicit != 0.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint dante_name_is_valid_device_name(sbyte* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* _getFiberPtrId();

	/// <summary>
	/// Runs the C runtime's termination routines, such as atexit handlers and stream flushing, and
	/// then returns without ending the process.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _cexit();

	/// <summary>
	/// Ends the process abnormally without running atexit handlers or flushing streams, so buffered
	/// output is lost.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void abort();

	/// <summary>
	/// Sets the value checked by buffer-overrun stack protection. It has to run before any
	/// protected function returns, or the checks compare against a value that later changes.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __security_init_cookie();

	/// <summary>
	/// Filter used while frames unwind during C++ exception handling. Its int result is a
	/// structured exception filter value, like the one from __CxxExceptionFilter.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	/// <summary>
	/// Calls the current terminate handler, which by default ends the process through abort, so
	/// control does not come back.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void terminate();
}
