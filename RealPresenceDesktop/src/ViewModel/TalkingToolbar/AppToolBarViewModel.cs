/*
 * Holds the state behind the in-call application toolbar: call status, whether content is being
 * sent, video and microphone mute with their matching tooltips, and whether application content
 * was closed. Initial values come from the shared call manager, the PPCIP view model and the user
 * preferences; after that they follow events from each call session and its media session, the
 * video-mute command's preference changes and PPCIP status changes. registerEvents, called from
 * the constructor, pairs with UnRegisterEvents, and the collection-changed handler subscribes
 * sessions added later and unsubscribes removed ones. Properties raise PropertyChanged only on a
 * real change, except IsApplicationContentClosed, and the commands are passed through from the
 * shared command manager.
 */
using System;
using RealPresenceDesktop.Model.Call;
using System.Windows.Input;
using RealPresenceDesktop.ViewCommands;
using RealPresenceDesktop.View;
using RealPresenceDesktop.Utilities;
using System.Collections.Specialized;
using RealPresenceDesktop.Model.Preference;
using System.Windows;

namespace RealPresenceDesktop.ViewModel.TalkingToolbar
{
    public class AppToolBarViewModel : ViewModelBase
    {
        private CallStatus status = CallStatus.idle;
        private bool isApplicationContentClosed = false;
        /// <summary>
        /// Set when the object is created: true if PPCIP is playing or the first call session is
        /// already sending content.
        /// </summary>
        private bool isSendContent = PPCIPViewModel.Instance.IsPPCIPPlaying || (ModuleContext.Instance.CallManager.callSessions.Count > 0 && ModuleContext.Instance.CallManager.callSessions[0].mediaSession.IsSendingContent);
        private bool isVideoMute = false;
        /// <summary>
        /// Set when the object is created from the first call session's mute flag, and false when
        /// there are no sessions.
        /// </summary>
        private bool isMicMute = (ModuleContext.Instance.CallManager.callSessions.Count != 0 && ModuleContext.Instance.CallManager.callSessions[0].mediaSession.IsMute);

        /// <summary>
        /// Tooltip texts are looked up in App.Lang by key and cast to string.
        /// </summary>
        private string videoTooltip = (string)App.Lang["CALLENIA_TOOLBAR_CLOSEVIDEO"];
        private string micTooltip = (string)App.Lang["CALLENIA_TOOLBAR_MUTEMIC"];
        private string hideConfTooltip = (string)App.Lang["CALLENIA_TOOLBAR_HIDECONFWINDOW"];


        /// <summary>
        /// Reads the VIDEO_MUTE preference with bool.Parse, which throws unless the stored text is
        /// "true" or "false" (any case, surrounding whitespace allowed); the event handlers are
        /// registered only after that succeeds.
        /// </summary>
        public AppToolBarViewModel()
        {
            LogManager.Debug("AppToolBarViewModel::AppToolBarViewModel constructor enter");

            string video_value = ModuleContext.Instance.UserPreferenceRetriever.GetPreferenceValue(PreferenceKey.VIDEO_MUTE);
            IsVideoMute = bool.Parse(video_value);
            registerEvents();
            LogManager.Debug("AppToolBarViewModel::AppToolBarViewModel constructor exit");
        }

