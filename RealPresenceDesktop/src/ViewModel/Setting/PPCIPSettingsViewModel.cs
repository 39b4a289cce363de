/*
 * Edits two boolean preferences, ENABLE_PPCIP and ENABLE_PPCIP_AUTO_DETECT, which are stored as
 * bool.ToString text and read back with Boolean.Parse. Each time they are loaded or their
 * preference items change, the values are mirrored into PPCIPViewModel.Instance. Auto detection is
 * passed on as enabled only while the main setting is enabled.
 */
using System;
using RealPresenceDesktop.Model.Preference;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.ViewModel.Setting
{
    public class PPCIPSettingsViewModel : SettingPanelBaseViewModel
    {
        private ISettingRetriever _preferenceManager;

        /// <summary>
        /// Subscribes to both preference items before loading, so later changes to the stored
        /// values also refresh the mirrored state.
        /// </summary>
        public PPCIPSettingsViewModel(ISettingRetriever preferenceManager)
        {
            LogManager.Debug("PPCIPSettingsViewModel::start!");
            _preferenceManager = preferenceManager;
            PreferenceItem ppcipItem = _preferenceManager.GetPreferenceItem(PreferenceKey.ENABLE_PPCIP);
            ppcipItem.PreferenceItemChanged += new EventHandler<PreferenceValueChangedEventArgs>
                (OnEnablePPCIP_PreferenceItemChanged);

            ppcipItem = _preferenceManager.GetPreferenceItem(PreferenceKey.ENABLE_PPCIP_AUTO_DETECT);
            ppcipItem.PreferenceItemChanged += new EventHandler<PreferenceValueChangedEventArgs>
                (OnEnableAutoDetect_PreferenceItemChanged);

            getPreferenceValueFromDB();
        }

        /// <summary>
        /// Uses this view model's current properties rather than the event arguments. For example,
        /// EnablePPCIP false with EnableAutoDetect true gives AutoDetectSettingEnable false.
        /// </summary>
        private void OnEnablePPCIP_PreferenceItemChanged(object sender, PreferenceValueChangedEventArgs e)
        {
            PPCIPViewModel.Instance.PPCIPSettingEnable = EnablePPCIP;
            PPCIPViewModel.Instance.AutoDetectSettingEnable = EnablePPCIP ? EnableAutoDetect : false;
        }

        /// <summary>
        /// Also checks EnablePPCIP, so a change to the auto-detect item alone cannot enable auto
        /// detection while the main setting is off.
        /// </summary>
        private void OnEnableAutoDetect_PreferenceItemChanged(object sender, PreferenceValueChangedEventArgs e)
        {
            PPCIPViewModel.Instance.AutoDetectSettingEnable = EnablePPCIP ? EnableAutoDetect : false;
        }
        #region 内部接口方法
        public override void SaveAll()
        {
            LogManager.Debug("PPCIPSettingsViewModel::SaveAll enter!");
            // Saves the values as "True" or "False", which getPreferenceValueFromDB parses back.
            SaveChanges(PreferenceKey.ENABLE_PPCIP, EnablePPCIP.ToString());
            SaveChanges(PreferenceKey.ENABLE_PPCIP_AUTO_DETECT, EnableAutoDetect.ToString());
            LogManager.Debug("PPCIPSettingsViewModel::SaveAll exit!");
        }

        private void SaveChanges(PreferenceKey key, string value)
        {
            PreferenceItem item = _preferenceManager.GetPreferenceItem(key);
            item.ChangeValueAndNotify(value, null);
        }
        #endregion

        #region 内部属性
        private bool _enablePPCIP = false;

        private bool _enableAutoDetect = false;
        #endregion

        #region 通知客户端属性变更
        public override void CancelSetting()
        {
            getPreferenceValueFromDB();
        }

        /// <summary>
        /// Boolean.Parse accepts only true or false text (case-insensitive) and throws on null or
        /// any other value. The last two lines push to PPCIPViewModel directly, so the mirror is
        /// set even when no item event fires.
        /// </summary>
        private void getPreferenceValueFromDB()
        {
            String strEnablePPCIP = _preferenceManager.GetPreferenceValue(PreferenceKey.ENABLE_PPCIP);
            EnablePPCIP = Boolean.Parse(strEnablePPCIP);

            strEnablePPCIP = _preferenceManager.GetPreferenceValue(PreferenceKey.ENABLE_PPCIP_AUTO_DETECT);
            EnableAutoDetect = Boolean.Parse(strEnablePPCIP);
           
            PPCIPViewModel.Instance.PPCIPSettingEnable = EnablePPCIP;
            PPCIPViewModel.Instance.AutoDetectSettingEnable = EnablePPCIP ? EnableAutoDetect : false;
        }

        /// <summary>
        /// The setter ignores equal values, so reloading unchanged preferences raises no
        /// notifications.
        /// </summary>
        public bool EnablePPCIP
        {
            get
            {
                return _enablePPCIP;
            }
            set
            {
                if (value != _enablePPCIP)
                {
                    _enablePPCIP = value;
                    OnPropertyChanged("EnablePPCIP");
                    NotifySettingChanged();
                }
            }
        }

        public bool EnableAutoDetect
        {
            get
            {
                return _enableAutoDetect;
            }
            set
            {
                if (value != _enableAutoDetect)
                {
                    _enableAutoDetect = value;
                    OnPropertyChanged("EnableAutoDetect");
                    NotifySettingChanged();
                }
            }

        }
        #endregion
    }
}
