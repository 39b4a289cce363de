using System;

using RealPresenceDesktop.Model.PlaceCallHelper;
using RealPresenceDesktop.Model.CallHistory;

namespace RealPresenceDesktop.ViewModel.Converter.RecentsDetailsPanel
{
    /// <summary>
    /// One row of the recent-call details panel: a single stored call. Like RecentCall, the
    /// values are set through the constructor and raise no change notification.
    /// </summary>
    public class RecentCallDetails : ViewModelBase
    {
        private CallDirection direction;
        private DateTime time;
        private long duration;
        private AddressInfos addresses;

        public RecentCallDetails(CallDirection direction, DateTime time, long duration, AddressInfos addresses)
        {
            this.direction = direction;
            this.time = time;
            this.duration = duration;
            this.addresses = addresses;
        }

        public CallDirection Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        public DateTime Time
        {
            get { return time; }
            set { time = value; }
        }

        public long Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        public AddressInfos Addresses
        {
            get { return addresses; }
            set { addresses = value; }
        }
    }
}
