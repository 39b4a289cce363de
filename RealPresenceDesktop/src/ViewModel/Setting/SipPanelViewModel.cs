/*
 * Loads the SIP preferences through an ISettingRetriever into bindable properties, both at
 * construction and on cancel, and writes them back in SaveAll. Each property setter ignores an
 * unchanged value; otherwise it raises a property change and calls NotifySettingChanged. SaveAll
 * first runs CanSave. If required fields are blank, it shows a message box and writes nothing;
 * otherwise it stores every field through its preference item. The two switches are stored as bool
 * strings and parsed back on load.
 */
namespace RealPresenceDesktop.ViewModel.Setting
{
     using RealPresenceDesktop.Model.Preference;
     using System;
     using RealPresenceDesktop.Utilities;

     /// <summary>
     /// This class is the view model for SIP settings.
     /// </summary>
     public class SipPanelViewModel : SettingPanelBaseViewModel
     {
        /// <summary>
        /// Set once by the constructor. It is both the source of the values loaded and the provider
        /// of the preference items written on save.
        /// </summary>
        ISettingRetriever _preferenceManager = null;
        //model
        private bool _enableSipCall = false;
        private bool _sipRegistration = false;
        private string _proxyServer = string.Empty;
        private string _registrarServer = string.Empty;
        private string _transport = string.Empty;
        private string _userName = string.Empty;
        private string _domain = string.Empty;
        private string _authorizationName = string.Empty;
        private string _password = string.Empty;

        /// <summary>
        /// The stored values are applied through the property setters, so notifications fire for
        /// each value that differs from the field defaults above.
        /// </summary>
        public SipPanelViewModel(ISettingRetriever preferenceManager)
        {
            LogManager.Debug("SipPanelViewModel::start!");
            _preferenceManager = preferenceManager;

            getPreferenceValueFromDB();
        }

        /// <summary>
        /// Required fields apply only when SIP calling and server registration are both on:
        /// the registrar server and the user name.
        /// </summary>
        public bool CanSave()
        {
            //SipRegistration
            if (_enableSipCall == true && _sipRegistration == true &&
               _registrarServer.Trim().Equals(""))
            {
                // Example: with SIP calling and registration both on, a registrar of "   " trims
                // to "" and fails here.
                return false;
            }
            //Identity
            else if (_enableSipCall == true && _sipRegistration == true &&
                     _userName.Equals(""))
            {
                // Unlike the registrar check, the user name is compared without trimming, so a
                // name of only spaces passes.
                return false;
            }

            // With either SIP calling or server registration off, blank fields of any kind pass.
            return true;
        }

        public override void SaveAll()
        {
            LogManager.Debug("SipPanelViewModel::SaveAll enter!");

            // Returning here leaves every key untouched, so a failed check never stores only part
            // of the panel.
            if (CanSave() == false)
            {
                LogManager.Error("The required SIP server registration fields are empty");
                string tips = StringUtils.GetString("CALLENIA_SETTING_INPUTCHECK_REQUIRED_SIPFIELDS");
                System.Windows.MessageBox.Show(tips);
                return;
            }

            // bool.ToString gives "True" or "False", which Boolean.Parse in
            // getPreferenceValueFromDB reads back on the next load.
            SaveChanges(PreferenceKey.ENABLE_SIP, _enableSipCall.ToString());
            SaveChanges(PreferenceKey.SIP_SERVER_REGISTRATION, _sipRegistration.ToString());
            // Server addresses are trimmed; the identity fields are stored as typed.
            SaveChanges(PreferenceKey.SIP_PROXY_SERVER, _proxyServer.Trim());
            SaveChanges(PreferenceKey.SIP_REGISTAR_SERVER, _registrarServer.Trim());
            SaveChanges(PreferenceKey.SIP_TRANSPORT, _transport);
            SaveChanges(PreferenceKey.SIP_USERNAME, _userName);
            SaveChanges(PreferenceKey.SIP_DOMAIN, _domain);
            SaveChanges(PreferenceKey.SIP_AUTHORIZATION_NAME, _authorizationName);
            SaveChanges(PreferenceKey.SIP_PASSWORD, _password);

            LogManager.Debug("SipPanelViewModel::SaveAll exit!");
        }

        private void SaveChanges(PreferenceKey key, string value)
        {
            // Writes through the preference item instead of a plain value set, so whatever listens
            // on that item learns of the change.
            PreferenceItem item = _preferenceManager.GetPreferenceItem(key);
            item.ChangeValueAndNotify(value, null);
        }

