#define LINUX_MODIFICATION
using System;
using System.Collections.Generic;
using RealPresenceDesktop.Model.Preference;
using System.IO;
using System.Xml;
using System.Windows;
using RealPresenceDesktop.Utilities;
using System.Windows.Controls;
namespace RealPresenceDesktop.Model.ServerConnectionManage
{
    public class CallServerConnectionMonitor 
    {
        public CallServerConnectionMonitor(String provisionXmlFilePath, ISettingRetriever settingRetriever)
        {
            _provisionDataFilePath = provisionXmlFilePath;
            _connector = new CallServerConnector(_provisionDataFilePath);
            _settingRetriever = settingRetriever;

            _connector.GetGkServerConnectionMonitor().ConnectionStatusChanged += OnGkServerConnectionStatusChanged;
            _connector.GetSipServerConnectionMonitor().ConnectionStatusChanged += OnSipServerConnectionStatusChanged;
        }

        private void OnSipServerConnectionStatusChanged(object sender, EventArgs args)
        {
            _sipServerConnectionStatusIndicator.ErrorMessage = _connector.GetSipServerConnectionMonitor().ErrorMessage;
            _sipServerConnectionStatusIndicator.Status = _connector.GetSipServerConnectionMonitor().Status;
            if (_sipServerConnectionStatusIndicator.Status == ServerConnectionStatus.Disconnected)
            {
                LogManager.Info("SIP server connecting failed.");
                if (_sipServerConnectionStatusIndicator.ErrorMessage != null)
                {
                    LogManager.Info("{0}", _sipServerConnectionStatusIndicator.ErrorMessage.Dump());
                }
            }
#if LINUX_MODIFICATION
            if (_sipServerConnectionStatusIndicator.Status == ServerConnectionStatus.Connected)
            {
                LogManager.Info("SIP server connected.");
            }
            if (_sipServerConnectionStatusIndicator.Status == ServerConnectionStatus.Connecting)
            {
                LogManager.Info("SIP server connecting......");
            }
#endif
        }

        private void OnGkServerConnectionStatusChanged(object sender, EventArgs args)
        {

            _gkServerConnectionStatusIndicator.ErrorMessage = _connector.GetGkServerConnectionMonitor().ErrorMessage;
            _gkServerConnectionStatusIndicator.Status = _connector.GetGkServerConnectionMonitor().Status;
            if (_gkServerConnectionStatusIndicator.Status == ServerConnectionStatus.Disconnected)
            {
                Console.WriteLine("Gatekeeper connecting failed.");
                if (_gkServerConnectionStatusIndicator.ErrorMessage != null)
                {
                    Console.WriteLine("{0}", _gkServerConnectionStatusIndicator.ErrorMessage.Dump());
                }
            }
#if LINUX_MODIFICATION
            if (_gkServerConnectionStatusIndicator.Status == ServerConnectionStatus.Connected)
            {
                Console.WriteLine("Gatekeeper connected.");
            }
            if (_gkServerConnectionStatusIndicator.Status == ServerConnectionStatus.Connecting)
            {
                Console.WriteLine("Gatekeeper connecting......");
            }
#endif
        }

        private void MonitorPreferenceChange()
        {
            List<PreferenceKey> observedKeys = new List<PreferenceKey>();
            observedKeys.Add(PreferenceKey.ENABLE_H323);
            observedKeys.Add(PreferenceKey.GK_SERVER_REGISTRATION);
            observedKeys.Add(PreferenceKey.GK_ADDRESS);
            observedKeys.Add(PreferenceKey.H323_DISPLAYNAME);
            observedKeys.Add(PreferenceKey.H323_ALIAS);
            observedKeys.Add(PreferenceKey.H323_E164_NUMBER);
            observedKeys.Add(PreferenceKey.H323_INBOUND_RATE);
            observedKeys.Add(PreferenceKey.H323_OUTBOUND_RATE);
            observedKeys.Add(PreferenceKey.H323_ENABLE_H460);

            observedKeys.Add(PreferenceKey.ENABLE_SIP);
            observedKeys.Add(PreferenceKey.SIP_SERVER_REGISTRATION);
            observedKeys.Add(PreferenceKey.SIP_PROXY_SERVER);
            observedKeys.Add(PreferenceKey.SIP_REGISTAR_SERVER);
            observedKeys.Add(PreferenceKey.SIP_TRANSPORT);
            observedKeys.Add(PreferenceKey.SIP_INBOUND_RATE);
            observedKeys.Add(PreferenceKey.SIP_OUTBOUND_RATE);
            observedKeys.Add(PreferenceKey.SIP_USERNAME);
            observedKeys.Add(PreferenceKey.SIP_DOMAIN);
            observedKeys.Add(PreferenceKey.SIP_AUTHORIZATION_NAME);
            observedKeys.Add(PreferenceKey.SIP_PASSWORD);
            observedKeys.Add(PreferenceKey.SIP_CLIENT_LISTENING_PORT);
            observedKeys.Add(PreferenceKey.SIP_CLIENT_LISTENING_TLS_PORT);

            observedKeys.Add(PreferenceKey.CALL_TCP_START_PORT);
            observedKeys.Add(PreferenceKey.CALL_TCP_END_PORT);
            observedKeys.Add(PreferenceKey.CALL_UDP_START_PORT);
            observedKeys.Add(PreferenceKey.CALL_UDP_END_PORT);
            observedKeys.Add(PreferenceKey.USE_FIXED_PORTS);

            observedKeys.Add(PreferenceKey.DEFAULT_CALL_RATE);
            observedKeys.Add(PreferenceKey.CALL_AES_ENCRYTPTION);

            _preferenceNotificationMediator = PreferenceNotificationMediatorManager.Instance.ObserveAmongSettings(observedKeys, _settingRetriever);
            _preferenceNotificationMediator.SomePreferenceItemChanged += OnPreferenceChanged;
        }

