namespace Microsoft.Shell
{
	using System;
	using System.ComponentModel;
	using System.Runtime.InteropServices;
	using System.Security;

	[SuppressUnmanagedCodeSecurity]
	internal static class NativeMethods
	{
		/// 
		/// Converts a command line to the argv/argc format.
		/// 
		/// Command line to convert.
		/// String array containing the command line args.
		public static string[] CommandLineToArgvW(string cmdLine)
		{
			int argc;
			IntPtr argv = IntPtr.Zero;

			try
			{
				argv = _CommandLineToArgvW(cmdLine, out argc);
				if (argv == IntPtr.Zero)
					throw new Win32Exception();
				var args = new string[argc];
				for (var i = 0; i < argc; i++)
				{
					// Entry i sits at i times the pointer size: 4 bytes in a 32-bit process, 8 in
					// a 64-bit one.
					var p = Marshal.ReadIntPtr(argv, i * Marshal.SizeOf(typeof(IntPtr)));
					// Copied now, since the block these strings live in is freed below.
					args[i] = Marshal.PtrToStringUni(p);
				}

				return args;
			}
			finally
			{
				// The shell32 block is released with LocalFree even when reading fails.
				IntPtr p = _LocalFree(argv);
			}
		}

		/// <summary>
		/// Message dispatch signature
		/// </summary>
		/// <param name="uMsg">Windows message identifier</param>
		/// <param name="wParam">Message-specific data</param>
		/// <param name="lParam">Message-specific data</param>
		/// <param name="handled">True if the message was handled within this delegate</param>
		/// <returns>Message-specific result</returns>
		public delegate IntPtr MessageHandler(WM uMsg, IntPtr wParam, IntPtr lParam, out bool handled);

		#region dllImports

		[DllImport("shell32.dll", EntryPoint = "CommandLineToArgvW", SetLastError = false, CharSet = CharSet.Unicode)]
		static extern IntPtr _CommandLineToArgvW(
					[MarshalAs(UnmanagedType.LPWStr)] string cmdLine, out int numArgs);

		[DllImport("kernel32.dll", EntryPoint = "LocalFree", SetLastError = true)]
		private static extern IntPtr _LocalFree(IntPtr hMem);
		#endregion dllImports
	}
}
