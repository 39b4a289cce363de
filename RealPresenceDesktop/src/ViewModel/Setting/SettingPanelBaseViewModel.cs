namespace RealPresenceDesktop.ViewModel.Setting
{
    using System;

    using RealPresenceDesktop;

    /// <summary>
    /// Base for the pages of the settings panel; derived pages save or cancel their own values.
    /// </summary>
    public abstract class SettingPanelBaseViewModel : ViewModelBase
    {
        /// <summary>
        /// A public delegate field, so any holder can assign or invoke it directly, not only add
        /// handlers.
        /// </summary>
        public EventHandler SettingValueChanged;

        /// <summary>Constructor of SettingPanelBaseViewModel.</summary>
        protected SettingPanelBaseViewModel()
        {
        }

        /// <summary>The function to save all data of settings.</summary>
        public abstract void SaveAll();
        /// <summary>Cancel the settings.</summary>
        public abstract void CancelSetting();

        protected void NotifySettingChanged()
        {
            if (SettingValueChanged != null)
            {
                // Event data is always null here; handlers must not read it.
                SettingValueChanged(this, null);
            }
        }
    }
}