        private void UpdateServerAddressInConnectionIndicator()
        {
            _gkServerConnectionStatusIndicator.ServerAddress = _settingRetriever.GetPreferenceValue(PreferenceKey.GK_ADDRESS);
            _sipServerConnectionStatusIndicator.ServerAddress = _settingRetriever.GetPreferenceValue(PreferenceKey.SIP_PROXY_SERVER);
            if (string.IsNullOrEmpty(_sipServerConnectionStatusIndicator.ServerAddress))
            {
                _sipServerConnectionStatusIndicator.ServerAddress = _settingRetriever.GetPreferenceValue(PreferenceKey.SIP_REGISTAR_SERVER);
            }
        }
        private void OnPreferenceChanged(object sender, EventArgs args)
        {
            LogManager.Debug("Enter CallServerConnectionMonitor::OnPreferenceChanged");
            UpdateServerAddressInConnectionIndicator();
            UpdateProvisionDataXml(_provisionDataFilePath);
            _connector.Restart();
        }
        public bool InitCallServerConnection()
        {
            UpdateServerAddressInConnectionIndicator();
            UpdateProvisionDataXml(_provisionDataFilePath);
            _connector.Start();

            MonitorPreferenceChange();

            return true;
        }

        public void FiniCallServerConnection()
        {

           _connector.Stop();
            // mediator of ClientServerMonitor
            PreferenceNotificationMediatorManager.Instance.FinishUsingMediator(_preferenceNotificationMediator);

        }

        public IServerConnectionStatusIndicator SipServerConnectionStatus
        {
            get
            {
                return _sipServerConnectionStatusIndicator;
            }
        }

        public IServerConnectionStatusIndicator GkServerConnectionStatus
        {
            get
            {
                return _gkServerConnectionStatusIndicator;
            }
        }

        private void AddOrUpdateXmlNode(XmlDocument doc, string nodePath, string value)
        {
            XmlNode node = doc.SelectSingleNode(nodePath);
            if (node == null)
            {
                string[] pathArray = nodePath.Split('/');
                node = MakeSureXmlNodeExist(doc, pathArray, pathArray.Length - 1);
            }
            XmlElement ele = node as XmlElement;

            if (string.IsNullOrEmpty(value))
            {
                ele.IsEmpty = true;
            }
            else
            {
                //To Trim the whitespace for xml safe process.
                //The whitespace will cause server refuse to register.
                ele.InnerText = value.Trim();
            }
        }

        private XmlNode MakeSureXmlNodeExist(XmlDocument doc, string[] pathArray, int pos)
        {
            XmlNode ret = null;
            XmlNode parent;
            XmlNode element;
            if (pos == 0)
            {
                ret = doc.SelectSingleNode(pathArray[0]);
                if (ret == null)
                {
                    element = doc.CreateNode("element", pathArray[0], "");
                    ret = doc.AppendChild(element);
                }
            }
            else
            {
                parent = MakeSureXmlNodeExist(doc, pathArray, pos - 1);
                ret = parent.SelectSingleNode(pathArray[pos]);
                if (ret == null)
                {
                    element = doc.CreateNode("element", pathArray[pos], "");
                    ret = parent.AppendChild(element);
                }
            }
            return ret;
        }

