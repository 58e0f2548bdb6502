/*
 * Reads where the Windows taskbar is docked, its screen rectangle and its auto-hide and
 * always-on-top flags, all captured once in the constructor. The constructor finds the taskbar
 * window by its class name and queries it with SHAppBarMessage. The properties are read-only
 * afterwards, so a new Taskbar must be created to see later changes.
 */
namespace ObveVan.DALROTO {
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;

    public enum TaskbarPosition
    {
        Unknown = -1,
        /// <summary>
        /// Left, Top, Right and Bottom take 0 to 3, matching the edge codes SHAppBarMessage
        /// reports, which the constructor casts directly.
        /// </summary>
        Left,
        Top,
        Right,
        Bottom,
    }

    public sealed class Taskbar
    {
        private const string ClassName = "Shell_TrayWnd";

        public Rectangle Bounds {
            get;
            private set;
        }

        public TaskbarPosition Position {
            get;
            private set;
        }

        public Point Location
        {
            get { return Bounds.Location; }
        }

        public Size Size
        {
            get { return Bounds.Size; }
        }

        public bool AlwaysOnTop {
            get;
            private set;
        }

        public bool AutoHide {
            get;
            private set;
        }

        public Taskbar() {
            IntPtr taskbarHandle = User32.FindWindow(Taskbar.ClassName, null);

            var data = new APPBARDATA();
            data.cbSize = (uint) Marshal.SizeOf(typeof(APPBARDATA));
            data.hWnd = taskbarHandle;
            IntPtr result = Shell32.SHAppBarMessage(ABM.GetTaskbarPos, ref data);
            // A zero result means the position query failed, so construction aborts rather than
            // leaving Bounds and Position unset.
            if (result == IntPtr.Zero) {
                throw new InvalidOperationException();
            }

            this.Position = (TaskbarPosition) data.uEdge;

            // The native RECT holds edges, not width and height, so FromLTRB converts it.
            this.Bounds = Rectangle.FromLTRB(data.rc.left, data.rc.top, data.rc.right, data.rc.bottom);

            data.cbSize = (uint) Marshal.SizeOf(typeof(APPBARDATA));
            result = Shell32.SHAppBarMessage(ABM.GetState, ref data);
            Int32 state = result.ToInt32();
            // The state result is a bit mask: bit 0x1 means auto-hide and bit 0x2 means always on
            // top, so a state of 3 sets both.
            this.AlwaysOnTop = ((state & 0x2) == 2);
            this.AutoHide = ((state & 0x1) == 1);
        }
    }
}
