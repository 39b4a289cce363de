/*
 * Copies a provisioning result into a private preference item store and exposes that store to
 * readers through SettingRetriever. ParseProvisionResult writes each setting through
 * AddOrModifyItem, which changes an existing item with notification or adds a new item when the
 * key is absent. After all writes it makes one NotifyChanges call on the shared mediator manager.
 * InitDefaultValue and RevertToDefaultValue each build a PreferenceValidator over this same store,
 * using the same named default-value definition.
 */
using System;
using RealPresenceDesktop.XMLAPI.schema;
using RealPresenceDesktop.Model.Preference;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.Model.CMAIntegration
{
    class CMAProvisionData
    {
        /// <summary>
        /// Setting retriever
        /// </summary>
        public ISettingRetriever SettingRetriever
        {
            get
            {
                // The backing store is handed out typed as ISettingRetriever, so readers see
                // whatever ParseProvisionResult last wrote.
                return _itemStore;
            }
        }

        /// <summary>
        /// Intialize default value
        /// </summary>
        public void InitDefaultValue()
        {
            // The one store is passed in both store positions, so defaults are checked against and
            // applied to the same items that provisioning overwrites.
            PreferenceValidator validator = new PreferenceValidator(_itemStore, _itemStore, "RealPresenceDesktop.Model.CMAIntegration.ProvisionDataDefaultValue.xml");
            validator.Validate();
        }

        /// <summary>
        /// Revert to default value
        /// </summary>
        public void RevertToDefaultValue()
        {
            // Uses the same default-value definition as InitDefaultValue, so a revert returns the
            // items to the values that initialization checks against.
            PreferenceValidator validator = new PreferenceValidator(_itemStore, _itemStore, "RealPresenceDesktop.Model.CMAIntegration.ProvisionDataDefaultValue.xml");
            validator.RevertToDefaultValue();
        }

        /// <summary>
        /// Parse provision result
        /// </summary>
        /// <param name="result">Provision result</param>
        public void ParseProvisionResult(ProvisionSetting result)
        {
            AddOrModifyItem(PreferenceKey.ENABLE_H323, result.H323Setting.enableCall.ToString());
            AddOrModifyItem(PreferenceKey.GK_SERVER_REGISTRATION, result.H323Setting.enableRegistration.ToString());
            AddOrModifyItem(PreferenceKey.GK_ADDRESS, result.H323Setting.gkAddress);
            AddOrModifyItem(PreferenceKey.H323_ALIAS, result.H323Setting.h323Name);
            AddOrModifyItem(PreferenceKey.H323_E164_NUMBER, result.H323Setting.h323Extension);            
            AddOrModifyItem(PreferenceKey.H323_INBOUND_RATE, result.H323Setting.inboundCallRate.ToString());
            AddOrModifyItem(PreferenceKey.H323_OUTBOUND_RATE, result.H323Setting.outBoundCallRate.ToString());
            AddOrModifyItem(PreferenceKey.H323_ENABLE_H460, result.H323Setting.h460FireWallTraversal.ToString().ToLower());
            // systemName is lowercased before it is stored, so a name such as "Room A" is stored
            // as "room a".
            AddOrModifyItem(PreferenceKey.H323_DISPLAYNAME, result.systemName.ToString().ToLower());

            AddOrModifyItem(PreferenceKey.ENABLE_SIP, result.SIPSetting.enableCall.ToString());
            AddOrModifyItem(PreferenceKey.SIP_SERVER_REGISTRATION, result.SIPSetting.enableRegistration.ToString());
            AddOrModifyItem(PreferenceKey.SIP_REGISTAR_SERVER, result.SIPSetting.registrarServer);
            AddOrModifyItem(PreferenceKey.SIP_PROXY_SERVER, result.SIPSetting.proxyServer);
            AddOrModifyItem(PreferenceKey.SIP_TRANSPORT, result.SIPSetting.protocol.ToString());
            AddOrModifyItem(PreferenceKey.SIP_INBOUND_RATE, result.SIPSetting.inboundCallRate.ToString());
            AddOrModifyItem(PreferenceKey.SIP_OUTBOUND_RATE, result.SIPSetting.outBoundCallRate.ToString());
            AddOrModifyItem(PreferenceKey.SIP_USERNAME, result.SIPSetting.userName);            
            AddOrModifyItem(PreferenceKey.SIP_DOMAIN, result.SIPSetting.domain);
            AddOrModifyItem(PreferenceKey.SIP_AUTHORIZATION_NAME, result.SIPSetting.authorizationName);
            AddOrModifyItem(PreferenceKey.SIP_PASSWORD, result.SIPSetting.password);

            AddOrModifyItem(PreferenceKey.SIP_CLIENT_LISTENING_PORT, result.SIPSetting.sipClientListeningPort.ToString());
            AddOrModifyItem(PreferenceKey.SIP_CLIENT_LISTENING_TLS_PORT, result.SIPSetting.sipClientListeningTLSPort.ToString());
            AddOrModifyItem(PreferenceKey.SIP_VERIFY_CERT, result.SIPSetting.bVerifyCert.ToString());

            // useFixedPorts is a bool (the next line branches on it), and lowercasing stores
            // "true"/"false" rather than "True"/"False".
            AddOrModifyItem(PreferenceKey.USE_FIXED_PORTS, result.CallSetting.useFixedPorts.ToString().ToLower());
            // The four port-range keys are written only when fixed ports are on; when off,
            // whatever range values the store already holds are left as they were.
            if (result.CallSetting.useFixedPorts)
            {
                AddOrModifyItem(PreferenceKey.CALL_TCP_START_PORT, result.CallSetting.tcpPortStart.ToString());
                AddOrModifyItem(PreferenceKey.CALL_TCP_END_PORT, result.CallSetting.tcpPortEnd.ToString());
                AddOrModifyItem(PreferenceKey.CALL_UDP_START_PORT, result.CallSetting.udpPortStart.ToString());
                AddOrModifyItem(PreferenceKey.CALL_UDP_END_PORT, result.CallSetting.udpPortEnd.ToString());
            }
            AddOrModifyItem(PreferenceKey.CALL_AES_ENCRYTPTION, result.aesEncryption.ToString().ToLower());

            //expireTime is the interval between checking software updated
            AddOrModifyItem(PreferenceKey.CMA_SOFTWARE_UPDATE_INTERVAL, result.expireTime);

            // Runs once, after every key has been written, so observers of the mediator get a
            // single change round for the whole provisioning result.
            PreferenceNotificationMediatorManager.Instance.NotifyChanges();
        }

        /// <summary>
        /// Add or modify the preference item
        /// </summary>
        /// <param name="key">Preference key</param>
        /// <param name="value">New value</param>
        private void AddOrModifyItem(PreferenceKey key, string value)
        {
            PreferenceItem oldItem = _itemStore.GetPreferenceItem(key);
            // The SIP password value is replaced by asterisks in the debug log; every other value
            // is logged as received.
            LogManager.Debug("Provision data key: {0} value: {1}", key.ToString(), key == PreferenceKey.SIP_PASSWORD ? "******" : value);            
            if (oldItem != null)
            {
                // An existing item is changed in place and notified, with null as the second
                // argument.
                oldItem.ChangeValueAndNotify(value, null);
            }
            else
            {
                // A key not yet in the store is added as a new item instead of being changed, so
                // no ChangeValueAndNotify call is made for it.
                AddItem(key, value);
            }
        }

        /// <summary>
        /// Add new preference item
        /// </summary>
        /// <param name="key">Preference key</param>
        /// <param name="value">Default value</param>
        private void AddItem(PreferenceKey key, string value)
        {
            PreferenceItem item = new PreferenceItem(key, value);            
            _itemStore.AddPreferenceItem(item);
        }

        /// <summary>
        /// Created with the object and kept for its lifetime; every method here reads or writes
        /// this one store.
        /// </summary>
        private PreferenceItemStore _itemStore = new PreferenceItemStore();
    }
}
