/*
 * Win32 interop declarations and structures for finding windows, finding a window's monitor and
 * its work area, and sending appbar messages. WindowSizing uses MonitorFromWindow, GetMonitorInfo
 * and MINMAXINFO to keep a maximized window within the work area. The structs are sequential and
 * match the native layouts field for field, so their field order and types must not change.
 */
namespace ObveVan.DALROTO
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Win32 calls and structures that the taskbar query and the window sizing use.
    /// </summary>
    internal static class User32
    {
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        public static extern IntPtr MonitorFromWindow(IntPtr hwnd, int dwFlags);

        /// <summary>
        /// Set cbSize to the size of MONITORINFO before the call, as WindowSizing does; a false
        /// return means info was not filled.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool GetMonitorInfo(IntPtr hMonitor, ref MONITORINFO lpmi);
    }

    internal static class Shell32
    {
        [DllImport("shell32.dll")]
        public static extern IntPtr SHAppBarMessage(ABM dwMessage, [In] ref APPBARDATA pData);
    }

    /// <summary>
    /// Appbar messages of SHAppBarMessage.
    /// </summary>
    internal enum ABM : uint
    {
        GetState = 4,
        GetTaskbarPos = 5,
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct APPBARDATA
    {
        public uint cbSize;
        public IntPtr hWnd;
        public uint uCallbackMessage;
        public uint uEdge;
        public RECT rc;
        public int lParam;
    }

    /// <summary>
    /// Edges are in pixels, so the width is right minus left, as WindowSizing computes it for the
    /// work area.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct POINT
    {
        public int x;
        public int y;
    }

    /// <summary>
    /// Windows passes this through lParam with WM_GETMINMAXINFO; WindowSizing reads it, changes
    /// ptMaxPosition and ptMaxSize, and writes it back.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct MINMAXINFO
    {
        public POINT ptReserved;
        public POINT ptMaxSize;
        public POINT ptMaxPosition;
        public POINT ptMinTrackSize;
        public POINT ptMaxTrackSize;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct MONITORINFO
    {
        public int cbSize;
        public RECT rcMonitor;
        public RECT rcWork;
        public int dwFlags;
    }
}
