using System;

namespace RealPresenceDesktop.Utilities
{
    /// <summary>
    /// Facts about the running Windows version.
    /// </summary>
    static class WindowsUtil
    {
        /// <summary>
        /// True on Windows XP and Windows Server 2003 (NT 5.1 and 5.2).
        /// </summary>
        public static bool IsWindowsXP
        {
            get
            {
                OperatingSystem os = Environment.OSVersion;
                return os.Platform == PlatformID.Win32NT && os.Version.Major == 5 && os.Version.Minor >= 1;
            }
        }
    }
}
