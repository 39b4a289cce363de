/*
 * Tracks which active network connection the application should use and reports changes to it. The
 * constructor enumerates adapters that are up, skips loopback adapters, keeps those with an IPv4
 * address, and picks a preferred one. Init then hooks the NIC-change notification from the
 * call-control dispatcher and the signal timer. A NIC change re-resolves the connection by its new
 * IP address through the NetworkConnectionInfo setter, which triggers a CMA re-login and raises
 * NetworkStatusChanged. While the current connection is wireless, a 3-second timer polls its
 * signal quality and raises the same event when the value moves.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using RealPresenceDesktop.ServiceEngine;
using RealPresenceDesktop.Utilities;
using Timer = System.Timers.Timer;

namespace RealPresenceDesktop.Model.Network

{
    internal class NetworkMonitor : INetworkMonitor
    {
        /// <summary>
        /// Current connection; null means no usable adapter was found. It is shared by the setter,
        /// the constructor and the timer handler.
        /// </summary>
        private NetworkInfo _networkConnectionInfo = null;

        public event EventHandler NetworkStatusChanged;

        public NetworkInfo NetworkConnectionInfo
        {
            get { return _networkConnectionInfo; }
            set
            {
                // Null to null is ignored. The null checks in the next test short-circuit, so
                // Equals is only reached when both sides are non-null.
                if (_networkConnectionInfo != null || value != null)
                {
                    if ((_networkConnectionInfo == null && value != null)
                        || (_networkConnectionInfo != null && value == null)
                        || (!_networkConnectionInfo.Equals(value)))
                    {
                        _networkConnectionInfo = value;
                        // Polling signal strength only makes sense for a wireless connection, so
                        // the timer follows the type of each newly accepted connection.
                        if (_networkConnectionInfo != null 
                            && _networkConnectionInfo.Type == NetWorkType.Wireless)
                        {
                            _wirelessSignalStregthTimer.Enabled = true;
                        }
                        else
                        {
                            _wirelessSignalStregthTimer.Enabled = false;
                        }
                        // Every accepted change, including a change to null, triggers a CMA
                        // re-login before subscribers are notified.
                        ModuleContext.Instance.CMAConnectionManager.ReloginCMA();

                        if (NetworkStatusChanged != null)
                        {
                            NetworkStatusChanged(this , null);
                        }
                    }
                }
            }
        }

        private ICallControlManagerEventDispatcher _eventDispatcher = null;
        /// <summary>
        /// Stays null when the WLAN client cannot be created; lookups then report a signal strength
        /// of 0 instead of failing.
        /// </summary>
        private WlanClient _wlanClient;
        /// <summary>
        /// Interval is in milliseconds, so it fires every 3 seconds. Its Elapsed handler is only
        /// attached in Init.
        /// </summary>
        private Timer _wirelessSignalStregthTimer = new Timer(3000);

        public NetworkMonitor(ICallControlManagerEventDispatcher dispatcher)
        {
            // The WLAN client can throw during creation, for example on a machine without WLAN
            // support. Monitoring continues for wired adapters only.
            try
            {
                _wlanClient = new WlanClient();
            }
            catch (Exception)
            {
                _wlanClient = null;
            }

            // This assigns the field directly rather than the property, so startup causes no
            // re-login and no event.
            _networkConnectionInfo = GetPerferNetworkConnection();
            if (_networkConnectionInfo != null
                && _networkConnectionInfo.Type == NetWorkType.Wireless)
            {
                _wirelessSignalStregthTimer.Enabled = true;
            }

            _eventDispatcher = dispatcher;
        }

        /// <summary>
        /// Call once after construction. Until then the timer may already be enabled but has no
        /// handler, and NIC changes are not seen. Each extra call adds duplicate subscriptions.
        /// </summary>
        public Boolean Init()
        {
            _wirelessSignalStregthTimer.Elapsed += OnTimerEvent;
            _eventDispatcher.NicChanged += OnNicChanged;
            return true;
        }

        private NetworkInfo[] GetAllActiveNetworkInfos()
        {
            List<NetworkInfo> activeInfos = new List<NetworkInfo>();
            var interfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (var network in interfaces)
            {
                if (network.OperationalStatus == OperationalStatus.Up
                    && network.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    string ip = GetIPv4AddressFromNetInterface(network);
                    if (!string.IsNullOrEmpty(ip))
                    {
                        NetworkInfo info = new NetworkInfo();
                        info.ID = network.Id;
                        info.InterfaceName = network.Name;
                        info.Type = NetworkTypeConverter(network.NetworkInterfaceType);
                        info.IpAddress = ip;
                        info.SignalStregth = GetSignalStrengthForWirelessInterface(network);
                        activeInfos.Add(info);
                    }
                }
            }
            // VPN marking is done after all adapters are collected because it depends on how many
            // are active.
            CheckVPNConnection(activeInfos);
            return activeInfos.ToArray();
        }

        private UInt32 GetSignalStrengthForWirelessInterface(NetworkInterface nic)
        {
            UInt32 signal = 0;
            if (nic.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
            {
                signal = GetSignalStrengthByNetworkInterfaceID(nic.Id);
            }
            return signal;
        }
         
        private UInt32 GetSignalStrengthByNetworkInterfaceID(string id)
        {
            var wlanInterface = GetWlanInterfaceByID(id);
            if (wlanInterface != null)
            {
                // The strength is the quality value reported for the interface's current
                // association.
                return wlanInterface.CurrentConnection.wlanAssociationAttributes.wlanSignalQuality;
            }
            return 0;
        }

        private NetWorkType NetworkTypeConverter(NetworkInterfaceType type)
        {
            NetWorkType result = NetWorkType.Wire;
            if (type == NetworkInterfaceType.Wireless80211)
            {
                result = NetWorkType.Wireless;
            }
            return result;
        }

        private string GetIPv4AddressFromNetInterface(NetworkInterface network)
        {
            // If several IPv4 addresses exist, the last non-loopback one wins. An empty string
            // means none, and the caller then drops the adapter.
            string ip = "";
            IPInterfaceProperties adapterProperties = network.GetIPProperties();
            foreach (IPAddressInformation address in adapterProperties.UnicastAddresses)
            {
                if (address.Address.AddressFamily != AddressFamily.InterNetwork)
                    continue;
                //exclude loopback interface
                if (IPAddress.IsLoopback(address.Address))
                    continue;

                ip = address.Address.ToString();
            }
            return ip;
        }

        private void CheckVPNConnection(List<NetworkInfo> netInfos)
        {
            // A lone active adapter is never relabelled. An adapter named "Corp VPN" stays Wire if
            // it is the only one, and becomes VPN if a wired adapter is also up. The name match is
            // case-sensitive.
            if (netInfos.Count > 1)
            {
                foreach (NetworkInfo info in netInfos)
                {
                    if (info.InterfaceName.Contains("VPN"))
                    {
                        info.Type = NetWorkType.VPN;
                    }
                }
            }
        }

        /// <summary>
        /// Preference order is the first VPN, then the first wired adapter, then whatever is first
        /// in enumeration order (a wireless adapter), then null. For example, with Wi-Fi, Ethernet
        /// and VPN all up, the VPN is chosen.
        /// </summary>
        private NetworkInfo GetPerferNetworkConnection()
        {
            var infos = GetAllActiveNetworkInfos();
            NetworkInfo vpnInfo = null;
            NetworkInfo wiredInfo = null;

            foreach (var info in infos)
            {
                if (info.Type == NetWorkType.VPN)
                {
                    if (vpnInfo == null)
                    {
                        vpnInfo = info;
                    }
                }
                else if (info.Type == NetWorkType.Wire)
                {
                    if (wiredInfo == null)
                    {
                        wiredInfo = info;
                    }
                }
            }
            if (vpnInfo != null)
            {
                return vpnInfo;
            }
            else if (wiredInfo != null)
            {
                return wiredInfo;
            }
            else
            {
                if (infos.Length > 0)
                {
                    return infos[0];
                }
                return null;
            }
        }

        private NetworkInfo GetNetworkInfoFromIPAddress(string ip)
        {
            NetworkInfo info = null;
            // This re-enumerates adapters on every call instead of using a cache, so the lookup
            // sees the state just after the change. The match is an exact string comparison, and
            // null is returned when nothing matches.
            var infos = GetAllActiveNetworkInfos();
            foreach (var candidate in infos)
            {
                if (candidate.IpAddress.Equals(ip))
                {
                    info = candidate;
                    break;
                }
            }
            return info;
        }

        private WlanClient.WlanInterface GetWlanInterfaceByID(string id)
        {
            if (_wlanClient != null)
            {
                // The Guid constructor throws FormatException if the adapter ID is not in GUID
                // form. On the timer path this is swallowed by the handler's catch.
                var guid = new Guid(id);
                WlanClient.WlanInterface[] wlanInterfaces = _wlanClient.Interfaces;
                foreach (WlanClient.WlanInterface wlanInterface in wlanInterfaces)
                {
                    if (wlanInterface.InterfaceGuid.Equals(guid))
                    {
                        return wlanInterface;
                    }
                }
            }
            return null;
        }

        private void OnNicChanged(object sender, NicChangedEventArgs args)
        {
            // Going through the property ensures the timer toggling, re-login and event all apply.
            // An unmatched IP sets the connection to null.
            NetworkConnectionInfo = GetNetworkInfoFromIPAddress(args.NewIPAddressStr);
            LogManager.Info("Change to new network connection: {0}", NetworkConnectionInfo != null ? NetworkConnectionInfo.InterfaceName : "");
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so this runs concurrently
        /// with the UI and with NIC-change handling.
        /// </summary>
        private void OnTimerEvent(object sender, System.Timers.ElapsedEventArgs args)
        {
            if (_networkConnectionInfo != null)
            {
                LogManager.Info("Network Monitor: refresh wireless signal strength....");
                try
                {
                    var signalStregth = GetSignalStrengthByNetworkInterfaceID(_networkConnectionInfo.ID);
                    if(signalStregth != _networkConnectionInfo.SignalStregth)
                    {
                        // The shared NetworkInfo is updated in place rather than through the
                        // setter, so a signal change raises the event without a CMA re-login.
                        _networkConnectionInfo.SignalStregth = signalStregth;

                        if (NetworkStatusChanged != null)
                        {
                            NetworkStatusChanged(this , null);
                        }
                    }
                }
                catch (Exception )
                {
                    
                }
            }
        }
    }
}
