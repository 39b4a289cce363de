/*
 * Defines the two plain records the call history table works with: a detail record for each call
 * and a summary record for each group of calls. Both constructors give every field a default, so
 * no string starts out null. CallSessionRecorder relies on these defaults for any remote address
 * the session did not report.
 */
using System;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.Model.CallHistory
{
    /// <summary>
    /// Summary row for a group of calls, returned by the table's group query and passed back to the
    /// table to ask for that group's details or their count.
    /// </summary>
    public class CallHistoryGroupInfo
    {
        public CallHistoryGroupInfo()
        {
            DisplayName = "";
            CallType = CallType.H323;
            Direction = CallDirection.OutgoingCall;
            // LastCallTime starts at the local time of construction.
            LastCallTime = DateTime.Now;
        }

        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public CallType CallType
        {
            get { return _callType; }
            set { _callType = value; }
        }

        public CallDirection Direction
        {
            get { return _callDirection; }
            set { _callDirection = value; }
        }

        public DateTime LastCallTime
        {
            get { return _lastCallTime; }
            set { _lastCallTime = value; }
        }

        private string _displayName;
        private CallType _callType;
        private CallDirection _callDirection;
        private DateTime _lastCallTime;
    }

    /// <summary>
    /// One call's record, as built by CallSessionRecorder and inserted into the call history table.
    /// </summary>
    public class CallHistoryDetailInfo
    {
        public CallHistoryDetailInfo()
        {
            DisplayName = "";
            H323E164 = "";
            H323Alias = "";
            H323URL = "";
            SIPURI = "";
            IPAddress = "";
            CallType = CallType.H323;
            // CallSessionRecorder always replaces CallRate and CallType from the session at
            // disconnect, so these defaults only remain on objects built elsewhere.
            CallRate = 512;
            CallDirection = CallDirection.OutgoingCall;
            // StartTime is only replaced for calls that connected; otherwise the time this object
            // was created is what gets stored.
            StartTime = DateTime.Now;
            Duration = 0;
        }

        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public string H323E164
        {
            get { return _h323E164; }
            set { _h323E164 = value; }
        }

        public string H323Alias
        {
            get { return _h323Alias; }
            set { _h323Alias = value; }
        }

        public string H323URL
        {
            get { return _h323Url; }
            set { _h323Url = value; }
        }

        public string SIPURI
        {
            get { return _sipURI; }
            set { _sipURI = value; }
        }

        public string IPAddress
        {
            get { return _iPAddress; }
            set { _iPAddress = value; }
        }

        public CallType CallType
        {
            get { return _callType; }
            set { _callType = value; }
        }

        public int CallRate
        {
            get { return _callRate; }
            set { _callRate = value; }
        }

        public CallDirection CallDirection
        {
            get { return _callDirrection; }
            set { _callDirrection = value; }
        }

        public DateTime StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        /// <summary>
        /// Duration is set in whole seconds by CallSessionRecorder and stays 0 for calls that never
        /// connected.
        /// </summary>
        public long Duration
        {
            get { return _duration; }
            set { _duration = value; }
        }

        private string _displayName;
        private string _h323E164;
        private string _h323Alias;
        private string _h323Url;
        private string _sipURI;
        private string _iPAddress;
        private CallType _callType;
        private int _callRate;
        private CallDirection _callDirrection;
        private DateTime _startTime;
        private long _duration;
    }
}
