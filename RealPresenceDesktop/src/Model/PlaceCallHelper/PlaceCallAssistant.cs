/*
 * Validates and places outgoing calls. A call starts from an AddressInfos reduced to one address
 * by call type, from a callto:, h323: or sip: link, or from a ready address; all three end in
 * PlaceCall(CallType, string). That method checks network, startup and server state, the enabled
 * call type and a non-empty address, then reads the default call rate and classifies the address
 * with the regexes. Finally it records the call type as last used and returns dialTerminal's
 * result, or the ILLEGAL_ADDRESS_INFO name when validation fails.
 */
using System.Text.RegularExpressions;
using System;
using RealPresenceDesktop.Model.Preference;
using RealPresenceDesktop.Model.ServerConnectionManage;
using RealPresenceDesktop.Model;
using RealPresenceDesktop.XMLAPI.schema;
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.Model.Startup;

namespace RealPresenceDesktop.Model.PlaceCallHelper
{
    internal class PlaceCallAssistant:IPlaceCallAssistant
    {
        private ISettingRetriever _settingRetriever;

        private Regex _ipAddressPattern1 = new Regex(@"^(([0-9]|([1-9]\d)|(1\d\d)|(2([0-4]\d|5[0-5])))\.){3}([0-9]|([1-9]\d)|(1\d\d)|(2([0-4]\d|5[0-5])))$");
        private Regex _ipAddressPattern2 = new Regex(@"^(([0-9]|([1-9]\d)|(1\d\d)|(2([0-4]\d|5[0-5])))\.){3}([0-9]|([1-9]\d)|(1\d\d)|(2([0-4]\d|5[0-5])))(([#]{2,2})(\d+))$");
        private Regex _ipAddressPattern3 = new Regex(@"^(([0-9]|([1-9]\d)|(1\d\d)|(2([0-4]\d|5[0-5])))\.){3}([0-9]|([1-9]\d)|(1\d\d)|(2([0-4]\d|5[0-5])))((([#]{2,2})(\d+)){2,2})$");


        /// <summary>
        /// Letter and digit runs joined by one of - . _ + &amp; :, then "@" and a tail that may be
        /// empty, e.g. "room.one@host"; an H.323 address with no "@" falls through to DIALSTRING.
        /// </summary>
        private Regex _h323URLPattern = new Regex(@"^([0-9a-zA-Z]+[-._+&:])*[0-9a-zA-Z]+@([0-9a-zA-Z-._+&])*$");

        /// <summary>
        /// Digits with at least one non-zero digit, so "0012" matches and "000" does not; patterns
        /// 2 and 3 add "##digits" suffixes as for IPv4.
        /// </summary>
        private Regex _e164NumberPattern1 = new Regex(@"^([0-9]*[1-9][0-9]*)$");
        private Regex _e164NumberPattern2 = new Regex(@"^([0-9]*[1-9][0-9]*)(([#]{2,2})(\d+))$");
        private Regex _e164NumberPattern3 = new Regex(@"^([0-9]*[1-9][0-9]*)((([#]{2,2})(\d+)){2,2})$");

        public PlaceCallAssistant(ISettingRetriever settingRetriever)
        {
            _settingRetriever = settingRetriever;
        }
        
