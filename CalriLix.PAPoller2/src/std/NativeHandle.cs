using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace std
{
	
	[NativeCppClass, MiscellaneousBits(64), DebugInfoInPDB]
	internal struct NativeHandle
	{
		
		[SpecialName]
		public static unsafe void Assign(NativeHandle* target, NativeHandle* source)
		{
			// Assigns source's contents to target through the native routine.
			SnmpNative.HandleAssign(target, source);
		}
	}
}
