using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace std
{
	
	[NativeCppClass, MiscellaneousBits(64), DebugInfoInPDB]
	internal struct NativeHandle
	{
		
		[SpecialName]
		public static unsafe void Assign(NativeHandle* c, NativeHandle* d)
		{
			// Assigns d's contents to c through the native routine.
			SnmpNative.HandleAssign(c, d);
		}
	}
}
