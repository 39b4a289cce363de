namespace RealPresenceDesktop.ViewModel
{
    using System;
    using RealPresenceDesktop.Model.LDAP;
    
    /// <summary>
    /// EventArgs of Contacts Details Event
    /// </summary>
    public class ContactsDetailInfoArgs : EventArgs
    {
        /// <summary>
        /// Set once in the constructor through a private setter, so the contact reference cannot be
        /// changed after the event is raised.
        /// </summary>
        private ContactInfo _contact;

        public ContactsDetailInfoArgs(ContactInfo contact)
        {
            Contact = contact;
        }

        /// <summary>
        /// Gets the contact info.
        /// </summary>
        public ContactInfo Contact
        {
            get { return _contact; }
            private set { _contact = value; }
        }
    }
}
