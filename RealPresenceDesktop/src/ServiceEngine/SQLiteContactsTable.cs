/*
 * Stores directory contacts and locally saved contacts, with their call devices, in two SQLite
 * tables whose names carry the current LDAP user name, so each account sees only its own rows.
 * Each database method takes SQLiteDBProvider's shared lock, opens a fresh connection, runs SQL
 * built from the command-string fields, and disposes the connection. Private helpers receive that
 * open connection, so several statements share it. Initialize must run after the user name is set,
 * because only it creates the tables. LOCAL_DialCount records a contact's local state: -1 is a
 * directory-only row, 0 a saved local contact, and higher values count dials; the local list, the
 * frequent list and the reverse lookups from a device address to a user name all depend on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SQLite;
using RealPresenceDesktop.XMLAPI.schema;
using RealPresenceDesktop.Model.LDAP;

namespace RealPresenceDesktop.ServiceEngine
{
    /// <summary>
    /// Implements IContactsTable over SQLite. Its only instance state is the LDAP user name that
    /// selects the table pair; the database, connections and lock all come from SQLiteDBProvider.
    /// </summary>
    public class SQLiteContactsTable:IContactsTable
    {
        /// <summary>
        /// LDAP user name that suffixes both table names; when empty, the shared unsuffixed tables
        /// ContactsTable and DevicesTable are used.
        /// </summary>
        private string m_strLdapUserName;
        /// <summary>
        /// Contacts schema, formatted with the table name. IF NOT EXISTS lets Initialize run
        /// repeatedly without error. ID is an INTEGER PRIMARY KEY, so SQLite assigns it on insert.
        /// LOCAL_DialCount holds -1, 0 or a dial count, and IsCustom holds 1 or 0 taken from the
        /// caller's flag.
        /// </summary>
        private string m_strCreateContactsTableCommand = @"CREATE TABLE IF NOT EXISTS {0} (
               ID INTEGER PRIMARY KEY,GAB_SystemName TEXT,GAB_IPAddress TEXT,GAB_E164Ext TEXT,LDAP_UserName TEXT,
               LDAP_Title TEXT,LDAP_Location TEXT,LDAP_PhoneNumber TEXT,LDAP_Email TEXT,LDAP_Account TEXT,
               LDAP_Domain TEXT,LDAP_FirstName TEXT,LDAP_LastName TEXT,LDAP_Department TEXT,LDAP_Guid TEXT,
               LDAP_XMPPJid TEXT,LDAP_IsGroup TEXT,LDAP_GroupName TEXT,LDAP_GroupID TEXT,LDAP_DeviceURI TEXT,
               LOCAL_DialCount INTEGER,IsCustom INTEGER)";

        /// <summary>
        /// Devices schema. ContactID holds the ID of the owning contact row, but no foreign key is
        /// declared, so devices disappear only when DeleteDevices runs, as it does on every delete
        /// path in this class.
        /// </summary>
        private string m_strCreateDeviceTableCommand = @"CREATE TABLE IF NOT EXISTS {0} (
               ID INTEGER PRIMARY KEY,ContactID INTEGER,ResourceName TEXT,CommonUniqueID TEXT,
               IPAddress Text,E164Ext TEXT,H323Alias TEXT,H323URL TEXT,SIPURI TEXT)";

        /// <summary>
        /// Rewrites every directory-derived column of one row by ID but leaves LOCAL_DialCount and
        /// IsCustom untouched, so refreshing a contact keeps its local state and dial count.
        /// </summary>
        private string m_strUpdateContactCommand = @"UPDATE {0} SET GAB_SystemName = @GAB_SystemName,
               GAB_IPAddress = @GAB_IPAddress,GAB_E164Ext = @GAB_E164Ext,LDAP_UserName = @LDAP_UserName,
               LDAP_Title = @LDAP_Title,LDAP_Location = @LDAP_Location,LDAP_PhoneNumber = @LDAP_PhoneNumber,
               LDAP_Email = @LDAP_Email,LDAP_Account = @LDAP_Account,LDAP_Domain = @LDAP_Domain,
               LDAP_FirstName = @LDAP_FirstName,LDAP_LastName = @LDAP_LastName,LDAP_Department = @LDAP_Department,
               LDAP_Guid = @LDAP_Guid,LDAP_XMPPJid = @LDAP_XMPPJid,LDAP_IsGroup = @LDAP_IsGroup,LDAP_GroupName = @LDAP_GroupName,
               LDAP_GroupID = @LDAP_GroupID,LDAP_DeviceURI = @LDAP_DeviceURI WHERE ID = @contactID";

        /// <summary>
        /// Inserts one contact with all 21 non-ID columns. The new ID is not returned, so callers
        /// read it back with GetContactID.
        /// </summary>
        private string m_strInsertContactCommand = @"INSERT INTO {0} (
               GAB_SystemName,GAB_IPAddress,GAB_E164Ext,LDAP_UserName,LDAP_Title, 
               LDAP_Location,LDAP_PhoneNumber,LDAP_Email,LDAP_Account,LDAP_Domain, 
               LDAP_FirstName,LDAP_LastName,LDAP_Department,LDAP_Guid,LDAP_XMPPJid,
               LDAP_IsGroup,LDAP_GroupName,LDAP_GroupID,LDAP_DeviceURI,LOCAL_DialCount,IsCustom
               ) VALUES (
               @GAB_SystemName,@GAB_IPAddress,@GAB_E164Ext,@LDAP_UserName,@LDAP_Title, 
               @LDAP_Location,@LDAP_PhoneNumber,@LDAP_Email,@LDAP_Account,@LDAP_Domain, 
               @LDAP_FirstName,@LDAP_LastName,@LDAP_Department,@LDAP_Guid,@LDAP_XMPPJid,
               @LDAP_IsGroup,@LDAP_GroupName,@LDAP_GroupID,@LDAP_DeviceURI,@LOCAL_DialCount,@IsCustom)";

        private string m_strInsertDeviceCommand = @"INSERT INTO {0} (
               ContactID,ResourceName,CommonUniqueID,IPAddress,
               E164Ext,H323Alias,H323URL,SIPURI
               ) VALUES (
               @ContactID,@ResourceName,@CommonUniqueID,@IPAddress,
               @E164Ext,@H323Alias,@H323URL,@SIPURI)";
        
        /// <summary>
        /// Substring match on the user name. The % wildcards are concatenated in SQL, so the
        /// pattern itself stays a bound parameter. An empty pattern matches every non-NULL name,
        /// and a NULL pattern makes the expression NULL and matches nothing. % and _ inside the
        /// pattern still act as wildcards, and SQLite's LIKE ignores ASCII case by default.
        /// </summary>
        private string m_strQueryContactsCommand = @"SELECT * FROM {0} WHERE LDAP_UserName LIKE '%' || @Pattern || '%'";
        /// <summary>
        /// {1} receives the integer contact ID through string.Format rather than through a
        /// parameter.
        /// </summary>
        private string m_strQueryDevicesCommand = @"SELECT * FROM {0} WHERE ContactID = {1}";
        /// <summary>
        /// Local contacts are the rows with a dial count of 0 or more, that is, every row not
        /// marked -1.
        /// </summary>
        private string m_strQueryLocalContactsCommand = "SELECT * FROM {0} WHERE LOCAL_DialCount >= 0";
        /// <summary>
        /// Frequent contacts are rows dialed at least once, highest count first. LIMIT 0,5 skips
        /// none and returns at most five.
        /// </summary>
        private string m_strQueryFreqentContactsCommand = "SELECT * FROM {0} WHERE LOCAL_DialCount > 0 ORDER BY LOCAL_DialCount DESC LIMIT 0,5";
        /// <summary>
        /// A contact is keyed by user name plus IsCustom, so the same name can appear both as a
        /// directory row (0) and as a custom row (1).
        /// </summary>
        private string m_strQuerySpecificContactsCommand = "SELECT * FROM {0} WHERE LDAP_UserName = @LDAP_UserName AND IsCustom = @IsCustom";
        /// <summary>
        /// Same key, restricted to a dial count of exactly 0. IfContactExist uses it, so a row
        /// already dialed (count above 0) or marked -1 does not count as existing there.
        /// </summary>
        private string m_strQuerySpecificLocalContactsCommand = "SELECT * FROM {0} WHERE LDAP_UserName = @LDAP_UserName AND IsCustom = @IsCustom AND LOCAL_DialCount=0";
        /// <summary>
        /// Promotes a -1 row to 0; rows already at 0 or above keep their count.
        /// </summary>
        private string m_strSetLocalContactCommand = "UPDATE {0} SET LOCAL_DialCount=0 WHERE LDAP_UserName = @LDAP_UserName AND IsCustom = @IsCustom and LOCAL_DialCount < 0";
        /// <summary>
        /// Used for frequent contacts. Resetting to 0 drops the row from the frequent list (count
        /// &gt; 0) but keeps it in the local list (count &gt;= 0).
        /// </summary>
        private string m_strDeGenerationFrequeryCommand = "UPDATE {0} SET LOCAL_DialCount=0 WHERE LDAP_UserName = @LDAP_UserName And IsCustom = @IsCustom";
        /// <summary>
        /// Used for other contacts. Setting -1 removes the row from the local list and from the
        /// device lookups, which both require a count of 0 or more.
        /// </summary>
        private string m_strDeGenerationLocalCommand = "UPDATE {0} SET LOCAL_DialCount=-1 WHERE LDAP_UserName = @LDAP_UserName And IsCustom = @IsCustom";
        private string m_strQueryDialCountCommand = "SELECT LOCAL_DialCount FROM {0} WHERE LDAP_UserName = @LDAP_UserName And IsCustom = @IsCustom";
        /// <summary>
        /// Writes the absolute count computed by IncreaseLocalDialCount.
        /// </summary>
        private string m_strUpdateDialCountCommand = "UPDATE {0} SET LOCAL_DialCount=@LOCAL_DialCount WHERE LDAP_UserName = @LDAP_UserName And IsCustom = @IsCustom";
        private string m_strDeleteContactCommand = @"DELETE FROM {0} WHERE ID = @ContactID";
        /// <summary>
        /// Removes every device of one contact; UpdateDevices also runs it before reinserting.
        /// </summary>
        private string m_strDeleteDevicesCommand = @"DELETE FROM {0} WHERE ContactID = @ContactID";
        /// <summary>
        /// Reverse lookup. The subquery collects the ContactIDs that have a device with this E.164
        /// extension, and only contacts with a count of 0 or more are returned. Local_DialCount
        /// resolves to LOCAL_DialCount because SQLite column names ignore case. The three lookups
        /// below differ only in the device column matched.
        /// </summary>
        private string m_strMapToUserByH323E164 = @"SELECT LDAP_UserName FROM {0} WHERE ID IN (SELECT ContactID FROM {1} WHERE E164Ext = @H323E164) AND Local_DialCount >= 0";
        private string m_strMapToUserByH323Alias = @"SELECT LDAP_UserName FROM {0} WHERE ID IN (SELECT ContactID FROM {1} WHERE H323Alias = @H323Alias) AND Local_DialCount >= 0";
        private string m_strMapToUserByH323Url = @"SELECT LDAP_UserName FROM {0} WHERE ID IN (SELECT ContactID FROM {1} WHERE H323URL = @H323Url) AND Local_DialCount >= 0";
        private string m_strMapToUserBySIPUri = @"SELECT LDAP_UserName FROM {0} WHERE ID IN (SELECT ContactID FROM {1} WHERE SIPURI = @SIPUri) AND Local_DialCount >= 0";

        /// <summary>
        /// Starts with an empty user name, so until setLdapUserName is called every statement
        /// targets the shared ContactsTable and DevicesTable.
        /// </summary>
        public SQLiteContactsTable()
        {
            m_strLdapUserName = string.Empty;
        }

        /// <summary>
        /// Creates the current user's two tables if they are missing, while holding the write lock.
        /// It returns true whenever it finishes; any SQLite exception passes to the caller.
        /// </summary>
        public bool Initialize()
        {
            SQLiteDBProvider.Lock.AcquireWriteLock();

            using (SQLiteConnection connection = SQLiteDBProvider.CreateConnection())
            {
                connection.Open();
                
                EnsureContactsTable(connection);
                EnsureDevicesTable(connection);
            }

            SQLiteDBProvider.Lock.ReleaseWriteLock();

            return true;
        }

        /// <summary>
        /// Switches the table pair used by every later call. No tables are copied or created here:
        /// a new name's tables exist only once Initialize has run for that name.
        /// </summary>
        public void setLdapUserName(string ldapUserName)
        {
            m_strLdapUserName = ldapUserName;
        }

        #region Public Methods

        #region Table Name
        /// <summary>
        /// This is for isolating tables between different account users.
        /// So, that while user A change accounts, the information return from db would not include
        /// that of accounts of users B.
        /// </summary>
        private string ContactsTableName
        {
            get
            {
                // A null or empty name falls back to the unsuffixed shared table.
                if (string.IsNullOrEmpty(m_strLdapUserName))
                {
                    return "ContactsTable";
                }
                else
                {
                    // Example: user bob gives "ContactsTable_bob" including the double quotes, and
                    // a"b gives "ContactsTable_a""b". Doubling the quotes keeps the name a single
                    // quoted SQL identifier, which matters because it is spliced into SQL text
                    // with string.Format.
                    return string.Format("\"{0}_{1}\"", "ContactsTable", m_strLdapUserName.Replace("\"", "\"\""));
                }
            }
        }

        private string DevicesTableName
        {
            get
            {
                if (string.IsNullOrEmpty(m_strLdapUserName))
                {
                    return "DevicesTable";
                }
                else
                {
                    // Mirrors ContactsTableName with the DevicesTable prefix, so a user's two
                    // tables always share one suffix.
                    return string.Format("\"{0}_{1}\"", "DevicesTable", m_strLdapUserName.Replace("\"", "\"\""));
                }
            }
        }

        #endregion

        #region Map To User
        /// <summary>
        /// Finds the user name of a local contact that owns a device with this E.164 extension.
        /// strMappedName is written only when a row matches. When several rows match, each one
        /// overwrites the previous, so the last row read wins. Returns true if any row matched.
        /// </summary>
        public bool MapToUserByH323E164(string h323E164, ref string strMappedName)
        {
            bool ret = false;

            SQLiteDBProvider.Lock.AcquireReadLock();
            using (SQLiteConnection connection = SQLiteDBProvider.CreateConnection())
            {
                connection.Open();

                SQLiteCommand command = connection.CreateCommand();
                command.CommandText = string.Format(m_strMapToUserByH323E164,
                    ContactsTableName, DevicesTableName);

                command.Parameters.Add(new SQLiteParameter("@H323E164", h323E164));

                SQLiteDataReader reader = command.ExecuteReader();

                // Reading continues past the first match; the value left at the end is the last
                // row's.
                while (reader.Read())
                {
                    strMappedName = reader.GetString(reader.GetOrdinal("LDAP_UserName"));

                    ret = true;
                }

                reader.Close();

                connection.Close();
            }
            SQLiteDBProvider.Lock.ReleaseReadLock();

            return ret;
        }
        /// <summary>
        /// Same as MapToUserByH323E164 but matches the device's H323Alias column. strMappedName
        /// changes only on a match, and the last matching row wins.
        /// </summary>
        public bool MapToUserByH323Alias(string h323Alias, ref string strMappedName)
        {
            bool ret = false;

            SQLiteDBProvider.Lock.AcquireReadLock();
            using (SQLiteConnection connection = SQLiteDBProvider.CreateConnection())
            {
                connection.Open();

                SQLiteCommand command = connection.CreateCommand();
                command.CommandText = string.Format(m_strMapToUserByH323Alias,
                    ContactsTableName, DevicesTableName);

                command.Parameters.Add(new SQLiteParameter("@H323Alias", h323Alias));

                SQLiteDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {
                    strMappedName = reader.GetString(reader.GetOrdinal("LDAP_UserName"));

                    ret = true;
                }

                reader.Close();

                connection.Close();
            }
            SQLiteDBProvider.Lock.ReleaseReadLock();

            return ret;
        }
        /// <summary>
        /// Same as MapToUserByH323E164 but matches the device's H323URL column. strMappedName
        /// changes only on a match, and the last matching row wins.
        /// </summary>
        public bool MapToUserByH323Url(string h323Url, ref string strMappedName)
        {
            bool ret = false;

            SQLiteDBProvider.Lock.AcquireReadLock();
            using (SQLiteConnection connection = SQLiteDBProvider.CreateConnection())
            {
                connection.Open();

                SQLiteCommand command = connection.CreateCommand();
                command.CommandText = string.Format(m_strMapToUserByH323Url,
                    ContactsTableName, DevicesTableName);

                command.Parameters.Add(new SQLiteParameter("@H323Url", h323Url));

                SQLiteDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {
                    strMappedName = reader.GetString(reader.GetOrdinal("LDAP_UserName"));

                    ret = true;
                }

                reader.Close();

                connection.Close();
            }
            SQLiteDBProvider.Lock.ReleaseReadLock();

            return ret;
        }
        /// <summary>
        /// Same as MapToUserByH323E164 but matches the device's SIPURI column. SIP URIs were stored
        /// with a doubled "sip:sip:" prefix reduced to one, so a lookup value must use the single
        /// form.
        /// </summary>
        public bool MapToUserBySIPUri(string sipUri, ref string strMappedName)
        {
            bool ret = false;

            SQLiteDBProvider.Lock.AcquireReadLock();
            using (SQLiteConnection connection = SQLiteDBProvider.CreateConnection())
            {
                connection.Open();

                SQLiteCommand command = connection.CreateCommand();
                command.CommandText = string.Format(m_strMapToUserBySIPUri,
                    ContactsTableName, DevicesTableName);

                command.Parameters.Add(new SQLiteParameter("@SIPUri", sipUri));

                SQLiteDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {
                    strMappedName = reader.GetString(reader.GetOrdinal("LDAP_UserName"));
                    ret = true;
                }

                reader.Close();

                connection.Close();
            }
            SQLiteDBProvider.Lock.ReleaseReadLock();

            return ret;
        }
        #endregion

        /// <summary>
        /// Merges a batch of directory contacts into this user's tables in one transaction under
        /// the write lock. Each contact is matched by user name with IsCustom 0, so custom rows
        /// with the same name are never touched. A match is rewritten and its devices replaced;
        /// otherwise a new row is inserted at dial count -1. Returns false only for a null array;
        /// an empty array commits an empty transaction and returns true.
        /// </summary>
        public bool UpdateContacts(DirectoryContact[] contacts)
        {
            if (contacts == null)
                return false;

            int contactID;

            // The finally block releases the write lock even if a statement throws.
            SQLiteDBProvider.Lock.AcquireWriteLock();
            try
            {
                using (SQLiteConnection connection = SQLiteDBProvider.CreateConnection())
                {
                    connection.Open();

                    // Every statement below runs on this connection, so the whole batch commits
                    // together at Commit; an exception skips Commit.
                    SQLiteTransaction transaction = connection.BeginTransaction();

                    foreach (DirectoryContact contact in contacts)
                    {
                        // Passing false looks up the directory row only. A name repeated within
                        // the batch finds the row created by its earlier occurrence and updates it
                        // instead of inserting again.
                        contactID = GetContactID(connection, contact, false);

                        if (contactID != -1)
                        {

                            // UpdateOneContact keeps LOCAL_DialCount, so a contact the user saved
                            // or dialed keeps that state across directory refreshes.
                            UpdateOneContact(connection, contactID, contact);
                            UpdateDevices(connection, contactID, contact.LdapDevice);
                        }
                        else
                        {
                            // New directory rows start at -1, outside the local lists, with
                            // IsCustom 0.
                            InsertOneContact(connection, contact, false);

                            // Read back by the same key, because the insert does not return the
                            // ID; no directory row with this name existed before, so this finds
                            // the row just inserted.
                            contactID = GetContactID(connection, contact, false);

                            InsertDevices(connection, contactID, contact.LdapDevice);
                        }
                    }

                    // All updates and inserts of the batch become visible together here.
                    transaction.Commit();

                    connection.Close();
                }
            }
            finally
            {
                SQLiteDBProvider.Lock.ReleaseWriteLock();
            }

            return true;
        }

        /// <summary>
        /// Deletes directory contacts (IsCustom 0) and their devices by user name, in one
        /// transaction. A contact with no matching row gets ID -1, and the deletes then match
        /// nothing, since every row inserted here receives a positive ID from SQLite. Returns false
        /// only for a null array.
        /// </summary>
        public bool DeleteContacts(ContactInfo[] contacts)
        {
            if (contacts == null)
                return false;

            int contactID;

            SQLiteDBProvider.Lock.AcquireWriteLock();

            using (SQLiteConnection connection = SQLiteDBProvider.CreateConnection())
            {
                connection.Open();

                SQLiteTransaction transaction = connection.BeginTransaction();

                foreach (ContactInfo contact in contacts)
                {
                    contactID = GetContactID(connection, contact.ToDirectoryContact(), false);

                    // Devices are deleted first, then the contact row; with no foreign key the
                    // order does not change the result.
                    DeleteDevices(connection, contactID);
                    DeleteContact(connection, contactID);
                }

                transaction.Commit();

                connection.Close();
            }
            SQLiteDBProvider.Lock.ReleaseWriteLock();

            return true;
        }

        /// <summary>
        /// Returns every contact whose user name contains the pattern, with its devices, as fully
        /// populated ContactInfo objects. NULL text columns come back as "(null)" through
        /// ReadString, and no match gives an empty array rather than null.
        /// </summary>
        public ContactInfo[] SearchContacts(string pattern)
        {
            List<ContactInfo> retList = new List<ContactInfo>();

            SQLiteDBProvider.Lock.AcquireReadLock();
            using (SQLiteConnection connection = SQLiteDBProvider.CreateConnection())
            {
                connection.Open();

                SQLiteCommand command = connection.CreateCommand();

                command.CommandText = string.Format(m_strQueryContactsCommand,
                    ContactsTableName);
                command.Parameters.Add(new SQLiteParameter("@Pattern", pattern));

                SQLiteDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {
                    ContactInfo contact = new ContactInfo();
                    contact.GabSystemName = ReadString(reader, "GAB_SystemName");
                    contact.GabIPAddress = ReadString(reader, "GAB_IPAddress");
                    contact.GabE164Ext = ReadString(reader, "GAB_E164Ext");
                    contact.LDAPUserName = ReadString(reader, "LDAP_UserName");
                    contact.LDAPTitle = ReadString(reader, "LDAP_Title");
                    contact.LDAPLocation = ReadString(reader, "LDAP_Location");
                    contact.LDAPPhoneNumber = ReadString(reader, "LDAP_PhoneNumber");
                    contact.LDAPEmail = ReadString(reader, "LDAP_Email");
                    contact.LDAPAccount = ReadString(reader, "LDAP_Account");
                    contact.LDAPDomain = ReadString(reader, "LDAP_Domain");
                    contact.LDAPFirstName = ReadString(reader, "LDAP_FirstName");
                    contact.LDAPLastName = ReadString(reader, "LDAP_LastName");
                    contact.LDAPDepartment = ReadString(reader, "LDAP_Department");
                    contact.LDAPGuid = ReadString(reader, "LDAP_Guid");
                    contact.LDAPXmppJid = ReadString(reader, "LDAP_XMPPJid");
                    contact.LDAPIsGroup = ReadString(reader, "LDAP_IsGroup");
                    contact.LDAPGroupName = ReadString(reader, "LDAP_GroupName");
                    contact.LDAPGroupID = ReadString(reader, "LDAP_GroupID");
                    contact.LDAPDeviceURI = ReadString(reader, "LDAP_DeviceURI");
                    // Copied as stored, so the caller sees -1, 0 or a positive count.
                    contact.LocalDialCount = reader.GetInt32(reader.GetOrdinal("LOCAL_DialCount"));
                    // Any nonzero value means custom; InsertOneContact only ever stores 0 or 1.
                    int IsCustom = reader.GetInt32(reader.GetOrdinal("IsCustom"));
                    if (IsCustom != 0)
                    {
                        contact.IsCustom = true;
                    }
                    else
                    {
                        contact.IsCustom = false;
                    }
                    // Runs a second query on the same connection while this reader is still open,
                    // which SQLite allows.
                    contact.Devices = SearchDevicesForContact(connection, reader.GetInt32(reader.GetOrdinal("ID")));

                    retList.Add(contact);
                }

                reader.Close();

                connection.Close();
            }
            SQLiteDBProvider.Lock.ReleaseReadLock();

            return retList.ToArray();
        }

        /// <summary>
        /// Returns all contacts with a dial count of 0 or more, each with its devices, in the order
        /// SQLite returns them. Unlike SearchContacts, text columns here are read with GetString
        /// directly rather than through ReadString.
        /// </summary>
        public ContactInfo[] SearchLocalContacts()
        {
            List<ContactInfo> retList = new List<ContactInfo>();

            SQLiteDBProvider.Lock.AcquireReadLock();
            using (SQLiteConnection connection = SQLiteDBProvider.CreateConnection())
            {
                connection.Open();

                SQLiteCommand command = connection.CreateCommand();
                command.CommandText = string.Format(m_strQueryLocalContactsCommand,
                    ContactsTableName);

                SQLiteDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {
                    ContactInfo contact = new ContactInfo();
                    contact.GabSystemName = reader.GetString(reader.GetOrdinal("GAB_SystemName"));
                    contact.GabIPAddress = reader.GetString(reader.GetOrdinal("GAB_IPAddress"));
                    contact.GabE164Ext = reader.GetString(reader.GetOrdinal("GAB_E164Ext"));
                    contact.LDAPUserName = reader.GetString(reader.GetOrdinal("LDAP_UserName"));
                    contact.LDAPTitle = reader.GetString(reader.GetOrdinal("LDAP_Title"));
                    contact.LDAPLocation = reader.GetString(reader.GetOrdinal("LDAP_Location"));
                    contact.LDAPPhoneNumber = reader.GetString(reader.GetOrdinal("LDAP_PhoneNumber"));
                    contact.LDAPEmail = reader.GetString(reader.GetOrdinal("LDAP_Email"));
                    contact.LDAPAccount = reader.GetString(reader.GetOrdinal("LDAP_Account"));
                    contact.LDAPDomain = reader.GetString(reader.GetOrdinal("LDAP_Domain"));
                    contact.LDAPFirstName = reader.GetString(reader.GetOrdinal("LDAP_FirstName"));
                    contact.LDAPLastName = reader.GetString(reader.GetOrdinal("LDAP_LastName"));
                    contact.LDAPDepartment = reader.GetString(reader.GetOrdinal("LDAP_Department"));
                    contact.LDAPGuid = reader.GetString(reader.GetOrdinal("LDAP_Guid"));
                    contact.LDAPXmppJid = reader.GetString(reader.GetOrdinal("LDAP_XMPPJid"));
                    contact.LDAPIsGroup = reader.GetString(reader.GetOrdinal("LDAP_IsGroup"));
                    contact.LDAPGroupName = reader.GetString(reader.GetOrdinal("LDAP_GroupName"));
                    contact.LDAPGroupID = reader.GetString(reader.GetOrdinal("LDAP_GroupID"));
                    contact.LDAPDeviceURI = reader.GetString(reader.GetOrdinal("LDAP_DeviceURI"));
                    contact.LocalDialCount = reader.GetInt32(reader.GetOrdinal("LOCAL_DialCount"));
                    int IsCustom = reader.GetInt32(reader.GetOrdinal("IsCustom"));
                    if (IsCustom != 0)
                    {
                        contact.IsCustom = true;
                    }
                    else
                    {
                        contact.IsCustom = false;
                    }
                    contact.Devices = SearchDevicesForContact(connection, reader.GetInt32(reader.GetOrdinal("ID")));

                    retList.Add(contact);
                }

                reader.Close();

                connection.Close();
            }
            SQLiteDBProvider.Lock.ReleaseReadLock();

            return retList.ToArray();            
        }

        /// <summary>
        /// Returns up to five dialed contacts, most-dialed first, with their devices, read the same
        /// way as SearchLocalContacts.
        /// </summary>
        public ContactInfo[] SearchLocalFrequentContacts()
        {
            List<ContactInfo> retList = new List<ContactInfo>();

            SQLiteDBProvider.Lock.AcquireReadLock();
            using (SQLiteConnection connection = SQLiteDBProvider.CreateConnection())
            {
                connection.Open();

                SQLiteCommand command = connection.CreateCommand();
                command.CommandText = string.Format(m_strQueryFreqentContactsCommand,
                    ContactsTableName);

                SQLiteDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {
                    ContactInfo contact = new ContactInfo();
                    contact.GabSystemName = reader.GetString(reader.GetOrdinal("GAB_SystemName"));
                    contact.GabIPAddress = reader.GetString(reader.GetOrdinal("GAB_IPAddress"));
                    contact.GabE164Ext = reader.GetString(reader.GetOrdinal("GAB_E164Ext"));
                    contact.LDAPUserName = reader.GetString(reader.GetOrdinal("LDAP_UserName"));
                    contact.LDAPTitle = reader.GetString(reader.GetOrdinal("LDAP_Title"));
                    contact.LDAPLocation = reader.GetString(reader.GetOrdinal("LDAP_Location"));
                    contact.LDAPPhoneNumber = reader.GetString(reader.GetOrdinal("LDAP_PhoneNumber"));
                    contact.LDAPEmail = reader.GetString(reader.GetOrdinal("LDAP_Email"));
                    contact.LDAPAccount = reader.GetString(reader.GetOrdinal("LDAP_Account"));
                    contact.LDAPDomain = reader.GetString(reader.GetOrdinal("LDAP_Domain"));
                    contact.LDAPFirstName = reader.GetString(reader.GetOrdinal("LDAP_FirstName"));
                    contact.LDAPLastName = reader.GetString(reader.GetOrdinal("LDAP_LastName"));
                    contact.LDAPDepartment = reader.GetString(reader.GetOrdinal("LDAP_Department"));
                    contact.LDAPGuid = reader.GetString(reader.GetOrdinal("LDAP_Guid"));
                    contact.LDAPXmppJid = reader.GetString(reader.GetOrdinal("LDAP_XMPPJid"));
                    contact.LDAPIsGroup = reader.GetString(reader.GetOrdinal("LDAP_IsGroup"));
                    contact.LDAPGroupName = reader.GetString(reader.GetOrdinal("LDAP_GroupName"));
                    contact.LDAPGroupID = reader.GetString(reader.GetOrdinal("LDAP_GroupID"));
                    contact.LDAPDeviceURI = reader.GetString(reader.GetOrdinal("LDAP_DeviceURI"));
                    contact.LocalDialCount = reader.GetInt32(reader.GetOrdinal("LOCAL_DialCount"));
                    int IsCustom = reader.GetInt32(reader.GetOrdinal("IsCustom"));
                    if (IsCustom != 0)
                    {
                        contact.IsCustom = true;
                    }
                    else
                    {
                        contact.IsCustom = false;
                    }
                    // This flag makes DeGenerationContact reset a contact taken from this list to
                    // 0 instead of -1.
                    contact.IsFrequent = true;
                    contact.Devices = SearchDevicesForContact(connection, reader.GetInt32(reader.GetOrdinal("ID")));

                    retList.Add(contact);
                }

                reader.Close();

                connection.Close();
            }
            SQLiteDBProvider.Lock.ReleaseReadLock();

            return retList.ToArray();  
        }

        /// <summary>
        /// Reports whether a row with the contact's user name and IsCustom flag has a dial count of
        /// exactly 0. A dialed contact (count 1 or more) or a directory-only row (-1) gives false,
        /// and so does any exception, which is swallowed.
        /// </summary>
        public bool IfContactExist(ContactInfo contact)
        {
             bool ret = false;

            SQLiteDBProvider.Lock.AcquireReadLock();
            try
            {

                using (SQLiteConnection connection = SQLiteDBProvider.CreateConnection())
                {
                    connection.Open();

                    SQLiteCommand command = connection.CreateCommand();
                    command.CommandText = string.Format(m_strQuerySpecificLocalContactsCommand, ContactsTableName);
                    SQLiteParameter pm1 = new SQLiteParameter("@LDAP_UserName", contact.LDAPUserName);
                    command.Parameters.Add(pm1);
                    
                    // The flag is bound as 1 or 0 to match how InsertOneContact stores IsCustom;
                    // the same conversion recurs in the methods below.
                    int IsCustom = 1;
                    if (contact.IsCustom)
                    {
                        SQLiteParameter pm2 = new SQLiteParameter("@IsCustom", IsCustom);
                        command.Parameters.Add(pm2);
                    }
                    else
                    {
                        IsCustom = 0;
                        SQLiteParameter pm2 = new SQLiteParameter("@IsCustom", IsCustom);
                        command.Parameters.Add(pm2);
                    }
                    
                    SQLiteDataReader reader = command.ExecuteReader();

                    if (reader.HasRows == true)
                    {
                        ret = true;
                    }

                }
            }
            catch (Exception)
            { 
                ret = false;
            }
            finally
            {
                SQLiteDBProvider.Lock.ReleaseReadLock();
            }

            return ret;
        }

        /// <summary>
        /// Makes a contact local by bringing its dial count to 0. A custom contact is first
        /// rebuilt: any existing custom row and its devices are deleted, the caller's LDAPAccount
        /// is set to LDAPUserName, and a new row at -1 with IsCustom 1 is inserted with its
        /// devices. The final UPDATE then lifts rows at -1 to 0. Exceptions are caught and give
        /// false.
        /// </summary>
        public bool SetLocalContact(ContactInfo contact)
        {
            bool ret = true;

            SQLiteDBProvider.Lock.AcquireWriteLock();
            try
            {
                using (SQLiteConnection connection = SQLiteDBProvider.CreateConnection())
                {
                    connection.Open();

                    bool IfExist = false;

                    SQLiteCommand command = connection.CreateCommand();
                    command.CommandText = string.Format(m_strQuerySpecificContactsCommand, ContactsTableName);
                    command.Parameters.Add(new SQLiteParameter("@LDAP_UserName", contact.LDAPUserName));

                    int IsCustom = 1;
                    if (contact.IsCustom)
                    {
                        command.Parameters.Add(new SQLiteParameter("@IsCustom", IsCustom));
                    }
                    else
                    {
                        IsCustom = 0;
                        command.Parameters.Add(new SQLiteParameter("@IsCustom", IsCustom));
                    }

                    SQLiteDataReader reader = command.ExecuteReader();
                    // IfExist counts a row at any dial count, unlike IfContactExist.
                    if (reader.HasRows == true)
                    {
                        IfExist = true;
                    }
                    
                    int ContactID;
                    if (contact.IsCustom)
                    {
                        // Read before the delete so the old row and its devices can be removed by
                        // ID; with no existing row the value is -1 and goes unused.
                        ContactID = GetContactID(connection, contact.ToDirectoryContact(), contact.IsCustom);
                        if (IfExist)
                        {
                            // The old custom row is dropped rather than updated, so its dial count
                            // is discarded and the contact restarts at 0.
                            DeleteContact(connection, ContactID);
                            DeleteDevices(connection, ContactID);
                        }
                        // This changes the caller's ContactInfo, so the ToDirectoryContact calls
                        // below carry the user name as the account.
                        contact.LDAPAccount = contact.LDAPUserName;
                        // Inserted at dial count -1; the UPDATE after this branch raises it to 0.
                        InsertOneContact(connection, contact.ToDirectoryContact(), contact.IsCustom);
                       
                        // Looked up again because InsertOneContact does not return the new ID.
                        ContactID = GetContactID(connection, contact.ToDirectoryContact(), contact.IsCustom);
                        InsertDevices(connection, ContactID, contact.ToDirectoryContact().LdapDevice);
                    }

                    SQLiteCommand command2 = connection.CreateCommand();
                    // Runs for custom and directory contacts alike. Example: a directory row at -1
                    // becomes 0, and one at 3 stays 3; a name with no row changes nothing.
                    command2.CommandText = string.Format(m_strSetLocalContactCommand, ContactsTableName);
                    command2.Parameters.Add(new SQLiteParameter("@LDAP_UserName", contact.LDAPUserName));
                    command2.Parameters.Add(new SQLiteParameter("@IsCustom", IsCustom));
                    command2.ExecuteNonQuery();

                    connection.Close();
                }
            }
            catch (Exception)
            {
                ret = false;
            }
            finally
            {
                SQLiteDBProvider.Lock.ReleaseWriteLock();
            }

            return ret;
        }

        /// <summary>
        /// Demotes a contact one level, chosen by its IsFrequent flag. A frequent entry goes to 0,
        /// so it stays local but is no longer frequent. Any other entry goes to -1, so it is no
        /// longer local and no longer found by the device lookups. Every row with the name and
        /// IsCustom is updated, and exceptions give false.
        /// </summary>
        public bool DeGenerationContact(ContactInfo contact)
        {
            bool ret = true;

            SQLiteDBProvider.Lock.AcquireWriteLock();
            try
            {
                using (SQLiteConnection connection = SQLiteDBProvider.CreateConnection())
                {
                    connection.Open();

                    SQLiteCommand command = connection.CreateCommand();
                    if (contact.IsFrequent)
                    {
                        command.CommandText = string.Format(m_strDeGenerationFrequeryCommand, ContactsTableName);
                    }
                    else
                    {
                        command.CommandText = string.Format(m_strDeGenerationLocalCommand, ContactsTableName);
                    }

                    command.Parameters.Add(new SQLiteParameter("@LDAP_UserName", contact.LDAPUserName));

                    int IsCustom = 1;
                    if (contact.IsCustom)
                    {
                        command.Parameters.Add(new SQLiteParameter("@IsCustom", IsCustom));
                    }
                    else
                    {
                        IsCustom = 0;
                        command.Parameters.Add(new SQLiteParameter("@IsCustom", IsCustom));
                    }
                    
                    command.ExecuteNonQuery();

                    connection.Close();
                }
            }
            catch (Exception)
            {
                ret = false;
            }
            finally
            {
                SQLiteDBProvider.Lock.ReleaseWriteLock();
            }

            return ret;
        }

        /// <summary>
        /// Rewrites an existing contact's columns and replaces its devices, locating it by user
        /// name and the contact's own IsCustom flag; the dial count stays as it is. Returns false
        /// when no row matches or on an exception. Unlike UpdateContacts it never inserts and uses
        /// no transaction.
        /// </summary>
        public bool UpdateLocalContact(ContactInfo contact)
        {
            bool ret = true;

            SQLiteDBProvider.Lock.AcquireWriteLock();
            try
            {
                int contactID;

                using (SQLiteConnection connection = SQLiteDBProvider.CreateConnection())
                {
                    connection.Open();

                    // If several rows share the key, the first row read is the one updated.
                    contactID = GetContactID(connection, contact.ToDirectoryContact(), contact.IsCustom);

                    if (contactID != -1)
                    {

                        UpdateOneContact(connection, contactID, contact.ToDirectoryContact());
                        UpdateDevices(connection, contactID, contact.ToDirectoryContact().LdapDevice);
                    }
                    else
                    {
                        ret = false;
                    }

                    connection.Close();
                }
            }
            catch (Exception)
            {
                ret = false;
            }
            finally
            {
                SQLiteDBProvider.Lock.ReleaseWriteLock();
            }

            return ret;
        }

        /// <summary>
        /// Adds one to a local contact's dial count by reading and then writing, both inside a
        /// single write lock, so no other holder of SQLiteDBProvider.Lock can change the count in
        /// between. A contact with no row or a count of -1 is left alone and still reports true;
        /// only an exception gives false. Example: 0 becomes 1, which first puts the contact in the
        /// frequent list.
        /// </summary>
        public bool IncreaseLocalDialCount(ContactInfo contact)
        {
            bool ret = true;

            SQLiteDBProvider.Lock.AcquireWriteLock();
            try
            {
                using (SQLiteConnection connection = SQLiteDBProvider.CreateConnection())
                {
                    connection.Open();

                    SQLiteCommand command = connection.CreateCommand();
                    command.CommandText = string.Format(m_strQueryDialCountCommand, ContactsTableName);
                    command.Parameters.Add(new SQLiteParameter("@LDAP_UserName", contact.LDAPUserName));

                    int IsCustom = 1;
                    if (contact.IsCustom)
                    {
                        command.Parameters.Add(new SQLiteParameter("@IsCustom", IsCustom));
                    }
                    else
                    {
                        IsCustom = 0;
                        command.Parameters.Add(new SQLiteParameter("@IsCustom", IsCustom));
                    }

                    SQLiteDataReader reader = command.ExecuteReader();
                    // -1 also stands for "no row", so a missing contact and a non-local one take
                    // the same early exit.
                    int LOCAL_DialCount = -1;
                    if (reader.Read())
                    {
                        LOCAL_DialCount = reader.GetInt32(reader.GetOrdinal("LOCAL_DialCount"));
                    }

                    if (LOCAL_DialCount < 0)
                    {
                        // Returning here still runs the finally block, releasing the write lock,
                        // and the using block disposes the connection.
                        return true;
                    }
                    
                    // Computed in C# and written as an absolute value. If several rows match, they
                    // all receive the first row's count plus one.
                    int LOCAL_DialCount_New = LOCAL_DialCount + 1;

                    SQLiteCommand command_update = connection.CreateCommand();
                    command_update.CommandText = string.Format(m_strUpdateDialCountCommand, ContactsTableName);
                    command_update.Parameters.Add(new SQLiteParameter("@LOCAL_DialCount", LOCAL_DialCount_New));
                    command_update.Parameters.Add(new SQLiteParameter("@LDAP_UserName", contact.LDAPUserName));
                    command_update.Parameters.Add(new SQLiteParameter("@IsCustom", IsCustom));
                    command_update.ExecuteNonQuery();

                    connection.Close();
                }
            }
            catch (Exception)
            {
                ret = false;
            }
            finally
            {
                SQLiteDBProvider.Lock.ReleaseWriteLock();
            }

            return ret;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Formats the CREATE statement with the table name current at call time and disposes the
        /// command once it has run.
        /// </summary>
        private void EnsureContactsTable(SQLiteConnection conn)
        {
            SQLiteCommand command = conn.CreateCommand();
            command.CommandText = string.Format(m_strCreateContactsTableCommand,
                ContactsTableName);
            command.ExecuteNonQuery();

            command.Dispose();
        }

        /// <summary>
        /// Same as EnsureContactsTable for the devices table, so the pair is created under the same
        /// user suffix.
        /// </summary>
        private void EnsureDevicesTable(SQLiteConnection conn)
        {
            SQLiteCommand command = conn.CreateCommand();
            command.CommandText = string.Format(m_strCreateDeviceTableCommand,
                DevicesTableName);
            command.ExecuteNonQuery();

            command.Dispose();
        }

        private void EnsureServerTable(SQLiteConnection conn)
        {
        }

        /// <summary>
        /// A NULL column reads as the "(null)" placeholder that ContactInfo and DeviceInfo start with.
        /// </summary>
        private static string ReadString(SQLiteDataReader reader, string column)
        {
            int ordinal = reader.GetOrdinal(column);
            return reader.IsDBNull(ordinal) ? "(null)" : reader.GetString(ordinal);
        }

        /// <summary>
        /// Looks up a contact's ID by user name and the isCustom argument rather than the contact's
        /// own flag, so the caller chooses which of two rows sharing a name it means. Returns the
        /// ID of the first row read, or -1 when none matches, and closes its reader before
        /// returning.
        /// </summary>
        private int GetContactID(SQLiteConnection conn, DirectoryContact contact, bool isCustom)
        {
            SQLiteCommand command = conn.CreateCommand();
            command.CommandText = string.Format(m_strQuerySpecificContactsCommand, ContactsTableName);
            command.Parameters.Add(new SQLiteParameter("@LDAP_UserName", contact.ldapUserName));

            int IsCustom = 1;
            if (isCustom)
            {
                command.Parameters.Add(new SQLiteParameter("@IsCustom", IsCustom));
            }
            else
            {
                IsCustom = 0;
                command.Parameters.Add(new SQLiteParameter("@IsCustom", IsCustom));
            }

            SQLiteDataReader reader = command.ExecuteReader();
            int contactID = -1;
            if (reader.Read())
            {
                contactID = reader.GetInt32(reader.GetOrdinal("ID"));
            }

            reader.Close();

            return contactID;
        }

        /// <summary>
        /// Inserts one contact row from a DirectoryContact, with LOCAL_DialCount fixed at -1 and
        /// IsCustom taken from the isCustom argument. Returns the number of rows inserted, 1 on
        /// success. Every new row therefore starts outside the local lists until SetLocalContact
        /// lifts it to 0.
        /// </summary>
        private int InsertOneContact(SQLiteConnection conn, DirectoryContact contact, bool isCustom)
        {
            SQLiteCommand command = conn.CreateCommand();
            command.CommandText = string.Format(m_strInsertContactCommand,
                ContactsTableName);
            int LOCAL_DialCount = -1;
            command.Parameters.Add(new SQLiteParameter("@GAB_SystemName", contact.gabSystemName));
            command.Parameters.Add(new SQLiteParameter("@GAB_IPAddress", contact.gabipAddr));
            command.Parameters.Add(new SQLiteParameter("@GAB_E164Ext", contact.gabe164Ext));
            command.Parameters.Add(new SQLiteParameter("@LDAP_UserName", contact.ldapUserName));
            command.Parameters.Add(new SQLiteParameter("@LDAP_Title", contact.ldapTitle));
            command.Parameters.Add(new SQLiteParameter("@LDAP_Location", contact.ldapLocation));
            command.Parameters.Add(new SQLiteParameter("@LDAP_PhoneNumber", contact.ldapPhoneNum));
            command.Parameters.Add(new SQLiteParameter("@LDAP_Email", contact.ldapEmail));
            command.Parameters.Add(new SQLiteParameter("@LDAP_Account", contact.ldapAccount));
            command.Parameters.Add(new SQLiteParameter("@LDAP_Domain", contact.ldapDomain));
            command.Parameters.Add(new SQLiteParameter("@LDAP_FirstName", contact.ldapFirstName));
            command.Parameters.Add(new SQLiteParameter("@LDAP_LastName", contact.ldapLastName));
            command.Parameters.Add(new SQLiteParameter("@LDAP_Department", contact.ldapDept));
            command.Parameters.Add(new SQLiteParameter("@LDAP_Guid", contact.ldapGuid));
            command.Parameters.Add(new SQLiteParameter("@LDAP_XMPPJid", contact.ldapXmppJid));
            command.Parameters.Add(new SQLiteParameter("@LDAP_IsGroup", contact.ldapIsGroup));
            command.Parameters.Add(new SQLiteParameter("@LDAP_GroupName", contact.ldapGroupName));
            command.Parameters.Add(new SQLiteParameter("@LDAP_GroupID", contact.ldapGroupID));
            command.Parameters.Add(new SQLiteParameter("@LDAP_DeviceURI", contact.ldapDeviceURI));
            command.Parameters.Add(new SQLiteParameter("@LOCAL_DialCount", LOCAL_DialCount));
           
            int IsCustom = 1;
            if (isCustom)
            {
                command.Parameters.Add(new SQLiteParameter("@IsCustom", IsCustom));
            }
            else
            {
                IsCustom = 0;
                command.Parameters.Add(new SQLiteParameter("@IsCustom", IsCustom));
            }

            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Deletes the contact row with this ID and returns how many rows were removed, 0 for an
        /// unknown ID such as -1. The contact's devices are removed separately by DeleteDevices.
        /// </summary>
        private int DeleteContact(SQLiteConnection conn, int contactID)
        {
            SQLiteCommand command = conn.CreateCommand();
            command.CommandText = string.Format(m_strDeleteContactCommand,
                ContactsTableName);

            SQLiteParameter idParam = new SQLiteParameter(
                "@ContactID", DbType.Int32);
            idParam.Value = contactID;

            command.Parameters.Add(idParam);

            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Overwrites the directory fields of the row with this ID from the DirectoryContact and
        /// returns the number of rows changed, 0 when the ID is absent.
        /// </summary>
        private int UpdateOneContact(SQLiteConnection conn, int contactID, DirectoryContact contact)
        {
            SQLiteCommand command = conn.CreateCommand();
            command.CommandText = string.Format(m_strUpdateContactCommand,
                ContactsTableName);

            command.Parameters.Add(new SQLiteParameter("@GAB_SystemName", contact.gabSystemName));
            command.Parameters.Add(new SQLiteParameter("@GAB_IPAddress", contact.gabipAddr));
            command.Parameters.Add(new SQLiteParameter("@GAB_E164Ext", contact.gabe164Ext));
            command.Parameters.Add(new SQLiteParameter("@LDAP_UserName", contact.ldapUserName));
            command.Parameters.Add(new SQLiteParameter("@LDAP_Title", contact.ldapTitle));
            command.Parameters.Add(new SQLiteParameter("@LDAP_Location", contact.ldapLocation));
            command.Parameters.Add(new SQLiteParameter("@LDAP_PhoneNumber", contact.ldapPhoneNum));
            command.Parameters.Add(new SQLiteParameter("@LDAP_Email", contact.ldapEmail));
            command.Parameters.Add(new SQLiteParameter("@LDAP_Account", contact.ldapAccount));
            command.Parameters.Add(new SQLiteParameter("@LDAP_Domain", contact.ldapDomain));
            command.Parameters.Add(new SQLiteParameter("@LDAP_FirstName", contact.ldapFirstName));
            command.Parameters.Add(new SQLiteParameter("@LDAP_LastName", contact.ldapLastName));
            command.Parameters.Add(new SQLiteParameter("@LDAP_Department", contact.ldapDept));
            command.Parameters.Add(new SQLiteParameter("@LDAP_Guid", contact.ldapGuid));
            command.Parameters.Add(new SQLiteParameter("@LDAP_XMPPJid", contact.ldapXmppJid));
            command.Parameters.Add(new SQLiteParameter("@LDAP_IsGroup", contact.ldapIsGroup));
            command.Parameters.Add(new SQLiteParameter("@LDAP_GroupName", contact.ldapGroupName));
            command.Parameters.Add(new SQLiteParameter("@LDAP_GroupID", contact.ldapGroupID));
            command.Parameters.Add(new SQLiteParameter("@LDAP_DeviceURI", contact.ldapDeviceURI));

            SQLiteParameter idParam = new SQLiteParameter(
                "@contactID", DbType.Int32);
            idParam.Value = contactID;
            command.Parameters.Add(idParam);
         
            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Inserts one device row for the contact, binding each field as a parameter. A SIP URI
        /// beginning with a doubled prefix loses its first four characters: "sip:sip:user1" is
        /// stored as "sip:user1". Only one repeat is removed, so "sip:sip:sip:x" keeps "sip:sip:x";
        /// other values, including null, are bound unchanged.
        /// </summary>
        private int InsertOneDevice(SQLiteConnection conn, int contactID, LdapDevice device)
        {
            SQLiteCommand command = conn.CreateCommand();
            command.CommandText = string.Format(m_strInsertDeviceCommand,
                DevicesTableName);

            SQLiteParameter idParam = new SQLiteParameter(
                "@ContactID", DbType.Int32);
            idParam.Value = contactID;

            command.Parameters.Add(idParam);

            command.Parameters.Add(new SQLiteParameter("@ResourceName", device.resourceName));
            command.Parameters.Add(new SQLiteParameter("@CommonUniqueID", device.commonUniqueId));
            command.Parameters.Add(new SQLiteParameter("@IPAddress", device.ipAddr));
            command.Parameters.Add(new SQLiteParameter("@E164Ext", device.e164Ext));
            command.Parameters.Add(new SQLiteParameter("@H323Alias", device.h323Alias));
            command.Parameters.Add(new SQLiteParameter("@H323URL", device.h323URL));
            // The null check comes first because calling StartsWith on a null string would throw.
            if (device.sipURL != null && device.sipURL.StartsWith("sip:sip:"))
            {
                command.Parameters.Add(new SQLiteParameter("@SIPURI",
                                       device.sipURL.Substring(4, device.sipURL.Length - 4)));
            }
            else
            {
                command.Parameters.Add(new SQLiteParameter("@SIPURI", device.sipURL));
            }
            

            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Inserts each device for the contact, in array order, and returns the total rows
        /// inserted, for example 3 for three devices. A null array inserts nothing and returns 0.
        /// contactID is not checked against the contacts table.
        /// </summary>
        private int InsertDevices(SQLiteConnection conn, int contactID, LdapDevice[] devices)
        {
            if (devices == null)
                return 0;
            
            int ret = 0;
            foreach (LdapDevice device in devices)
            {
                ret += InsertOneDevice(conn, contactID, device);
            }

            return ret;
        }

        /// <summary>
        /// Deletes all devices with this ContactID and returns how many were removed.
        /// </summary>
        private int DeleteDevices(SQLiteConnection conn, int contactID)
        {
            SQLiteCommand command = conn.CreateCommand();
            command.CommandText = string.Format(m_strDeleteDevicesCommand,
                DevicesTableName);

            SQLiteParameter idParam = new SQLiteParameter(
                "@ContactID", DbType.Int32);
            idParam.Value = contactID;

            command.Parameters.Add(idParam);

            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Replaces a contact's devices: every existing device row is deleted, then the given array
        /// is inserted, so a null array leaves the contact with none. Returns only the number
        /// inserted, not the number deleted.
        /// </summary>
        private int UpdateDevices(SQLiteConnection conn, int contactID, LdapDevice[] devices)
        {
            SQLiteCommand command = conn.CreateCommand();
            command.CommandText = string.Format(m_strDeleteDevicesCommand,
                DevicesTableName);

            SQLiteParameter idParam = new SQLiteParameter("@ContactID", DbType.Int32);
            idParam.Value = contactID;

            command.Parameters.Add(idParam);

            command.ExecuteNonQuery();

            return InsertDevices(conn, contactID, devices);
        }

        /// <summary>
        /// Loads every device of one contact into DeviceInfo objects, turning NULL columns into
        /// "(null)" through ReadString. It takes no lock itself and runs on the caller's open
        /// connection; the three public search methods that call it already hold the read lock.
        /// </summary>
        private DeviceInfo[] SearchDevicesForContact(SQLiteConnection conn, int contactID)
        {
            List<DeviceInfo> retList = new List<DeviceInfo>();

            SQLiteCommand command = conn.CreateCommand();
            // contactID arrives as an int from the ID column, so formatting it into the SQL
            // inserts only digits and an optional minus sign.
            command.CommandText = string.Format(m_strQueryDevicesCommand,
                DevicesTableName, contactID);

            SQLiteDataReader reader = command.ExecuteReader();
            
            while (reader.Read())
            {
                DeviceInfo device = new DeviceInfo();
                device.ResourceName = ReadString(reader, "ResourceName");
                device.CommonUniqueID = ReadString(reader, "CommonUniqueID");
                device.IPAddress = ReadString(reader, "IPAddress");
                device.E164Ext = ReadString(reader, "E164Ext");
                device.H323Alias = ReadString(reader, "H323Alias");
                device.H323URL = ReadString(reader, "H323URL");
                device.SIPURI = ReadString(reader, "SIPURI");

                retList.Add(device);
            }

            reader.Close();

            return retList.ToArray();
        }

        #endregion
    }
}
