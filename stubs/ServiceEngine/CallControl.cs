// A stand-in for the native service engine, which can't be had here: its call control (CC). It keeps the calls
// and terminals it created and tells the program how they go (the far end rings, then answers), registers with
// the call servers the program's config file turns on (and receives calls only through them), and plays the
// directory (contacts.xml), the provisioning server (provision.xml; it refuses every sign-in but those a
// test lets through, and offers the update of update.xml) and the room systems (RoomSystems). Its
// notifications go out on CCSkeleton.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using RealPresenceDesktop.XMLAPI.request;
using RealPresenceDesktop.XMLAPI.response;
using RealPresenceDesktop.XMLAPI.schema;

namespace ServiceEngineStub
{
    class CallControl
    {
        private const int NotifyDelay = 100;
        private const int AlertingDelay = 300;
        private const int FarEndAnswerDelay = 1500;
        private const int RegistrationDelay = 500;
        /// <summary>
        /// The rate a stand-in far end calls in with.
        /// </summary>
        private const int IncomingCallRate = 512;

        private enum TerminalState { Dialing, Alerting, Offered, Connected, Disconnected }

        private class Terminal
        {
            public string Id;
            public string CallId;
            public string Address;
            public string AddressKind;
            public CallType CallType;
            public int Rate;
            public bool Video;
            public TerminalState State;
        }

        private class CallRecord
        {
            public string Id;
            public List<Terminal> Terminals = new List<Terminal>();
        }

        private readonly NotificationChannel _notifications;
        private readonly string _dataDirectory;
        private readonly object _lock = new object();
        private readonly Dictionary<string, CallRecord> _calls = new Dictionary<string, CallRecord>();
        private int _lastCallId;
        private string _configFilePath;
        private bool _directoryBound;
        private readonly HashSet<CallType> _registered = new HashSet<CallType>();
        private readonly HashSet<string> _signInAccounts = new HashSet<string>();
        private string _address;
        private readonly RoomSystems _rooms;

        public CallControl(NotificationChannel notifications, string dataDirectory)
        {
            _notifications = notifications;
            _dataDirectory = dataDirectory;
            _address = PreferredAddress();
            _rooms = new RoomSystems(dataDirectory);
        }

        public object Handle(object request)
        {
            object response = XmlMessages.CreateResponse(request);
            switch (request)
            {
                case CreateCallReq req:
                    ((CreateCallResp)response).callId = CreateCall().Id;
                    break;
                case DialTerminalReq req:
                    ((DialTerminalResp)response).terminalId = Dial(req);
                    break;
                case AnswerTerminalReq req:
                    Answer(req.callId, req.terminalId);
                    break;
                case HangUpTerminalReq req:
                    HangUp(req.callId, req.terminalId);
                    break;
                case CallOverReq req:
                    CallOver(req.callId);
                    break;
                case GetCallStatisticsReq req:
                    ((GetCallStatisticsResp)response).MediaStatistics = Statistics(req.callId);
                    break;
                case SetConfigFilePathReq req:
                    _configFilePath = req.path;
                    break;
                case InitStackReq req:
                    Register(req.regType == RegType.H323, req.regType == RegType.SIP);
                    break;
                case ConfigChangedReq req:
                    Register(true, true);
                    break;
                case LDAPInitReq req:
                    BindDirectory(true);
                    break;
                case UninitializeReq req:
                    BindDirectory(false);
                    break;
                case GetContactsReq req:
                    bool bound;
                    lock (_lock)
                    {
                        bound = _directoryBound;
                    }
                    Later(NotifyDelay, () => Notify(SearchDirectory(req.pattern, bound)));
                    break;
                case LoginProvisionServerReq req:
                    ProvisionSetting result;
                    lock (_lock)
                    {
                        result = _signInAccounts.Contains(req.LoginInfo.userName ?? "") ? LoadProvisionSetting() : new ProvisionSetting { statusCode = ProvisionStatus.STATUS_ERR_AUTHENTICATION_FAILED };
                    }
                    Later(NotifyDelay, () => Notify(ProvisionResult(result)));
                    break;
                case LogoutProvisionServerReq req:
                    ProvisionSetting loggedOut = new ProvisionSetting();
                    loggedOut.statusCode = ProvisionStatus.OFFLINE;
                    Later(NotifyDelay, () => Notify(ProvisionResult(loggedOut)));
                    break;
                case SoftwareUpdateCheckReq req:
                    SoftwareUpdateNotifyReq update = new SoftwareUpdateNotifyReq();
                    update.SoftwareUpdateMessage = (SoftwareUpdateMessage)LoadData("update.xml", typeof(SoftwareUpdateMessage), "SoftwareUpdateMessage");
                    Later(NotifyDelay, () => Notify(update));
                    break;
                case SendContentReq req:
                    ContentStatusLater(req.terminalId, ContentStatus.Send);
                    break;
                case StopContentReq req:
                    ContentStatusLater(req.terminalId, ContentStatus.inactive);
                    break;
                case RoomDeviceDiscoverReq req:
                    if (req.value == "start")
                    {
                        Later(NotifyDelay, () => Notify(_rooms.Detected()));
                    }
                    break;
                case RoomDeviceConnectReq _:
                case RoomDeviceDisconnectReq _:
                case RoomDevicePlayContentReq _:
                case RoomDeviceStopContentReq _:
                    _rooms.Handle(request, response);
                    break;
            }
            return response;
        }

