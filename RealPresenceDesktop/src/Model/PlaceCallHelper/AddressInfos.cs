/*
 * Plain holder for five address strings of one call target, settable after construction and not
 * validated. PlaceCallAssistant picks one of them by call type and treats null, empty and the
 * literal "(null)" as absent.
 */
using System;

namespace RealPresenceDesktop.Model.PlaceCallHelper
{
    public class AddressInfos
    {
        String e164, h323Alias, h323URL, sipUri, ip;

        public String H323E164
        {
            get { return e164; }
            set { e164 = value; }
        }

        public String H323Alias
        {
            get { return h323Alias; }
            set { h323Alias = value; }
        }

        public String H323URL
        {
            get { return h323URL; }
            set { h323URL = value; }
        }

        public String SIPURI
        {
            get { return sipUri; }
            set { sipUri = value; }
        }

        public String IPAddress
        {
            get { return ip; }
            set { ip = value; }
        }

        public AddressInfos(String e164, String h323Alias, String h323URL, String sipUri, String ip)
        {
            this.e164 = e164;
            this.h323Alias = h323Alias;
            this.h323URL = h323URL;
            this.sipUri = sipUri;
            this.ip = ip;
        }
    }
}
