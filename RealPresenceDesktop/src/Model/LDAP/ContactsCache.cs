/*
 * Forwards contact searches, bulk updates and deletions, and local-contact edits to the contacts
 * table that DBManager serves. The table reference is read once, in the constructor, and every
 * method works on that reference. The search, update and delete calls are bracketed by timestamped
 * debug lines.
 */
using System;
using RealPresenceDesktop.ServiceEngine;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.Model.LDAP
{
	internal class ContactsCache
	{
		private IContactsTable _contactsTable;

		public ContactsCache()
		{
			_contactsTable = DBManager.Instance.ContactsTable;
		}

		/// <summary>
		/// The gap between the two debug timestamps is the time the table search took. The result
		/// array is returned as the table gave it.
		/// </summary>
		public ContactInfo[] SearchContacts(string pattern)
		{
			LogManager.Debug("Start search contacts table at {0}", DateTime.Now);
			ContactInfo[] infos = _contactsTable.SearchContacts(pattern);
			LogManager.Debug("Finish search contacts table at {0}", DateTime.Now);
			return infos;
		}
		
		/// <summary>
		/// Returns true whenever the table call comes back without throwing, so the result never
		/// signals a failed update.
		/// </summary>
		public bool UpdateContacts(DirectoryContact[] contacts)
		{
			LogManager.Debug("Start updating contacts table at {0}", DateTime.Now);
			_contactsTable.UpdateContacts(contacts);
			LogManager.Debug("Finish updating contacts table at {0}", DateTime.Now);
			return true;
		}

		/// <summary>
		/// Like UpdateContacts, returns true once the table call returns.
		/// </summary>
		public bool DeleteContacts( ContactInfo[] contacts)
		{
			LogManager.Debug("Start deleting contacts table at {0}", DateTime.Now);
			_contactsTable.DeleteContacts(contacts);
			LogManager.Debug("Finish deleting contacts table at {0}", DateTime.Now);
			return true;
		}

		public bool IfContactExist(ContactInfo contact)
		{
			return _contactsTable.IfContactExist(contact);
		}
		//add contact
		public bool SetLocalContact(ContactInfo contact)
		{
			return _contactsTable.SetLocalContact(contact);
		}
		//delete contact
		public bool DeGenerationContact(ContactInfo contact)
		{
			return _contactsTable.DeGenerationContact(contact);
		}
		//edit contact
		public bool UpdateLocalContact(ContactInfo contact)
		{
			return _contactsTable.UpdateLocalContact(contact);
		}
		//query local contact
		public ContactInfo[] QueryLocalContacts()
		{
			return _contactsTable.SearchLocalContacts();
		}
		//query local frequent contact
		public ContactInfo[] QueryLocalFrequentContacts()
		{
			return _contactsTable.SearchLocalFrequentContacts();
		}
		//Dial an number
		public bool IncreaseLocalDialCount(ContactInfo contact)
		{
			// Unlike the edit methods on LDAPManager, this result raises no change event there.
			return _contactsTable.IncreaseLocalDialCount(contact);
        }
	}
}
