// Stand-in declarations for the Windows, C runtime and C++ library types that ManagedDanteLib's
// decompiled image (ManagedDanteLib Module1.cs, Module1.InlineHelpers.cs) names: Winsock, stdio and exception-handling
// types, the C++ library's template classes (namespace std, obfuscated names kept), the marshal
// buffer of msclr, and the mixed-mode module start-up classes (namespace b). They are declared
// from their callers: pointer-only types are empty, and only what the code uses is written.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal struct timeval { public int tv_sec; public int tv_usec; }
internal struct fd_set { }
internal struct _iobuf { }
internal struct __std_exception_data { }
internal struct _s__ThrowInfo { }
internal struct _EXCEPTION_POINTERS { }

internal partial class Module1
{
	// std::string's resize and tidy helpers, native code of the image.
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe void awe(std.cb* self, uint _Newsize, sbyte _Ch);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe void apj(std.cb* self, [MarshalAs(UnmanagedType.U1)] bool _Built, uint _Newsize);
}

namespace std
{
	internal struct exception_ptr { }
	internal struct _Container_base0 { }
	internal struct _Container_base12 { }
	internal struct _Iterator_base12 { }
	internal struct _Nil { }
	internal struct _Really_trivial_ptr_iterator_tag { }
	internal struct _Zero_then_variadic_args_t { }
	internal struct aw { }
	internal struct ca { }
	internal struct cb { }
	internal struct cp { }
	internal struct dg { }
	internal struct ee { }
	internal struct ef { }
	internal struct ei { }
	internal struct ej { }
	internal struct em { internal struct _Bxty { } }
	internal struct en { internal struct _Bxty { } }
	internal struct eo { }
	internal struct eq { }
	internal struct er { }
	internal struct et { }
	internal struct fb { }
	internal struct fc { }
	internal struct fe { }
	internal struct ff { }
	internal struct fw { }
}

namespace msclr.interop.details
{
	internal struct cz { }
}

namespace b
{
	internal struct Progress { }

	internal class ModuleLoadException : Exception
	{
		public ModuleLoadException(string message) : base(message) { }
		public ModuleLoadException(string message, Exception inner) : base(message, inner) { }
	}

	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		public ModuleLoadExceptionHandlerException(string message, Exception inner, Exception nested) : base(message, inner) { }
	}

	/// <summary>Runs the module's clean-up handlers when the process exits.</summary>
	internal class ModuleUninitializer
	{
		internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

		internal void AddHandler(EventHandler handler)
		{
			AppDomain.CurrentDomain.ProcessExit += handler;
		}
	}
}
