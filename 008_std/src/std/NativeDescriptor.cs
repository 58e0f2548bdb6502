using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace std
{
	
	[MiscellaneousBits(64), NativeCppClass, DebugInfoInPDB]
	internal struct NativeDescriptor
	{
		
		[SpecialName]
		public static unsafe void CopyFrom(NativeDescriptor* c, NativeDescriptor* d)
		{
			// Copies d's contents into c through the native routine.
			SnmpNative.DescriptorCopyFrom(c, d);
		}
	}
}
