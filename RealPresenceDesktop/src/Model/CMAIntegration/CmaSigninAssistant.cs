/*
 * Collects CMA sign-in details, stores them as preferences, and turns them into a LoginInfo for
 * the provision manager reached through ModuleContext. Login, SkipLogin and Logout set the
 * ENABLE_CMA preference and call the manager. InitCMAServerConnection does the first, synchronous
 * login from the saved preferences. The server address comes from a DNS SRV lookup on the email's
 * domain, falling back to the typed address on port 443. A password the user chose not to save is
 * kept only in memory in _unsavedPassword and is encrypted when placed in LoginInfo.
 */
using RealPresenceDesktop.Model.Preference;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.XMLAPI.schema;
using System.Windows.Forms;

namespace RealPresenceDesktop.Model.CMAIntegration
{
    public class CMASigninAssistant : ICMASigninAssistant
    {
        public CMASigninAssistant(ISettingRetriever userPreference)
        {
            _userPreference = userPreference;
        }

        /// <summary>
        /// ENABLE_CMA is set and the details saved before the login, because LoginCMAServer checks
        /// that flag and GatherLoginInfo reads the saved preferences. GatherLoginInfo can return
        /// null, in which case the manager stores null and sends nothing.
        /// </summary>
        public void Login(SigninInfo info)
        {
            _userPreference.GetPreferenceItem(PreferenceKey.ENABLE_CMA).ChangeValueAndNotify(true.ToString());
            SaveSigninInfo(info);
            PreferenceNotificationMediatorManager.Instance.NotifyChanges();
            ModuleContext.Instance.CMAConnectionManager.LoginCMAServer(GatherLoginInfo());
        }

        /// <summary>
        /// Clearing the in-memory password means an unsaved password must be entered again.
        /// </summary>
        public void Logout()
        {
            ModuleContext.Instance.CMAConnectionManager.LogoutCMAServer();
            _unsavedPassword = "";
        }

        /// <summary>
        /// ENABLE_CMA is turned off before logging out, so the manager's retry paths stop.
        /// </summary>
        public void SkipLogin()
        {
            _userPreference.GetPreferenceItem(PreferenceKey.ENABLE_CMA).ChangeValueAndNotify(false.ToString());
            PreferenceNotificationMediatorManager.Instance.NotifyChanges();
            ModuleContext.Instance.CMAConnectionManager.LogoutCMAServer();
        }

        /// <summary>
        /// A saved password is stored AES-encrypted. An unsaved one is kept in memory, and the
        /// stored value is blanked.
        /// </summary>
        private void SaveSigninInfo(SigninInfo info)
        {
            _userPreference.GetPreferenceItem(PreferenceKey.CMA_EMAIL).ChangeValueAndNotify(info._email);
            _userPreference.GetPreferenceItem(PreferenceKey.CMA_SERVER_ADDRESS).ChangeValueAndNotify(info._serverAddress);
            _userPreference.GetPreferenceItem(PreferenceKey.CMA_USER_NAME).ChangeValueAndNotify(info._username);
            _userPreference.GetPreferenceItem(PreferenceKey.IS_SAVING_CMA_PASSWORD).ChangeValueAndNotify(info._isSavingPassword.ToString());

            if (info._isSavingPassword)
            {
                _userPreference.GetPreferenceItem(PreferenceKey.CMA_PASSWORD).ChangeValueAndNotify(AESCryptoUtil.Encrypt(info._password));
                _unsavedPassword = null;
            }
            else
            {
                _userPreference.GetPreferenceItem(PreferenceKey.CMA_PASSWORD).ChangeValueAndNotify("");
                _unsavedPassword = info._password;
            }
        }

