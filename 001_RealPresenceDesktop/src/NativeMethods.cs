using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows;

namespace RealPresenceDesktop
{
    class NativeMethods
    {

        public const int HWND_BROADCAST = 0xffff;
        /// <summary>
        /// The same name returns the same message id in every process, so separate instances agree
        /// on WM_SHOWME.
        /// </summary>
        public static readonly int WM_SHOWME = RegisterWindowMessage("WM_SHOWME");
        public const int WM_COPYDATA = 0x004A;

        public const string processWindowName = "Dratavia RealPresence Desktop";

        /// <summary>
        /// Sequential layout keeps the fields in declared order when marshalled for WM_COPYDATA.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            public int dwData;
            public int cbData;
            public IntPtr lpData;
        }

        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern int RegisterWindowMessage(string message);

        [DllImport("user32")]
        public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

        [DllImport("user32")]
        public static extern IntPtr SendMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

        [DllImport("User32.dll")]
        public static extern IntPtr FindWindow(String lpClassName, String lpWindowName);

    }

}
