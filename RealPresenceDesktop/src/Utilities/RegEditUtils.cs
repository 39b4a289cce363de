using System;
using Microsoft.Win32;
using RealPresenceDesktop.Model.Preference;

namespace RealPresenceDesktop.Utilities
{
    /// <summary>
    /// Registry settings of the current user that follow the user preferences.
    /// </summary>
    static class RegEditUtils
    {
        /// <summary>
        /// Registers the program as the current user's handler of callto:, h323: and sip: links
        /// when AUTO_CHECK_CALLTO_LINK, AUTO_CHECK_H323_LINK and AUTO_CHECK_SIP_LINK are true, and
        /// removes its own registration of a link type when the preference is false (another
        /// program's registration is left alone).
        /// </summary>
        public static void SetAutoLinksCheck()
        {
            ISettingRetriever retriever = ModuleContext.Instance.UserPreferenceRetriever;
            SetLinkHandler("callto", bool.Parse(retriever.GetPreferenceValue(PreferenceKey.AUTO_CHECK_CALLTO_LINK)));
            SetLinkHandler("h323", bool.Parse(retriever.GetPreferenceValue(PreferenceKey.AUTO_CHECK_H323_LINK)));
            SetLinkHandler("sip", bool.Parse(retriever.GetPreferenceValue(PreferenceKey.AUTO_CHECK_SIP_LINK)));
        }

        private static void SetLinkHandler(string scheme, bool enable)
        {
            string keyPath = "Software\\Classes\\" + scheme;
            string command = string.Format("\"{0}\" \"%1\"", System.Windows.Forms.Application.ExecutablePath);
            try
            {
                if (enable)
                {
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyPath))
                    {
                        key.SetValue("", "URL:" + scheme + " Protocol");
                        key.SetValue("URL Protocol", "");
                        using (RegistryKey commandKey = key.CreateSubKey("shell\\open\\command"))
                        {
                            commandKey.SetValue("", command);
                        }
                    }
                }
                else
                {
                    string current = null;
                    using (RegistryKey commandKey = Registry.CurrentUser.OpenSubKey(keyPath + "\\shell\\open\\command"))
                    {
                        if (commandKey != null)
                        {
                            current = commandKey.GetValue("") as string;
                        }
                    }
                    if (command.Equals(current, StringComparison.OrdinalIgnoreCase))
                    {
                        Registry.CurrentUser.DeleteSubKeyTree(keyPath, false);
                    }
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                LogManager.Error("failed to set link handler of {0}: {1}", scheme, ex.Message);
            }
        }
    }
}