        /// <summary>
        /// Each subscription is removed before it is added. Delegates built from the same instance
        /// method compare equal, so repeated calls leave exactly one handler per event instead of
        /// stacking duplicates.
        /// </summary>
        private void registerEvents()
        {
            ModuleContext.Instance.CallManager.callSessions.CollectionChanged -= new NotifyCollectionChangedEventHandler(onCallSessionCollectionChanged);
            ModuleContext.Instance.CallManager.callSessions.CollectionChanged += new NotifyCollectionChangedEventHandler(onCallSessionCollectionChanged);
            if (ModuleContext.Instance.CallManager.callSessions != null && ModuleContext.Instance.CallManager.callSessions.Count > 0)
            {
                LogManager.Debug(">>>>>>register event");
                foreach (ICallSession callSession in ModuleContext.Instance.CallManager.callSessions)
                {
                    callSession.callStatusChanged -= new EventHandler(callSession_CallStatusChanged);
                    callSession.callStatusChanged += new EventHandler(callSession_CallStatusChanged);

                    callSession.mediaSession.SendContentChanged -= new EventHandler(mediaSession_SendContentChanged);
                    callSession.mediaSession.SendContentChanged += new EventHandler(mediaSession_SendContentChanged);

                    callSession.mediaSession.CallMuteStatusChanged -= new EventHandler(mediaSession_CallMuteStatusChanged);
                    callSession.mediaSession.CallMuteStatusChanged += new EventHandler(mediaSession_CallMuteStatusChanged);

                    callSession.mediaSession.AppContentFileChanged -= new EventHandler(mediaSession_AppContentFileChanged);
                    callSession.mediaSession.AppContentFileChanged += new EventHandler(mediaSession_AppContentFileChanged);
                }
            }

            // The cast assumes the shared VideoMute command is always an CALLENIACommandVideoMute; any
            // other ICommand type throws InvalidCastException here.
            CALLENIACommandVideoMute videoMuteCmd = (CALLENIACommandVideoMute)VideoMute;
            videoMuteCmd.PreferenceItemChanged -= new EventHandler<PreferenceValueChangedEventArgs>(videoMuteCmd_PreferenceItemChanged);
            videoMuteCmd.PreferenceItemChanged += new EventHandler<PreferenceValueChangedEventArgs>(videoMuteCmd_PreferenceItemChanged);

            PPCIPViewModel.Instance.PPCIPStatusChanged -= onPPCIPStatusChanged;
            PPCIPViewModel.Instance.PPCIPStatusChanged += onPPCIPStatusChanged;
        }

        /// <summary>
        /// Removes every handler that registerEvents added, for the sessions present now; without
        /// this, the call manager, the sessions, the command and the PPCIP singleton keep
        /// referencing this view model and keep calling it.
        /// </summary>
        public void UnRegisterEvents()
        {
            ModuleContext.Instance.CallManager.callSessions.CollectionChanged -= new NotifyCollectionChangedEventHandler(onCallSessionCollectionChanged);

            if (ModuleContext.Instance.CallManager.callSessions != null && ModuleContext.Instance.CallManager.callSessions.Count != 0)
            {
                foreach (ICallSession callSession in ModuleContext.Instance.CallManager.callSessions)
                {
                    callSession.callStatusChanged -= new EventHandler(callSession_CallStatusChanged);

                    callSession.mediaSession.SendContentChanged -= new EventHandler(mediaSession_SendContentChanged);

                    callSession.mediaSession.CallMuteStatusChanged -= new EventHandler(mediaSession_CallMuteStatusChanged);

                    callSession.mediaSession.AppContentFileChanged -= new EventHandler(mediaSession_AppContentFileChanged);
                }
            }

            CALLENIACommandVideoMute videoMuteCmd = (CALLENIACommandVideoMute)VideoMute;
            videoMuteCmd.PreferenceItemChanged -= new EventHandler<PreferenceValueChangedEventArgs>(videoMuteCmd_PreferenceItemChanged);

            PPCIPViewModel.Instance.PPCIPStatusChanged -= onPPCIPStatusChanged;
        }

        /// <summary>
        /// Keeps session subscriptions in step with the collection: added sessions get the same
        /// four handlers as in registerEvents, and removed sessions lose them. Items are cast to
        /// ICallSession, so any other item type throws.
        /// </summary>
        private void onCallSessionCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            LogManager.Debug("AppToolBarViewModel::onCallSessionCollectionChanged enter");
            if (e.NewItems != null && e.NewItems.Count != 0)
            {
                foreach (object item in e.NewItems)
                {
                    ICallSession callSession = (ICallSession)item;

                    callSession.callStatusChanged -= new EventHandler(callSession_CallStatusChanged);
                    callSession.callStatusChanged += new EventHandler(callSession_CallStatusChanged);

                    callSession.mediaSession.SendContentChanged -= new EventHandler(mediaSession_SendContentChanged);
                    callSession.mediaSession.SendContentChanged += new EventHandler(mediaSession_SendContentChanged);

                    callSession.mediaSession.CallMuteStatusChanged -= new EventHandler(mediaSession_CallMuteStatusChanged);
                    callSession.mediaSession.CallMuteStatusChanged += new EventHandler(mediaSession_CallMuteStatusChanged);

                    callSession.mediaSession.AppContentFileChanged -= new EventHandler(mediaSession_AppContentFileChanged);
                    callSession.mediaSession.AppContentFileChanged += new EventHandler(mediaSession_AppContentFileChanged);
                }
            }