        /// <summary>
        /// The provisioning server accepts this account's sign-in from now on.
        /// </summary>
        public void AllowSignIn(string userName)
        {
            lock (_lock)
            {
                _signInAccounts.Add(userName);
            }
        }

        /// <summary>
        /// A far end calls in: a new call with one offered terminal, told to the program by IncomingCall. Null,
        /// with the reason logged, while the program's config file has the call's type off or unregistered.
        /// </summary>
        public string IncomingCall(string address)
        {
            IncomingCallReq notification = new IncomingCallReq();
            string callId;
            CallType callType = address.Contains("@") ? CallType.SIP : CallType.H323;
            lock (_lock)
            {
                if (!_registered.Contains(callType))
                {
                    ServiceEngineStandIn.WriteLog("CC: no incoming {0} call: the config file has {0} calling off or unregistered", callType);
                    return null;
                }
                CallRecord call = CreateCall();
                Terminal terminal = AddTerminal(call, address, AddressKindOf(address), callType, IncomingCallRate, true);
                terminal.State = TerminalState.Offered;
                callId = call.Id;
                notification.Call = new Call();
                notification.Call.callId = call.Id;
                notification.TerminalInfo = Info(terminal);
            }
            Notify(notification);
            return callId;
        }

        /// <summary>
        /// The statistics of a connected terminal, named by its own id or its call's id; none for any other.
        /// No media flows through the stand-in, so every count and rate is 0.
        /// </summary>
        public MediaStatistics[] Statistics(string id)
        {
            Terminal terminal;
            lock (_lock)
            {
                terminal = FindConnected(id);
            }
            if (terminal == null)
            {
                return null;
            }
            List<MediaStatistics> channels = new List<MediaStatistics>();
            List<string> names = new List<string> { "ATX", "ARX" };
            if (terminal.Video)
            {
                names.Add("PVTX");
                names.Add("PVRX");
            }
            for (int i = 0; i < names.Count; i++)
            {
                MediaStatistics stat = new MediaStatistics();
                bool receive = names[i].EndsWith("RX");
                stat.channelName = names[i];
                stat.strSSRC = (1000 + i).ToString();
                stat.strCSRC = "null";
                stat.strParticipantName = receive ? terminal.Address : "";
                stat.packetLoss = "0";
                stat.errorConcealment = "0";
                stat.audioProtocol = "";
                stat.audioRate = "0";
                stat.audioPacketsLost = "0";
                stat.audioJitter = "0";
                stat.audioEncrypt = "false";
                stat.videoProtocol = "";
                stat.videoRate = "0";
                stat.videoRateUsed = "0";
                stat.videoFrameRate = "0";
                stat.videoPacketsLost = "0";
                stat.videoJitter = "0";
                stat.videoFormat = "";
                stat.videoEncrypt = "false";
                channels.Add(stat);
            }
            return channels.ToArray();
        }

        private CallRecord CreateCall()
        {
            lock (_lock)
            {
                CallRecord call = new CallRecord();
                call.Id = (++_lastCallId).ToString();
                _calls[call.Id] = call;
                return call;
            }
        }

        private Terminal AddTerminal(CallRecord call, string address, string addressKind, CallType callType, int rate, bool video)
        {
            Terminal terminal = new Terminal();
            terminal.Id = call.Id + "." + (call.Terminals.Count + 1);
            terminal.CallId = call.Id;
            terminal.Address = address;
            terminal.AddressKind = addressKind;
            terminal.CallType = callType;
            terminal.Rate = rate;
            terminal.Video = video;
            call.Terminals.Add(terminal);
            return terminal;
        }

