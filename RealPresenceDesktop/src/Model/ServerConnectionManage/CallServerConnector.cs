/*
 * Tracks SIP and H.323 gatekeeper registration for the call-control service, and shows each as its
 * own status indicator. Start points the call control manager at the provisioning file, asks it to
 * reload, and subscribes to register-status events. Each event first stores an error message on
 * the indicator for its call type when the state is Offline. It then maps the registration state
 * to Connected, Connecting or Disconnected and sets that indicator. Restart reloads and forces
 * Disconnected on any protocol that is disabled or not set to register. Stop unsubscribes and
 * forces both indicators to Disconnected.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using RealPresenceDesktop.ServiceEngine;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.XMLAPI;
using RealPresenceDesktop.XMLAPI.schema;
using RealPresenceDesktop.XMLAPI.request;
using RealPresenceDesktop.Model.Preference;
using RealPresenceDesktop.Model.ErrorManager;
using System.Windows.Media.Effects;

namespace RealPresenceDesktop.Model.ServerConnectionManage
{
    internal class CallServerConnector
    {
        /// <summary>
        /// Changed only by register events for CallType.SIP, by Restart and by Stop.
        /// </summary>
        ServerConnectionStatusIndicator _sipServerConnectionMonitor;

        ServerConnectionStatusIndicator _gkServerConnectionMonitor;

        string _provisionDataFilePath;

        /// <summary>
        /// Both indicators start out Disconnected, which is their default. The path is kept so that
        /// Start and Restart can hand it to call control each time.
        /// </summary>
        public CallServerConnector(string provisionDataFilePath)
        {
            _sipServerConnectionMonitor = new ServerConnectionStatusIndicator();
            _gkServerConnectionMonitor = new ServerConnectionStatusIndicator();
            _provisionDataFilePath = provisionDataFilePath;
        }

        /// <summary>
        /// The path is set before ConfigChanged so that the reload reads this provisioning file and
        /// not an earlier one.
        /// </summary>
        void NotifyCallControlReconnect()
        {
            ICallControlManager callControlManager = ServiceEngineFactory.Instance().GetCallControlManager();
            callControlManager.SetConfigFilePath(_provisionDataFilePath);
            callControlManager.ConfigChanged();
        }

        /// <summary>
        /// Always returns true. Indicator updates begin only once this subscription is in place.
        /// </summary>
        public bool Start()
        {
            NotifyCallControlReconnect();
            ICallControlManagerEventDispatcher eventDispatcher = ServiceEngineFactory.Instance().GetCallControlManagerEventDispatcher();
            eventDispatcher.CallServerRegisterStatusChanged += onCallServerRegisterStatusChanged;

            return true;
        }

        /// <summary>
        /// Does not subscribe again and relies on the handler added by Start. A protocol that is
        /// enabled and registering keeps its current status until the next register event.
        /// </summary>
        public void Restart()
        {
            NotifyCallControlReconnect();
            string enableSip   = ModuleContext.Instance.PreferenceInflux.PreferenceInfluxRetriever.GetPreferenceValue(PreferenceKey.ENABLE_SIP);
            string isSipReg = ModuleContext.Instance.PreferenceInflux.PreferenceInfluxRetriever.GetPreferenceValue(PreferenceKey.SIP_SERVER_REGISTRATION);
            // bool.Parse accepts only "True" or "False" (any case, surrounding whitespace
            // allowed). It throws on other text and on null, so a malformed preference aborts
            // Restart before H.323 is checked.
            if (!bool.Parse(enableSip) || !bool.Parse(isSipReg)) {
                _sipServerConnectionMonitor.Status = ServerConnectionStatus.Disconnected;
            }

            string enableH323 = ModuleContext.Instance.PreferenceInflux.PreferenceInfluxRetriever.GetPreferenceValue(PreferenceKey.ENABLE_H323);
            string isH323Reg = ModuleContext.Instance.PreferenceInflux.PreferenceInfluxRetriever.GetPreferenceValue(PreferenceKey.GK_SERVER_REGISTRATION);
            if (!bool.Parse(enableH323) || !bool.Parse(isH323Reg)) {
                _gkServerConnectionMonitor.Status = ServerConnectionStatus.Disconnected;
            }
        }

        /// <summary>
        /// The handler is removed first, so register events that come later cannot overwrite the
        /// Disconnected values set here.
        /// </summary>
        public void Stop()
        {
            ICallControlManagerEventDispatcher eventDispatcher = ServiceEngineFactory.Instance().GetCallControlManagerEventDispatcher();
            eventDispatcher.CallServerRegisterStatusChanged -= onCallServerRegisterStatusChanged;
            _gkServerConnectionMonitor.Status = ServerConnectionStatus.Disconnected;
            _sipServerConnectionMonitor.Status = ServerConnectionStatus.Disconnected;
        }

        public IServerConnectionStatusIndicator GetSipServerConnectionMonitor() {
            return _sipServerConnectionMonitor;
        }

        public IServerConnectionStatusIndicator GetGkServerConnectionMonitor() {
            return _gkServerConnectionMonitor;
        }

        /// <summary>
        /// The error message is stored before Status changes. Status subscribers run later through
        /// the UI dispatcher, so they see the message that belongs to this Offline event.
        /// </summary>
        void onCallServerRegisterStatusChanged(object sender, CallServerRegisterStatusChangedEventArgs args)
        {
            RegStateChangedReq regStatus = args.RegisterStatus;
            RetrieveErrorMessage(regStatus);
            ServerConnectionStatus regStatusIndictor;
            // Online maps to Connected and Inline to Connecting; Offline and any other state map
            // to Disconnected.
            if (regStatus.regState == RegState.Online)
            {
                regStatusIndictor = ServerConnectionStatus.Connected;
            }
            else if (regStatus.regState == RegState.Inline)
            {
                regStatusIndictor = ServerConnectionStatus.Connecting;
            }
            else
            {
                regStatusIndictor = ServerConnectionStatus.Disconnected;
            }
            // A call type other than H323 or SIP changes neither indicator, although
            // RetrieveErrorMessage still writes its Offline message to the SIP indicator.
            if (regStatus.callType == CallType.H323)
            {
                LogManager.Info("Change H323 register state to {0}", regStatusIndictor.ToString());
                _gkServerConnectionMonitor.Status = regStatusIndictor;
            }
            else if (regStatus.callType == CallType.SIP)
            {
                LogManager.Info("Change SIP register state to {0}", regStatusIndictor.ToString());
                _sipServerConnectionMonitor.Status = regStatusIndictor;
            }
        }

        /// <summary>
        /// Any call type that is not H323 goes to the SIP indicator. Only Offline writes a message;
        /// other states leave the previous message in place.
        /// </summary>
        void RetrieveErrorMessage(RegStateChangedReq req) {
            ServerConnectionStatusIndicator indicator;
            ErrorCatetory category;
            IErrorManager manager = ModuleContext.Instance.ErrorManager;
            if (req.callType == CallType.H323)
            {
                indicator = _gkServerConnectionMonitor;
                category = ErrorCatetory.H323Register;
            }
            else
            {
                indicator = _sipServerConnectionMonitor;
                category = ErrorCatetory.SIPRegister;
            }
            if (req.regState == RegState.Offline)
            {
                // The error manager builds the message from the category and the fail reason's
                // string form.
                indicator.ErrorMessage = manager.CreateErrorMessage(category, req.regFailReason.ToString());
            }
        }
    }
}
