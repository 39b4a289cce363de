/*
 * Backs the contact search views with three lists: results of a directory query on the LDAP
 * server, plus local contacts and frequent local contacts from the manager's local store. DoQuery
 * starts a query whose results arrive through ResultChanged and QueryFinished events, both of
 * which replace Contacts. The finish handler also clears IsLdapQuerying, shows a no-result prompt
 * when needed and raises QueryFinished. A user change reported by the manager reloads both local
 * lists, and FilterLocalContacts narrows the local list from a stored copy. Every list update
 * assigns a new collection, so views rebind instead of tracking item changes.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using RealPresenceDesktop.Model.LDAP;
using RealPresenceDesktop.Utilities;
using System.Windows;
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.ViewModel
{
    internal class LDAPViewModel : ViewModelBase
    {
        #region Data Field

        /// <summary>
        /// Raised with null event args after a query finishes, once Contacts, IsLdapQuerying and
        /// the prompt are updated.
        /// </summary>
        public event EventHandler QueryFinished;

        /// <summary>
        /// LDAP Manager
        /// </summary>
        private ILDAPManager ldapManager = ModuleContext.Instance.LDAPManager;

        /// <summary>
        /// LDAP Query
        /// </summary>
        private ILDAPQuery query = null;

        /// <summary>
        /// whether ldap is querying
        /// </summary>
        private bool isLdapQuerying = false;

        /// <summary>
        /// whether frequent items is need expand.
        /// </summary>
        private bool isFrequentNeedExpand = true;

        /// <summary>
        /// Whether there is some characters in the searching textbox
        /// </summary>
        private bool hasSearchingText = false;

        /// <summary>
        /// Contacts of LDAP Server
        /// </summary>
        private ObservableCollection<ContactInfo> contacts = new ObservableCollection<ContactInfo>();

        /// <summary>
        /// Frequent Contacts from LocalPhoneBook DB
        /// </summary>
        private ObservableCollection<ContactInfo> localFreqContacts = new ObservableCollection<ContactInfo>();

        /// <summary>
        /// Contacts from LocalPhoneBook DB
        /// </summary>
        private ObservableCollection<ContactInfo> localContacts = new ObservableCollection<ContactInfo>();

        /// <summary>
        /// Hidden at start and at each DoQuery; shown only when a finished query returns no
        /// contacts.
        /// </summary>
        private Visibility _promptionVisibility = Visibility.Hidden;

        private String _promption;
        #endregion

        #region Property
        public LDAPViewModel()
        { 
            // Local lists stay empty until this event fires or a caller runs QueryLocalContacts or
            // QueryLocalFrequentContacts.
            ldapManager.LdapUserChanged += new EventHandler(OnLdapUserChanged);
        }

        /// <summary>
        /// Whether LDAP server is quering
        /// </summary>
        public bool IsLdapQuerying
        {
            get
            {
                return this.isLdapQuerying;
            }
            // No equality check: every assignment raises the notification, even with an unchanged
            // value; IsFrequentNeedExpand behaves the same.
            set
            {
                this.isLdapQuerying = value;
                OnPropertyChanged("IsLdapQuerying");
            }
        }

        public bool IsFrequentNeedExpand
        {
            get
            {
                return this.isFrequentNeedExpand;
            }
            set
            {
                this.isFrequentNeedExpand = value;
                OnPropertyChanged("IsFrequentNeedExpand");
            }
        }

        public bool HasSearchingText
        {
            get
            {
                return this.hasSearchingText;
            }
            set
            {
                // Change check: assigning the same value raises nothing.
                if (hasSearchingText != value)
                {
                    hasSearchingText = value;
                    OnPropertyChanged("HasSearchingText");
                }
            }
        }

        /// <summary>
        /// Contacts of LDAP Server
        /// </summary>
        public ObservableCollection<ContactInfo> Contacts
        {
            get
            {
                return this.contacts;
            }
            set
            {
                // Reference comparison: a new collection with the same items still counts as a
                // change and rebinds the view.
                if (this.contacts != value)
                {
                    contacts = value;
                    OnPropertyChanged("Contacts");
                }
            }
        }

        /// <summary>
        /// Frequent Contacts from LocalPhoneBook DB
        /// </summary>
        public ObservableCollection<ContactInfo> LocalFrequentContacts
        {
            get
            {
                return this.localFreqContacts;
            }
            set
            {
                if (this.localFreqContacts != value)
                {
                    localFreqContacts = value;
                    OnPropertyChanged("LocalFrequentContacts");
                }
            }
        }

        /// <summary>
        /// Contacts from LocalPhoneBook DB
        /// </summary>
        public ObservableCollection<ContactInfo> LocalContacts
        {
            get
            {
                return this.localContacts;
            }
            set
            {
                if (this.localContacts != value)
                {
                    localContacts = value;
                    OnPropertyChanged("LocalContacts");
                }
            }
        }
        #endregion

        public System.Windows.Visibility PromptionVisibility
        {
            get
            {
                return _promptionVisibility;
            }
            set
            {
                if (_promptionVisibility != value)
                {
                    _promptionVisibility = value;
                    OnPropertyChanged("PromptionVisibility");
                }
            }
        }

        public String Promption
        {
            get
            {
                return _promption;
            }
            set
            {

                if (_promption != value)
                {
                    _promption = value;
                    OnPropertyChanged("Promption");
                }
            }
        }

        #region Method
        /// <summary>
        /// Whether the LDAP is binded
        /// </summary>
        public bool CheckLdapBinded()
        {
            // With the server connected, an error code starts a rebind and returns true at once,
            // without seeing the rebind's outcome. A success code returns true. Any other code, or
            // no connection, returns false; e.g. an error while disconnected gives false with no
            // rebind.
            if (ldapManager.BindedResultCode == DirectoryServiceErrorCode.DIRECTORY_SERVICE_ERROR &&
                ModuleContext.Instance.CMAConnectionManager.CMAServerConnectionStatus.Status == Model.ServerConnectionManage.ServerConnectionStatus.Connected)
            {
                ldapManager.BindLDAPServer();
                LogManager.Debug("Rebinded to ldap server");
                return true;
            }
            if (ldapManager.BindedResultCode == DirectoryServiceErrorCode.DIRECTORY_SERVICE_SUCCESS &&
                ModuleContext.Instance.CMAConnectionManager.CMAServerConnectionStatus.Status == Model.ServerConnectionManage.ServerConnectionStatus.Connected)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Starts a new directory search. Results come back only through the query events handled
        /// below, and IsLdapQuerying stays true until QueryFinished.
        /// </summary>
        public void DoQuery(string pattern)
        {
            LogManager.Debug("LDAPViewModel::DoQuery enter.");
            LogManager.Debug("LDAPViewModel::DoQuery query pattern is :" + pattern);

            // Each call makes a new query and replaces the field; handlers are detached from the
            // earlier query, so its late events no longer update Contacts.
            if (query != null)
            {
                // Removing through a new EventHandler works because delegates compare equal by
                // target and method.
                query.ResultChanged -= new EventHandler(query_ResultChanged);
                query.QueryFinished -= new EventHandler(query_QueryFinished);
            }
            query = ldapManager.CreateLDAPQuery(pattern);
            query.ResultChanged += new EventHandler(query_ResultChanged);
            query.QueryFinished += new EventHandler(query_QueryFinished);
            // Handlers are attached before the query is invoked, so no early result event is
            // missed.
            ldapManager.InvokeLDAPQuery(query);

            IsLdapQuerying = true;
            // Clears any no-result prompt left by the previous search.
            PromptionVisibility = Visibility.Hidden;
            LogManager.Debug("LDAPViewModel::DoQuery exit.");
        }

        /// <summary>
        /// Event handler for query.ResultChanged
        /// </summary>
        private void query_ResultChanged(object sender, EventArgs e)
        {
            LogManager.Debug("LDAPViewModel::query_ResultChanged enter.");
            // The sender must be the query itself; its current Result is copied whole, not
            // appended.
            ILDAPQuery ldap = sender as ILDAPQuery;
            ObservableCollection<ContactInfo> newResult = new ObservableCollection<ContactInfo>();
            foreach (var result in ldap.Result)
            {
                // Null entries are dropped, so Contacts holds no null items from this path.
                if (result != null)
                {
                    newResult.Add(result);
                }
            }
            // Each update swaps in a fresh collection holding every result the query currently
            // reports.
            Contacts = newResult;
            LogManager.Debug("LDAPViewModel::query_ResultChanged exit.");
        }

        /// <summary>
        /// Event handler for query.QueryFinished
        /// </summary>
        private void query_QueryFinished(object sender, EventArgs e)
        {
            LogManager.Debug("LDAPViewModel::query_QueryFinished enter.");

            ILDAPQuery ldap = sender as ILDAPQuery;
            // Same copy as in query_ResultChanged, so the final list replaces any earlier one.
            ObservableCollection<ContactInfo> newResult = new ObservableCollection<ContactInfo>();
            foreach (var result in ldap.Result)
            {
                if (result != null)
                {
                    newResult.Add(result);
                }
            }
            Contacts = newResult;
            // Querying ends only here; ResultChanged leaves IsLdapQuerying true.
            IsLdapQuerying = false;

            // Count <= 0 is the empty case; the prompt text is set before the prompt is made
            // visible.
            if (newResult.Count <= 0)
            {
                Promption = StringUtils.GetString("CALLENIA_LDAP_SEARCHINGNORESULTPROMPTION");
                PromptionVisibility = Visibility.Visible;
            }
            // Raised last, so listeners see the final Contacts and prompt state.
            if (QueryFinished != null) QueryFinished(this, null);
            LogManager.Debug("LDAPViewModel::query_QueryFinished exit.");
        }

        /// <summary>
        /// Event handler for ldapManager.LdapUserChanged event
        /// </summary>
        private void OnLdapUserChanged(object sender, EventArgs e)
        {
            // Full contacts load first, which also refreshes the base copy that
            // FilterLocalContacts searches.
            QueryLocalContacts();
            QueryLocalFrequentContacts();
        }

        /// <summary>
        /// Unfiltered copy of the local contacts. FilterLocalContacts always starts from it, so
        /// narrowing then widening a filter, e.g. "abc" then "a", brings entries back.
        /// </summary>
        private ObservableCollection<ContactInfo> localContactsInDb = new ObservableCollection<ContactInfo>();

        /// <summary>
        /// Query the local phone book db for local contacts
        /// </summary>
        public void QueryLocalContacts()
        {
            LogManager.Debug("LDAPViewModel::QueryLocalContacts enter.");
            ObservableCollection<ContactInfo> ContactsResult = new ObservableCollection<ContactInfo>();
            ContactInfo[] result = ldapManager.QueryLocalContacts();
            // A null array from the manager would throw in this loop; entries are added as
            // returned, nulls included.
            foreach (var Info in result)
            {
                ContactsResult.Add(Info);
            }
            LocalContacts = ContactsResult;
            // Both fields point at one collection until a filter assigns LocalContacts a new one.
            localContactsInDb = ContactsResult;
            LogManager.Debug("LDAPViewModel::QueryLocalContacts exit.");
        }

        /// <summary>
        /// Filter current searching results
        /// </summary>
        /// <param name="filter"></param>
        public void FilterLocalContacts(string filter)
        {
            LogManager.Debug("LDAPViewModel::FilterLocalContacts enter.");
            ObservableCollection<ContactInfo> filteredResult = new ObservableCollection<ContactInfo>();
            // Case-insensitive substring match on LDAPUserName using current-culture ToLower. An
            // empty filter keeps every contact, while a null filter or user name throws; e.g.
            // filter "AB" keeps a user named "xaby".
            var filteredData = from contactInfo in localContactsInDb
                               where contactInfo.LDAPUserName.ToLower().Contains(filter.ToLower())
                               select contactInfo;
            foreach (ContactInfo item in filteredData)
            {
                filteredResult.Add(item);
            }
            // The base copy is left untouched; only the displayed list changes.
            LocalContacts = filteredResult;
            LogManager.Debug("LDAPViewModel::FilterLocalContacts exit.");
        }

        /// <summary>
        /// Query the local phone book for frequency contacts
        /// </summary>
        public void QueryLocalFrequentContacts()
        {
            LogManager.Debug("LDAPViewModel::QueryLocalFrequentContacts enter.");
            ObservableCollection<ContactInfo> FrequentResult = new ObservableCollection<ContactInfo>();
            // Frequent contacts are replaced wholesale and are not affected by
            // FilterLocalContacts.
            ContactInfo[] result = ldapManager.QueryLocalFrequentContacts();
            foreach (var Info in result)
            { FrequentResult.Add(Info); }
            LocalFrequentContacts = FrequentResult;
            LogManager.Debug("LDAPViewModel::QueryLocalFrequentContacts exit.");
        }
        #endregion
    }
}
