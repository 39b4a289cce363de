using RealPresenceDesktop.Model.Call;

namespace RealPresenceDesktop.ViewModel
{
    /// <summary>
    /// View model for the notice shown when a call ends or cannot be placed. ConnectingInfo holds
    /// the text shown: the disconnect cause of the ended call, or the message of a failed dial.
    /// </summary>
    public class DisconnectingViewModel : CallSessionViewModelBase
    {
        private string callPlaced;
        private string connectingInfo;

        public DisconnectingViewModel()
        {
            registerEvents();
        }

        /// <summary>
        /// The cause is taken before the base publishes the status, so the notice raised on
        /// disconnected, or on closed for a dial the engine refused, already shows it.
        /// </summary>
        protected override void onCallStatusChanged(ICallSession session)
        {
            if ((session.callStatus == CallStatus.disconnected || session.callStatus == CallStatus.closed) && session.DisconnectCause != null)
            {
                ConnectingInfo = session.DisconnectCause.BreifMessage;
            }
            base.onCallStatusChanged(session);
        }

        /// <summary>
        /// Raises "CallPlaced" on every set, so the same failure message twice shows the notice
        /// twice.
        /// </summary>
        public string CallPlaced
        {
            get { return callPlaced; }
            set
            {
                callPlaced = value;
                OnPropertyChanged("CallPlaced");
            }
        }

        public string ConnectingInfo
        {
            get { return connectingInfo; }
            set
            {
                if (connectingInfo != value)
                {
                    connectingInfo = value;
                    OnPropertyChanged("ConnectingInfo");
                }
            }
        }
    }
}
