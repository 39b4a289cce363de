using System;
using System.IO;
using System.Windows;

namespace RealPresenceDesktop.Utilities
{
    /// <summary>
    /// Folders of the running application inside the user's special folders. Only the
    /// application's type is read, so these can be called from any thread.
    /// </summary>
    static class SpecialFolderExtention
    {
        /// <summary>
        /// The name of the application's assembly, e.g. "RealPresenceDesktop".
        /// </summary>
        public static string GetApplicationName(this Application application)
        {
            return application.GetType().Assembly.GetName().Name;
        }

        /// <summary>
        /// The application's folder in the user's roaming application data, e.g.
        /// "C:\Users\name\AppData\Roaming\RealPresenceDesktop". The folder is not created here.
        /// </summary>
        public static string GetUserAppDataPath(this Application application)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), GetApplicationName(application));
        }
    }
}
