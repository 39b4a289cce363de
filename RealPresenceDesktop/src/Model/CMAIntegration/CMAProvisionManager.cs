/*
 * Drives sign-in to the CMA provisioning server and keeps a public connection status that mirrors
 * the connector's status. Startup hooks the connector's status and data events and then logs in
 * synchronously. LoginCMAServer, ReloginCMA and RetryAction log in asynchronously, and Stop logs
 * out and unhooks. The re-login flag is read and written only under _loginStatusLock. A login
 * asked for while the connector is still Connecting is deferred: the flag is set, and
 * OnConnectionStatusChanged replays the login once connecting ends. Provisioned data is parsed
 * into _provisionData, exposed through ProvisionDataRetriever, and reverted to defaults on logout.
 */
using RealPresenceDesktop.Model.ErrorManager;
using RealPresenceDesktop.Model.LDAP;
using RealPresenceDesktop.Model.ServerConnectionManage;
using RealPresenceDesktop.Model.Preference;
using RealPresenceDesktop.ServiceEngine.CMAIntergrationEngine;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.XMLAPI.schema;
using System;
using System.Threading;
using Monitor = System.Threading.Monitor;

namespace RealPresenceDesktop.Model.CMAIntegration
{
    public class CMAProvisionManager
    {
        /// <summary>
        /// The connector and the device-event sender share one engine; the connector's events are
        /// not hooked until Startup.
        /// </summary>
        public CMAProvisionManager(ICMAProvisionEngine engine, ICMAProvisionEventDispatcher eventDispatcher, ISettingRetriever userPreference)
        {
            _connector = new CMAServerConnector(engine, eventDispatcher);
            _userPreference = userPreference;
            _deviceEventSender = new ProvisionDeviceEnvetSender(engine);
        }

        public ISettingRetriever ProvisionDataRetriever
        {
            get { return _provisionData.SettingRetriever; }
        }

        public bool InitialDefaultProvisionData()
        {
            _provisionData.InitDefaultValue();
            return true;
        }

        /// <summary>
        /// Handlers are hooked before the synchronous login so the status and data events it
        /// triggers are not missed. Returns true whether or not a login was attempted.
        /// </summary>
        public bool Startup(LoginInfo info)
        {
            _connector.ConnectionStatus.ConnectionStatusChanged += OnConnectionStatusChanged;
            _connector.ProvisionDataArrived += OnProvisionDataArrived;
            SyncLoginCMAServer(info);

            return true;
        }

        /// <summary>
        /// Logs out before unhooking; the handlers are removed even when LogoutCMAServer skips the
        /// logout because the mirrored status is Connecting.
        /// </summary>
        public void Stop()
        {
            LogoutCMAServer();
            _connector.ConnectionStatus.ConnectionStatusChanged -= OnConnectionStatusChanged;
            _connector.ProvisionDataArrived -= OnProvisionDataArrived;
        }

        /// <summary>
        /// Reconnects with the last stored login only while ENABLE_CMA is true.
        /// OnConnectionStatusChanged turns that preference off on Disconnected, so after a failure
        /// this does nothing until sign-in turns it back on. bool.Parse throws if the stored value
        /// is not a boolean string.
        /// </summary>
        public void RetryAction()
        {
            if (bool.Parse(_userPreference.GetPreferenceValue(PreferenceKey.ENABLE_CMA)) == true)
            {
                if (_currentLoginInfo != null)
                {
                    _connector.AsyncConnect(_currentLoginInfo);
                }
            }
        }