        public override void CancelSetting()
        {
            // Discards unsaved edits by reloading the stored values. Each field that had been
            // edited raises its notifications again as it reverts.
            getPreferenceValueFromDB();
        }

        private void getPreferenceValueFromDB()
        {
            string enableSip = _preferenceManager.GetPreferenceValue(PreferenceKey.ENABLE_SIP);
            // Boolean.Parse accepts only "true" or "false", ignoring case and surrounding white
            // space. Any other stored text throws FormatException, and null throws
            // ArgumentNullException.
            EnableSipCall = Boolean.Parse(enableSip);

            string sipServerRegistration = _preferenceManager.GetPreferenceValue(PreferenceKey.SIP_SERVER_REGISTRATION);
            SipServerRegistration = Boolean.Parse(sipServerRegistration);

            ProxyServer = _preferenceManager.GetPreferenceValue(PreferenceKey.SIP_PROXY_SERVER);
            RegistrarServer = _preferenceManager.GetPreferenceValue(PreferenceKey.SIP_REGISTAR_SERVER);
            Transport = _preferenceManager.GetPreferenceValue(PreferenceKey.SIP_TRANSPORT);
            UserName = _preferenceManager.GetPreferenceValue(PreferenceKey.SIP_USERNAME);
            Domain = _preferenceManager.GetPreferenceValue(PreferenceKey.SIP_DOMAIN);
            AuthorizationName = _preferenceManager.GetPreferenceValue(PreferenceKey.SIP_AUTHORIZATION_NAME);
            Password = _preferenceManager.GetPreferenceValue(PreferenceKey.SIP_PASSWORD);
        }

        public bool EnableSipCall
        {
            get
            {
                return _enableSipCall;
            }
            set
            {
                // Returning on an equal value keeps a reload of unchanged values from raising any
                // notification.
                if (value == _enableSipCall)
                    return;

                _enableSipCall = value;
                OnPropertyChanged("EnableSipCall");
                NotifySettingChanged();
            }
        }

        public bool SipServerRegistration
        {
            get
            {
                return _sipRegistration;
            }
            set
            {
                if (value == _sipRegistration)
                    return;

                _sipRegistration = value;
                OnPropertyChanged("SipServerRegistration");
                NotifySettingChanged();
            }
        }

        public string ProxyServer
        {
            get
            {
                return _proxyServer;
            }
            set
            {
                if (value == _proxyServer)
                    return;

                // The string setters call NotifySettingChanged before OnPropertyChanged, the
                // reverse of the order used by the two bool setters.
                _proxyServer = value;
                NotifySettingChanged();
                OnPropertyChanged("ProxyServer");
            }
        }

        public string RegistrarServer
        {
            get
            {
                return _registrarServer;
            }
            set
            {
                if (value == _registrarServer)
                    return;

                // CanSave reads this field trimmed and SaveAll stores it trimmed, so surrounding
                // spaces typed here are dropped on save.
                _registrarServer = value;
                NotifySettingChanged();
                OnPropertyChanged("RegistrarServer");
            }
        }

        public string Transport
        {
            get
            {
                return _transport;
            }
            set
            {
                if (value == _transport)
                    return;

                _transport = value;
                NotifySettingChanged();
                OnPropertyChanged("Transport");
            }
        }

        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                if (value == _userName)
                    return;

                // CanSave checks this field only when calling and registration are both on, and
                // SaveAll stores it as typed, spaces included.
                _userName = value;
                NotifySettingChanged();
                OnPropertyChanged("UserName");
            }
        }

        public string Domain
        {
            get
            {
                return _domain;
            }
            set
            {
                if (value == _domain)
                    return;

                _domain = value;
                NotifySettingChanged();
                OnPropertyChanged("Domain");
            }
        }

        public string AuthorizationName
        {
            get
            {
                return _authorizationName;
            }
            set
            {
                if (value == _authorizationName)
                    return;

                _authorizationName = value;
                NotifySettingChanged();
                OnPropertyChanged("AuthorizationName");
            }
        }

        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                if (value == _password)
                    return;

                // Stored as typed, like the other identity fields, with no trimming or check in
                // CanSave.
                _password = value;
                NotifySettingChanged();
                OnPropertyChanged("Password");
            }
        }
     }
}
