/*
 * Keeps one CallSessionRecorder for each call session in the call manager's session collection. A
 * recorder is added when a session appears and dropped when the session leaves. Removing a session
 * raises the static CallHistoryChanged event with a null sender and null arguments, and
 * CallHistoryManager passes that signal on.
 */
using System;
using System.Collections.Generic;
using RealPresenceDesktop.Model.Call;

namespace RealPresenceDesktop.Model.CallHistory
{
    static class CallHistoryRecorder
    {
        public static event EventHandler CallHistoryChanged;

        public static void Start()
        {
            ModuleContext.Instance.CallManager.callSessions.CollectionChanged += CallSessionChanged;
        }

        public static void Stop()
        {
            ModuleContext.Instance.CallManager.callSessions.CollectionChanged -= CallSessionChanged;
        }

        private static void CallSessionChanged(
            object sender, 
            System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            //Add recorder
            if (e.NewItems != null && e.NewItems.Count > 0)
            {
                foreach (ICallSession callSession in e.NewItems)
                {
                    _sessionRecorders.Add(new CallSessionRecorder(callSession));
                }
            }

            //Remove recorder
            if (e.OldItems != null && e.OldItems.Count > 0)
            {
                foreach (ICallSession callSession in e.OldItems)
                {
                    // Matching is by reference, because == on an interface type compares
                    // references, so each removed session drops every recorder built for that same
                    // object.
                    _sessionRecorders.RemoveAll(delegate(CallSessionRecorder recorder)
                    {
                        return (recorder.CallSession == callSession);
                    });
                }

                // Raised only when sessions were removed, not when they were added.
                if (CallHistoryChanged != null)
                {
                    CallHistoryChanged(null, null);
                }
            }
        }

        private static List<CallSessionRecorder> _sessionRecorders = new List<CallSessionRecorder>();
    }
}