        /// <summary>
        /// Asynchronous login gated by ENABLE_CMA. The info is stored even when null, and
        /// ReloginCMA and RetryAction reuse whatever was stored.
        /// </summary>
        public void LoginCMAServer(LoginInfo info)
        {
            if (bool.Parse(_userPreference.GetPreferenceValue(PreferenceKey.ENABLE_CMA)) == true)
            {
                _currentLoginInfo = info;
                // TryEnter drops the request with a warning instead of blocking when another
                // thread holds the lock. Monitor is re-entrant, so calls from
                // OnConnectionStatusChanged, which already holds the lock on the same thread, get
                // through.
                if (Monitor.TryEnter(_loginStatusLock))
                {
                    try
                    {
                        LogManager.Debug("ENTER CMAProvisionManager::LoginCMAServer, current connection status is {0}", _cmaConnectionStatus.Status.ToString());
                        // A second connect is not started while the connector is Connecting. The
                        // flag makes OnConnectionStatusChanged repeat this login with the stored
                        // info once the status moves off Connecting.
                        if (_connector.ConnectionStatus.Status == ServerConnectionStatus.Connecting)
                        {
                            LogManager.Debug("CMAProvisionManager: set re-login flag to true!");
                            _isToReSignin = true;
                            return;
                        }
                    }
                    finally
                    {
                        Monitor.Exit(_loginStatusLock);
                    }
                }
                else
                {
                    LogManager.Warn("CMAProvisionManager::LoginCMAServer can not sart login during status changing!");
                    return;
                }
                // The connect runs after this lock is released; AsyncConnect then takes the
                // connector's own lock.
                if (info != null)
                {
                    _connector.AsyncConnect(info);
                }
            }
        }

        /// <summary>
        /// While the mirrored status is Connecting, logout is skipped and any pending re-login is
        /// cancelled. The stored info, the connection and the provision data are left as they are.
        /// </summary>
        public void LogoutCMAServer()
        {

            try
            {
                Monitor.Enter(_loginStatusLock);
                LogManager.Debug("ENTER CMAProvisionManager::LogoutCMAServer, current connection status is {0}", _cmaConnectionStatus.Status.ToString());
                if (_cmaConnectionStatus.Status == ServerConnectionStatus.Connecting)
                {
                    LogManager.Debug("CMAProvisionManager: set re-login flag to true!");
                    _isToReSignin = false;
                    return;
                }
            }
            finally
            {
                Monitor.Exit(_loginStatusLock);
            }
            // Clearing the stored info makes ReloginCMA and RetryAction no-ops until the next
            // login.
            _currentLoginInfo = null;
            _connector.Disconnect();
            _provisionData.RevertToDefaultValue();
        }

        /// <summary>
        /// Used only by Startup; blocks in SyncConnect until the connector's wait ends.
        /// </summary>
        private void SyncLoginCMAServer(LoginInfo info)
        {
            if (bool.Parse(_userPreference.GetPreferenceValue(PreferenceKey.ENABLE_CMA)) == true)
            {              
                if (info != null)
                {
                    _currentLoginInfo = info;
                    _connector.SyncConnect(info);
                }
            }
        }

        public IServerConnectionStatusIndicator CMAServerConnectionStatus
        {
            get { return _cmaConnectionStatus; }
        }

