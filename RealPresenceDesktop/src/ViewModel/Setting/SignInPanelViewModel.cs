/*
 * Backs the CMA sign-in page. It loads email, server address, user name, password and the
 * save-password flag from the user preferences, passing the stored password through
 * AESCryptoUtil.Decrypt. It keeps email and server address in step with later preference changes,
 * and can resolve the server address from the email. It also builds a SigninInfo for the
 * assistant's Login call. Changes in the CMA connection status are mapped onto the visibility of a
 * cover image and an error message.
 */
namespace RealPresenceDesktop.ViewModel.Setting
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using RealPresenceDesktop.Model.CMAIntegration;
    using System.Windows;
    using System.Windows.Input;
    using RealPresenceDesktop.Model.Preference;
    using RealPresenceDesktop.Utilities;
    using RealPresenceDesktop.Model.ServerConnectionManage;

    /// <summary>
    /// The class is the view model for SignIn.
    /// </summary>
    class SignInPanelViewModel : CallSessionViewModelBase
    {
        #region private data related with model
        /// <summary>
        /// One SigninInfo instance, refilled and passed to Login on every sign-in attempt.
        /// </summary>
        private SigninInfo _signInfo;
        private ICMASigninAssistant _cmaSigninAssistant;
        private ISettingRetriever _preferenceManager;
        #endregion

        #region MVVM data bindings
        private string _email;
        private bool _isServerAddrReadOnly = false;
        private string _serverAddress;
        private string _userName;
        private string _password;
        private bool _enableSavePassword;
        /// <summary>
        /// Text bound to the error label; it is updated only when a failed status carries an error
        /// message.
        /// </summary>
        private string _registeErrorMsg = "";
        private Visibility _registeErrorMsgVisibility = Visibility.Collapsed;
        /// <summary>
        /// Starts Hidden, and is made Visible only while the status is Connecting.
        /// </summary>
        private Visibility _coverImageVisibility = Visibility.Hidden;

        #endregion

        public SignInPanelViewModel()
        {
            LogManager.Debug("SignInPanelViewModel::start!");
            _signInfo = new SigninInfo();

            // obtain the CMA settings from UserPreference
            _preferenceManager = ModuleContext.Instance.UserPreferenceRetriever;
            _cmaSigninAssistant = ModuleContext.Instance.CmaSigninAssistant;

            // Stored values are loaded before any change handlers are attached, so this initial
            // load cannot trigger them.
            getPreferenceValueFromDB();

            registerEvent();
        }

        #region Listen to events
        private void registerEvent()
        {
            LogManager.Debug("SignInPanelViewModel::registerEvent  start!");
            PreferenceItem emailItem = _preferenceManager.GetPreferenceItem(PreferenceKey.CMA_EMAIL);
            // Each handler is attached only when the preference store returns an item for the key.
            if(emailItem!= null)
                emailItem.PreferenceItemChanged += OnEmailChanged;

            PreferenceItem serverAddItem = _preferenceManager.GetPreferenceItem(PreferenceKey.CMA_SERVER_ADDRESS);
            if(serverAddItem!= null)
                serverAddItem.PreferenceItemChanged += OnServerAddressChanged;

            // Status changes from the CMA connection manager are routed through CMAStatusChanged.
            ModuleContext.Instance.CMAConnectionManager.CMAServerConnectionStatus.ConnectionStatusChanged += new EventHandler(cmaConnectionStatusChanged);

            base.registerEvents();
            LogManager.Debug("SignInPanelViewModel::registerEvent  end!");
        }

        /// <summary>
        /// Rereads the stored email instead of using the event arguments.
        /// </summary>
        private void OnEmailChanged(object sender, PreferenceValueChangedEventArgs args)
        {
            Email = _preferenceManager.GetPreferenceValue(PreferenceKey.CMA_EMAIL);
        }

        private void OnServerAddressChanged(object sender, PreferenceValueChangedEventArgs args)
        {
            ServerAddress = _preferenceManager.GetPreferenceValue(PreferenceKey.CMA_SERVER_ADDRESS);
        }

        private void cmaConnectionStatusChanged(object sender, EventArgs e)
        {
            CMAStatusChanged();
        }
        #endregion

        #region call back function for Events
        /// <summary>
        /// this function controls UI workflow.
        /// </summary>
        public void CMAStatusChanged()
        {
            LogManager.Debug("SignInPanelViewModel::CMAStatusChanged start!");
            // Connecting shows the cover image and Connected hides it. Any other status is treated
            // as a failure.
            if (ModuleContext.Instance.CMAConnectionManager.CMAServerConnectionStatus.Status == ServerConnectionStatus.Connecting)
            {
                OnConnectingCMA();
            }
            else if (ModuleContext.Instance.CMAConnectionManager.CMAServerConnectionStatus.Status == ServerConnectionStatus.Connected)
            {
                OnRegisteCMASuccess();
            }
            else
            {
                OnRegisteCMAFailed();
            }
            LogManager.Debug("SignInPanelViewModel::CMAStatusChanged end!");
        }
        #endregion

        #region property refresh
        /// <summary>
        /// Refresh the page with stored account information when display the page
        /// </summary>
        public void refreshData()
        {
            getPreferenceValueFromDB();
            // Uses Hidden, which keeps the label's layout space, while skipSignIn uses Collapsed,
            // which removes it.
            RegisteErrorMsgVisibility = Visibility.Hidden;
        }

        /// <summary>
        /// get preference value
        /// </summary>
        private void getPreferenceValueFromDB()
        {
            Email = _preferenceManager.GetPreferenceValue(PreferenceKey.CMA_EMAIL);
            ServerAddress = _preferenceManager.GetPreferenceValue(PreferenceKey.CMA_SERVER_ADDRESS);
            UserName = _preferenceManager.GetPreferenceValue(PreferenceKey.CMA_USER_NAME);
            // Passes the stored password text through AESCryptoUtil.Decrypt before showing it, so
            // the field is bound to the decrypted form.
            Password = AESCryptoUtil.Decrypt(_preferenceManager.GetPreferenceValue(PreferenceKey.CMA_PASSWORD));
            string isSavingupassword = _preferenceManager.GetPreferenceValue(PreferenceKey.IS_SAVING_CMA_PASSWORD);
            // A missing save-password flag means false. Text that is present goes to
            // Boolean.Parse, which accepts true or false in any case and throws on anything else.
            if (isSavingupassword != null)
            {
                EnableSavePassword = Boolean.Parse(isSavingupassword);
            }
            else
            {
                EnableSavePassword = false;
            }
        }
        #endregion

        #region Commands
        public ICommand ResolveAddressCommand
        {
            get
            {
                return new RelayCommand(param => this.resolveServerAddress());
            }
        }

        public ICommand SkipCommand
        {
            get
            {
                return new RelayCommand(param => this.skipSignIn());
            }
        }

        public ICommand RegisteCommand
        {
            get
            {
                // Sign-in is enabled only when server address, user name and password are all
                // non-empty; email is not required.
                return new RelayCommand(param => this.RegisteCMA(), param => this.IsSignInInfoCompleted());
            }
        }

        private void resolveServerAddress()
        {
            LogManager.Debug("SignInPanelViewModel::resolveServerAddress  start!");
            string serverAddress;
            int serverPort;
            // The resolved port is received but not used in this method.
            if (_cmaSigninAssistant.ResolveCMAAddressByEmail(_email, out serverAddress, out serverPort)) // Resolve success
            {
                // On success the address field becomes read-only and shows the resolved address.
                ServerAddrReadOnly = true;
                ServerAddress = serverAddress;
            }
            else // Resolve failed
            {
                // On failure the stored address is restored and the field is made editable again.
                ServerAddress = _preferenceManager.GetPreferenceValue(PreferenceKey.CMA_SERVER_ADDRESS);
                ServerAddrReadOnly = false;
            }
            LogManager.Debug("SignInPanelViewModel::resolveServerAddress  end!");
        }

        private void skipSignIn()
        {
            // After the assistant's SkipLogin, any unsaved edits on the page are replaced by the
            // stored values and the error message is collapsed.
            _cmaSigninAssistant.SkipLogin();
            // Refresh the page with original values when user clicks the button of "Skip"
            getPreferenceValueFromDB();
            RegisteErrorMsgVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Register to CMA server
        /// </summary>
        private void RegisteCMA()
        {
            _cmaSigninAssistant.Login(getSignInInfo());
        }

        /// <summary>
        /// Refills the shared _signInfo from the current properties and returns that same object.
        /// </summary>
        private SigninInfo getSignInInfo()
        {
            LogManager.Debug("SignInPanelViewModel::getSignInInfo  start!");
            _signInfo._email = Email;
            // The server address is trimmed in the backing field itself, so the ServerAddress read
            // on the next line returns the trimmed value.
            _serverAddress = _serverAddress.Trim();
            _signInfo._serverAddress = ServerAddress;
            // Normalizes _userName in place before UserName is copied.
            trimUserName();
            _signInfo._username = UserName;
            _signInfo._password = Password;
            _signInfo._isSavingPassword = EnableSavePassword;
            LogManager.Debug("SignInPanelViewModel::getSignInInfo  end!");
            return _signInfo;
        }

        /// <summary>
        /// Trim the userName if there exists space in the front of userName and behind of domain.
        /// This would make sense if user input something like domain\ + space + username.
        /// </summary>
        private void trimUserName()
        {
            _userName = _userName.Replace("/", "\\");
            _userName = _userName.Trim();
            if (_userName.Contains(@"\"))
            {
                int index = _userName.IndexOf('\\');
                int adjustindex = index + 1;
                // The length check stops the loop when the backslash is the last character, as in
                // "DOMAIN\".
                while (adjustindex < _userName.Length && _userName[adjustindex] == ' ')
                {
                    _userName = _userName.Remove(adjustindex, 1);
                }
            }
        }

        /// <summary>
        /// Used as the can-execute predicate of RegisteCommand; null and empty strings both count
        /// as missing.
        /// </summary>
        private bool IsSignInInfoCompleted()
        {
            if (!String.IsNullOrEmpty(ServerAddress)
                && !String.IsNullOrEmpty(UserName)
                && !String.IsNullOrEmpty(Password))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Public entry that runs the same address resolution as ResolveAddressCommand.
        /// </summary>
        public void setServerAddrReadOnlyValue()
        {
            resolveServerAddress();
        }
        #endregion

        #region Database data
        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                if (_email != value)
                {
                    _email = value;
                    OnPropertyChanged("Email");
                }
            }
        }

        public string ServerAddress
        {
            get
            {
                return _serverAddress;
            }
            set
            {
                if (_serverAddress != value)
                {
                    _serverAddress = value;
                    OnPropertyChanged("ServerAddress");
                }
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
                if (_userName != value)
                {
                    _userName = value;
                    OnPropertyChanged("UserName");
                }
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
                if (_password != value)
                {
                    _password = value;
                    OnPropertyChanged("Password");
                }
            }
        }

        public bool EnableSavePassword
        {
            get
            {
                return _enableSavePassword;
            }
            set
            {
                if (_enableSavePassword != value)
                {
                    _enableSavePassword = value;
                    OnPropertyChanged("EnableSavePassword");
                }
            }
        }
        #endregion

        #region UI specific properties
        public bool ServerAddrReadOnly
        {
            get
            {
                return _isServerAddrReadOnly;
            }

            set
            {
                if (_isServerAddrReadOnly != value)
                {
                    _isServerAddrReadOnly = value;
                    OnPropertyChanged("ServerAddrReadOnly");
                }
            }
        }

        public string RegisteErrorMsg
        {
            get
            {
                return _registeErrorMsg;
            }
            set
            {
                if (_registeErrorMsg != value)
                {
                    _registeErrorMsg = value;
                    OnPropertyChanged("RegisteErrorMsg");
                }
            }
        }

        public Visibility RegisteErrorMsgVisibility
        {
            get
            {
                return _registeErrorMsgVisibility;
            }
            set
            {
                if (_registeErrorMsgVisibility != value)
                {
                    _registeErrorMsgVisibility = value;
                    OnPropertyChanged("RegisteErrorMsgVisibility");
                }
            }
        }

        public Visibility CoverImageVisibility
        {
            get
            {
                return _coverImageVisibility;
            }
            set
            {
                if (_coverImageVisibility != value)
                {
                    _coverImageVisibility = value;
                    OnPropertyChanged("CoverImageVisibility");
                }
            }
        }

        /// <summary>
        /// When Registing CMA event, clear RegisteErrorMsg
        /// show the cover image
        /// </summary>
        public void OnConnectingCMA()
        {
            // While a connection is in progress, any earlier error is collapsed and the cover
            // image is shown.
            RegisteErrorMsgVisibility = Visibility.Collapsed;
            CoverImageVisibility = Visibility.Visible;
        }

        /// <summary>
        /// When Registe success event, clear RegisteErrorMsg
        /// hide the cover image
        /// </summary>
        public void OnRegisteCMASuccess()
        {
            RegisteErrorMsgVisibility = Visibility.Collapsed;
            CoverImageVisibility = Visibility.Hidden;
        }

        /// <summary>
        /// When Registe failed event, show RegisteErrorMsg, update the reason.
        /// hide the cover image
        /// </summary>
       public void OnRegisteCMAFailed()
       {
           // The cover image is hidden even when the status carries no error message.
           CoverImageVisibility = Visibility.Hidden;

           IServerConnectionStatusIndicator conStatus = ModuleContext.Instance.CMAConnectionManager.CMAServerConnectionStatus;
           // With no error message, the error text and its visibility stay as they were.
           if (conStatus.ErrorMessage != null)
           {
               RegisteErrorMsg = conStatus.ErrorMessage.BreifMessage;
               RegisteErrorMsgVisibility = Visibility.Visible;
           }
       }
        #endregion
       }
}
