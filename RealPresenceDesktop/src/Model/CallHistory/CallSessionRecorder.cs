/*
 * Follows a single call session from its creation to its disconnect and turns it into one call
 * history record. The constructor subscribes to the session's status changes and takes the initial
 * direction from the session's current status. A connected status marks the start time and whether
 * the call was answered or reached. On disconnect it unsubscribes and reclassifies calls that
 * never connected. It then copies the rate, type, name and remote addresses from the session and
 * writes the record to the call history table.
 */
using System;
using RealPresenceDesktop.Model.Call;

namespace RealPresenceDesktop.Model.CallHistory
{
    class CallSessionRecorder
    {
        public CallSessionRecorder(ICallSession callSession)
        {
            CallSession = callSession;
            CallID = callSession.callId;
            CallSession.callStatusChanged += onCallStatusChanged;

            //Update detail information
            _detailInfo = new CallHistoryDetailInfo();
            // Any status other than incomingCall at construction is treated as outgoing; an
            // incomingCall status that arrives later switches the direction back to incoming.
            if (callSession.callStatus == CallStatus.incomingCall)
            {
                _detailInfo.CallDirection = CallDirection.IncomingCall;
            }
            else
            {
                _detailInfo.CallDirection = CallDirection.OutgoingCall;
            }
            _isAcceptedIncomingCall = false;
            _isOutgoingcallReached = false;
            _isValidDuration = false;
        }

        public string CallID
        {
            get { return _callId; }
            private set { _callId = value; }
        }

        public ICallSession CallSession
        {
            get { return _callSession; }
            private set { _callSession = value; }
        }

        private void onCallStatusChanged(object sender, EventArgs args)
        {
            // The sender is cast to the concrete CallSession type rather than the interface before
            // its status is read.
            CallSession callSession = (sender as CallSession);
            switch (callSession.callStatus)
            {
                case CallStatus.connected:
                    // A second connected status would move the start time to that later moment.
                    _startTime = DateTime.Now;
                    _isValidDuration = true;
                    if (_detailInfo.CallDirection == CallDirection.IncomingCall)
                    {
                        _isAcceptedIncomingCall = true;
                    }

                    if (_detailInfo.CallDirection == CallDirection.OutgoingCall)
                    {
                        _isOutgoingcallReached = true;
                    }

                    break;
                case CallStatus.disconnected:
                    CallSession.callStatusChanged -= onCallStatusChanged;
                    _endTime = DateTime.Now;

                    // An incoming call that never reached connected becomes missed, and an
                    // outgoing one becomes unreachable; a call that connected keeps its plain
                    // direction.
                    if( (_detailInfo.CallDirection==CallDirection.IncomingCall) 
                        && !_isAcceptedIncomingCall )
                    {
                        _detailInfo.CallDirection = CallDirection.IncomingCallMissed;
                    }

                    if( (_detailInfo.CallDirection==CallDirection.OutgoingCall) 
                        && !_isOutgoingcallReached )
                    {
                        _detailInfo.CallDirection = CallDirection.OutgoingCallUnreachable;
                    }

                    _detailInfo.CallRate = CallSession.callRate;
                    _detailInfo.CallType = CallSession.callType;

                    // From here on, a field is overwritten only when the session supplies a
                    // non-null value; otherwise the empty-string default from
                    // CallHistoryDetailInfo is stored.
                    if (CallSession.remoteAddressInfo.displayName != null)
                    {
                        _detailInfo.DisplayName = CallSession.remoteAddressInfo.displayName;
                    }

                    var addressMap = CallSession.remoteAddressInfo.addressMap;
                    string address = null;
                    if (addressMap.TryGetValue(XMLAPI.schema.AddressType.H323_ID, out address))
                    {
                        if (address != null)
                        {
                            _detailInfo.H323Alias = address;
                        }
                    }

                    // The E164 address is stored in the H323E164 field.
                    if (addressMap.TryGetValue(XMLAPI.schema.AddressType.E164, out address))
                    {
                        if (address != null)
                        {
                            _detailInfo.H323E164 = address;
                        }
                    }

                    // The dial string is kept in the H323URL field.
                    if (addressMap.TryGetValue(XMLAPI.schema.AddressType.DIALSTRING, out address))
                    {
                        if (address != null)
                        {
                            _detailInfo.H323URL = address;
                        }
                    }

                    if (addressMap.TryGetValue(XMLAPI.schema.AddressType.SIP, out address))
                    {
                        if (address != null)
                        {
                            _detailInfo.SIPURI = address;
                        }
                    }

                    if (addressMap.TryGetValue(XMLAPI.schema.AddressType.IPV4, out address))
                    {
                        if (address != null)
                        {
                            _detailInfo.IPAddress = address;
                        }
                    }

                    // Without a connected status, the record keeps the StartTime set when the
                    // detail object was created and a Duration of 0. Convert.ToInt64 rounds the
                    // seconds to the nearest whole number, so a call from 10:00:00 to 10:02:05.6
                    // is stored as 126.
                    if (_isValidDuration)
                    {
                        _detailInfo.StartTime = _startTime;
                        _detailInfo.Duration = Convert.ToInt64(_endTime.Subtract(_startTime).TotalSeconds);
                    }

                    UpdateCallHistoryTable();

                    break;
                case CallStatus.incomingCall:
                    _detailInfo.CallDirection = CallDirection.IncomingCall;
                    break;
            }
        }

        private void UpdateCallHistoryTable()
        {
            // The detail row is inserted before its group summary is updated from the same object.
            ServiceEngine.DBManager.Instance.CallHistoryTable.InsertDetailInfo(_detailInfo);
            ServiceEngine.DBManager.Instance.CallHistoryTable.UpdateGroupInfo(_detailInfo);
        }

        private DateTime _startTime;
        private DateTime _endTime;
        private bool _isValidDuration;
        private bool _isAcceptedIncomingCall;
        private bool _isOutgoingcallReached;
        private CallHistoryDetailInfo _detailInfo;
        private string _callId;
        private ICallSession _callSession;
    }
}
