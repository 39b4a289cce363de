/*
 * Holds one shared set of SQLite-backed stores for preferences, call history and contacts, all
 * created together the first time Instance is read. Initialize prepares the database file and must
 * run before the stores are used. It reports any failure as false instead of throwing.
 */
using System;
using System.IO;

using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.ServiceEngine
{
    public class DBManager
    {
        static DBManager _instance;

        DbAccessorForPreference _dbAccessorForPreference;
        SQLiteCallHistoryTable _sqliteCallHistoryTable;
        SQLiteContactsTable _sqliteContactsTable;

        private DBManager()
        {
            _dbAccessorForPreference = new DbAccessorForPreference();
            _sqliteCallHistoryTable = new SQLiteCallHistoryTable();
            _sqliteContactsTable = new SQLiteContactsTable();
        }

        public static DBManager Instance
        {
            get
            {
                // The instance is created lazily on first access, and the private constructor
                // leaves this getter as the only way to obtain a DBManager.
                if (_instance == null)
                {
                    _instance = new DBManager();
                }

                return _instance;
            }
        }

        public bool Initialize()
        {
            try
            {
                // Opens or creates CALLENIA.s3db; the 2 is passed through to the provider as given.
                if (!SQLiteDBProvider.Initialize("CALLENIA.s3db", 2))
                    throw new Exception("Initialize SQLiteDBRrovider failed");

                // Table set-up runs only when no backup file exists; when one exists, set-up is
                // skipped and the code goes straight to BackupOrRestoreDb.
                if (File.Exists(SQLiteDBProvider.DBBackupFilePath) == false)
                {
                    _dbAccessorForPreference.Initialize();
                    _sqliteCallHistoryTable.Initialize();
                    _sqliteContactsTable.Initialize();
                }

                SQLiteDBProvider.BackupOrRestoreDb();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public void EnsureContactsTableForSpecificUser(string ldapUserName)
        {
            // The user name is set before Initialize, so the contacts table set-up that follows
            // runs with it in place.
            _sqliteContactsTable.setLdapUserName(ldapUserName);
            _sqliteContactsTable.Initialize();
        }

        public ICallHistoryTable CallHistoryTable
        {
            get { return _sqliteCallHistoryTable; }
        }
        public IContactsTable ContactsTable
        {
            get { return _sqliteContactsTable; }
        }
        public IDbAccessorForPreference PreferenceDbAccessor
        {
            get { return _dbAccessorForPreference; }
        }
    }
}
