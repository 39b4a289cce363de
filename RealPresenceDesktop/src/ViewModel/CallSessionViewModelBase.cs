/*
 * Base for view models that follow call sessions. Once registerEvents runs, each session added to
 * the call manager's collection gets its status-changed event wired to onCallStatusChanged, and
 * each removed session is unwired. onCallStatusChanged mirrors the session status into the
 * bindable CallStatus, declines incoming calls while the shared isInUpdating flag is set, and on
 * closed goes on to resetViewModel, which returns to idle. Nothing in this class calls
 * registerEvents, so a derived class must call it before any events arrive.
 */
namespace RealPresenceDesktop.ViewModel
{
    using System;
    using System.Collections.Specialized;
    using RealPresenceDesktop.Model.Call;
    using RealPresenceDesktop.Utilities;
    public abstract class CallSessionViewModelBase : ViewModelBase
    {
        protected CallStatus callStatus = CallStatus.idle;
        /// <summary>
        /// Static, so it is shared by every derived view model; while it is true, any incoming call
        /// reaching onCallStatusChanged is declined.
        /// </summary>
        public static bool isInUpdating = false;

        /// <summary>
        /// Register events, all callSession events delivery to here, then distribute to correspondent event handler
        /// </summary>
        protected virtual void registerEvents()
        {
            //Register sessions add and remove event
            ModuleContext.Instance.CallManager.callSessions.CollectionChanged += new NotifyCollectionChangedEventHandler(callSessions_CollectionChanged);
        }

        protected virtual void callSessions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null && e.NewItems.Count != 0)
            {
                foreach (Object cs in e.NewItems)
                {
                    ICallSession callsession = (ICallSession)cs;
                    callsession.callStatusChanged += new EventHandler(callSession_callStatusChanged);

                    #region Support auto answer, if we get incoming call status during initialization, then call onCallStatusChange directly to check if we need auto answer
                    if (callsession.callStatus == CallStatus.incomingCall)
                    {
                        onCallStatusChanged(callsession);
                    }
                    #endregion    
                }

            }
            if (e.OldItems != null && e.OldItems.Count != 0)
            {
                foreach (Object cs in e.OldItems)
                {
                    ICallSession callsession = (ICallSession)cs;
                    // A fresh delegate still unsubscribes the one added above, because delegates
                    // compare equal by target and method.
                    callsession.callStatusChanged -= new EventHandler(callSession_callStatusChanged);

                }
            }
        }

        protected virtual void callSession_callStatusChanged(object sender, EventArgs e)
        {
            ICallSession callsession = sender as ICallSession;
            onCallStatusChanged(callsession);
        }

        /// <summary>
        /// when call status is changed, handle all the logic here.
        /// </summary>
        /// <param name="session"></param>
        protected virtual void onCallStatusChanged(ICallSession session)
        {
            // Set before the checks, so bindings see closed briefly before resetViewModel moves
            // the status to idle, giving two change notifications.
            CallStatus = session.callStatus;
            if (session.callStatus == CallStatus.incomingCall)
            {
                #region if the updating is in progress, then we need to decline the call
                if (isInUpdating)
                {
                    LogManager.Debug("ConnectingViewModel::onCallStatusChanged updating is in progress, decline the incomming call");
                    session.declineCall();
                }
                #endregion
            }
            if (CallStatus == CallStatus.closed)
            {
                resetViewModel();
            }
        }

        /// <summary>
        /// Reset view model, mainly used to destory session, and reset to idle
        /// </summary>
        protected virtual void resetViewModel()
        {
            CallStatus = CallStatus.idle;
        }

        public CallStatus CallStatus
        {
            get
            {
                return callStatus;
            }
            set
            {
                if (callStatus != value)
                {
                    callStatus = value;
                    OnPropertyChanged("CallStatus");
                }
            }
        }

        /// <summary>
        /// Get current call session
        /// </summary>
        public ICallSession CurrentCallSession
        {
            get
            {
                // Always the first entry of the call manager's collection, so it relies on at
                // least one session being present.
                return ModuleContext.Instance.CallManager.callSessions[0];
            }
        }
    }
}
