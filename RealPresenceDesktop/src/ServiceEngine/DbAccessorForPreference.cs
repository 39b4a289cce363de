/*
 * Stores preference settings as key/value rows in PreferenceTable of the shared SQLite database.
 * Every public method first takes SQLiteDBProvider.Lock: the write lock for table creation and
 * saves, and the read lock for reading all settings. Each method then opens its own connection
 * from CreateConnection and releases the lock in finally. SaveSettings and SaveSetting share
 * UpdateOrSaveSetting, which decides per key whether to update or insert. Failures surface as
 * exceptions, and whenever a method returns, its bool is true.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SQLite;

using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.ServiceEngine
{
    class DbAccessorForPreference : IDbAccessorForPreference
    {
        public bool Initialize()
        {
            // The write lock keeps other holders of the provider's lock out while the table is
            // created; the finally below releases it on every path.
            SQLiteDBProvider.Lock.AcquireWriteLock();
            try
            {
                using (SQLiteConnection conn = SQLiteDBProvider.CreateConnection())
                {
                    conn.Open();
                    using (SQLiteCommand createTableCommand = conn.CreateCommand())
                    {
                        // CREATE TABLE IF NOT EXISTS makes repeated calls harmless, since an
                        // existing table and its rows are left as they are.
                        createTableCommand.CommandText = m_strCreateTableCommand;
                        createTableCommand.ExecuteNonQuery();
                    }
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            finally
            {
                SQLiteDBProvider.Lock.ReleaseWriteLock();
            }

            return true;
        }
        public List<KeyValuePair<string, string>> GetAllSettings()
        {
            List<KeyValuePair<string, string>> settings = new List<KeyValuePair<string, string>>();
            SQLiteDBProvider.Lock.AcquireReadLock();
            try
            {
                using (SQLiteConnection conn = SQLiteDBProvider.CreateConnection())
                {
                    conn.Open();

                    using (SQLiteCommand selectCommand = conn.CreateCommand())
                    {
                        selectCommand.CommandText = m_strSelectAllCommand;

                        SQLiteDataReader reader = selectCommand.ExecuteReader();

                        while (reader.Read() == true)
                        {
                            string strKey = reader.GetString(reader.GetOrdinal("Key"));
                            // Value may be NULL in the table, and such a setting comes back as an
                            // empty string rather than null. Key is declared NOT NULL, so it is
                            // read without a check.
                            string strValue = "";
                            if (! reader.IsDBNull(reader.GetOrdinal("Value")))
                            {
                                strValue = reader.GetString(reader.GetOrdinal("Value"));
                            }

                            settings.Add(new KeyValuePair<string,string>(strKey, strValue));
                        }
                        reader.Close();
                    }

                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                // Only the message is carried into the new exception; the original exception type
                // is not passed on.
                throw new Exception(ex.Message);
            }
            finally
            {
                // As with the write paths, the lock is released whether or not anything above throws.
                SQLiteDBProvider.Lock.ReleaseReadLock();
            }
            
            return settings;
        }
        public bool SaveSettings(List<KeyValuePair<string, string>> settings)
        {
            SQLiteDBProvider.Lock.AcquireWriteLock();
            try
            {
                using (SQLiteConnection conn = SQLiteDBProvider.CreateConnection())
                {
                    conn.Open();
                    // Every write happens between here and Commit. With an empty list nothing is
                    // written, and true is still returned.
                    SQLiteTransaction transaction = conn.BeginTransaction();

                    SQLiteCommand selectOneCommand = conn.CreateCommand();
                    selectOneCommand.CommandText = m_strSelectOneCommand;

                    SQLiteCommand updateOneCommand = conn.CreateCommand();
                    updateOneCommand.CommandText = m_strUpdateOneCommand;

                    SQLiteCommand insertOneCommand = conn.CreateCommand();
                    insertOneCommand.CommandText = m_strInsertOneCommand;

                    foreach (KeyValuePair<string, string> setting in settings)
                    {
                        UpdateOrSaveSetting(selectOneCommand, updateOneCommand, insertOneCommand, setting);
                    }

                    // Commit is reached only after every setting has been written; an exception in
                    // the loop skips it and goes to the catch.
                    transaction.Commit();
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                SQLiteDBProvider.Lock.ReleaseWriteLock();
            }


            return true;
        }
        public bool SaveSetting(KeyValuePair<string, string> setting)
        {
            SQLiteDBProvider.Lock.AcquireWriteLock();
            try
            {
                using (SQLiteConnection conn = SQLiteDBProvider.CreateConnection())
                {
                    conn.Open();
                    // Follows the same select, update or insert path as SaveSettings, but for one
                    // pair and without an explicit transaction.
                    SQLiteCommand selectOneCommand = conn.CreateCommand();
                    selectOneCommand.CommandText = m_strSelectOneCommand;

                    SQLiteCommand updateOneCommand = conn.CreateCommand();
                    updateOneCommand.CommandText = m_strUpdateOneCommand;

                    SQLiteCommand insertOneCommand = conn.CreateCommand();
                    insertOneCommand.CommandText = m_strInsertOneCommand;
                    UpdateOrSaveSetting(selectOneCommand, updateOneCommand, insertOneCommand, setting);
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                SQLiteDBProvider.Lock.ReleaseWriteLock();
            }

            return true;
        }

        private void UpdateOrSaveSetting(SQLiteCommand queryCmd, SQLiteCommand updateCmd, SQLiteCommand insertCms, KeyValuePair<string, string> setting)
        {
            // The select only decides which command runs; none of its columns are read.
            queryCmd.Parameters.Add(new SQLiteParameter("@Key", setting.Key));

            using (SQLiteDataReader reader = queryCmd.ExecuteReader())
            {
                // For example, saving ("Theme", "Dark") when no row has Key Theme inserts one row,
                // and saving ("Theme", "Light") afterwards finds it and updates Value. The update
                // matches on Key, so it changes every row with that key.
                if (reader.HasRows)
                {
                    updateCmd.Parameters.Add(new SQLiteParameter("@Value", setting.Value));
                    updateCmd.Parameters.Add(new SQLiteParameter("@Key", setting.Key));
                    updateCmd.ExecuteNonQuery();
                }
                else
                {
                    insertCms.Parameters.Add(new SQLiteParameter("@Value", setting.Value));
                    insertCms.Parameters.Add(new SQLiteParameter("@Key", setting.Key));
                    insertCms.ExecuteNonQuery();
                }

                reader.Close();
            }
        }
        /// <summary>
        /// ID is an INTEGER PRIMARY KEY, which SQLite fills in automatically, so inserts supply
        /// only Key and Value. Nothing in the schema makes Key unique; the select in
        /// UpdateOrSaveSetting is what chooses between update and insert.
        /// </summary>
        private string m_strCreateTableCommand = @"CREATE TABLE IF NOT EXISTS PreferenceTable (
                                            ID INTEGER PRIMARY KEY, 
                                            Key TEXT NOT NULL, 
                                            Value TEXT
                                        ) ";

        /// <summary>
        /// There is no ORDER BY, so GetAllSettings returns settings in whatever order SQLite yields
        /// the rows.
        /// </summary>
        private string m_strSelectAllCommand = @"SELECT * FROM PreferenceTable";
        private string m_strSelectOneCommand = @"SELECT * FROM PreferenceTable WHERE Key = @Key";
        private string m_strUpdateOneCommand = @"UPDATE PreferenceTable SET Value = @Value WHERE Key = @Key";
        private string m_strInsertOneCommand = @"INSERT INTO PreferenceTable (Key, Value) VALUES (@Key, @Value)";
    }
}
