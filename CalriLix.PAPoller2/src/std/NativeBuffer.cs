using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace std
{
	
	[NativeCppClass, MiscellaneousBits(64), DebugInfoInPDB]
	internal struct NativeBuffer
	{
		
		[SpecialName]
		public static unsafe void Copy(NativeBuffer* target, NativeBuffer* source)
		{
			// Copies source's contents into target through the native routine.
			SnmpNative.BufferCopy(target, source);
		}
	}
}
