/*
 * Event arguments that carry one call-history group to a handler. The group is set once in the
 * constructor and cannot be replaced afterwards.
 */
using System;

namespace RealPresenceDesktop.View
{
    public class CallHistoryGroupInfoArgs : EventArgs
    {
        public RealPresenceDesktop.Model.CallHistory.CallHistoryGroupInfo Info
        {
            get; 
            private set;
        }

        public CallHistoryGroupInfoArgs(RealPresenceDesktop.Model.CallHistory.CallHistoryGroupInfo info)
        {
            Info = info;
        }
    }
}
