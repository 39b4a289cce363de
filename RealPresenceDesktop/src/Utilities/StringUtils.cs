using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;

namespace RealPresenceDesktop.Utilities
{
    /// <summary>
    /// User interface text from the application's string resources (Resources/Strings.xaml, merged
    /// into App.xaml). Safe to call from worker threads.
    /// </summary>
    public class StringUtils
    {
        private static readonly object _lock = new object();

        /// <summary>
        /// The text for the key, or the key itself when there is no such text or no WPF application
        /// (as when Model code runs without the program, e.g. under Mono).
        /// </summary>
        public static string GetString(string key)
        {
            string value = null;
            try
            {
                lock (_lock)
                {
                    value = FindString(key);
                }
            }
            catch (FileNotFoundException)
            {
                // PresentationFramework is not there at all.
            }
            catch (TypeLoadException)
            {
            }
            return value ?? key;
        }

        /// <summary>
        /// Kept apart, and never inlined, so that only this method needs the WPF assemblies.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string FindString(string key)
        {
            Application application = Application.Current;
            if (application == null)
            {
                return null;
            }
            return application.Resources[key] as string;
        }
    }
}
