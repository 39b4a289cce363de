using System;
using System.Runtime.InteropServices;

namespace RealPresenceDesktop.Utilities
{
    /// <summary>
    /// The Windows taskbar window (class Shell_TrayWnd).
    /// </summary>
    public static class Taskbar
    {
        private const int SW_SHOW = 5;
        private const uint RDW_INVALIDATE = 0x0001;
        private const uint RDW_ERASE = 0x0004;
        private const uint RDW_ALLCHILDREN = 0x0080;
        private const uint RDW_UPDATENOW = 0x0100;

        [DllImport("user32.dll")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        private static extern bool RedrawWindow(IntPtr hWnd, IntPtr lprcUpdate, IntPtr hrgnUpdate, uint flags);

        private static IntPtr Handle
        {
            get { return FindWindow("Shell_TrayWnd", null); }
        }

        /// <summary>
        /// Brings the taskbar back after a window covered the whole screen.
        /// </summary>
        public static void Show()
        {
            NativeMethods.ShowWindow(Handle, SW_SHOW);
        }

        /// <summary>
        /// Redraws the taskbar, so a window that just left it no longer shows there.
        /// </summary>
        public static void Refresh()
        {
            RedrawWindow(Handle, IntPtr.Zero, IntPtr.Zero, RDW_INVALIDATE | RDW_ERASE | RDW_ALLCHILDREN | RDW_UPDATENOW);
        }
    }
}