        /// <summary>
        /// Dials the far end of a call this engine created: it rings, then answers. A dial it can't place is
        /// answered with an "Exception:" text and a disconnect cause in place of the terminal id.
        /// </summary>
        private string Dial(DialTerminalReq req)
        {
            Terminal terminal;
            lock (_lock)
            {
                CallRecord call;
                if (req.callId == null || !_calls.TryGetValue(req.callId, out call) || string.IsNullOrEmpty(req.address))
                {
                    return "Exception:" + DisconnectCause.ABORTED;
                }
                string addressKind = (req.addressType == AddressType.DIALSTRING) ? AddressKindOf(req.address) : req.addressType.ToString().ToUpperInvariant();
                terminal = AddTerminal(call, req.address, addressKind, req.callType, req.rate, req.callMode == CallMode.VIDEO);
                terminal.State = TerminalState.Dialing;
            }
            Later(AlertingDelay, () =>
            {
                Advance(terminal, TerminalState.Dialing, TerminalState.Alerting, TerminalStatus.TS_ALERTING);
                Thread.Sleep(FarEndAnswerDelay);
                Advance(terminal, TerminalState.Alerting, TerminalState.Connected, TerminalStatus.TS_CONNECTED);
            });
            return terminal.Id;
        }

        private void Answer(string callId, string terminalId)
        {
            Terminal terminal;
            lock (_lock)
            {
                terminal = Find(callId, terminalId);
            }
            if (terminal != null)
            {
                Later(NotifyDelay, () => Advance(terminal, TerminalState.Offered, TerminalState.Connected, TerminalStatus.TS_CONNECTED));
            }
        }

        private void HangUp(string callId, string terminalId)
        {
            List<Terminal> ended = new List<Terminal>();
            lock (_lock)
            {
                CallRecord call;
                if (callId != null && _calls.TryGetValue(callId, out call))
                {
                    foreach (Terminal terminal in call.Terminals)
                    {
                        if ((string.IsNullOrEmpty(terminalId) || terminal.Id == terminalId) && terminal.State != TerminalState.Disconnected)
                        {
                            terminal.State = TerminalState.Disconnected;
                            ended.Add(terminal);
                        }
                    }
                }
            }
            Later(NotifyDelay, () => NotifyDisconnected(ended));
        }

        /// <summary>
        /// The program is done with the call: any terminal still up is disconnected and the call forgotten.
        /// </summary>
        private void CallOver(string callId)
        {
            List<Terminal> ended = new List<Terminal>();
            lock (_lock)
            {
                CallRecord call;
                if (callId != null && _calls.TryGetValue(callId, out call))
                {
                    _calls.Remove(callId);
                    foreach (Terminal terminal in call.Terminals)
                    {
                        if (terminal.State != TerminalState.Disconnected)
                        {
                            terminal.State = TerminalState.Disconnected;
                            ended.Add(terminal);
                        }
                    }
                }
            }
            Later(NotifyDelay, () => NotifyDisconnected(ended));
        }

        /// <summary>
        /// Content sharing on a connected terminal: the engine reports the new content status.
        /// </summary>
        private void ContentStatusLater(string terminalId, ContentStatus status)
        {
            lock (_lock)
            {
                if (FindConnected(terminalId ?? "") == null)
                {
                    return;
                }
            }
            SetContentStatusReq notification = new SetContentStatusReq();
            notification.terminalId = terminalId;
            notification.contentStatus = status;
            Later(NotifyDelay, () => Notify(notification));
        }

        /// <summary>
        /// Tells the program, as NicChanged, when the address of the connection its network monitor prefers
        /// (a VPN, else wired, else the first active one) has changed since the last check.
        /// </summary>
        public void CheckAddress()
        {
            string address = PreferredAddress();
            lock (_lock)
            {
                if (address == _address)
                {
                    return;
                }
                _address = address;
            }
            NicChangedReq notification = new NicChangedReq();
            notification.strNewIpAddr = address;
            Notify(notification);
        }