        private void UpdateProvisionDataXml(string fullPath)
        {
            XmlDocument doc = null;
            doc = new XmlDocument();
            try
            {
                doc.Load(fullPath);
            }
            catch (System.Exception)
            {
                if (File.Exists(fullPath))
                {
                    File.Delete(fullPath);
                }
                using (StreamWriter sw = File.CreateText(fullPath))
                {
                    sw.WriteLine("<ProvisionResponseMessage></ProvisionResponseMessage>");
                }
                doc.Load(fullPath);
            }

            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/H323/enableH323", BoolStringToEnableDisableString(_settingRetriever.GetPreferenceValue(PreferenceKey.ENABLE_H323)));
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/H323/gatekeeperType", BoolStringToCallServerRegistrationSetting(_settingRetriever.GetPreferenceValue(PreferenceKey.GK_SERVER_REGISTRATION)));
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/H323/gatekeeperAddress", _settingRetriever.GetPreferenceValue(PreferenceKey.GK_ADDRESS));
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/H323/displayName", _settingRetriever.GetPreferenceValue(PreferenceKey.H323_DISPLAYNAME));
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/H323/h323alias", _settingRetriever.GetPreferenceValue(PreferenceKey.H323_ALIAS));
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/H323/e164number", _settingRetriever.GetPreferenceValue(PreferenceKey.H323_E164_NUMBER));
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/H323/inboundCallRate", _settingRetriever.GetPreferenceValue(PreferenceKey.H323_INBOUND_RATE));
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/H323/outboundCallRate", _settingRetriever.GetPreferenceValue(PreferenceKey.H323_OUTBOUND_RATE));
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/H323/h460FireWallTraversal", _settingRetriever.GetPreferenceValue(PreferenceKey.H323_ENABLE_H460));

            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/SIP/enableSIP", BoolStringToEnableDisableString(_settingRetriever.GetPreferenceValue(PreferenceKey.ENABLE_SIP)));
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/SIP/sipServerType", BoolStringToCallServerRegistrationSetting(_settingRetriever.GetPreferenceValue(PreferenceKey.SIP_SERVER_REGISTRATION)));
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/SIP/sipProxyServer", _settingRetriever.GetPreferenceValue(PreferenceKey.SIP_PROXY_SERVER));
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/SIP/sipRegistarServer", _settingRetriever.GetPreferenceValue(PreferenceKey.SIP_REGISTAR_SERVER));
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/SIP/transport", _settingRetriever.GetPreferenceValue(PreferenceKey.SIP_TRANSPORT));
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/SIP/inboundCallRate", _settingRetriever.GetPreferenceValue(PreferenceKey.SIP_INBOUND_RATE));
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/SIP/outboundCallRate", _settingRetriever.GetPreferenceValue(PreferenceKey.SIP_OUTBOUND_RATE));
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/SIP/userName", _settingRetriever.GetPreferenceValue(PreferenceKey.SIP_USERNAME));
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/SIP/domain", _settingRetriever.GetPreferenceValue(PreferenceKey.SIP_DOMAIN));
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/SIP/authorizationName", _settingRetriever.GetPreferenceValue(PreferenceKey.SIP_AUTHORIZATION_NAME));
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/SIP/password", _settingRetriever.GetPreferenceValue(PreferenceKey.SIP_PASSWORD));
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/SIP/sipClientListeningPort", _settingRetriever.GetPreferenceValue(PreferenceKey.SIP_CLIENT_LISTENING_PORT));
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/SIP/sipClientListeningTLSPort", _settingRetriever.GetPreferenceValue(PreferenceKey.SIP_CLIENT_LISTENING_TLS_PORT));


            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/CallSettings/tcpStartPort", _settingRetriever.GetPreferenceValue(PreferenceKey.CALL_TCP_START_PORT));
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/CallSettings/tcpEndPort", _settingRetriever.GetPreferenceValue(PreferenceKey.CALL_TCP_END_PORT));
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/CallSettings/udpStartPort", _settingRetriever.GetPreferenceValue(PreferenceKey.CALL_UDP_START_PORT));
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/CallSettings/udpEndPort", _settingRetriever.GetPreferenceValue(PreferenceKey.CALL_UDP_END_PORT));
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/CallSettings/useFixedPorts", _settingRetriever.GetPreferenceValue(PreferenceKey.USE_FIXED_PORTS));


            string defaultRateValue = _settingRetriever.GetPreferenceValue(PreferenceKey.DEFAULT_CALL_RATE);
            PreDefinedCallRate callRateEnum;
            bool success = Enum.TryParse<PreDefinedCallRate>(defaultRateValue, out callRateEnum);
            if (!success)
            {
                callRateEnum = PreDefinedCallRate.CALLRATE1920;
            }
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/CallSettings/networkCallRate", ((int)callRateEnum).ToString());

            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/CallSettings/aesEcription", _settingRetriever.GetPreferenceValue(PreferenceKey.CALL_AES_ENCRYTPTION));
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/General/Version", System.Windows.Forms.Application.ProductVersion);
            AddOrUpdateXmlNode(doc, "ProvisionResponseMessage/provItems/General/Model","Dratavia RealPresence Desktop for Windows");
            doc.Save(fullPath);
        }
        private string BoolStringToEnableDisableString(string val)
        {
            bool bVal = bool.Parse(val);
            if(bVal)
            {
                return "enable";
            }

            return "disable";
        }
        private string BoolStringToCallServerRegistrationSetting(string val)
        {
            bool bVal = bool.Parse(val);
            if (bVal)
            {
                return "specify";
            }
            return "off";
        }

        #region data
        private PreferenceNotificationMediator _preferenceNotificationMediator;
        private ISettingRetriever _settingRetriever;
        private CallServerConnector _connector;
        private ServerConnectionStatusIndicator _sipServerConnectionStatusIndicator = new ServerConnectionStatusIndicator();
        private ServerConnectionStatusIndicator _gkServerConnectionStatusIndicator = new ServerConnectionStatusIndicator();
        private string _provisionDataFilePath;
        #endregion data
    }
}