            if (e.OldItems != null && e.OldItems.Count != 0)
            {
                foreach (object item in e.OldItems)
                {
                    ICallSession callSession = (ICallSession)item;

                    callSession.callStatusChanged -= new EventHandler(callSession_CallStatusChanged);

                    callSession.mediaSession.SendContentChanged -= new EventHandler(mediaSession_SendContentChanged);

                    callSession.mediaSession.CallMuteStatusChanged -= new EventHandler(mediaSession_CallMuteStatusChanged);

                    callSession.mediaSession.AppContentFileChanged -= new EventHandler(mediaSession_AppContentFileChanged);
                }
            }

            LogManager.Debug("AppToolBarViewModel::onCallSessionCollectionChanged exit");
        }

        #region events
        private void mediaSession_AppContentFileChanged(object sender, EventArgs e)
        {
            LogManager.Debug(">>>>>>add app content file changed event handler in app toolbar viewmodel");
            // The setter notifies every time, so each content-file change raises PropertyChanged
            // even when the flag is already true; nothing in this view model sets it back to
            // false.
            IsApplicationContentClosed = true;
        }

        private void videoMuteCmd_PreferenceItemChanged(object sender, PreferenceValueChangedEventArgs e)
        {
            // Ignores the event arguments and rereads VIDEO_MUTE from the preference store, so the
            // toolbar mirrors the saved value; bool.Parse throws on anything other than true or
            // false.
            string video_value = ModuleContext.Instance.UserPreferenceRetriever.GetPreferenceValue(PreferenceKey.VIDEO_MUTE);
            IsVideoMute = bool.Parse(video_value);
        }

        private void callSession_CallStatusChanged(object sender, EventArgs e)
        {
            LogManager.Debug("AppToolBarViewModel::callSession_callStatusChanged enter");
            // Takes the status from the session that raised the event, so with several sessions
            // the toolbar shows whichever one changed last.
            ICallSession callSession = sender as ICallSession;
            LogManager.Debug("callSession_CallStatusChanged, call status = {0}", callSession.callStatus.ToString());
            CallStatus = callSession.callStatus;
            LogManager.Debug("AppToolBarViewModel::callSession_callStatusChanged exit");
        }

        private void mediaSession_CallMuteStatusChanged(object sender, EventArgs e)
        {
            LogManager.Debug("AppToolBarViewModel::mediaSession_CallMuteStatusChanged enter\n Invoke updateUIForMuteChanged...");
            // Reads session 0 whichever session raised the event.
            IsMicMute = ModuleContext.Instance.CallManager.callSessions[0].mediaSession.IsMute;
            LogManager.Debug("AppToolBarViewModel::mediaSession_CallMuteStatusChanged exit");
        }

        private void onPPCIPStatusChanged(PPCIPStatus status, PPCIPStatusChangeReason reason)
        {
            // Any PPCIP state other than PLAYING clears the flag; both this handler and
            // mediaSession_SendContentChanged write IsSendContent, and whichever event comes later
            // decides.
            IsSendContent = status == PPCIPStatus.PPCIP_STAT_PLAYING;
        }

