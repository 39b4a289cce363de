using System;

namespace RealPresenceDesktop.Model.CallHistory
{
    /// <summary>
    /// Direction and outcome of a recorded call; the values are the codes stored in the database.
    /// </summary>
    public enum CallDirection
    {
        OutgoingCall = 0,
        IncomingCall = 1,
        IncomingCallMissed = 2,
        OutgoingCallUnreachable = 3
    }

    /// <summary>
    /// Reads the recorded call history and maps addresses to contact names.
    /// </summary>
    public interface ICallHistoryManager
    {
        /// <summary>
        /// Raised after a finished call has been written.
        /// </summary>
        event EventHandler CallHistoryChanged;

        void StartCallHistoryRecorder();

        CallHistoryDetailInfo[] GetDetailInfoOfGroup(CallHistoryGroupInfo groupInfo);

        CallHistoryGroupInfo[] GetGroupInfo();

        int NumberOfDetailInfoInGroup(CallHistoryGroupInfo groupInfo);

        bool MapToUserByH323E164(string h323E164, ref string strMappedName);

        bool MapToUserByH323Alias(string h323Alias, ref string strMappedName);

        bool MapToUserByH323Url(string h323Url, ref string strMappedName);

        bool MapToUserBySIPUri(string sipUri, ref string strMappedName);

        void DeleteRecord();
    }
}