        private static string PreferredAddress()
        {
            List<NetworkInterface> nics = new List<NetworkInterface>();
            List<IPAddress> addresses = new List<IPAddress>();
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus != OperationalStatus.Up || nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                {
                    continue;
                }
                IPAddress address = nic.GetIPProperties().UnicastAddresses.Select(a => a.Address).LastOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a));
                if (address != null)
                {
                    nics.Add(nic);
                    addresses.Add(address);
                }
            }
            int preferred = nics.FindIndex(n => nics.Count > 1 && n.Name.Contains("VPN"));
            if (preferred < 0)
            {
                preferred = nics.FindIndex(n => n.NetworkInterfaceType != NetworkInterfaceType.Wireless80211);
            }
            return (nics.Count == 0) ? "" : addresses[Math.Max(preferred, 0)].ToString();
        }

        private void NotifyDisconnected(List<Terminal> ended)
        {
            foreach (Terminal terminal in ended)
            {
                TerminalStatusChangedReq notification = TerminalStatusChanged(terminal, TerminalStatus.TS_DISCONNECTED);
                notification.disconnectCause = DisconnectCause.ABORTED;
                Notify(notification);
            }
        }

        /// <summary>
        /// Moves a terminal on and tells the program, unless it has left the state the step starts from
        /// (hung up meanwhile).
        /// </summary>
        private void Advance(Terminal terminal, TerminalState from, TerminalState to, TerminalStatus status)
        {
            TerminalStatusChangedReq notification;
            lock (_lock)
            {
                if (terminal.State != from)
                {
                    return;
                }
                terminal.State = to;
                notification = TerminalStatusChanged(terminal, status);
            }
            Notify(notification);
        }

        private TerminalStatusChangedReq TerminalStatusChanged(Terminal terminal, TerminalStatus status)
        {
            TerminalStatusChangedReq notification = new TerminalStatusChangedReq();
            notification.Call = new Call();
            notification.Call.callId = terminal.CallId;
            notification.TerminalInfo = Info(terminal);
            notification.terminalStatus = status;
            return notification;
        }

        private static TerminalInfo Info(Terminal terminal)
        {
            TerminalInfo info = new TerminalInfo();
            info.terminalId = terminal.Id;
            info.srcDisplayName = terminal.Address;
            info.callRate = terminal.Rate;
            info.callType = terminal.CallType;
            info.isEarlyMedia = false;
            if (terminal.AddressKind.Contains("E164"))
            {
                info.e164Number = terminal.Address;
            }
            else if (terminal.AddressKind.StartsWith("IP"))
            {
                info.ipAddress = terminal.Address;
            }
            else if (terminal.AddressKind.Contains("SIP") || terminal.AddressKind.Contains("URI"))
            {
                info.sipAddress = terminal.Address;
            }
            else
            {
                info.h323Alias = terminal.Address;
            }
            return info;
        }

        private static string AddressKindOf(string address)
        {
            IPAddress ip;
            if (IPAddress.TryParse(address, out ip))
            {
                return "IP";
            }
            if (address.Contains("@"))
            {
                return "SIP";
            }
            foreach (char c in address)
            {
                if (!char.IsDigit(c))
                {
                    return "H323";
                }
            }
            return "E164";
        }

        private Terminal Find(string callId, string terminalId)
        {
            CallRecord call;
            if (callId != null && _calls.TryGetValue(callId, out call))
            {
                return call.Terminals.Find(t => t.Id == terminalId);
            }
            return null;
        }

        private Terminal FindConnected(string id)
        {
            foreach (CallRecord call in _calls.Values)
            {
                foreach (Terminal terminal in call.Terminals)
                {
                    if ((terminal.Id == id || call.Id == id) && terminal.State == TerminalState.Connected)
                    {
                        return terminal;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Registers with the gatekeeper (H.323) and the registrar (SIP) where the program's config file turns
        /// registration on: Inline, then Online when a server address is given, else Offline (SERVER_UNREACHABLE,
        /// a key of the program's error table). Nothing is sent
        /// for a protocol whose registration is off (the program clears that status itself). Calls come in
        /// only through a registration that goes online.
        /// </summary>
        private void Register(bool h323, bool sip)
        {
            XmlDocument config = new XmlDocument();
            try
            {
                config.Load(_configFilePath);
            }
            catch (Exception e)
            {
                ServiceEngineStandIn.WriteLog("CC: config file {0} not read: {1}", _configFilePath, e.Message);
                return;
            }
            List<KeyValuePair<CallType, bool>> registrations = new List<KeyValuePair<CallType, bool>>();
            if (h323 && ConfigValue(config, "H323/enableH323") == "enable" && ConfigValue(config, "H323/gatekeeperType") == "specify")
            {
                registrations.Add(new KeyValuePair<CallType, bool>(CallType.H323, ConfigValue(config, "H323/gatekeeperAddress") != ""));
            }
            if (sip && ConfigValue(config, "SIP/enableSIP") == "enable" && ConfigValue(config, "SIP/sipServerType") == "specify")
            {
                registrations.Add(new KeyValuePair<CallType, bool>(CallType.SIP, ConfigValue(config, "SIP/sipRegistarServer") != ""));
            }
            lock (_lock)
            {
                if (h323)
                {
                    _registered.Remove(CallType.H323);
                }
                if (sip)
                {
                    _registered.Remove(CallType.SIP);
                }
                _registered.UnionWith(registrations.Where(r => r.Value).Select(r => r.Key));
            }
            Later(NotifyDelay, () =>
            {
                foreach (KeyValuePair<CallType, bool> registration in registrations)
                {
                    Notify(RegStateChanged(registration.Key, RegState.Inline));
                }
                Thread.Sleep(RegistrationDelay);
                foreach (KeyValuePair<CallType, bool> registration in registrations)
                {
                    RegStateChangedReq notification = RegStateChanged(registration.Key, registration.Value ? RegState.Online : RegState.Offline);
                    if (!registration.Value)
                    {
                        notification.regFailReason = "SERVER_UNREACHABLE";
                    }
                    Notify(notification);
                }
            });
        }

        private static string ConfigValue(XmlDocument config, string path)
        {
            XmlNode node = config.SelectSingleNode("ProvisionResponseMessage/provItems/" + path);
            return (node == null) ? "" : node.InnerText.Trim();
        }

        private static RegStateChangedReq RegStateChanged(CallType callType, RegState state)
        {
            RegStateChangedReq notification = new RegStateChangedReq();
            notification.callType = callType;
            notification.regState = state;
            return notification;
        }

        private void BindDirectory(bool bind)
        {
            lock (_lock)
            {
                _directoryBound = bind;
            }
            DirectoryServiceNotifyReq notification = new DirectoryServiceNotifyReq();
            notification.directoryServiceOperationType = bind ? DirectoryServiceOperationType.REGISTER : DirectoryServiceOperationType.UNREGISTER;
            notification.directoryServiceErrorCode = DirectoryServiceErrorCode.DIRECTORY_SERVICE_SUCCESS;
            Later(NotifyDelay, () => Notify(notification));
        }

        /// <summary>
        /// The contacts of contacts.xml whose user name holds the (Base64-encoded) pattern, ignoring case;
        /// a connection error while no directory is bound.
        /// </summary>
        private ContactsResultNotifyReq SearchDirectory(string encodedPattern, bool bound)
        {
            ContactsResultNotifyReq notification = new ContactsResultNotifyReq();
            notification.pattern = encodedPattern;
            if (bound)
            {
                string pattern = Encoding.UTF8.GetString(Convert.FromBase64String(encodedPattern ?? "")).ToLowerInvariant();
                DirectoryContact[] contacts = (DirectoryContact[])LoadData("contacts.xml", typeof(DirectoryContact[]), "Contacts");
                notification.errCode = DirectoryServiceErrorCode.DIRECTORY_SERVICE_SUCCESS;
                notification.DirectoryContact = Array.FindAll(contacts, c => c.ldapUserName.ToLowerInvariant().Contains(pattern));
            }
            else
            {
                notification.errCode = DirectoryServiceErrorCode.CONNECTION_ERROR;
            }
            return notification;
        }

        private ProvisionSetting LoadProvisionSetting()
        {
            return (ProvisionSetting)LoadData("provision.xml", typeof(ProvisionSetting), "ProvisionSetting");
        }

        private static ProvisionResultReq ProvisionResult(ProvisionSetting setting)
        {
            ProvisionResultReq notification = new ProvisionResultReq();
            notification.ProvisionSetting = setting;
            return notification;
        }

        private object LoadData(string fileName, Type type, string rootName)
        {
            XmlRootAttribute root = new XmlRootAttribute(rootName);
            root.Namespace = XmlMessages.SchemaNs;
            return XmlMessages.Read(File.ReadAllText(Path.Combine(_dataDirectory, fileName)), new XmlSerializer(type, root));
        }

        private void Notify(object notification)
        {
            _notifications.Send(notification);
        }

        private static void Later(int delay, Action action)
        {
            Task.Run(() =>
            {
                Thread.Sleep(delay);
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    ServiceEngineStandIn.WriteLog("CC: {0}", e);
                }
            });
        }
    }
}
