// Stand-in for the native SNMP poller that CalriLix.PAPoller2 wraps: the SnmpNative
// functions and the snmp_manager_t, snmp_variable_t and std.NativePointerVector types. It is
// compile-level only: nothing in the program calls PAPoller2 at run time (the CobraNet module
// uses SnmpLibrary), so every function throws NotSupportedException.
using System;

public struct snmp_manager_t
{
}

public struct snmp_variable_t
{
}

namespace std
{
	public struct NativePointerVector
	{
	}
}

public static unsafe class SnmpNative
{
	private static Exception NotHere()
	{
		return new NotSupportedException("The native SNMP poller is not part of this build.");
	}

	public static void BufferCopy(void* c, void* d) { throw NotHere(); }
	public static void DescriptorCopyFrom(void* c, void* d) { throw NotHere(); }
	public static void HandleAssign(void* c, void* d) { throw NotHere(); }
	public static void RecordCopyFrom(void* c, void* d) { throw NotHere(); }
	public static void RecordDestroy(void* c) { throw NotHere(); }

	public static void DeleteManager(snmp_manager_t* manager, uint flags) { throw NotHere(); }
	public static int ManagerGetNumThreads(snmp_manager_t* manager) { throw NotHere(); }
	public static int ManagerGetPollPeriod(snmp_manager_t* manager) { throw NotHere(); }
	public static int ManagerGetTimeout(snmp_manager_t* manager) { throw NotHere(); }
	public static void ManagerSetTimeout(snmp_manager_t* manager, int timeout) { throw NotHere(); }
	public static int ManagerGetRetryCount(snmp_manager_t* manager) { throw NotHere(); }
	public static sbyte* ManagerGetUser(snmp_manager_t* manager) { throw NotHere(); }
	public static sbyte* ManagerGetPassword(snmp_manager_t* manager) { throw NotHere(); }
	public static int ManagerGetWatchSize(snmp_manager_t* manager) { throw NotHere(); }

	public static void DeleteVariable(snmp_variable_t* variable, uint flags) { throw NotHere(); }
	public static sbyte* VariableGetAddress(snmp_variable_t* variable) { throw NotHere(); }
	public static sbyte* VariableGetName(snmp_variable_t* variable) { throw NotHere(); }
	public static int VariableGetType(snmp_variable_t* variable) { throw NotHere(); }
	public static sbyte* VariableGetValue(snmp_variable_t* variable) { throw NotHere(); }
	public static bool VariableIsValid(snmp_variable_t* variable) { throw NotHere(); }

	public static uint VectorSize(std.NativePointerVector* vector) { throw NotHere(); }
	public static snmp_variable_t** VectorAt(std.NativePointerVector* vector, uint index) { throw NotHere(); }
}
