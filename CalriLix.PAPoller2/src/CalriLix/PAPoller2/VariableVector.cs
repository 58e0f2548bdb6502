/*
 * Holds a fixed array of Variable wrappers, either passed in or empty, and exposes its length and
 * elements for COM clients. The indexer forwards to At.
 */
using System;
using System.Runtime.InteropServices;

namespace CalriLix.PAPoller2
{
	
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class VariableVector
	{
		private Variable[] variables;

		
		protected internal VariableVector(Variable[] values)
		{
			variables = values;
		}

		
		public VariableVector()
		{
			variables = new Variable[0];
		}

		
		public int length
		{
			get
			{
				return variables.Length;
			}
		}

		
		public Variable this[int index]
		{
			get
			{
				return At(index);
			}
		}

		
		public Variable At(int index)
		{
			// A negative index raises IndexOutOfRangeException here.
			if (index < 0 || index > variables.Length)
			{
				throw new IndexOutOfRangeException();
			}
			return variables[index];
		}
	}
}
