using System;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.Model.LDAP
{
    /// <summary>
    /// Directory binding and queries, and the local contacts kept beside them.
    /// </summary>
    public interface ILDAPManager
    {
        DirectoryServiceErrorCode BindedResultCode { get; }

        event EventHandler<LDAPBindStatusChangeEventArgs> LDAPBindStatusChanged;

        event EventHandler LdapUserChanged;

        event EventHandler LocalContactsChanged;

        LdapConfig CurrentConfig { get; }

        bool BindLDAPServer();

        bool UnbindLDAPServer();

        ILDAPQuery CreateLDAPQuery(string pattern);

        /// <summary>
        /// Queues the query; it runs once the directory is bound.
        /// </summary>
        void InvokeLDAPQuery(ILDAPQuery query);

        bool IfContactExist(ContactInfo contact);

        bool SetLocalContact(ContactInfo contact);

        bool UpdateLocalContact(ContactInfo contact);

        bool DeGenerationContact(ContactInfo contact);

        ContactInfo[] QueryLocalContacts();

        ContactInfo[] QueryLocalFrequentContacts();

        bool IncreaseLocalDialCount(ContactInfo contact);
    }
}
