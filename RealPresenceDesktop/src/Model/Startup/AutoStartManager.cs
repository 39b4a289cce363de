/*
 * Keeps the current user's Windows Run registry entry in line with the auto-start preference.
 * CheckAutoStartState applies the preference once and subscribes to its changes. setAutoStartup
 * writes the quoted executable path with the /startCALLENIA switch when enabled and the stored
 * value is missing or different. It deletes the entry when disabled.
 */
using System;
using Microsoft.Win32;
using RealPresenceDesktop.Model.Preference;
using RealPresenceDesktop.Utilities;
using System.Windows.Forms;

namespace RealPresenceDesktop.Model.Startup
{
    class AutoStartManager
    {
        /// <summary>
        /// Always returns true. bool.Parse throws if the stored preference value is not "True" or
        /// "False".
        /// </summary>
        public bool CheckAutoStartState() 
        {
            PreferenceItem item = ModuleContext.Instance.UserPreferenceRetriever.GetPreferenceItem(PreferenceKey.AUTO_START_PROGRAM);
            setAutoStartup(bool.Parse(item.Value));
            item.PreferenceItemChanged += new EventHandler<PreferenceValueChangedEventArgs>(OnAutoStartSettingChanged);
            return true;
        }

        void OnAutoStartSettingChanged(object sender, EventArgs args) {
            // Reads the value again through the retriever instead of from the event arguments.
            setAutoStartup(bool.Parse(ModuleContext.Instance.UserPreferenceRetriever.GetPreferenceValue(PreferenceKey.AUTO_START_PROGRAM)));
        }
        private bool IsStartupItem()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);

            if (rk.GetValue("RealPresenceDesktop") == null)
                return false;
            else
				return true;
        }

        private bool IsNeedtoUpdateRunValue()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
			string name = "RealPresenceDesktop";
            // A missing entry returns null, which means the value must be written.
            object rObj = rk.GetValue(name, null);
            if (rObj == null)
                return true;

            string path = rObj as string;

            // The command must match the quoted current executable path followed by the /startCALLENIA switch.
            // Comparing without regard to case means a moved or renamed executable triggers a
            // rewrite, while a change only in letter case does not.
            string newpath = string.Format("\"{0}\" /startCALLENIA", Application.ExecutablePath);
            if (!path.Equals(newpath, StringComparison.OrdinalIgnoreCase))
                return true;
            else
                return false;

        }

        /// <summary>
        /// Only UnauthorizedAccessException is caught; any other registry exception reaches the
        /// caller.
        /// </summary>
        private void setAutoStartup(bool bAutoStart)
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
			string name = "RealPresenceDesktop";
            try
            {
                if (bAutoStart)
                {
                    // Writes only when needed, so a Run value that already matches ignoring case
                    // is left as it is.
                    if (IsNeedtoUpdateRunValue())
                    {
                        string newpath = string.Format("\"{0}\" /startCALLENIA", Application.ExecutablePath);
                        rk.SetValue(name, newpath);
                    }
                }
                else
                {
                    // With false, DeleteValue does not throw if the value has already disappeared.
                    if (IsStartupItem())
                        rk.DeleteValue(name, false);
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                // The failure is logged and not rethrown, so the preference and the Run entry can
                // disagree afterwards.
                LogManager.Error("failed to set register item.");
                LogManager.Debug("UnauthorizedAccessException: {0}", ex);
            }
        }
    }
}
