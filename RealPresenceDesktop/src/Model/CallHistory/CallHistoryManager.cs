/*
 * Exposes the stored call history to the rest of the model through one lazily created shared
 * instance. Its constructor takes the call history table and the contacts table from the database
 * manager once. Every query, delete and name lookup is passed straight to one of those two tables.
 * StartCallHistoryRecorder hooks the static recorder's change event and starts the recorder, so
 * later changes are raised again from this instance through CallHistoryChanged.
 */
using System;

namespace RealPresenceDesktop.Model.CallHistory
{
    class CallHistoryManager:ICallHistoryManager
    {
        /// <summary>
        /// The instance is built on the first read, and that same object is returned afterwards;
        /// building it fetches both tables from the database manager at that moment.
        /// </summary>
        public static ICallHistoryManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance= new CallHistoryManager();
                }
                return _instance;
            }
        }

        public event EventHandler CallHistoryChanged;

        /// <summary>
        /// Until this runs, CallHistoryChanged is never raised, because the manager only hears of
        /// changes through the recorder's static event.
        /// </summary>
        public void StartCallHistoryRecorder()
        {
            CallHistoryRecorder.CallHistoryChanged += new EventHandler(OnCallHistoryChanged);
            CallHistoryRecorder.Start();
        }

        public CallHistoryDetailInfo[] GetDetailInfoOfGroup(CallHistoryGroupInfo groupInfo)
        {
            return _table.GetAllDetailInfosInGroup(groupInfo);
        }

        public CallHistoryGroupInfo[] GetGroupInfo()
        {
            return _table.GetAllGroupInfos();
        }

        public int NumberOfDetailInfoInGroup(CallHistoryGroupInfo groupInfo)
        {
            return _table.CountOfDetailInfosInGroup(groupInfo);
        }

        /// <summary>
        /// Each MapToUser method returns whether the contacts table found a match, and hands back
        /// the mapped name through the ref argument; the matching itself happens in the contacts
        /// table.
        /// </summary>
        public bool MapToUserByH323E164(string h323E164, ref string strMappedName)
        {
            return _contactsTable.MapToUserByH323E164(h323E164, ref strMappedName);
        }

        public bool MapToUserByH323Alias(string h323Alias, ref string strMappedName)
        {
            return _contactsTable.MapToUserByH323Alias(h323Alias, ref strMappedName);
        }

        public bool MapToUserByH323Url(string h323Url, ref string strMappedName)
        {
            return _contactsTable.MapToUserByH323Url(h323Url, ref strMappedName);
        }

        public bool MapToUserBySIPUri(string sipUri, ref string strMappedName)
        {
            return _contactsTable.MapToUserBySIPUri(sipUri, ref strMappedName);
        }

        public void DeleteRecord()
        {
            _table.ClearHistory();
        }

        /// <summary>
        /// Raises the recorder's notification again with this manager as sender and null arguments,
        /// so listeners never see the recorder's own sender.
        /// </summary>
        private void OnCallHistoryChanged(object sender, EventArgs e)
        {
            if (CallHistoryChanged != null)
            {
                CallHistoryChanged(this, null);
            }
        }

        private CallHistoryManager()
        {
            _table = ServiceEngine.DBManager.Instance.CallHistoryTable;
            _contactsTable = ServiceEngine.DBManager.Instance.ContactsTable;
        }


        private static CallHistoryManager _instance;
        private ServiceEngine.ICallHistoryTable _table;
        private ServiceEngine.IContactsTable _contactsTable;
    }
}
