using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace std
{
	
	[NativeCppClass, MiscellaneousBits(64), DebugInfoInPDB]
	internal struct NativeBuffer
	{
		
		[SpecialName]
		public static unsafe void Copy(NativeBuffer* c, NativeBuffer* d)
		{
			// Copies d's contents into c through the native routine.
			SnmpNative.BufferCopy(c, d);
		}
	}
}
