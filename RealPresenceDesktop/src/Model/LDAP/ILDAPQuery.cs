using System;
using RealPresenceDesktop.ServiceEngine;

namespace RealPresenceDesktop.Model.LDAP
{
    /// <summary>
    /// A search whose Result may change more than once before QueryFinished fires.
    /// </summary>
    public interface ILDAPQuery
    {
        event EventHandler ResultChanged;

        event EventHandler QueryFinished;

        ContactInfo[] Result
        {
            get;
        }

        string Pattern
        {
            get;
        }

        /// <summary>
        /// Searches the local cache first, then the directory server.
        /// </summary>
        void Invoke();
    }
}
