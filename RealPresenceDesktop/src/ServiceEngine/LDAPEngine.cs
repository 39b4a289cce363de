using System;
using RealPresenceDesktop.XMLAPI.schema;
using RealPresenceDesktop.XMLAPI.request;
using RealPresenceDesktop.XMLAPI.response;
using RealPresenceDesktop.Utilities;


namespace RealPresenceDesktop.ServiceEngine
{
    /// <summary>
    /// Sends directory-server requests through the engine; each method reports only whether a
    /// response of the expected type came back.
    /// </summary>
    class LDAPEngine : ILDAPEngine
    {
        private ServiceEngine _engine;

        public LDAPEngine(ServiceEngine engine)
        {
            _engine = engine;
        }

        public bool BindLDAPServer(LdapConfig config)
        {
            LDAPInitReq req = new LDAPInitReq();
            req.LdapConfig = config;

            // The "as" cast yields null for a missing or differently typed response, so both count
            // as failure.
            LDAPInitResp resp = _engine.SendMessageToCC(req) as LDAPInitResp;

            return resp != null;
        }

        public bool AsyncSearch(string pattern)
        {
            // Fuzzy name search across all groups; the pattern is Base64-encoded before sending.
            // Results arrive later, so true only means the request was accepted.
            GetContactsReq req = new GetContactsReq
            {
                group = "",
                type = "NAME_FUZZY",
                pattern = Base64Encoder.Encode(pattern)
            };
            GetContactsResp resp = _engine.SendMessageToCC(req) as GetContactsResp;

            return resp != null;
        }

        public bool UnbindLDAPServer()
        {
            UninitializeReq req = new UninitializeReq();
            UninitializeResp resp = _engine.SendMessageToCC(req) as UninitializeResp;

            return resp != null;
        }

    }

    /// <summary>
    /// Carries an asynchronous search result to listeners.
    /// </summary>
    public class LDAPSearchEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the LDAPSearchEventArgs class.
        /// </summary>
        public LDAPSearchEventArgs(ContactsResultNotifyReq result)
        {
            this.Result = result;
        }

        /// <summary>
        /// Gets the event data.
        /// </summary>
        public ContactsResultNotifyReq Result { get; private set; }
    }

    /// <summary>
    /// Carries a directory-service notification to listeners.
    /// </summary>
    public class LDAPNotifyEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the LDAPNotifyEventArgs class.
        /// </summary>
        public LDAPNotifyEventArgs(DirectoryServiceNotifyReq notify)
        {
            this.Notify = notify;
        }

        /// <summary>
        /// Gets the event data.
        /// </summary>
        public DirectoryServiceNotifyReq Notify { get; private set; }
    }

    /// <summary>
    /// Carries the remaining trial days for a licensing notification.
    /// </summary>
    public class TrialNotificationEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the TrialNotificationEventArgs class.
        /// </summary>
        public TrialNotificationEventArgs(int days)
        {
            this.Days = days;
        }

        /// <summary>
        /// Gets the event data.
        /// </summary>
        public int Days { get; private set; }
    }
}
