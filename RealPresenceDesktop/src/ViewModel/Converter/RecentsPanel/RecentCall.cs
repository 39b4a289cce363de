/*
 * Holds one entry of the recents list: direction, display name and address, a count, the time, the
 * call type and the contact's address set. All of these come in through the constructor and are
 * exposed as plain get/set properties.
 */
using System;

using RealPresenceDesktop.Model.PlaceCallHelper;
using RealPresenceDesktop.Model.CallHistory;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.ViewModel.Converter.RecentsPanel
{
    public class RecentCall : ViewModelBase
    {
        private CallDirection direction;
        private string name;
        private string displayAddr;
        private int num;
        private DateTime time;
        private CallType type;
        private AddressInfos addresses;

        /// <summary>
        /// Every argument is stored exactly as passed, with no checks, so a null name, address or
        /// address set reaches the view unchanged.
        /// </summary>
        public RecentCall(CallDirection direction, string name, string displayAddr, int num, DateTime time, CallType type, AddressInfos addresses)
        {
            this.direction = direction;
            this.name = name;
            this.displayAddr = displayAddr;
            this.num = num;
            this.time = time;
            this.type = type;
            this.addresses = addresses;
        }

        /// <summary>
        /// The setters raise no change notification, so changing a property after the entry is
        /// bound does not refresh the view.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string DisplayAddr
        {
            get { return displayAddr; }
            set { displayAddr = value; }
        }

        public int Num
        {
            get { return num; }
            set { num = value; }
        }

        public DateTime Time
        {
            get { return time; }
            set { time = value; }
        }

        public CallDirection Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        public CallType Type
        {
            get { return type; }
            set { type = value; }
        }

        public AddressInfos Addresses
        {
            get { return addresses; }
            set { addresses = value; }
        }
    }
}
