using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace std
{
	
	[MiscellaneousBits(64), NativeCppClass, DebugInfoInPDB]
	internal struct NativeDescriptor
	{
		
		[SpecialName]
		public static unsafe void CopyFrom(NativeDescriptor* target, NativeDescriptor* source)
		{
			// Copies source's contents into target through the native routine.
			SnmpNative.DescriptorCopyFrom(target, source);
		}
	}
}