        /// <summary>
        /// Checks run in order: network info present, servers not connecting, call type enabled,
        /// then an address that is neither null nor empty; whitespace counts as an address.
        /// </summary>
        public bool IsValidInfoToMakeCall(CallType callType, string address)
        {
            bool result = false;

            if (ModuleContext.Instance.NetworkMonitor.NetworkConnectionInfo == null)
            {
                return false;
            }

            if (!CheckServerConnections(callType))
            {
                return false;
            }

            if (IsCallTypeEnable(callType))
            {
                if (!string.IsNullOrEmpty(address))
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Only a Connecting status blocks a call; any other status lets it through.
        /// GkServerConnectionStatus is checked only for H323, and SipServerConnectionStatus only
        /// for SIP.
        /// </summary>
        private bool CheckServerConnections(CallType callType)
        {
            if (ModuleContext.Instance.PostStartupStatus != StartupStatus.Success)
            {
                return false;
            }

            if (ModuleContext.Instance.CMAConnectionManager.CMAServerConnectionStatus.Status == ServerConnectionStatus.Connecting)
            {
                return false;
            }

            if (callType == CallType.H323 && ModuleContext.Instance.CallServerConnectionMonitor.GkServerConnectionStatus.Status == ServerConnectionStatus.Connecting)
            {
                return false;
            }

            if (callType == CallType.SIP && ModuleContext.Instance.CallServerConnectionMonitor.SipServerConnectionStatus.Status == ServerConnectionStatus.Connecting)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// For H323, E164 is preferred, then alias, IP and URL. For SIP with a connected SIP
        /// server, the SIP URI is used, else the IP as it stands; otherwise IP comes before SIP
        /// URI. Null, when nothing fits or for another call type, later fails validation.
        /// </summary>
        private string getAvailableAddress(CallType callType, AddressInfos addresses)
        {
            string address = null;
            switch(callType)
            {
                case CallType.H323:
                    if(addresses.H323E164 != null && addresses.H323E164 != "" && addresses.H323E164 != "(null)")
                    {
                       address = addresses.H323E164;
                    } 
                    else if (addresses.H323Alias != null && addresses.H323Alias != "" && addresses.H323Alias != "(null)")
                    {
                        address = addresses.H323Alias;
                    } 
                    else if (addresses.IPAddress != null && addresses.IPAddress != "" && addresses.IPAddress != "(null)")
                    {
                        address = addresses.IPAddress;
                    }
                    else if(addresses.H323URL != null && addresses.H323URL != "" && addresses.H323URL != "(null)")
                    {
                        address = addresses.H323URL;
                    }
                    break;
                case CallType.SIP:
                    if (ModuleContext.Instance.CallServerConnectionMonitor.SipServerConnectionStatus.Status == ServerConnectionStatus.Connected)
                    {
                        if (addresses.SIPURI != null && addresses.SIPURI != "" && addresses.SIPURI != "(null)")
                        {
                            address = addresses.SIPURI;
                        }
                        else
                        {
                            address = addresses.IPAddress;
                        }
                    }
                    else
                    {
                        if (addresses.IPAddress != null && addresses.IPAddress != "" && addresses.IPAddress != "(null)")
                        {
                            address = addresses.IPAddress;
                        }
                        else if (addresses.SIPURI != null && addresses.SIPURI != "" && addresses.SIPURI != "(null)")
                        {
                            address = addresses.SIPURI;
                        }
                    }
                    break;
            }

            return address;
        }
        
        public string PlaceCall(CallType callType, AddressInfos addresses)
        {
            String address = getAvailableAddress(callType, addresses);
            return PlaceCall(callType, address);
        }

        public string PlaceCall(CallType callType, String address)
        {
            if (!this.IsValidInfoToMakeCall(callType, address))
            {
                return DialTerminalResult.ILLEGAL_ADDRESS_INFO.ToString();
            }

            // Enum.TryParse accepts a member name or a number; null or any other text falls back
            // to CALLRATE512. The int cast passes the enum's underlying value to the dialer.
            string defaultCallRate = _settingRetriever.GetPreferenceValue(PreferenceKey.DEFAULT_CALL_RATE);
            PreDefinedCallRate dPreCallRateVal;
            bool ret = Enum.TryParse<PreDefinedCallRate>(defaultCallRate, out dPreCallRateVal);
            if (!ret)
                dPreCallRateVal = PreDefinedCallRate.CALLRATE512;
            AddressType addressType = AddressTypeCheck(callType, address);

            // Recorded before dialing, so the type is stored whatever dialTerminal returns.
            SaveLastUsedCallType(callType);
            return ModuleContext.Instance.CallManager.dialTerminal(callType, addressType, address, (int)dPreCallRateVal);
        }
        /// <summary>
        /// Places the call of a link the program is handed as the registered handler of callto:,
        /// h323: and sip: links (see RegEditUtils): sip: as SIP, the others as H.323, e.g.
        /// "callto://10.0.0.5/" dials 10.0.0.5. Anything else places nothing and returns null.
        /// </summary>
        public string PlaceCallLink(string link)
        {
            // A null link, or one without ':', yields an empty scheme and a null result. The
            // scheme is lower-cased, so "SIP:alice@host" is also handled.
            int colon = link == null ? -1 : link.IndexOf(':');
            string scheme = colon < 0 ? "" : link.Substring(0, colon).ToLowerInvariant();
            if (scheme != "callto" && scheme != "h323" && scheme != "sip")
            {
                return null;
            }
            // Slashes are trimmed from both ends, then escapes are decoded, e.g.
            // "sip:alice%40host" becomes "alice@host"; PlaceCall validates the rest.
            string address = Uri.UnescapeDataString(link.Substring(colon + 1).Trim('/'));
            string result = PlaceCall(scheme == "sip" ? CallType.SIP : CallType.H323, address);
            LogManager.Debug("PlaceCallAssistant::PlaceCallLink - {0} returns {1}", link, result);
            return result;
        }

        /// <summary>
        /// Check if call type is enable
        /// </summary>
        /// <returns></returns>
        public Boolean IsCallTypeEnable(CallType type)
        {
            // H323 reads ENABLE_H323 and every other type reads ENABLE_SIP. bool.Parse accepts
            // true/false in any letter case and throws on null or any other text.
            string value;
            if( type == CallType.H323)
                value = this._settingRetriever.GetPreferenceValue(PreferenceKey.ENABLE_H323);
            else
                value = this._settingRetriever.GetPreferenceValue(PreferenceKey.ENABLE_SIP);
            return bool.Parse(value);
        }

        /// <summary>
        /// The address is non-empty here, since PlaceCall validated it. IPv4 forms win for both
        /// call types; otherwise SIP gives SIP. H323 tries E164, then H323_ID, then DIALSTRING,
        /// e.g. "1234##5" gives E164 and "alice" gives DIALSTRING.
        /// </summary>
        private AddressType AddressTypeCheck(CallType callType, string address)
        {
            AddressType aType;
            if (_ipAddressPattern1.IsMatch(address) ||
                _ipAddressPattern2.IsMatch(address) ||
                _ipAddressPattern3.IsMatch(address))
            {
                aType = AddressType.IPV4;
            }
            else
            {
                if (callType == CallType.SIP)
                {
                    aType = AddressType.SIP;
                }
                else
                {
                    if (_e164NumberPattern1.IsMatch(address) ||
                        _e164NumberPattern2.IsMatch(address) ||
                        _e164NumberPattern3.IsMatch(address))
                    {
                        aType = AddressType.E164;
                    }
                    else if (_h323URLPattern.IsMatch(address))
                    {
                        aType = AddressType.H323_ID;
                    }
                    else
                    {
                        aType = AddressType.DIALSTRING;
                    }
                }
            }

            return aType;
        }


        /// <summary>
        /// ChangeValueAndNotify raises the change event only when the stored name differs, so
        /// repeated calls with one type notify once.
        /// </summary>
        private void SaveLastUsedCallType(CallType type)
        {
            RealPresenceDesktop.Model.Preference.PreferenceItem preferenceItem = ModuleContext.Instance.UserPreferenceRetriever.GetPreferenceItem(RealPresenceDesktop.Model.Preference.PreferenceKey.LAST_USED_CALL_TYPE);
            preferenceItem.ChangeValueAndNotify(type.ToString());
        }
    }
}
