/*
 * Persists call history in two SQLite tables: detail rows, one per call, and group rows that
 * gather calls by name, call type and direction, with each detail pointing at its group through
 * GroupID. Inserting a call first resolves its group from the call's name fields, adding a group
 * row when none matches, then writes the detail row; UpdateGroupInfo separately moves the group's
 * LastCallTime to the call's start. Reads return the 20 most recent groups, all calls, or the 20
 * most recent calls of one group. Enums are stored as small integer codes and times as DateTime
 * ticks. Public methods take the shared SQLiteDBProvider read or write lock, and the private
 * helpers run inside a lock their caller already holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SQLite;
using RealPresenceDesktop.Model.CallHistory;
using RealPresenceDesktop.Model;
using RealPresenceDesktop.Utilities;
using System.Data;
using RealPresenceDesktop.XMLAPI;
using RealPresenceDesktop.XMLAPI.schema;
using System.Net;
using System.Windows.Threading;
using System.Windows;

namespace RealPresenceDesktop.ServiceEngine
{
    /// <summary>
    /// Each public call opens its own connection and closes it before returning, and nothing is
    /// cached between calls, so the database file and the provider's lock are the only shared
    /// state. Public methods call private helpers while a lock is held, so a new helper that
    /// touches the tables should take no lock itself and rely on its caller.
    /// </summary>
    public class SQLiteCallHistoryTable : ICallHistoryTable
    {
        /// <summary>
        /// Caps both the group listing and the per-group detail listing, and
        /// CountOfDetailInfosInGroup clamps its count to the same value so the count matches what
        /// the detail query can return. The queries append this value when the fields are built, so
        /// changing it changes all three together.
        /// </summary>
        const int QUERY_ROW_LIMITATION = 20;
        /// <summary>
        /// Meant to hold one row per combination of GroupName, CallType and CallDirection; the
        /// schema does not enforce that, the lookup-then-insert in GetGroupIDWithDetailInfo does.
        /// LastCallTime holds DateTime ticks.
        /// </summary>
        string m_strCreateGroupTableCommand = @"CREATE TABLE IF NOT EXISTS CallHistoryGroupTable (
               ID INTEGER PRIMARY KEY,GroupName TEXT NOT NULL,CallType INTEGER  NOT NULL, 
               CallDirection INTEGER NOT NULL,LastCallTime INTEGER NOT NULL ) ";

        /// <summary>
        /// Each call is one row. GroupID holds the ID of a row in CallHistoryGroupTable, but there
        /// is no foreign key, so the code deletes detail rows itself before deleting their group.
        /// StartTime is DateTime ticks, and CallType and CallDirection use the same integer codes
        /// as the group table.
        /// </summary>
        string m_strCreateDetailTableCommand = @"CREATE TABLE IF NOT EXISTS CallHistoryDetailTable (
               ID INTEGER PRIMARY KEY,GroupID INTEGER NOT NULL,DisplayName TEXT NOT NULL,H323E164 TEXT  NOT NULL, 
               H323Alias TEXT NOT NULL,H323URL TEXT NOT NULL,SIPURI TEXT NOT NULL,IPAddress TEXT NOT NULL,
               CallType INTEGER NOT NULL,CallRate INTEGER NOT NULL,CallDirection INTEGER NOT NULL, 
               StartTime INTEGER NOT NULL,Duration INTEGER NOT NULL ) ";

        string m_strQueryGroupCommand = @"SELECT * FROM CallHistoryGroupTable ORDER BY LastCallTime DESC LIMIT " + QUERY_ROW_LIMITATION.ToString();
        string m_strQuerySpecificGroupCommand = @"SELECT * FROM CallHistoryGroupTable WHERE   GroupName = @DisplayName AND 
                                                CallType = @CallType AND CallDirection = @CallDirection";
        string m_strQueryDetailCommand = @"SELECT * FROM CallHistoryDetailTable";
        string m_strQueryOrderedDetailCommand = @"SELECT * FROM CallHistoryDetailTable ORDER BY StartTime DESC";
        string m_strQueryDetailForGroupCommand = @"SELECT * FROM CallHistoryDetailTable WHERE GroupID = @GroupID ORDER BY StartTime DESC LIMIT " + QUERY_ROW_LIMITATION.ToString();

        string m_strInsertGroupCommand = @"INSERT INTO CallHistoryGroupTable (
               GroupName, CallType, CallDirection, LastCallTime
               ) VALUES (
               @GroupName, @CallType, @CallDirection, @LastCallTime )";

        string m_strInsertDetailCommand = @"INSERT INTO CallHistoryDetailTable (
               GroupID,DisplayName, H323E164, H323Alias, H323URL, SIPURI, IPAddress,
               CallType, CallRate,CallDirection, StartTime, Duration
               ) VALUES (
               @GroupID,@DisplayName, @H323E164, @H323Alias, @H323URL, @SIPURI, @IPAddress,
               @CallType, @CallRate,@CallDirection, @StartTime, @Duration)";

        string m_strUpdateGroupCommand = @"UPDATE CallHistoryGroupTable SET LastCallTime=@LastCallTime WHERE ID=@GroupID";
        string m_strDeleteGroupCommand = @"DELETE FROM CallHistoryGroupTable WHERE ID = @ID";
        string m_strDeleteDetailForGroupCommand = @"DELETE FROM CallHistoryDetailTable WHERE GroupID = @ID";
        string m_strClearGroupCommand = @"DELETE FROM CallHistoryGroupTable";
        string m_strClearDetailCommand = @"DELETE FROM CallHistoryDetailTable";
        /// <summary>
        /// COUNT(*) yields a single row, and CountOfDetailInfosInGroup reads it with ExecuteScalar.
        /// </summary>
        string m_strCountOfGroupDetailCommand = @"SELECT COUNT(*) FROM CallHistoryDetailTable WHERE GroupID = @GroupID ORDER BY StartTime";

        /// <summary>
        /// Creates both tables if they are missing; IF NOT EXISTS makes a second call leave
        /// existing tables and rows untouched. Runs under the write lock, which keeps the other
        /// lock-taking methods of this class out while the tables are created, and returns true
        /// whenever no exception escapes.
        /// </summary>
        public bool Initialize()
        {
            SQLiteDBProvider.Lock.AcquireWriteLock();
            using (SQLiteConnection conn = SQLiteDBProvider.CreateConnection())
            {
                conn.Open();
                SQLiteCommand command = conn.CreateCommand();

                command.CommandText = m_strCreateDetailTableCommand;
                command.ExecuteNonQuery();
                command.Dispose();

                command = conn.CreateCommand();
                command.CommandText = m_strCreateGroupTableCommand;
                command.ExecuteNonQuery();

                conn.Close();
            }
            SQLiteDBProvider.Lock.ReleaseWriteLock();
            return true;
        }

        /// <summary>
        /// Returns at most 20 groups, most recent LastCallTime first, as new objects filled column
        /// by column. An empty table yields an empty array, not null.
        /// </summary>
        public CallHistoryGroupInfo[] GetAllGroupInfos()
        {
            List<CallHistoryGroupInfo> infos = new List<CallHistoryGroupInfo>();
            SQLiteDBProvider.Lock.AcquireReadLock();

            using (SQLiteConnection conn = SQLiteDBProvider.CreateConnection())
            {
                conn.Open();
                SQLiteCommand command = conn.CreateCommand();
                command.CommandText = m_strQueryGroupCommand;

                SQLiteDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    CallHistoryGroupInfo info = new CallHistoryGroupInfo();
                    // GroupName holds the name chosen by the fallback in GetGroupIDWithDetailInfo,
                    // so it may be an alias, E.164 number, SIP URI or IP address rather than a
                    // display name.
                    info.DisplayName = reader.GetString(reader.GetOrdinal("GroupName"));
                    // The stored codes are 0 for H323 and 1 for SIP. They must match
                    // the mapping used on insert. Any other code leaves CallType at the value the
                    // new object was built with.
                    switch (reader.GetInt32(reader.GetOrdinal("CallType")))
                    {
                        case 0:
                            info.CallType = CallType.H323;
                            break;
                        case 1:
                            info.CallType = CallType.SIP;
                            break;
                    }
                    // Direction codes 0 to 3 mirror the mapping in AddGroup and
                    // GetGroupIDWithGroupInfo; an unknown code leaves Direction at the fresh
                    // object's default.
                    switch (reader.GetInt32(reader.GetOrdinal("CallDirection")))
                    {
                        case 0:
                            info.Direction = CallDirection.OutgoingCall;
                            break;
                        case 1:
                            info.Direction = CallDirection.IncomingCall;
                            break;
                        case 2:
                            info.Direction = CallDirection.IncomingCallMissed;
                            break;
                        case 3:
                            info.Direction = CallDirection.OutgoingCallUnreachable;
                            break;
                    }
                    // Ticks written from DateTime.Ticks come back as the same instant, but new
                    // DateTime(long) gives DateTimeKind.Unspecified, so a Local or Utc kind set
                    // before saving is not restored. For example, stored ticks 0 read back as
                    // DateTime.MinValue.
                    info.LastCallTime = new DateTime( reader.GetInt64(reader.GetOrdinal("LastCallTime" )) );
                    infos.Add(info);
                }
                reader.Close();
                conn.Close();
            }
            SQLiteDBProvider.Lock.ReleaseReadLock();
            return infos.ToArray();
        }

        /// <summary>
        /// Reads every call row across all groups, newest StartTime first, with no row limit,
        /// unlike the per-group query.
        /// </summary>
        public CallHistoryDetailInfo[] GetAllDetailInfos()
        {
            List<CallHistoryDetailInfo> infos = new List<CallHistoryDetailInfo>();
            SQLiteDBProvider.Lock.AcquireReadLock();

            using (SQLiteConnection conn = SQLiteDBProvider.CreateConnection())
            {
                conn.Open();
                SQLiteCommand command = conn.CreateCommand();
                command.CommandText = m_strQueryOrderedDetailCommand;

                SQLiteDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    CallHistoryDetailInfo info = new CallHistoryDetailInfo();
                    info.DisplayName = reader.GetString(reader.GetOrdinal("DisplayName"));
                    info.H323E164 = reader.GetString(reader.GetOrdinal("H323E164"));
                    info.H323Alias = reader.GetString(reader.GetOrdinal("H323Alias"));
                    info.H323URL = reader.GetString(reader.GetOrdinal("H323URL"));
                    info.SIPURI = reader.GetString(reader.GetOrdinal("SIPURI"));
                    info.IPAddress = reader.GetString(reader.GetOrdinal("IPAddress"));

                    switch (reader.GetInt32(reader.GetOrdinal("CallType")))
                    {
                        case 0:
                            info.CallType = CallType.H323;
                            break;
                        case 1:
                            info.CallType = CallType.SIP;
                            break;
                    }
                    info.CallRate = reader.GetInt32(reader.GetOrdinal("CallRate"));

                    switch (reader.GetInt32(reader.GetOrdinal("CallDirection")))
                    {
                        case 0:
                            info.CallDirection = CallDirection.OutgoingCall;
                            break;
                        case 1:
                            info.CallDirection = CallDirection.IncomingCall;
                            break;
                        case 2:
                            info.CallDirection = CallDirection.IncomingCallMissed;
                            break;
                        case 3:
                            info.CallDirection = CallDirection.OutgoingCallUnreachable;
                            break;
                    }

                    info.StartTime = new DateTime(reader.GetInt64(reader.GetOrdinal("StartTime")));
                    // Duration comes back as the raw Int64 written by InsertDetailInfo; this class
                    // applies no unit conversion.
                    info.Duration = reader.GetInt64(reader.GetOrdinal("Duration"));
                    infos.Add(info);
                }
                reader.Close();
                conn.Close();
            }
            SQLiteDBProvider.Lock.ReleaseReadLock();
            return infos.ToArray();
        }

        /// <summary>
        /// Returns the newest 20 calls whose GroupID equals groupID, newest first. An ID with no
        /// detail rows yields an empty array.
        /// </summary>
        public CallHistoryDetailInfo[] GetAllDetailInfosInGroup(int groupID)
        {
            List<CallHistoryDetailInfo> infos = new List<CallHistoryDetailInfo>();
            SQLiteDBProvider.Lock.AcquireReadLock();

            using (SQLiteConnection conn = SQLiteDBProvider.CreateConnection())
            {
                conn.Open();
                SQLiteCommand command = conn.CreateCommand();
                command.CommandText = m_strQueryDetailForGroupCommand;

                SQLiteParameter parameter;
                parameter = new SQLiteParameter("@GroupID", System.Data.DbType.UInt32);
                parameter.Value = groupID;
                command.Parameters.Add(parameter);

                SQLiteDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    CallHistoryDetailInfo info = new CallHistoryDetailInfo();
                    info.DisplayName = reader.GetString(reader.GetOrdinal("DisplayName"));
                    info.H323E164 = reader.GetString(reader.GetOrdinal("H323E164"));
                    info.H323Alias = reader.GetString(reader.GetOrdinal("H323Alias"));
                    info.H323URL = reader.GetString(reader.GetOrdinal("H323URL"));
                    info.SIPURI = reader.GetString(reader.GetOrdinal("SIPURI"));
                    info.IPAddress = reader.GetString(reader.GetOrdinal("IPAddress"));

                    switch (reader.GetInt32(reader.GetOrdinal("CallType")))
                    {
                        case 0:
                            info.CallType = CallType.H323;
                            break;
                        case 1:
                            info.CallType = CallType.SIP;
                            break;
                    }
                    info.CallRate = reader.GetInt32(reader.GetOrdinal("CallRate"));

                    switch (reader.GetInt32(reader.GetOrdinal("CallDirection")))
                    {
                        case 0:
                            info.CallDirection = CallDirection.OutgoingCall;
                            break;
                        case 1:
                            info.CallDirection = CallDirection.IncomingCall;
                            break;
                        case 2:
                            info.CallDirection = CallDirection.IncomingCallMissed;
                            break;
                        case 3:
                            info.CallDirection = CallDirection.OutgoingCallUnreachable;
                            break;
                    }

                    info.StartTime = new DateTime(reader.GetInt64(reader.GetOrdinal("StartTime")));
                    info.Duration = reader.GetInt64(reader.GetOrdinal("Duration"));
                    infos.Add(info);
                }
                reader.Close();
                conn.Close();
            }
            SQLiteDBProvider.Lock.ReleaseReadLock();
            return infos.ToArray();
        }

        /// <summary>
        /// Maps the group info to its ID, then reads that group's calls. The int overload acquires
        /// the read lock again while this one still holds it, so this path depends on the
        /// provider's lock letting a reader enter twice. A group that is not found gives ID -1,
        /// which is passed on as is.
        /// </summary>
        public CallHistoryDetailInfo[] GetAllDetailInfosInGroup(CallHistoryGroupInfo groupInfo)
        {
            SQLiteDBProvider.Lock.AcquireReadLock();
            int groupID = GetGroupIDWithGroupInfo(groupInfo);
            CallHistoryDetailInfo[] infos = GetAllDetailInfosInGroup(groupID);
            SQLiteDBProvider.Lock.ReleaseReadLock();
            return infos;            
        }

        /// <summary>
        /// Returns 0 for a null group without taking the lock. Otherwise resolves the ID under the
        /// read lock and returns the group's call count, clamped to 20 so it agrees with the length
        /// GetAllDetailInfosInGroup returns.
        /// </summary>
        public int CountOfDetailInfosInGroup(CallHistoryGroupInfo groupInfo)
        {
            if (groupInfo == null)
            {
                return 0;
            }
            SQLiteDBProvider.Lock.AcquireReadLock();
            int groupID = GetGroupIDWithGroupInfo(groupInfo);
            int count = CountOfDetailInfosInGroup(groupID);
            SQLiteDBProvider.Lock.ReleaseReadLock();
            return count;
        }

        /// <summary>
        /// Writes one call row. The group is resolved first and may be created, with both writes
        /// inside the same write lock. The group's LastCallTime is not changed here;
        /// UpdateGroupInfo does that. Always returns 0; the inserted row count is only logged.
        /// </summary>
        public int InsertDetailInfo(CallHistoryDetailInfo info)
        {
            SQLiteDBProvider.Lock.AcquireWriteLock();
            // The finally releases the write lock even when group resolution or the insert throws.
            try
            {
                using (SQLiteConnection conn = SQLiteDBProvider.CreateConnection())
                {
                    conn.Open();
                    SQLiteCommand command = conn.CreateCommand();
                    command.CommandText = m_strInsertDetailCommand;

                    SQLiteParameter parameter;

                    parameter = new SQLiteParameter("@GroupID", System.Data.DbType.UInt32);
                    // GetGroupIDWithDetailInfo opens its own connections, and may insert a group
                    // row, while this connection is open; it takes no lock itself and relies on
                    // the write lock held here.
                    parameter.Value = GetGroupIDWithDetailInfo(info);
                    command.Parameters.Add(parameter);

                    command.Parameters.Add(new SQLiteParameter("@DisplayName", info.DisplayName));
                    command.Parameters.Add(new SQLiteParameter("@H323E164", info.H323E164));
                    command.Parameters.Add(new SQLiteParameter("@H323Alias", info.H323Alias));
                    command.Parameters.Add(new SQLiteParameter("@H323URL", info.H323URL));
                    command.Parameters.Add(new SQLiteParameter("@SIPURI", info.SIPURI));
                    command.Parameters.Add(new SQLiteParameter("@IPAddress", info.IPAddress));

                    // These integer codes must match those in AddGroup, GetGroupIDWithGroupInfo
                    // and the read switches, or stored rows stop mapping back to the same enum
                    // values.
                    parameter = new SQLiteParameter("@CallType", System.Data.DbType.UInt32);
                    switch (info.CallType)
                    {
                        case CallType.H323:
                            parameter.Value =  0;
                            break;
                        case CallType.SIP:
                            parameter.Value =  1;
                            break;
                    }
                    command.Parameters.Add(parameter);

                    parameter = new SQLiteParameter("@CallRate", System.Data.DbType.UInt32);
                    parameter.Value = info.CallRate;
                    command.Parameters.Add(parameter);

                    parameter = new SQLiteParameter("@CallDirection", System.Data.DbType.UInt32);
                    switch (info.CallDirection)
                    {
                        case CallDirection.OutgoingCall:
                            parameter.Value = 0;
                            break;
                        case CallDirection.IncomingCall:
                            parameter.Value = 1;
                            break;
                        case CallDirection.IncomingCallMissed:
                            parameter.Value = 2;
                            break;
                        case CallDirection.OutgoingCallUnreachable:
                            parameter.Value = 3;
                            break;
                    }
                    command.Parameters.Add(parameter);

                    parameter = new SQLiteParameter("@StartTime", System.Data.DbType.Int64);
                    // Stored as ticks, so ORDER BY StartTime sorts by time as plain integers: a
                    // later call has more ticks and comes first in the DESC queries.
                    parameter.Value = info.StartTime.Ticks;
                    command.Parameters.Add(parameter);

                    parameter = new SQLiteParameter("@Duration", System.Data.DbType.Int64);
                    parameter.Value = info.Duration;
                    command.Parameters.Add(parameter);

                    int insertCount = command.ExecuteNonQuery();
                    conn.Close();
                    LogManager.Debug("CallHistoryTable inserted {0} rows", insertCount);
                }
            }
            finally
            {
                SQLiteDBProvider.Lock.ReleaseWriteLock();
            }
            return 0;
        }

        /// <summary>
        /// Sets the LastCallTime of the call's group to the call's StartTime ticks, which moves
        /// that group up in GetAllGroupInfos. The group is found by the same name fallback
        /// InsertDetailInfo uses, and is created if it does not exist yet. The new value replaces
        /// the old one without any comparison. Always returns 0.
        /// </summary>
        public int UpdateGroupInfo(CallHistoryDetailInfo info)
        {
            SQLiteDBProvider.Lock.AcquireWriteLock();
            try
            {
                using (SQLiteConnection conn = SQLiteDBProvider.CreateConnection())
                {
                    conn.Open();
                    SQLiteCommand command = conn.CreateCommand();
                    command.CommandText = m_strUpdateGroupCommand;

                    SQLiteParameter parameter = new SQLiteParameter("@LastCallTime", System.Data.DbType.Int64);
                    parameter.Value = info.StartTime.Ticks;
                    command.Parameters.Add(parameter);

                    parameter = new SQLiteParameter("@GroupID", System.Data.DbType.UInt32);
                    parameter.Value =  GetGroupIDWithDetailInfo(info);
                    command.Parameters.Add(parameter);

                    int affectedRows = command.ExecuteNonQuery();
                    conn.Close();
                    LogManager.Debug("CallHistoryGroupTable update {0} rows", affectedRows);
                }
            }
            finally
            {
                SQLiteDBProvider.Lock.ReleaseWriteLock();
            }
            return 0;
        }
        /// <summary>
        /// Removes every call row of one group. Takes no lock, so the caller must already hold the
        /// write lock, as DeleteGroupInfo(CallHistoryGroupInfo) does.
        /// </summary>
        private int DeleteDetailInfosInGroup(int groupID)
        {
            using (SQLiteConnection conn = SQLiteDBProvider.CreateConnection())
            {
                conn.Open();
                SQLiteCommand command = conn.CreateCommand();
                command.CommandText = m_strDeleteDetailForGroupCommand;

                SQLiteParameter parameter = new SQLiteParameter("@ID", System.Data.DbType.UInt32);
                parameter.Value = groupID;
                command.Parameters.Add(parameter);

                int affectedRows = command.ExecuteNonQuery();
                conn.Close();
                LogManager.Debug("CallHistoryTable delete {0} rows", affectedRows);
            }
            return 0;
        }
        /// <summary>
        /// Removes the group row with this ID but leaves its call rows, so it runs after
        /// DeleteDetailInfosInGroup. Takes no lock and expects its caller to hold the write lock.
        /// </summary>
        private int DeleteGroupInfo(int groupID)
        {
            using (SQLiteConnection conn = SQLiteDBProvider.CreateConnection())
            {
                conn.Open();

                SQLiteCommand command = conn.CreateCommand();
                command.CommandText = m_strDeleteGroupCommand;

                SQLiteParameter parameter = new SQLiteParameter("@ID", System.Data.DbType.UInt32);
                parameter.Value = groupID;
                command.Parameters.Add(parameter);

                int affectedRows = command.ExecuteNonQuery();
                conn.Close();
                LogManager.Debug("CallHistoryTable delete {0} rows", affectedRows);
            }
            return 0;
        }
        /// <summary>
        /// Deletes a group and its calls under one write lock, detail rows first, then the group
        /// row. If the group is not found, the ID is -1 and both DELETEs run against that value.
        /// Always returns 0.
        /// </summary>
        public int DeleteGroupInfo(CallHistoryGroupInfo info)
        {
            SQLiteDBProvider.Lock.AcquireWriteLock();
            int groupID = GetGroupIDWithGroupInfo(info);
            DeleteDetailInfosInGroup(groupID);
            DeleteGroupInfo(groupID);
            SQLiteDBProvider.Lock.ReleaseWriteLock();
            return 0;
        }
        /// <summary>
        /// Deletes every call row. Takes no lock and relies on ClearHistory holding the write lock.
        /// </summary>
        private int ClearDetailHistory()
        {
            using (SQLiteConnection conn = SQLiteDBProvider.CreateConnection())
            {
                conn.Open();
                SQLiteCommand command = conn.CreateCommand();
                command.CommandText = m_strClearDetailCommand;
                int affectedRows = command.ExecuteNonQuery();
                conn.Close();
                LogManager.Debug("CallHistoryTable delete {0} rows", affectedRows);
            }
            return 0;
        }

        /// <summary>
        /// Deletes every group row. Takes no lock and relies on ClearHistory holding the write
        /// lock.
        /// </summary>
        private int ClearGroupHistory()
        {
            using (SQLiteConnection conn = SQLiteDBProvider.CreateConnection())
            {
                conn.Open();
                SQLiteCommand command = conn.CreateCommand();
                command.CommandText = m_strClearGroupCommand;
                int affectedRows = command.ExecuteNonQuery();
                conn.Close();
                LogManager.Debug("CallHistoryTable delete {0} rows", affectedRows);
            }
            return 0;
        }

        /// <summary>
        /// Empties both tables under one write lock, calls first and groups second, so no
        /// lock-taking reader of this class runs between the two deletes. Always returns 0.
        /// </summary>
        public int ClearHistory()
        {
            SQLiteDBProvider.Lock.AcquireWriteLock();
            ClearDetailHistory();
            ClearGroupHistory();
            SQLiteDBProvider.Lock.ReleaseWriteLock();
            return 0;
        }

        private int DeleteDetailInfo(CallHistoryDetailInfo info)
        {
            throw new Exception("Not Implemented");
        }

        private DataTable GetAllDetailInfosTable()
        {
            GetAllDetailInfos();
            DataTable table = new DataTable();
            using (SQLiteConnection conn = SQLiteDBProvider.CreateConnection())
            {
                conn.Open();
                SQLiteCommand command = conn.CreateCommand();
                command.CommandText = m_strQueryDetailCommand;
                SQLiteDataReader reader = command.ExecuteReader();
                table.Load(reader);
            }
            return table;
        }

        /// <summary>
        /// Looks up a group's ID by exact GroupName, CallType and CallDirection, and returns -1
        /// when no row matches. Takes no lock; every caller in this class already holds the read or
        /// write lock. The enum-to-code mapping must match AddGroup's, or freshly added groups are
        /// not found.
        /// </summary>
        private int GetGroupIDWithGroupInfo(CallHistoryGroupInfo groupInfo)
        {
            int id = -1;
            using (SQLiteConnection conn = SQLiteDBProvider.CreateConnection())
            {
                conn.Open();
                SQLiteCommand command = conn.CreateCommand();
                command.CommandText = m_strQuerySpecificGroupCommand;

                command.Parameters.Add(new SQLiteParameter("@DisplayName", groupInfo.DisplayName));

                SQLiteParameter parameter;

                parameter = new SQLiteParameter("@CallType", System.Data.DbType.UInt32);
                switch (groupInfo.CallType)
                {
                    case CallType.H323:
                        parameter.Value =  0;
                        break;
                    case CallType.SIP:
                        parameter.Value =  1;
                        break;
                }
                command.Parameters.Add(parameter);

                parameter = new SQLiteParameter("@CallDirection", System.Data.DbType.UInt32);
                switch (groupInfo.Direction)
                {
                    case CallDirection.OutgoingCall:
                        parameter.Value = 0;
                        break;
                    case CallDirection.IncomingCall:
                        parameter.Value = 1;
                        break;
                    case CallDirection.IncomingCallMissed:
                        parameter.Value = 2;
                        break;
                    case CallDirection.OutgoingCallUnreachable:
                        parameter.Value = 3;
                        break;
                }
                command.Parameters.Add(parameter);

                SQLiteDataReader reader = command.ExecuteReader();
                // If several rows match, the loop keeps the ID of the last one read; the query has
                // no ORDER BY, so SQLite decides which row that is.
                while (reader.Read())
                {
                    id = reader.GetInt32(reader.GetOrdinal("ID"));
                }
                reader.Close();
                conn.Close();
            }
            return id;
        }

        /// <summary>
        /// Picks the group a call belongs to and creates it when it does not exist yet, so calling
        /// this can write a group row. The group name falls back through the addresses in a fixed
        /// order. For H.323 calls the order is display name, H.323 alias, E.164 number, then
        /// IP address. For SIP calls it is display name, SIP URI, then IP address. The order
        /// must stay the same between inserts and lookups, or the same contact splits into separate
        /// groups.
        /// </summary>
        private int GetGroupIDWithDetailInfo(CallHistoryDetailInfo detailInfo)
        {
            CallHistoryGroupInfo groupInfo = new CallHistoryGroupInfo();
            groupInfo.CallType = detailInfo.CallType;
            groupInfo.Direction = detailInfo.CallDirection;
            // Example: a SIP call with an empty DisplayName and SIPURI "user@host" lands in the
            // group named "user@host". Only string.Empty triggers the fallback, so a null field is
            // taken as the name. A CallType other than H323 or SIP leaves the name unset.
            switch (detailInfo.CallType)
            {
                case CallType.H323:
                    if (detailInfo.DisplayName != string.Empty)
                    {
                        groupInfo.DisplayName = detailInfo.DisplayName;
                    }
                    else if (detailInfo.H323Alias != string.Empty)
                    {
                        groupInfo.DisplayName = detailInfo.H323Alias;
                    }
                    else if (detailInfo.H323E164 != string.Empty)
                    {
                        groupInfo.DisplayName = detailInfo.H323E164;
                    }
                    else
                    {
                        groupInfo.DisplayName = detailInfo.IPAddress;
                    }
                    break;
                case CallType.SIP:
                    if (detailInfo.DisplayName != string.Empty)
                    {
                        groupInfo.DisplayName = detailInfo.DisplayName;
                    }
                    else if (detailInfo.SIPURI != string.Empty)
                    {
                        groupInfo.DisplayName = detailInfo.SIPURI;
                    }
                    else
                    {
                        groupInfo.DisplayName = detailInfo.IPAddress;
                    }
                    break;
            }
            // Lookup and insert both run inside the write lock held by InsertDetailInfo or
            // UpdateGroupInfo, so no other writer of this class can add the same group between the
            // two steps.
            int id = GetGroupIDWithGroupInfo(groupInfo);
            if (id == -1)
            {
                id = AddGroup(groupInfo);
            }
            return id;
        }

        /// <summary>
        /// Counts a group's call rows with one scalar query. Takes no lock; the public overload
        /// holds the read lock around it.
        /// </summary>
        private int CountOfDetailInfosInGroup(int groupID) {
            int count = 0;
            using (SQLiteConnection conn = SQLiteDBProvider.CreateConnection())
            {
                conn.Open();
                SQLiteCommand command = conn.CreateCommand();

                command.CommandText = m_strCountOfGroupDetailCommand;

                SQLiteParameter parameter = new SQLiteParameter("@GroupID", System.Data.DbType.UInt32);
                parameter.Value = groupID;
                command.Parameters.Add(parameter);
                count = Convert.ToInt32(command.ExecuteScalar());
                // The clamp keeps the count equal to what the LIMIT 20 detail query can return: 35
                // stored calls report 20, and 7 report 7.
                if (count >= QUERY_ROW_LIMITATION)
                    count = QUERY_ROW_LIMITATION;
                 
                conn.Close();
            }
            return count;
        }

        /// <summary>
        /// Inserts a group row and returns its ID by looking it up again by the same three fields.
        /// Takes no lock; it is reached only through GetGroupIDWithDetailInfo, whose callers hold
        /// the write lock.
        /// </summary>
        private int AddGroup(CallHistoryGroupInfo info)
        {
            using (SQLiteConnection conn = SQLiteDBProvider.CreateConnection())
            {
                conn.Open();
                SQLiteCommand command = conn.CreateCommand();
                command.CommandText = m_strInsertGroupCommand;

                SQLiteParameter parameter;

                command.Parameters.Add(new SQLiteParameter("@GroupName", info.DisplayName));

                parameter = new SQLiteParameter("@CallType", System.Data.DbType.UInt32);
                switch (info.CallType)
                {
                    case CallType.H323:
                        parameter.Value =  0;
                        break;
                    case CallType.SIP:
                        parameter.Value =  1;
                        break;
                }
                command.Parameters.Add(parameter);

                parameter = new SQLiteParameter("@CallDirection", System.Data.DbType.UInt32);
                switch (info.Direction)
                {
                    case CallDirection.OutgoingCall:
                        parameter.Value = 0;
                        break;
                    case CallDirection.IncomingCall:
                        parameter.Value = 1;
                        break;
                    case CallDirection.IncomingCallMissed:
                        parameter.Value = 2;
                        break;
                    case CallDirection.OutgoingCallUnreachable:
                        parameter.Value = 3;
                        break;
                }
                command.Parameters.Add(parameter);

                parameter = new SQLiteParameter("@LastCallTime", System.Data.DbType.Int64);
                // GetGroupIDWithDetailInfo does not set LastCallTime on the group it builds, so
                // this writes whatever value that object was created with; UpdateGroupInfo later
                // writes the call's start time.
                parameter.Value = info.LastCallTime.Ticks;
                command.Parameters.Add(parameter);

                int insertCount = command.ExecuteNonQuery();
                conn.Close();
                LogManager.Debug("CallHistoryTable inserted {0} rows", insertCount);
            }
            // Looking the row up again instead of reading the last inserted row ID depends on the
            // three fields identifying the group. The write lock held by the caller keeps other
            // writers in this class from inserting in between.
            return GetGroupIDWithGroupInfo(info);
        }

 
    }
}
