using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Windows;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.ServiceEngine
{
    public static class SQLiteDBProvider
    {
        #region Properties
        /// <summary>
        /// Set by EnsureDBFileExists; while it is null or empty, CreateConnection returns null.
        /// </summary>
        public static string DBFilePath { get; private set; }
        public static string DBBackupFilePath { get; private set; }
        public static long DBVersion { get; private set; }

        public static SqliteLock Lock { get; private set; }

        #endregion Properties

        #region CreateDBConnection and Init DBFile

        public static bool Initialize(string dbFileName, long dbVersionReuired)
        {
            bool result = true;

            // Must come before the lock and the version read because it is what assigns
            // DBFilePath.
            EnsureDBFileExists(dbFileName, dbVersionReuired);

            Lock = new SqliteLock(DBFilePath);

            try
            {
                DBVersion = GetDBVersion();
                if (DBVersion != dbVersionReuired)
                {
                    result = MigrateDB(DBVersion, dbVersionReuired);
                    if (result)
                    {
                        SetDBVersion(dbVersionReuired);
                    }
                }
            }
            catch (SQLiteException e)
            {
                LogManager.Warn("We will clean the db3 database, because it is corrupt");
                LogManager.Exception(e);
                string fullPath = GetDatabaseFullPath(dbFileName);
                File.Delete(fullPath);
                // Goes back through EnsureDBFileExists, so if a .bak file exists the main file is
                // restored from it rather than created empty.
                EnsureDBFileExists(dbFileName, dbVersionReuired);
                // No migration is attempted on this recovery path, and the lock keeps the same
                // path.
                DBVersion = GetDBVersion();
            }
            return result;
        }

        public static SQLiteConnection CreateConnection()
        {
            if (DBFilePath == null || DBFilePath == string.Empty)
                return null;
            return new SQLiteConnection("Data Source = " + DBFilePath);
        }

        private static string GetDatabaseFullPath(string fileName)
        {
            string appDataPath = SpecialFolderExtention.GetUserAppDataPath(Application.Current);
            return Path.Combine(appDataPath, fileName);
        }

        private static void EnsureDBFileExists(string fileName, long dbVersion)
        {
            string fullPath = GetDatabaseFullPath(fileName);

            // For example, contacts.db3 gets the backup path contacts.db3.bak.
            string backupPath = string.Format("{0}.bak", fullPath);
            // Assigned even when the file already exists, so every later connection targets this
            // path.
            DBFilePath = fullPath;
            DBBackupFilePath = backupPath;
            if (!File.Exists(fullPath) && !File.Exists(backupPath))
            {
                LogManager.Info("Creating Database ...");
                string parentDirectory = Path.GetDirectoryName(fullPath);
                // Path.GetDirectoryName can yield an empty string for a bare file name, and there
                // is no directory to create in that case.
                if (parentDirectory != string.Empty && !Directory.Exists(parentDirectory))
                {
                    Directory.CreateDirectory(parentDirectory);
                }

                SQLiteConnection.CreateFile(fullPath);

                // Stamping the required version right away lets Initialize see matching versions
                // for a fresh file and skip migration.
                SetDBVersion(dbVersion);
                LogManager.Info("Database created, version = {0}", dbVersion);
            }
            else if (!File.Exists(fullPath) && File.Exists(backupPath))
            {
                File.Copy(backupPath, fullPath);
                LogManager.Info("Database file is missed,restore from backup file");
            }
        }

        private static long GetDBVersion()
        {
            long result = -1;
            using (SQLiteConnection conn = CreateConnection())
            {
                conn.Open();
                SQLiteCommand cmd = new SQLiteCommand("pragma user_version", conn);
                // System.Data.SQLite returns INTEGER values as Int64, which is why the unboxing
                // cast to long works.
                result = (long)cmd.ExecuteScalar();
            }

            return result;
        }

        private static void SetDBVersion(long dbVersion)
        {
            using (SQLiteConnection conn = CreateConnection())
            {
                conn.Open();
                string sql = "pragma user_version = " + dbVersion;
                SQLiteCommand cmd = new SQLiteCommand(sql, conn);
                cmd.ExecuteNonQuery();
                DBVersion = dbVersion;
            }
        }

        /// <summary>
        /// There are three outcomes. With no backup, the main file is copied to the backup. If a
        /// backup exists but the main file lacks a required table, the main file is replaced by the
        /// backup. Otherwise the backup is refreshed from the main file. Requires that Initialize
        /// has already set both paths.
        /// </summary>
        public static void BackupOrRestoreDb()
        {
            if (!File.Exists(DBBackupFilePath))
            {
                File.Copy(DBFilePath, DBBackupFilePath);

                LogManager.Info("No Database backup file, backup it.");
            }
            else if (!CheckDBIntegrity())
            {
                // File.Copy without the overwrite flag throws if the target exists, so the target
                // is deleted first.
                File.Delete(DBFilePath);
                File.Copy(DBBackupFilePath, DBFilePath);

                LogManager.Info("Database table missed, restore from backup file.");
            }
            else
            {
                File.Delete(DBBackupFilePath);
                File.Copy(DBFilePath, DBBackupFilePath);

                LogManager.Info("Updated the backup database file.");
            }
        }

        /// <summary>
        /// Checks the five tables in list order and stops at the first missing one, so only that
        /// table is logged.
        /// </summary>
        private static bool CheckDBIntegrity()
        {
            bool result = true;

            List<string> tableList = new List<string>();
            tableList.Add("PreferenceTable");
            tableList.Add("ContactsTable");
            tableList.Add("DevicesTable");
            tableList.Add("CallHistoryGroupTable");
            tableList.Add("CallHistoryDetailTable");

            foreach (var tableName in tableList)
            {
                if (!CheckTableExist(tableName))
                {
                    LogManager.Info("Table : {0} is missed.",tableName );
                    result = false;
                    break;
                }
            }

            return result;
        }

        private static bool CheckTableExist(string tableName)
        {
            bool result = false;

            using (SQLiteConnection conn = CreateConnection())
            {
                conn.Open();
                // The type filter keeps an index or view with the same name from counting as the
                // table.
                string sql = "SELECT * FROM sqlite_master WHERE name = @name and type='table'";
                using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                {
                    cmd.Parameters.AddWithValue("@name", tableName);

                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader.HasRows)
                        {
                            result = true;
                        }
                    }
                }
            }

            return result;
        }

        #endregion CreateDBConnection and Init DBFile

        #region DataBase Upgrade

        /// <summary>
        /// Refuses downgrades. Otherwise only a target of 2 has a case, so any other target version
        /// returns false.
        /// </summary>
        private static bool MigrateDB(long fromVersion, long toVersion)
        {
            bool result = false;
            LogManager.Info("Start migrating DB v_{0} to v_{1}", fromVersion, toVersion);
            if (fromVersion > toVersion)
            {
                LogManager.Error("Failed to migrate DB from v_{0} to v_{1}", fromVersion, toVersion);
                return result;
            }

            switch (toVersion)
            {
                case 2:
                    result = MigrateDBToVersion_2(0);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Reads the provider's Columns schema for every table and flags which of the three
        /// expected columns already exist. It then adds only the missing ones, so a partly migrated
        /// file does not hit a duplicate-column error. It returns true unless an ALTER throws, and
        /// Initialize catches that as a SQLiteException.
        /// </summary>
        private static bool MigrateDBToVersion_2(long fromVersion)
        {
            using (SQLiteConnection conn = CreateConnection())
            {
                conn.Open();

                DataTable columnsTable = conn.GetSchema("Columns");

                bool isContactsHasLOCAL_DialCount = false;
                bool isContactsHasIsCustom = false;
                bool isCallHistoryHasH323URL = false;
                foreach (DataRow row in columnsTable.Rows)
                {
                    Console.WriteLine("Table = {0}, Column = {1}", row["TABLE_NAME"], row["COLUMN_NAME"]);
                    if (row["TABLE_NAME"].ToString().Equals("ContactsTable"))
                    {
                        if (row["COLUMN_NAME"].ToString().Equals("LOCAL_DialCount"))
                        {
                            isContactsHasLOCAL_DialCount = true;
                        }
                        else if (row["COLUMN_NAME"].ToString().Equals("IsCustom"))
                        {
                            isContactsHasIsCustom = true;
                        }
                    }

                    if (row["TABLE_NAME"].ToString().Equals("CallHistoryDetailTable"))
                    {
                        if (row["COLUMN_NAME"].ToString().Equals("H323URL"))
                        {
                            isCallHistoryHasH323URL = true;
                        }
                    }
                }

                // One command object is reused, with its text replaced before each execution.
                SQLiteCommand command = conn.CreateCommand();
                if (!isContactsHasLOCAL_DialCount)
                {
                    command.CommandText = "ALTER TABLE ContactsTable ADD COLUMN LOCAL_DialCount INTEGER;";
                    command.ExecuteNonQuery();
                }

                if (!isContactsHasIsCustom)
                {
                    command.CommandText = "ALTER TABLE ContactsTable ADD COLUMN IsCustom INTEGER;";
                    command.ExecuteNonQuery();
                }


                if (!isCallHistoryHasH323URL)
                {
                    command.CommandText = "ALTER TABLE CallHistoryDetailTable ADD COLUMN H323URL TEXT;";
                    command.ExecuteNonQuery();

                    // Runs only right after H323URL is added, giving every existing row a value
                    // for the new column.
                    command.CommandText = "update CallHistoryDetailTable set H323URL=\"\"";
                    command.ExecuteNonQuery();
                }
            }
            LogManager.Info("Migrating DB to v_1 successed, the previous DB is v_{0}", fromVersion);
            return true;
        }

        #endregion DataBase Upgrade
    }
}