        private void mediaSession_SendContentChanged(object sender, EventArgs e)
        {
            LogManager.Debug("AppToolBarViewModel::mediaSession_SendContentChanged enter\n Invoke updateUIForSendContentChanged");
            LogManager.Debug(">>>>>>IsSendingContent:{0}", ModuleContext.Instance.CallManager.callSessions[0].mediaSession.IsSendingContent);
            // Like the mute handler, this reads session 0 and not the sender.
            IsSendContent = ModuleContext.Instance.CallManager.callSessions[0].mediaSession.IsSendingContent;
            LogManager.Debug("AppToolBarViewModel::mediaSession_SendContentChanged exit");
        }

        public CallStatus CallStatus
        {
            get { return this.status; }
            set
            {
                // Raises PropertyChanged only when the status actually changes.
                if (!(this.status == value))
                {
                    this.status = value;
                    OnPropertyChanged("CallStatus");
                }
            }
        }

        public bool IsSendContent
        {
            get { return this.isSendContent; }
            set
            {
                if (!(this.isSendContent == value))
                {
                    this.isSendContent = value;
                    OnPropertyChanged("IsSendContent");
                }
            }
        }

        public bool IsVideoMute
        {
            get { return isVideoMute; }
            set
            {
                if (isVideoMute != value)
                {
                    isVideoMute = value;
                    // When muted, the tooltip takes the OPENVIDEO text, otherwise CLOSEVIDEO; the
                    // VideoTooltip setter already notifies, and both names are announced again
                    // below.
                    if (isVideoMute)
                    {
                        VideoTooltip = (string)App.Lang["CALLENIA_TOOLBAR_OPENVIDEO"];
                    }
                    else
                    {
                        VideoTooltip = (string)App.Lang["CALLENIA_TOOLBAR_CLOSEVIDEO"];
                    }
                    OnPropertyChanged("IsVideoMute");
                    OnPropertyChanged("VideoTooltip");
                }
            }
        }

        public string VideoTooltip
        {
            get { return videoTooltip; }
            set
            {
                if (videoTooltip != value)
                {
                    videoTooltip = value;
                    OnPropertyChanged("VideoTooltip");
                }
            }
        }

        public string MicTooltip
        {
            get { return micTooltip; }
            set
            {
                if (micTooltip != value)
                {
                    micTooltip = value;
                    OnPropertyChanged("MicTooltip");
                }
            }
        }

        public bool IsMicMute
        {
            get { return isMicMute; }
            set
            {
                if (isMicMute != value)
                {
                    isMicMute = value;
                    // Follows the same pattern for the microphone: muted selects the UNMUTEMIC
                    // text and unmuted selects MUTEMIC.
                    if (isMicMute)
                    {
                        MicTooltip = (string)App.Lang["CALLENIA_TOOLBAR_UNMUTEMIC"];
                    }
                    else
                    {
                        MicTooltip = (string)App.Lang["CALLENIA_TOOLBAR_MUTEMIC"];
                    }
                    OnPropertyChanged("IsMicMute");
                    OnPropertyChanged("MicTooltip");
                }
            }
        }

        public string HideConfTooltip
        {
            get { return hideConfTooltip; }
            set
            {
                if (hideConfTooltip != value)
                {
                    hideConfTooltip = value;
                    OnPropertyChanged("HideConfTooltip");
                }
            }
        }

        public bool IsApplicationContentClosed
        {
            get
            {
                return isApplicationContentClosed;
            }
            // Unlike the other setters, this one has no equality check and raises PropertyChanged
            // on every assignment.
            set
            {
                isApplicationContentClosed = value;
                OnPropertyChanged("IsApplicationContentClosed");
            }
        }

        #region ICommands
        public ICommand SendContent
        {
            get
            {
                // All three commands come from CALLENIACommandManager.Instance, so every toolbar
                // instance shares the same command objects and their state.
                return CALLENIACommandManager.Instance.SendContent;
            }
        }

        public ICommand VideoMute
        {
            get
            {
                return CALLENIACommandManager.Instance.VideoMute;
            }
        }

        public ICommand MicMute
        {
            get
            {
                return CALLENIACommandManager.Instance.MicMute;
            }
        }
        #endregion

        #endregion

    }
}
