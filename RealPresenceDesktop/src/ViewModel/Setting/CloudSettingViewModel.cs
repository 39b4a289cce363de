/*
 * Edits the cloud account name and password. The constructor and CancelSetting load both values
 * from preferences through the property setters, which notify only when a value changes. SaveAll
 * writes both values back through their preference items.
 */
using RealPresenceDesktop.Model.Preference;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.ViewModel.Setting
{
    public class CloudSettingViewModel : SettingPanelBaseViewModel
    {
        private ISettingRetriever _preferenceManager;

        /// <summary>
        /// The retriever is logged as null or not before it is used, since getPreferenceValueFromDB
        /// dereferences it immediately.
        /// </summary>
        public CloudSettingViewModel(ISettingRetriever preferenceManager)
        {
            LogManager.Debug("CloudSettingViewModel constructor"+ (preferenceManager == null ? "SettingRetriver == null" : "SettingRetriver != null"));
            _preferenceManager = preferenceManager;
            getPreferenceValueFromDB();
        }

        #region 内部接口方法
        /// <summary>
        /// Writes the name first, then the password, each through its own preference item.
        /// </summary>
        public override void SaveAll()
        {
            LogManager.Debug("Save cloud settings begin.");
            SaveChanges(PreferenceKey.CLOUD_ACCOUNT_NAME, _cloudAccountName);
            // The password is passed as is; it may be null, for example when the preference returned
            // null.
            SaveChanges(PreferenceKey.CLOUD_ACCOUNT_PASSWORD,_cloudAccountPassword);
            LogManager.Debug("Save cloud settings finished.");
        }

        /// <summary>
        /// Looks up the item for the key and lets ChangeValueAndNotify apply the new value.
        /// </summary>
        private void SaveChanges(PreferenceKey key, string value)
        {
            PreferenceItem item = _preferenceManager.GetPreferenceItem(key);
            item.ChangeValueAndNotify(value, null);
        }
        #endregion

        #region 内部属性
        private string _cloudAccountName;

        private string _cloudAccountPassword;
        #endregion

        #region 通知客户端属性变更
        public override void CancelSetting()
        {
            getPreferenceValueFromDB();
        }

        /// <summary>
        /// Assigns through the properties rather than the fields, so loading or cancelling raises
        /// change notifications whenever the stored values differ from the edited ones.
        /// </summary>
        private void getPreferenceValueFromDB()
        {
            CloudAccountName = _preferenceManager.GetPreferenceValue(PreferenceKey.CLOUD_ACCOUNT_NAME);
            CloudAccountPassword = _preferenceManager.GetPreferenceValue(PreferenceKey.CLOUD_ACCOUNT_PASSWORD);

        }

        public string CloudAccountName
        {
            get
            {
                return _cloudAccountName;
            }
            set
            {
                if (value != _cloudAccountName)
                {
                    _cloudAccountName = value;
                    NotifySettingChanged();
                    OnPropertyChanged("CloudAccountName");
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged before NotifySettingChanged, the reverse of CloudAccountName.
        /// </summary>
        public string CloudAccountPassword
        {
            get
            {
                return _cloudAccountPassword;
            }
            set
            {
                if (value != _cloudAccountPassword)
                {
                    _cloudAccountPassword = value;
                    OnPropertyChanged("CloudAccountPassword");
                    NotifySettingChanged();
                }
            } 
        }
        #endregion
    }
}
