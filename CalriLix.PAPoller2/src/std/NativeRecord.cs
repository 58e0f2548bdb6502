using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace std
{
	
	/// <summary>
	/// Native layout with a fixed 28-byte size so that pointers line up with the native record.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 28), NativeCppClass, DebugInfoInPDB, UnsafeValueType, MiscellaneousBits(64)]
	internal struct NativeRecord
	{
		
		[SpecialName]
		public static unsafe void CopyFrom(NativeRecord* target, NativeRecord* source)
		{
			// target is the record that receives the copy and source is the source.
			SnmpNative.RecordCopyFrom(target, source);
		}

		
		[SpecialName]
		public static unsafe void Destroy(NativeRecord* c)
		{
			// Destroys the record in place and does not free the memory it sits in.
			SnmpNative.RecordDestroy(c);
		}
	}
}
