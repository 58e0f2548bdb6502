/*
 * Wraps a pointer to a native SNMP manager and exposes its thread count, poll period, timeout,
 * retry count, credentials and watch size as COM-visible properties that read straight from native
 * getters. Only timeout can also be written. CreateVariableVector turns a native pointer vector
 * into a managed VariableVector of Variable wrappers. Dispose deletes the native manager and
 * clears the pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace CalriLix.PAPoller2
{
	
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public partial class Manager : IDisposable
	{
		private unsafe snmp_manager_t* snmp_manager;

		
		public unsafe int num_threads
		{
			get
			{
				return SnmpNative.ManagerGetNumThreads(snmp_manager);
			}
		}

		
		public unsafe int poll_period
		{
			get
			{
				return SnmpNative.ManagerGetPollPeriod(snmp_manager);
			}
		}

		
		public unsafe int timeout
		{
			get
			{
				return SnmpNative.ManagerGetTimeout(snmp_manager);
			}
			set
			{
				SnmpNative.ManagerSetTimeout(snmp_manager, value);
			}
		}

		
		public unsafe int retry_count
		{
			get
			{
				return SnmpNative.ManagerGetRetryCount(snmp_manager);
			}
		}

		
		public unsafe string User
		{
			get
			{
				return new string(SnmpNative.ManagerGetUser(snmp_manager));
			}
		}

		
		public unsafe string password
		{
			get
			{
				return new string(SnmpNative.ManagerGetPassword(snmp_manager));
			}
		}

		
		public unsafe int watch_size
		{
			get
			{
				return SnmpNative.ManagerGetWatchSize(snmp_manager);
			}
		}

		
		private unsafe VariableVector CreateVariableVector(std.NativePointerVector* var_vect)
		{
			// The array is sized from VectorSize before the loop. For example, a vector of 3
			// elements gives slots 0 to 2, filled in order.
			Variable[] values = new Variable[(int)SnmpNative.VectorSize(var_vect)];
			for (uint i = 0u; i < SnmpNative.VectorSize(var_vect); i++)
			{
				// VectorAt returns a pointer to the element, and dereferencing it gives the native
				// variable pointer that the new Variable stores.
				values[(int)i] = new Variable(*SnmpNative.VectorAt(var_vect, i));
			}
			return new VariableVector(values);
		}

		private unsafe void ReleaseNative()
		{
			if (snmp_manager != null)
			{
				SnmpNative.DeleteManager(snmp_manager, 1u);
				// Clearing the pointer makes a second Dispose skip DeleteManager.
				snmp_manager = null;
			}
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				ReleaseNative();
			}
		}

		
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
