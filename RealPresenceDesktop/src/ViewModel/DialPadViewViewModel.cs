/*
 * Counts missed incoming calls for the dial pad view and holds focus flags for its four panels.
 * onCallStatusChanged tracks each call through two flags. An incoming call that reaches
 * disconnected without passing through connected or hangupPending adds one to
 * IncomingCallMissedCount, and closed resets both flags for the next call.
 */
using RealPresenceDesktop.ViewCommands;
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.ViewModel
{
    public class DialPadViewViewModel : CallSessionViewModelBase
    {  
        #region Data Fields
        private bool _isIncomingCall = false;
        private bool _isAcceptedIncomingCall = false;
        /// <summary>
        /// Public field: writing it directly raises no change notification, which only the
        /// IncomingCallMissedCount setter does.
        /// </summary>
        public int _incomingCallMissedCount = 0;
        private bool _dialpad = false;
        private bool _recnet = false;
        private bool _ppcip = false;
        private bool _contact = false;
        #endregion

        public DialPadViewViewModel()
        {
            registerEvents();
        }

        protected override void onCallStatusChanged(RealPresenceDesktop.Model.Call.ICallSession session)
        {
            // The base class handles the status first; this override only updates the missed-call
            // bookkeeping.
            base.onCallStatusChanged(session);
            switch (session.callStatus)
            {
                case CallStatus.incomingCall:
                    _isIncomingCall = true;
                    break;
                case CallStatus.hangupPending:
                    if (_isIncomingCall) _isAcceptedIncomingCall = true;
                    break;
                case CallStatus.connected:
                    if (_isIncomingCall) _isAcceptedIncomingCall = true;
                    break;
                case CallStatus.disconnected:
                    // Example: incomingCall then disconnected adds 1; incomingCall, connected,
                    // disconnected adds nothing, since connected marked the call accepted.
                    if (_isIncomingCall && !_isAcceptedIncomingCall) IncomingCallMissedCount += 1;
                    break;
                case CallStatus.closed:
                    // Both flags reset only here, so a call that never reaches closed carries its
                    // incoming state into the next status change.
                    _isIncomingCall = false;
                    _isAcceptedIncomingCall = false;                    
                    break;
            }
        }

        /// <summary>
        /// The four focus flags are independent; setting one does not clear the others.
        /// </summary>
        public bool Dialpad_Focus
        {
            get
            {
                return _dialpad;
            }
            set
            {
                if (_dialpad != value)
                {
                    _dialpad = value;
                    OnPropertyChanged("Dialpad_Focus");
                }
            }
        }

        public bool Recent_Focus
        {
            get
            {
                return _recnet;
            }
            set
            {
                if (_recnet != value)
                {
                    _recnet = value;
                    OnPropertyChanged("Recent_Focus");
                }
            }
        }

        public bool PPCIP_Focus
        {
            get
            {
                return _ppcip;
            }
            set
            {
                if (_ppcip != value)
                {
                    _ppcip = value;
                    OnPropertyChanged("PPCIP_Focus");
                }
            }
        }

        public bool Contact_Focus
        {
            get
            {
                return _contact;
            }
            set
            {
                if (_contact != value)
                {
                    _contact = value;
                    OnPropertyChanged("Contact_Focus");
                }
            }
        }

        public int IncomingCallMissedCount
        {
            get
            {
                return _incomingCallMissedCount;
            }
            set
            {
                // Unlike the focus setters, this raises a notification on every assignment, even
                // when the count is unchanged.
                _incomingCallMissedCount = value;
                OnPropertyChanged("IncomingCallMissedCount");
            }
        }
    }
}