        /// <summary>
        /// Runs for each status change of the connector and handles, in this order: replaying a
        /// deferred login, retrying under another device type, or mirroring the new status.
        /// </summary>
        private void OnConnectionStatusChanged(object sender, EventArgs args)
        {
            LogManager.Debug("ENTER CMAProvisionManager::OnConnectionStatusChanged, new connection status is {0}", _connector.ConnectionStatus.Status.ToString());

            try
            {
                Monitor.Enter(_loginStatusLock);
                // A deferred login takes priority: this change is not copied to
                // _cmaConnectionStatus, and the replayed login moves the connector back to
                // Connecting.
                if (_connector.ConnectionStatus.Status != ServerConnectionStatus.Connecting && _isToReSignin == true)
                {
                    LogManager.Debug("CMAProvisionManager: re-login CMA due to re-login flag is {0}, connection status is {1}!", _isToReSignin.ToString(), _connector.ConnectionStatus.Status.ToString());
                    _isToReSignin = false;
                    LoginCMAServer(_currentLoginInfo);

                    return;
                }
                // Retries once under device type RP_MOBILE when the connector goes Disconnected
                // with error code 10007 while the mirror still shows Connecting. After the switch
                // the deviceType check fails, so a second 10007 falls through and is reported. The
                // stored LoginInfo itself is changed, so later relogins keep the new type.
                if (_currentLoginInfo != null && _connector.ConnectionStatus.ErrorMessage != null && !_currentLoginInfo.deviceType.Equals("RP_MOBILE") && _cmaConnectionStatus.Status == ServerConnectionStatus.Connecting && _connector.ConnectionStatus.Status == ServerConnectionStatus.Disconnected && _connector.ConnectionStatus.ErrorMessage.ErrorCode == 10007)
                {
                    _currentLoginInfo.deviceType = "RP_MOBILE";
                    _currentLoginInfo.model = "Dratavia RealPresence Desktop for Windows";
                    LoginCMAServer(_currentLoginInfo);
                    return;
                }
                if (_currentLoginInfo != null)
                {
                    _cmaConnectionStatus.ServerAddress = _currentLoginInfo.serverAddress;
                }
                // Device events for SIP, gatekeeper and LDAP state are sent only while connected.
                // Start and Stop ignore repeated calls.
                if ((_connector.ConnectionStatus.Status == ServerConnectionStatus.Connected))
                {
                    _deviceEventSender.Start();
                }
                else
                {
                    _deviceEventSender.Stop();
                }

                // The error is copied before the status, so it is already in place when the
                // mirrored status changes.
                _cmaConnectionStatus.ErrorMessage = _connector.ConnectionStatus.ErrorMessage;
                _cmaConnectionStatus.Status = _connector.ConnectionStatus.Status;

                // A disconnect switches ENABLE_CMA off and pushes the change, so RetryAction and
                // LoginCMAServer stop reconnecting until sign-in enables it again.
                if (_cmaConnectionStatus.Status == ServerConnectionStatus.Disconnected)
                {
                    _userPreference.GetPreferenceItem(PreferenceKey.ENABLE_CMA).ChangeValueAndNotify(false.ToString());
                    PreferenceNotificationMediatorManager.Instance.NotifyChanges();
                    LogManager.Info("CMA server connecting failed.");
                    if (_cmaConnectionStatus.ErrorMessage != null)
                    {
                        Console.WriteLine("{0}", _cmaConnectionStatus.ErrorMessage.Dump());
                    }
                }
                if (_cmaConnectionStatus.Status == ServerConnectionStatus.Connected)
                {
                    LogManager.Info("CMA server connected.");
                }
                if (_cmaConnectionStatus.Status == ServerConnectionStatus.Connecting)
                {
                    LogManager.Info("CMA server connecting......");
                }
            }
            finally
            {
                Monitor.Exit(_loginStatusLock);
            }
        }

        /// <summary>
        /// Does nothing after LogoutCMAServer has cleared the stored info.
        /// </summary>
        public void ReloginCMA()
        {
            if (_currentLoginInfo != null)
            {
                LoginCMAServer(_currentLoginInfo);
            }
        }

        /// <summary>
        /// While a re-login is pending, the result is dropped because it belongs to the login being
        /// replaced.
        /// </summary>
        private void OnProvisionDataArrived(object sender, EventArgs args)
        {
            try
            {
                Monitor.Enter(_loginStatusLock);
                if (_isToReSignin == false)
                {
                    _provisionData.ParseProvisionResult(_connector.ProvisionResult);
                }
            }
            finally
            {
                Monitor.Exit(_loginStatusLock);
            }
        }

        /// <summary>
        /// Parsed provision settings: filled by ParseProvisionResult and reset to defaults on
        /// logout.
        /// </summary>
        private CMAProvisionData _provisionData = new CMAProvisionData();
        private CMAServerConnector _connector;
        private ProvisionDeviceEnvetSender _deviceEventSender;
        /// <summary>
        /// Status shown to callers; it is copied from the connector only in
        /// OnConnectionStatusChanged, so it can lag behind the connector.
        /// </summary>
        private ServerConnectionStatusIndicator _cmaConnectionStatus = new ServerConnectionStatusIndicator();
        /// <summary>
        /// Set when a login is asked for during Connecting; read and written under
        /// _loginStatusLock.
        /// </summary>
        private bool _isToReSignin = false;
        private ISettingRetriever _userPreference;
        /// <summary>
        /// Last login details, reused by relogin, retry and the device-type retry, and cleared on
        /// logout.
        /// </summary>
        private LoginInfo _currentLoginInfo;
        /// <summary>
        /// Serializes login, logout, status mirroring and data parsing.
        /// </summary>
        private object _loginStatusLock = new object();
    }
}