        /// <summary>
        /// With CMA disabled nothing is required, so the result is true. Otherwise it needs an
        /// address (a resolvable email or a typed server) plus both user name and password.
        /// </summary>
        public bool IsSigninInfoCompleted(SigninInfo info)
        {
            if (bool.Parse(_userPreference.GetPreferenceValue(PreferenceKey.ENABLE_CMA)) == true)
            {
                if (IsCmaAddressInfoComplete(info) && IsCmaUserInfoComplete(info))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }


        public bool ResolveCMAAddressByEmail(string emailAddress, out string resolvedAddress, out int port)
        {
            if (string.IsNullOrEmpty(emailAddress))
            {
                resolvedAddress = "";
                port = -1;
                return false;
            }

            string domain = emailAddress.Substring(emailAddress.IndexOf('@') + 1);
            resolvedAddress = "";
            port = -1;
            if ((!string.IsNullOrEmpty(domain)) && DnsUtil.GetSRVRecord(_cmaConfigSrv + "." + domain, out resolvedAddress, out port))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Built fresh from preferences on each read. A missing IS_SAVING_CMA_PASSWORD value counts
        /// as not saved, so the in-memory password is used.
        /// </summary>
        public SigninInfo CurrentSavedSigninInfo
        {
            get
            {
                SigninInfo info = new SigninInfo();
                info._email = _userPreference.GetPreferenceValue(PreferenceKey.CMA_EMAIL);
                info._serverAddress = _userPreference.GetPreferenceValue(PreferenceKey.CMA_SERVER_ADDRESS);
                info._username = _userPreference.GetPreferenceValue(PreferenceKey.CMA_USER_NAME);
                info._isSavingPassword = false;
                if (_userPreference.GetPreferenceValue(PreferenceKey.IS_SAVING_CMA_PASSWORD) != null)
                {
                    info._isSavingPassword = bool.Parse(_userPreference.GetPreferenceValue(PreferenceKey.IS_SAVING_CMA_PASSWORD));
                }
                if (info._isSavingPassword)
                {
                    info._password = AESCryptoUtil.Decrypt(_userPreference.GetPreferenceValue(PreferenceKey.CMA_PASSWORD));
                }
                else
                {
                    info._password = _unsavedPassword;
                }
                return info;
            }
        }

        /// <summary>
        /// An email counts only if its SRV lookup succeeds, so this check does DNS I/O. A non-empty
        /// typed server address alone is enough.
        /// </summary>
        private bool IsCmaAddressInfoComplete(SigninInfo info)
        {
            string unused;
            int unusedPort;
            if ((!string.IsNullOrEmpty(info._email) && ResolveCMAAddressByEmail(info._email, out unused, out unusedPort)) ||
                (!string.IsNullOrEmpty(info._serverAddress)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private bool IsCmaUserInfoComplete(SigninInfo info)
        {
            if ((!string.IsNullOrEmpty(info._username)) && (!string.IsNullOrEmpty(info._password)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The email SRV lookup wins, and its port comes from the record. Otherwise the typed
        /// address is used with port 443.
        /// </summary>
        private bool GetCmaServerAddress(out string serverAddress, out int port)
        {
            bool result = false;
            serverAddress = null;
            port = 443;
            if (!string.IsNullOrEmpty(_userPreference.GetPreferenceValue(PreferenceKey.CMA_EMAIL)) && ResolveCMAAddressByEmail(_userPreference.GetPreferenceValue(PreferenceKey.CMA_EMAIL), out serverAddress, out port))
            {
                result = true;
            }
            else if (!string.IsNullOrEmpty(_userPreference.GetPreferenceValue(PreferenceKey.CMA_SERVER_ADDRESS)))
            {
                serverAddress = _userPreference.GetPreferenceValue(PreferenceKey.CMA_SERVER_ADDRESS);
                port = 443;
                result = true;
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Returns null unless a user name, a password and an address are all available. The
        /// password is sent encrypted: the saved one is already stored encrypted, and the unsaved
        /// one is encrypted here.
        /// </summary>
        private LoginInfo GatherLoginInfo()
        {
            string cmaServerAddress;
            int cmaServerPort;
            LoginInfo loginInfo = null;
            if (IsCmaUserInfoComplete(CurrentSavedSigninInfo) && GetCmaServerAddress(out cmaServerAddress, out cmaServerPort))
            {
                loginInfo = new LoginInfo();
                loginInfo.serverType = ServerType.CMA;
                loginInfo.deviceType = "RP_DESKTOP";
                loginInfo.model = "Dratavia RealPresence Desktop for Windows";
                loginInfo.serialNumber = ProvisionGuidGenerator.GetSerialNumber(_userPreference.GetPreferenceValue(PreferenceKey.CMA_USER_NAME));
                loginInfo.version = Application.ProductVersion;
                loginInfo.serverAddress = cmaServerAddress;
                loginInfo.port = cmaServerPort;
                loginInfo.userName = _userPreference.GetPreferenceValue(PreferenceKey.CMA_USER_NAME);

                if (bool.Parse(_userPreference.GetPreferenceValue(PreferenceKey.IS_SAVING_CMA_PASSWORD)))
                {
                    loginInfo.password = _userPreference.GetPreferenceValue(PreferenceKey.CMA_PASSWORD);
                }
                else
                {
                    loginInfo.password = AESCryptoUtil.Encrypt(_unsavedPassword);
                }
            }
            return loginInfo;
        }

        public bool InitCMAServerConnection()
        {
            return ModuleContext.Instance.CMAConnectionManager.Startup(GatherLoginInfo());
        }

        private ISettingRetriever _userPreference;
        /// <summary>
        /// SRV service label prefixed to the email's domain.
        /// </summary>
        private readonly string _cmaConfigSrv = "_cmaconfig._tcp";
        /// <summary>
        /// Password not written to preferences: null once a password is saved, and "" after logout.
        /// </summary>
        private string _unsavedPassword;
    }

    /// <summary>
    /// Field holder passed between the sign-in form and the assistant; _password holds plain text.
    /// </summary>
    public class SigninInfo
    {
        public string _email;
        public string _serverAddress;
        public string _username;
        public string _password;
        public bool _isSavingPassword;
    }
}
