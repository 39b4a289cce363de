/*
 * Runs a contact search for one pattern in two phases: a synchronous search of the contacts cache,
 * then an asynchronous directory search through the engine. Each phase stores its matches in
 * Result and raises ResultChanged, so listeners get cached matches at once and refreshed ones
 * later. When the dispatcher reports the server reply, the cache is pruned and updated from it and
 * searched again. QueryFinished then fires and the handler detaches, so one reply is handled per
 * Invoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RealPresenceDesktop.ServiceEngine;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.Model.LDAP
{
    class LDAPQuery : ILDAPQuery
    {
        public event EventHandler ResultChanged;
        public event EventHandler QueryFinished;

        private ILDAPEventDispatcher _LDAPEventDispatcher;
        private ILDAPEngine _LDAPEngine;
        private ContactsCache _contactsCache;
        private string _pattern;

        private ContactInfo[] result;
        public ContactInfo[] Result
        {
            get
            {
                return result;
            }
            private set
            {
                result = value;
            }
        }

        public string Pattern
        {
            get
            {
                return _pattern;
            }
        }

        public LDAPQuery(ILDAPEngine engine, ILDAPEventDispatcher dispatcher, ContactsCache cache, string pattern)
        {
            _LDAPEngine = engine;
            _LDAPEventDispatcher = dispatcher;
            _contactsCache = cache;
            _pattern = pattern;
        }

        public void Invoke()
        {
            SearchInCache();

            SearchInLDAPServer();
        }

        private void OnSearchResultReceived(object sender, LDAPSearchEventArgs e)
        {
            //Delete unused contacts and update cache.
            if (e.Result.DirectoryContact != null && e.Result.DirectoryContact.Length > 0)
            {
                // This must run before SearchInCache below, because it compares against Result,
                // which still holds the matches of the first cache search. A missing or empty
                // server list skips pruning and updating, so the cache stays as it was, but the
                // query still finishes.
                ContactInfo[] deletedContacts = GetDeletedDirectoryContacts(e.Result.DirectoryContact);
                _contactsCache.DeleteContacts(deletedContacts);
                _contactsCache.UpdateContacts(e.Result.DirectoryContact);
            }

            SearchInCache();

            //Finished to search.
            if (QueryFinished != null)
            {
                QueryFinished(this, null);
            }

            _LDAPEventDispatcher.SearchResultReceived -= OnSearchResultReceived;
        }

        //Search in cache file..
        private void SearchInCache()
        {
            Result = _contactsCache.SearchContacts(_pattern);

            if (ResultChanged != null)
            {
                ResultChanged(this, null);
            }
        }

        //Search in LDAP server..
        private void SearchInLDAPServer()
        {
            // Subscribing before AsyncSearch starts means even a reply raised during that call
            // reaches OnSearchResultReceived.
            _LDAPEventDispatcher.SearchResultReceived += OnSearchResultReceived;

            _LDAPEngine.AsyncSearch(_pattern);
        }

        //Get LDAP contacts that are not needed in application local address book cache file.
        private ContactInfo[] GetDeletedDirectoryContacts(DirectoryContact[] direcoryContacts)
        {
            List<ContactInfo> deletedContactInfos = new List<ContactInfo>();

            foreach (var localContact in result)
            {
                // Only entries that are not custom and whose LocalDialCount is below zero can be
                // deleted; all others are kept even if the server no longer returns them. Example:
                // Result holds alice (not custom, count -1) and bob (custom), and the server
                // returns only carol, so alice is returned for deletion and bob is kept.
                if (localContact.IsCustom == false && localContact.LocalDialCount < 0)
                {
                    // True marks the contact for deletion.
                    bool isMissingFromServer = true;
                    foreach (var contact in direcoryContacts)
                    {
                        // Matching is by LDAP user name only, using string Equals, so it is
                        // case-sensitive.
                        if (localContact.LDAPUserName.Equals(contact.ldapUserName))
                        {
                            isMissingFromServer = false;
                            break;
                        }
                    }

                    if (isMissingFromServer == true)
                    {
                        deletedContactInfos.Add(localContact);
                    }
                }
            }

            return deletedContactInfos.ToArray<ContactInfo>();
        }
    }
}
