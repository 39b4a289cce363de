/*
 * Declares the Win32 user32 calls and constants used for two jobs: messaging between processes and
 * working with top-level windows. For messaging, a message id registered by name can be posted to
 * every top-level window, and WM_COPYDATA can pass a data block to a window found by its title.
 * For window work, the callback type and functions let code enumerate visible top-level windows,
 * read their titles, owners and process ids, and restore and raise them.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows;

namespace RealPresenceDesktop
{
    class NativeMethods
    {

        /// <summary>
        /// Passed as the hwnd to PostMessage, this value posts the message to every top-level
        /// window instead of a single one.
        /// </summary>
        public const int HWND_BROADCAST = 0xffff;
        /// <summary>
        /// Registered once, when the type is first used; RegisterWindowMessage returns the same id
        /// in each process that registers the same string, so separate instances can agree on it
        /// without a shared constant.
        /// </summary>
        public static readonly int WM_SHOWME = RegisterWindowMessage("WM_SHOWME");
        public const int WM_COPYDATA = 0x004A;

        public const string processWindowName = "Dratavia RealPresence Desktop";

        /// <summary>
        /// The fields must keep this order and sequential layout to match the native structure sent
        /// with WM_COPYDATA; cbData is the byte length of the buffer at lpData.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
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

        /// <summary>
        /// Top-level window enumeration and activation, used to list and raise shareable
        /// applications.
        /// </summary>
        public delegate bool EnumWindowsProc(IntPtr hwnd, IntPtr lParam);

        /// <summary>
        /// GW_OWNER makes GetWindow return a window's owner; SW_RESTORE makes ShowWindow restore a
        /// window that IsIconic reports as minimized.
        /// </summary>
        public const int GW_OWNER = 4;
        public const int SW_RESTORE = 9;

        [DllImport("user32")]
        public static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

        [DllImport("user32")]
        public static extern bool IsWindowVisible(IntPtr hwnd);

        [DllImport("user32")]
        public static extern bool IsIconic(IntPtr hwnd);

        [DllImport("user32")]
        public static extern IntPtr GetWindow(IntPtr hwnd, int uCmd);

        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern int GetWindowTextLength(IntPtr hwnd);

        /// <summary>
        /// nMaxCount includes the terminating null, so the StringBuilder needs room for
        /// GetWindowTextLength plus one character or the title is truncated.
        /// </summary>
        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern int GetWindowText(IntPtr hwnd, System.Text.StringBuilder lpString, int nMaxCount);

        [DllImport("user32")]
        public static extern int GetWindowThreadProcessId(IntPtr hwnd, out int lpdwProcessId);

        [DllImport("user32")]
        public static extern bool ShowWindow(IntPtr hwnd, int nCmdShow);

        [DllImport("user32")]
        public static extern bool SetForegroundWindow(IntPtr hwnd);

    }

}
