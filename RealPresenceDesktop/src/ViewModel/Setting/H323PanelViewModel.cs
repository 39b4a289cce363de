/*
 * Holds the editable H.323 settings for a settings panel. Six values are read from the preference
 * store into backing fields when the panel is built and again on cancel, edited through bindable
 * properties, and written back by SaveAll. Reading goes through the property setters, so each
 * field whose value changes raises a property-change notification and calls NotifySettingChanged.
 * SaveAll runs CanSave first and writes nothing if it fails; otherwise it writes every value, with
 * booleans stored as their ToString text, which getPreferenceValueFromDB later parses back.
 */
namespace RealPresenceDesktop.ViewModel.Setting
{
     using RealPresenceDesktop.Model.Preference;
     using System;
     using RealPresenceDesktop.Utilities;    

     /// <summary>
     /// This class is the view model for H.323 settings.
     /// </summary>
     public class H323PanelViewModel : SettingPanelBaseViewModel
     {
        /// <summary>
        /// Preference store given to the constructor; it is used both to read the stored values and
        /// to fetch the PreferenceItem that each save writes to.
        /// </summary>
        ISettingRetriever _preferenceManager = null;
        //model
        private bool _enableH323Call = false;
        private bool _gkRegistration = false;
        private string _gkAddress = string.Empty;
        private string _h323DisplayName = string.Empty;
        private string _e164Number = string.Empty;
        private string _h323Alias = string.Empty;

        public H323PanelViewModel(ISettingRetriever preferenceManager)     
        {
            LogManager.Debug("H323PanelViewModel::start!");
            _preferenceManager = preferenceManager;

            // Loads through the setters, so any NotifySettingChanged calls made here happen before
            // the constructor returns, before an owner can subscribe to this panel.
            getPreferenceValueFromDB();
        }

        /// <summary>
        /// The gatekeeper rules apply only when both H.323 calling and gatekeeper registration are
        /// on. In that case the address must be non-empty, and at least one of display name, E.164
        /// number and alias must be non-empty. Example: enabled, registration on, address "gk1",
        /// all three identity fields empty gives false; the same values with H.323 off give true.
        /// </summary>
        public bool CanSave()
        {
            //GkRegistration
            if (_enableH323Call == true && _gkRegistration == true &&
               _gkAddress.Equals(""))
            {
                return false;
            }
            //Identity at least one.
            else if (_enableH323Call == true && _gkRegistration == true &&
                     _h323DisplayName.Equals("") && _e164Number.Equals("") &&
                     _h323Alias.Equals(""))
            {
                return false;
            }

            return true;
        }

        public override void SaveAll()
        {
            LogManager.Debug("H323PanelViewModel::SaveAll enter!");

            // When validation fails, the user sees a localized message and no key is written, so
            // the six values are never partly saved.
            if (CanSave() == false)
            {
                LogManager.Error("The required GK registration fields are empty");
                string tips = StringUtils.GetString("CALLENIA_SETTING_INPUTCHECK_REQUIRED_GKFIELDS");
                System.Windows.MessageBox.Show(tips);
                return;
            }
            
            // Boolean.ToString yields "True" or "False", the text Boolean.Parse accepts on reload.
            // Only the gatekeeper address is trimmed; the identity fields are stored exactly as
            // typed.
            SaveChanges(PreferenceKey.ENABLE_H323, _enableH323Call.ToString());
            SaveChanges(PreferenceKey.GK_SERVER_REGISTRATION, _gkRegistration.ToString());
            SaveChanges(PreferenceKey.GK_ADDRESS, _gkAddress.Trim());
            SaveChanges(PreferenceKey.H323_DISPLAYNAME, _h323DisplayName);
            SaveChanges(PreferenceKey.H323_E164_NUMBER, _e164Number);
            SaveChanges(PreferenceKey.H323_ALIAS, _h323Alias);

            LogManager.Debug("H323PanelViewModel::SaveAll exit!");
        }

        private void SaveChanges(PreferenceKey key, string value)
        {
            PreferenceItem item = _preferenceManager.GetPreferenceItem(key);
            // Every key is changed through ChangeValueAndNotify with null as the second argument.
            item.ChangeValueAndNotify(value, null);
        }

        public override void CancelSetting()
        {
            // Reverts unsaved edits by reloading the stored values through the setters.
            getPreferenceValueFromDB();
        }

        private void getPreferenceValueFromDB()
        {
            string enableH323 = _preferenceManager.GetPreferenceValue(PreferenceKey.ENABLE_H323);
            // Boolean.Parse throws on null or on any text other than true or false
            // (case-insensitive), so both boolean keys must hold such text.
            EnableH323Call = Boolean.Parse(enableH323);

            string gkServerRegistration = _preferenceManager.GetPreferenceValue(PreferenceKey.GK_SERVER_REGISTRATION);
            GkServerRegistration = Boolean.Parse(gkServerRegistration);

            GkAddress = _preferenceManager.GetPreferenceValue(PreferenceKey.GK_ADDRESS);
            H323DisplayName = _preferenceManager.GetPreferenceValue(PreferenceKey.H323_DISPLAYNAME);
            E164Number = _preferenceManager.GetPreferenceValue(PreferenceKey.H323_E164_NUMBER);
            H323Alias = _preferenceManager.GetPreferenceValue(PreferenceKey.H323_ALIAS);
        }

        public bool EnableH323Call
        {
            get
            {
                return _enableH323Call;
            }
            set
            {
                // The equality guard means reloading an unchanged value neither notifies the view
                // nor calls NotifySettingChanged; the same pattern is used by every property
                // below.
                if (value == _enableH323Call)
                    return;

                _enableH323Call = value;
                OnPropertyChanged("EnableH323Call");
                NotifySettingChanged();
            }
        }

        public bool GkServerRegistration
        {
            get
            {
                return _gkRegistration;
            }

            set
            {
                if (value == _gkRegistration)
                    return;

                _gkRegistration = value;
                OnPropertyChanged("GkServerRegistration");
                NotifySettingChanged();
            }
        }

        public string GkAddress
        {
            get
            {
                return _gkAddress;
            }
            set
            {
                if (value == _gkAddress)
                    return;

                _gkAddress = value;
                NotifySettingChanged();
                OnPropertyChanged("GkAddress");
            }
        }

        public string H323DisplayName
        {
            get
            {
                return _h323DisplayName;
            }
            set
            {
                if (value == _h323DisplayName)
                    return;

                _h323DisplayName = value;
                NotifySettingChanged();
                OnPropertyChanged("H323DisplayName");
            }
        }
        public string E164Number
        {
            get
            {
                return _e164Number;
            }
            set
            {
                if (value == _e164Number)
                    return;

                _e164Number = value;
                NotifySettingChanged();
                OnPropertyChanged("E164Number");
            }
        }

        public string H323Alias
        {
            get
            {
                return _h323Alias;
            }
            set
            {
                if (value == _h323Alias)
                    return;

                _h323Alias = value;
                NotifySettingChanged();
                OnPropertyChanged("H323Alias");
            }
        }
     }
}
