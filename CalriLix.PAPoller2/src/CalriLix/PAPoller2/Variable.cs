/*
 * Wraps one native SNMP variable pointer and reads its address, name, type, value and validity
 * through native getters. Each getter checks the pointer first, so after Dispose they return an
 * empty string, 0 or false without calling native code. Dispose(true) deletes the native variable
 * and clears the pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace CalriLix.PAPoller2
{
	
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class Variable : IDisposable
	{
		private unsafe snmp_variable_t* snmp_variable;

		
		public unsafe string Address
		{
			get
			{
				return snmp_variable != null ? new string(SnmpNative.VariableGetAddress(snmp_variable)) : "";
			}
		}

		
		public unsafe string Name
		{
			get
			{
				return snmp_variable != null ? new string(SnmpNative.VariableGetName(snmp_variable)) : "";
			}
		}

		
		public unsafe int VariableType
		{
			get
			{
				return snmp_variable != null ? SnmpNative.VariableGetType(snmp_variable) : 0;
			}
		}

		
		public unsafe string value
		{
			get
			{
				return snmp_variable != null ? new string(SnmpNative.VariableGetValue(snmp_variable)) : "";
			}
		}

		
		public unsafe bool valid
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// The null check short-circuits, so VariableIsValid is never called with a null
				// pointer.
				return snmp_variable != null && SnmpNative.VariableIsValid(snmp_variable);
			}
		}

		/// <summary>
		/// Stores the pointer as given, and Dispose later deletes it.
		/// </summary>
		protected internal unsafe Variable(snmp_variable_t* variable)
		{
			snmp_variable = variable;
		}

		
		private unsafe void ReleaseNative()
		{
			if (snmp_variable != null)
			{
				// The pointer is cleared afterwards, so a second Dispose call does nothing.
				SnmpNative.DeleteVariable(snmp_variable, 1u);
				snmp_variable = null;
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
