/*
 * While the CMA connection is up, reports SIP registrar, H.323 gatekeeper and LDAP directory state
 * to the provisioning engine as device events. Start gets the status sources through
 * ModuleContext, subscribes to their change events, and sends the current state of all three at
 * once. Stop unsubscribes, and _isSending keeps repeated Start or Stop calls from subscribing or
 * unsubscribing twice. Each event carries a result text and a server address, and is skipped when
 * no address is known.
 */
using RealPresenceDesktop.Model.LDAP;
using RealPresenceDesktop.Model.ServerConnectionManage;
using RealPresenceDesktop.ServiceEngine.CMAIntergrationEngine;
using RealPresenceDesktop.XMLAPI.schema;
using System;
using System.Windows.Threading;

namespace RealPresenceDesktop.Model.CMAIntegration
{
    internal class ProvisionDeviceEnvetSender
    {
        public ProvisionDeviceEnvetSender(ICMAProvisionEngine engine)
        {
            _engine = engine;
        }

        private void OnSipServerConnectionStatusChanged(object sender, EventArgs args)
        {
            SendProvisionDeviceEnvet(ProvisionEventType.SIP_REGISTRAR);
        }

        private void OnGkServerConnectionStatusChanged(object sender, EventArgs args)
        {
            SendProvisionDeviceEnvet(ProvisionEventType.H323_GATEKEEPER);
        }

        private void OnLdapBindStatusChanged(object sender, LDAPBindStatusChangeEventArgs args)
        {
            SendLdapProvisionDeviceEvent();
        }

        /// <summary>
        /// Any bind code other than success is reported as a bind failure. No event is sent when
        /// there is no current config or it has no directory address.
        /// </summary>
        private void SendLdapProvisionDeviceEvent()
        {
            string result = null;
            string serverAddress = null;

            if (_ldapManager.BindedResultCode == DirectoryServiceErrorCode.DIRECTORY_SERVICE_SUCCESS)
            {
                result = "LDAP_STATUS_OK";
            }
            else
            {
                result = "LDAP_BIND_FAILED";
            }

            if (_ldapManager.CurrentConfig != null)
            {
                serverAddress = _ldapManager.CurrentConfig.serverAddressDirectory;
            }

            if (serverAddress != null)
            {
                _engine.SendProvisionDeviceEvent(ProvisionEventType.LDAP_DIRECTORY, result, serverAddress);
            }
        }

        /// <summary>
        /// Called in this class only with H323_GATEKEEPER or SIP_REGISTRAR. Each maps Connected to
        /// a registered result and every other status to an unregistered one.
        /// </summary>
        private void SendProvisionDeviceEnvet(ProvisionEventType type)
        {
            IServerConnectionStatusIndicator statusIndicator = null;
            string result = null;
            if (type == ProvisionEventType.H323_GATEKEEPER)
            {
                statusIndicator = _gkServerConnection;
                if (statusIndicator.Status == ServerConnectionStatus.Connected)
                {
                    result = "GK_REGISTERED";
                }
                else
                {
                    result = "GK_UNREGISTERED";
                }
            }
            else if (type == ProvisionEventType.SIP_REGISTRAR)
            {
                statusIndicator = _sipServerConnection;
                if (statusIndicator.Status == ServerConnectionStatus.Connected)
                {
                    result = "SIP_REGISTERED";
                }
                else
                {
                    result = "SIP_UNREGISTERED";
                }
            }
            else
            {
                //do nothing
            }

            // Without a known server address there is nothing to report, so the event is skipped.
            string serverAddress = statusIndicator.ServerAddress;
            if (serverAddress != null)
            {
                _engine.SendProvisionDeviceEvent(type, result, serverAddress);
            }

        }

        /// <summary>
        /// The sources are fetched again on each start, so a Stop then Start picks up the current
        /// ones from ModuleContext.
        /// </summary>
        public void Start()
        {
            if (_isSending == false)
            {
                _isSending = true;
                _sipServerConnection = ModuleContext.Instance.CallServerConnectionMonitor.SipServerConnectionStatus;
                _gkServerConnection = ModuleContext.Instance.CallServerConnectionMonitor.GkServerConnectionStatus;
                _ldapManager = ModuleContext.Instance.LDAPManager;

                _gkServerConnection.ConnectionStatusChanged += OnGkServerConnectionStatusChanged;
                _sipServerConnection.ConnectionStatusChanged += OnSipServerConnectionStatusChanged;
                _ldapManager.LDAPBindStatusChanged += OnLdapBindStatusChanged;

                // Sending the current state right away covers changes that happened before
                // subscribing.
                SendProvisionDeviceEnvet(ProvisionEventType.H323_GATEKEEPER);
                SendProvisionDeviceEnvet(ProvisionEventType.SIP_REGISTRAR);
                SendLdapProvisionDeviceEvent();
            }
        }

        /// <summary>
        /// Unsubscribes from the same objects Start captured.
        /// </summary>
        public void Stop()
        {
            if (_isSending == true)
            {
                _isSending = false;
                _gkServerConnection.ConnectionStatusChanged -= OnGkServerConnectionStatusChanged;
                _sipServerConnection.ConnectionStatusChanged -= OnSipServerConnectionStatusChanged;
                _ldapManager.LDAPBindStatusChanged -= OnLdapBindStatusChanged;
            }
        }

        private IServerConnectionStatusIndicator _sipServerConnection;
        private IServerConnectionStatusIndicator _gkServerConnection;
        private ICMAProvisionEngine _engine;
        private ILDAPManager _ldapManager;
        private bool _isSending = false;
    }
}
