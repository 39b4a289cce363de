/*
 * Keeps the main window's call state in step with the shared call manager. When a session is
 * added, handlers are attached that copy its status, call type, video stream arrivals and
 * audio-only flag into notifying properties. Each status change goes through onCallStatusChanged,
 * which starts or stops ring tones on the media controller, arms the auto-dismiss timer, and
 * suspends PPCIP mode around an incoming call and restores it when the call closes. The layout
 * properties raise PropertyChanged and also a LayoutPropertyChanged event that carries the old and
 * new values. A separate path checks for software updates when the CMA server connects and on a
 * repeating timer while idle, asks the user to confirm, then hides the window and shows an update
 * window; incoming calls are blocked until that window closes.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.Model.MediaControl;
using RealPresenceDesktop.View;
using RealPresenceDesktop.XMLAPI.schema;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.ViewModel
{
    /// <summary>
    /// Holds the old and new value for one layout change. PropertyName ("CentralPanel", "IsShowPIP"
    /// or "IsFullScreen") says which pair is filled, and the other pairs keep their defaults of
    /// false or null. The equality checks in the setters only skip a redundant assignment; nothing
    /// is raised from here.
    /// </summary>
    internal class LayoutPropertyChangedEventArgs : EventArgs
    {
        private string propertyName;
        public string PropertyName
        {
            get { return propertyName; }
            set
            {
                if (propertyName != value)
                {
                    propertyName = value;
                }
            }
        }

        private bool prevIsFullScreen;
        public bool PrevIsFullScreen
        {
            get { return prevIsFullScreen; }
            set
            {
                if (prevIsFullScreen != value)
                {
                    prevIsFullScreen = value;
                }
            }
        }

        private bool newIsFullScreen;
        public bool NewIsFullScreen
        {
            get { return newIsFullScreen; }
            set
            {
                if (newIsFullScreen != value)
                {
                    newIsFullScreen = value;
                }
            }
        }

        private bool prevIsShowPIP;
        public bool PrevIsShowPIP
        {
            get { return prevIsShowPIP; }
            set
            {
                if (prevIsShowPIP != value)
                {
                    prevIsShowPIP = value;
                }
            }
        }

        private bool newIsShowPIP;
        public bool NewIsShowPIP
        {
            get { return newIsShowPIP; }
            set
            {
                if (newIsShowPIP != value)
                {
                    newIsShowPIP = value;
                }
            }
        }

        private UIElement prevCentralPanel = null;
        public UIElement PrevCentralPanel
        {
            get { return prevCentralPanel; }
            set
            {
                if (prevCentralPanel != value)
                {
                    prevCentralPanel = value;
                }
            }
        }

        private UIElement newCentralPanel = null;
        public UIElement NewCentralPanel
        {
            get { return newCentralPanel; }
            set
            {
                if (newCentralPanel != value)
                {
                    newCentralPanel = value;
                }
            }
        }
    }

    public class WPFWindowViewModel : ViewModelBase
    {
        #region Properties

        private UIElement centralPanel = null;
        private UIElement needsToRestoredCentralPanel = null;
        private DispatcherTimer autoDismissTimer = null;
        private System.Timers.Timer updateCheckTimer = null;

        /// <summary>
        /// Static, so every instance starts in full screen. IsOriginalFullScreen exposes it
        /// read-only, and nothing in this class assigns it.
        /// </summary>
        private static bool isOriginalFullScreen = true;
        
        /// <summary>
        /// Copied from the static default, so a new instance reports full screen until IsFullScreen
        /// is set.
        /// </summary>
        private bool isFullScreen = isOriginalFullScreen;

        private bool isShowPIP = true;

        private bool isInPreviewMode = false;

        private bool audioOnly = false;

        private bool isRemoteVideoArrived = false;
        private bool isContentVideoArrived = false;
        private bool isPipVideoArrived = false;

        /// <summary>
        /// Protected so derived view models can read it. Writing the field directly skips the
        /// CallStatus change notification.
        /// </summary>
        protected CallStatus callStatus = CallStatus.idle;
        /// <summary>
        /// Records whether the last tone started was the incoming ring (incomingCall) or the
        /// outgoing one (ringing), so ToneType.None knows which speaker to switch off. It is set
        /// only in those two cases and is never cleared.
        /// </summary>
        private CallStatus incomingOrRingbackCallStatus = CallStatus.idle;

        /// <summary>
        /// Copied from the session on every status change. playTone uses it to pick ringout for
        /// H323 calls and ringback for any other type.
        /// </summary>
        private CallType currentCallType = CallType.none;
        #endregion

        #region Events

        internal delegate void LayoutPropertyChangedHandler(object sender, LayoutPropertyChangedEventArgs e);
        /// <summary>
        /// Raised by the three layout setters after PropertyChanged, and only when the value really
        /// changes.
        /// </summary>
        internal event LayoutPropertyChangedHandler LayoutPropertyChanged;

        #endregion

        /// <summary>
        /// registerEvents is virtual. An override runs before a derived class's constructor body,
        /// so it must not rely on fields set there. The DispatcherTimer binds to the constructing
        /// thread's dispatcher, so construct this view model on the UI thread.
        /// </summary>
        public WPFWindowViewModel()
        {
            registerEvents();
            createAutoDismissTimer();
            initializeCMASideUpdate();
        }

        #region Register Events

        protected virtual void registerEvents()
        {
            ModuleContext.Instance.CallManager.callSessions.CollectionChanged += callSessions_CollectionChanged;
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// Attaches handlers to sessions that were added and detaches them from sessions that were
        /// removed. A Reset notification has no item lists, so neither loop runs and nothing is
        /// attached or detached.
        /// </summary>
        protected virtual void callSessions_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if ((e.NewItems != null) && (e.NewItems.Count != 0))
            {
                foreach (ICallSession session in e.NewItems)
                {
                    session.callStatusChanged += callSession_callStatusChanged;
                    session.mediaSession.streams.CollectionChanged += streams_CollectionChanged;
                    session.mediaSession.AudioOnlyChanged += mediaSession_AudioOnlyChanged;
                    // A session that is already incoming when it is added raises no change for
                    // that state, so it is handled at once. Any other status waits for
                    // callStatusChanged.
                    if (session.callStatus == CallStatus.incomingCall)
                        onCallStatusChanged(session);
                }
            }

            if ((e.OldItems != null) && (e.OldItems.Count != 0))
            {
                foreach (ICallSession session in e.OldItems)
                {
                    // Only the status and stream handlers are detached; the audio-only handler
                    // stays on the removed session's media session.
                    session.callStatusChanged -= callSession_callStatusChanged;
                    session.mediaSession.streams.CollectionChanged -= streams_CollectionChanged;
                }
            }
        }

        private void streams_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            string terminalId = ModuleContext.Instance.CallManager.callSessions.Count > 0 ? ModuleContext.Instance.CallManager.callSessions[0].terminalId : "";
            // Each stream name maps to one arrival flag: adding a stream sets its flag, removing
            // it clears the flag, and other names are ignored. Example: adding "remote_people" and
            // then "remote_content" sets both flags, and removing "remote_content" clears only
            // IsContentVideoArrived. Two streams with the same name share one flag.
            if ((e.NewItems != null) && (e.NewItems.Count != 0))
            {
                foreach (VideoStream stream in e.NewItems)
                {
                    switch(stream.name)
                    {
                        case "pip_video":
                            IsPipVideoArrived = true;
                            break;
                        case "remote_people":
                            IsRemoteVideoArrived = true;
                            break;
                        case "remote_content":
                            IsContentVideoArrived = true;
                            break;
                        default:
                            break;
                    }
                }

            }

            if ((e.OldItems != null) && (e.OldItems.Count != 0))
            {
                foreach (VideoStream stream in e.OldItems)
                {
                    switch (stream.name)
                    {
                        case "pip_video":
                            IsPipVideoArrived = false;
                            break;
                        case "remote_people":
                            IsRemoteVideoArrived = false;
                            break;
                        case "remote_content":
                            IsContentVideoArrived = false;
                            break;
                        default:
                            break;
                    }
                }

            }
        }

        private void mediaSession_AudioOnlyChanged(object sender, System.EventArgs e)
        {
            // Reads the flag from the first session in the list, not from the sender, so with
            // several sessions it reflects session 0.
            AudioOnly = ModuleContext.Instance.CallManager.callSessions[0].mediaSession.AudioOnlyFlag;
        }

        protected virtual void callSession_callStatusChanged(object sender, EventArgs e)
        {
            // A sender that is not an ICallSession becomes null here.
            ICallSession session = sender as ICallSession;
            this.onCallStatusChanged(session);
        }
        #endregion

        #region Common Methods
        /// <summary>
        /// Virtual reset hook. The base version only sets CallStatus to idle, which raises
        /// PropertyChanged when the status was different.
        /// </summary>
        protected virtual void resetViewModel()
        {
            CallStatus = CallStatus.idle;
        }
        #endregion

        #region Properties

        public CallStatus CallStatus
        {
            get { return callStatus; }
            set
            {
                if (callStatus != value)
                {
                    this.callStatus = value;
                    OnPropertyChanged("CallStatus");
                }
            }
        }

        public ICallSession CurrentCallSession
        {
            // Always the first session in the call manager's list; the list must not be empty.
            get { return ModuleContext.Instance.CallManager.callSessions[0]; }
        }
        #endregion

        # region cma side software update
        private void initializeCMASideUpdate()
        {
            // Both handlers stay attached for the whole life of the view model.
            ModuleContext.Instance.CMAConnectionManager.CMAServerConnectionStatus.ConnectionStatusChanged += CMAServerConnectionStatus_ConnectionStatusChanged;
            ModuleContext.Instance.SoftUpdateManager.SoftwareUpdateNotify += SoftUpdateManager_SoftwareUpdateNotify;
        }

        private void CMAServerConnectionStatus_ConnectionStatusChanged(object sender, EventArgs e)
        {
            // When connected, one check runs immediately if the user is idle, and then the
            // repeating timer is armed from the preference. When disconnected, the timer stops.
            // Any other status changes nothing.
            if (ModuleContext.Instance.CMAConnectionManager.CMAServerConnectionStatus.Status == Model.ServerConnectionManage.ServerConnectionStatus.Connected)
            {
                if (this.callStatus == CallStatus.idle && !PPCIPViewModel.Instance.IsInPPCIPMode)   //if the user isn't in call, check the update
                {
                    ModuleContext.Instance.SoftUpdateManager.CheckUpdate();
                }
                
                // The preference holds an interval in seconds. An empty value leaves any existing
                // timer as it was.
                string result = ModuleContext.Instance.PreferenceInfluxRetriever.GetPreferenceValue(Model.Preference.PreferenceKey.CMA_SOFTWARE_UPDATE_INTERVAL);
               
                if (!string.IsNullOrEmpty(result))
                {
                    try
                    {
                        // int.Parse throws on non-numeric text, and the timer rejects an interval
                        // of zero or less; either failure is only logged. Example: "600" gives 600
                        // * 1000 = 600000 ms, which is one check every ten minutes.
                        initializeUpdateTimer(int.Parse(result));
                    }
                    catch (Exception ex)
                    {
                        LogManager.Error("error occurred while initializing the update timer: {0}", ex);
                    }
                }
            }
            else if (ModuleContext.Instance.CMAConnectionManager.CMAServerConnectionStatus.Status == Model.ServerConnectionManage.ServerConnectionStatus.Disconnected)
            {
                if (updateCheckTimer != null)
                {
                    // Stop keeps the timer object, so a later reconnect only changes Interval and
                    // starts it again.
                    updateCheckTimer.Stop();
                }
            }
        }

        private void SoftUpdateManager_SoftwareUpdateNotify(object sender, Model.SoftwareUpdate.SoftwareUpdateNotifyUIEventArgs e)
        {
            // An empty NewVersion means there is nothing to offer, so no dialog appears.
            if (!string.IsNullOrEmpty(e.NewVersion))
            {
                // BeginInvoke on the application dispatcher creates the dialog on the UI thread,
                // whatever thread raised the event.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ConfirmWindow confirm_window = new ConfirmWindow(this, e.NewVersion) { Owner = ViewUtils.WPFWindow() };
                    // ShowDialog blocks this dispatcher operation until the user answers. Both
                    // false and null count as a refusal.
                    bool? result = confirm_window.ShowDialog();
                    if (result.HasValue && result.Value)
                    {
                        // The package URL is https, then the saved CMA sign-in server address,
                        // then the path from the event, joined by a slash.
                        StartUpdateProcedure(string.Format("https://{0}/{1}", ModuleContext.Instance.CmaSigninAssistant.CurrentSavedSigninInfo._serverAddress, e.Path));
                    }
                }));
            }
        }

        // software update - update timer
        private void initializeUpdateTimer(int updateInterval)
        {
            // The first call creates the timer and hooks Elapsed once. Later calls only change
            // Interval, so reconnecting never adds a second handler.
            if (updateCheckTimer == null)
            {
                updateCheckTimer = new System.Timers.Timer(updateInterval * 1000);
                updateCheckTimer.Elapsed += updateCheckTimer_Elapsed;
            }
            else
            {
                updateCheckTimer.Interval = updateInterval * 1000;
            }
            // System.Timers.Timer repeats by default, so checks go on every interval until a
            // disconnect stops the timer.
            updateCheckTimer.Start();
        }

        /// <summary>
        /// Runs on a thread-pool thread, not the UI thread. It uses the same idle and non-PPCIP
        /// gate as the connect handler, so a tick during a call is skipped rather than queued, and
        /// the next tick tries again.
        /// </summary>
        private void updateCheckTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (this.callStatus == CallStatus.idle && !PPCIPViewModel.Instance.IsInPPCIPMode)   //if the user isn't in call, check the update
            {
                ModuleContext.Instance.SoftUpdateManager.CheckUpdate();
            }
        }

        // software update - update check
        private void backwork_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Expects the two-element array from backwork_DoWork: the package URI first and the
            // new version second. An empty URI means no update was found, so nothing is shown.
            if (e.Result != null)
            {
                string[] result = e.Result as string[];
                if (!string.IsNullOrEmpty(result[0]))
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ConfirmWindow confirm_window = 
                            new ConfirmWindow(this, result[1]) { Owner = ViewUtils.WPFWindow() };
                        // Same confirmation flow as the server notification, except that the URI
                        // comes straight from the updater.
                        bool? confirm_result = confirm_window.ShowDialog();
                        if (confirm_result.HasValue && confirm_result.Value)
                        {
                            StartUpdateProcedure(result[0]);
                        }
                    }));
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread. The updater is given the logging port looked up for
        /// "LoggingServer", App.AppVersion and the description file named by the DescriptionFile
        /// app setting. Its CheckForUpdate result and newVersion become the completed result.
        /// </summary>
        private void backwork_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            UpdateModule.CALLENIAUpdater.SetLoggingPort(NetworkUtil.GetPortNumber("LoggingServer"));

            string description_file = System.Configuration.ConfigurationManager.AppSettings["DescriptionFile"];

            LogManager.Debug("Try to start CALLENIA update module");
            UpdateModule.CALLENIAUpdater callenia_updater = new UpdateModule.CALLENIAUpdater(App.AppVersion, description_file);

            LogManager.Debug("Try to check update description file, the file location is  {0}", description_file);
            string uri = callenia_updater.CheckForUpdate();

            LogManager.Debug("new package uri is {0}", uri);            
            e.Result = new string[] { uri, callenia_updater.newVersion };
        }

        /// <summary>
        /// Incoming calls are blocked first, then the window is hidden, then the update starts;
        /// update_win_Closed undoes the first two steps.
        /// </summary>
        private void StartUpdateProcedure(string path)
        {
            LogManager.Debug("update is accepted");
            // One static flag for every view model: while it is set, incoming calls are declined.
            CallSessionViewModelBase.isInUpdating = true;
            
            //hide the app
            ViewUtils.WPFWindow().HideForUpdate();

            //run update
            Thread update_thread = new Thread(new ParameterizedThreadStart(Update)) { IsBackground = true };
            // The thread is a background thread, so it never keeps the process alive. It does no
            // UI work itself.
            update_thread.Start(path);     
        }

        /// <summary>
        /// The URI arrives as an object through ParameterizedThreadStart; if it is not a string,
        /// the window receives null. The window itself is created and shown on the UI thread
        /// through the dispatcher.
        /// </summary>
        private void Update(object uri)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                UpdateWindow update_win = new UpdateWindow(uri as string);
                update_win.Show();
                // Closed is the only path that resumes the main window and clears the updating
                // flag, so closing the update window for any reason counts as cancelling.
                update_win.Closed += update_win_Closed;
            }));
        }

        private void update_win_Closed(object sender, EventArgs e)
        {
            LogManager.Debug("Update is canceled");

            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ViewUtils.WPFWindow().ResumeFromUpdate();
            }));
            // Cleared right after the resume is queued, so incoming calls can be accepted again
            // before the window reappears.
            CallSessionViewModelBase.isInUpdating = false;
        }

        #endregion

        #region DispatcherTimer

        /// <summary>
        /// No Tick handler is attached in this class; other code subscribes through
        /// AutoDismissTimer.
        /// </summary>
        private void createAutoDismissTimer()
        {
            autoDismissTimer = new DispatcherTimer();
        }

        private void startAutoDismissTimer(double interval = 3000)
        {
            // The interval is in milliseconds; the default is 3000, which is 3 s.
            autoDismissTimer.Interval = TimeSpan.FromMilliseconds(interval);
            autoDismissTimer.Start();
        }

        private void stopAutoDismissTimer()
        {
            autoDismissTimer.Stop();
        }

        /// <summary>
        /// Stopping first restarts the countdown from zero. Example: a call 2 s into a 3 s interval
        /// gives another full 3 s before Tick.
        /// </summary>
        internal void RestartAutoDismissTimer(double interval = 3000)
        {
            this.stopAutoDismissTimer();
            this.startAutoDismissTimer(interval);
        }

        #endregion

        #region Properties

        public DispatcherTimer AutoDismissTimer
        {
            get { return autoDismissTimer; }
        }

        public UIElement CentralPanel
        {
            get { return centralPanel; }
            set
            {
                if (centralPanel != value)
                {
                    LayoutPropertyChangedEventArgs args = new LayoutPropertyChangedEventArgs();
                    args.PropertyName = "CentralPanel";
                    // The previous panel is captured before the field is overwritten, so layout
                    // listeners can tear it down.
                    args.PrevCentralPanel = this.centralPanel;
                    args.NewCentralPanel = value;

                    this.centralPanel = value;
                    // PropertyChanged fires before LayoutPropertyChanged, so bindings already see
                    // the new panel when layout handlers run.
                    OnPropertyChanged("CentralPanel");
                    if (LayoutPropertyChanged != null)
                    {
                        LayoutPropertyChanged(this, args);
                    }
                }
            }
        }

        /// <summary>
        /// Only stored and announced; unlike CentralPanel, it raises no LayoutPropertyChanged.
        /// </summary>
        public UIElement NeedsToRestoredCentralPanel
        {
            get { return needsToRestoredCentralPanel; }
            set
            {
                if (needsToRestoredCentralPanel != value)
                {
                    this.needsToRestoredCentralPanel = value;
                    OnPropertyChanged("NeedsToRestoredCentralPanel");
                }

            }
        }

        public bool IsShowPIP
        {
            get { return isShowPIP; }
            set
            {
                if (isShowPIP != value)
                {
                    LayoutPropertyChangedEventArgs args = new LayoutPropertyChangedEventArgs();
                    args.PropertyName = "IsShowPIP";
                    // Same pattern as CentralPanel: the old value is captured, the field is set,
                    // then both events are raised.
                    args.PrevIsShowPIP = isShowPIP;
                    args.NewIsShowPIP = value;

                    this.isShowPIP = value;
                    OnPropertyChanged("IsShowPIP");
                    if (LayoutPropertyChanged != null)
                    {
                        LayoutPropertyChanged(this, args);
                    }
                }
            }
        }

        public bool IsFullScreen
        {
            get { return isFullScreen; }
            set
            {
                if (isFullScreen != value)
                {
                    LayoutPropertyChangedEventArgs args = new LayoutPropertyChangedEventArgs();
                    args.PropertyName = "IsFullScreen";
                    // As with IsShowPIP, layout handlers get both full-screen values after
                    // bindings have updated.
                    args.PrevIsFullScreen = isFullScreen;
                    args.NewIsFullScreen = value;

                    this.isFullScreen = value;
                    OnPropertyChanged("IsFullScreen");
                    if (LayoutPropertyChanged != null)
                    {
                        LayoutPropertyChanged(this, args);
                    }
                }
            }
        }        

        public bool IsOriginalFullScreen
        {
            get { return isOriginalFullScreen; }
            // The empty setter ignores assignments, so the value is always the static default.
            private set { }
        }

        public bool InPreviewMode
        {
            get { return isInPreviewMode; }
            set
            {
                if (isInPreviewMode != value)
                {
                    isInPreviewMode = value;
                    OnPropertyChanged("InPreviewMode");
                }
            }
        }

        public bool AudioOnly
        {
            get { return audioOnly; }
            set
            {
                // Unlike the other setters, this raises PropertyChanged even when the value is
                // unchanged.
                audioOnly = value;
                OnPropertyChanged("AudioOnly");
            }
        }

        public bool IsRemoteVideoArrived
        {
            get { return isRemoteVideoArrived; }
            set
            {
                if (isRemoteVideoArrived != value)
                {
                    isRemoteVideoArrived = value;
                    OnPropertyChanged("IsRemoteVideoArrived");
                }
            }
        }
        
        public bool IsContentVideoArrived
        {
            get { return isContentVideoArrived; }
            set
            {
                if (isContentVideoArrived != value)
                {
                    isContentVideoArrived = value;
                    OnPropertyChanged("IsContentVideoArrived");
                }
            }
        }
        

        public bool IsPipVideoArrived
        {
            get { return isPipVideoArrived; }
            set
            {
                if (isPipVideoArrived != value)
                {
                    isPipVideoArrived = value;
                    OnPropertyChanged("IsPipVideoArrived");
                }
            }
        }

        #endregion

        #region Tone
        private enum ToneType
        {
            Incoming = 0,
            Outgoing = 1,
            EarlyMedia = 2,
            None = 3
        }

        /// <summary>
        /// Each case gets the shared media controller and switches one speaker type on or off.
        /// Incoming always uses ringin. Outgoing uses ringout for H323 and ringback otherwise.
        /// EarlyMedia uses ringout with an extra final argument. None switches off whichever tone
        /// incomingOrRingbackCallStatus recorded; if that is neither incomingCall nor ringing,
        /// nothing is switched off.
        /// </summary>
        private void playTone(ToneType tone)
        {
            LogManager.DebugMethodEnter();
            LogManager.Debug(
                "WPFWindowViewModel::playTone: ToneType = {0}; currentCallType = {1}",
                tone,
                this.currentCallType);

            IMediaControl mediaControl;
            switch (tone)
            {
                case ToneType.Incoming:
                    {
                        mediaControl = MediaController.Instance();
                        mediaControl.EnableSpeaker(SpeakerType.speakerRingIn, true, 600);
                    }
                    break;
                case ToneType.Outgoing:
                    {
                        mediaControl = MediaController.Instance();
                        if (this.currentCallType == CallType.H323)
                        {
                            mediaControl.EnableSpeaker(SpeakerType.speakerRingout, true, 600);
                        }
                        else
                        {
                            mediaControl.EnableSpeaker(SpeakerType.speakerRingback, true, 600);
                        }
                        
                    }
                    break;

                case ToneType.EarlyMedia:
                    {
                        mediaControl = MediaController.Instance();
                        mediaControl.EnableSpeaker(SpeakerType.speakerRingout, true, 600, true);
                    }
     
                    break;
                case ToneType.None:
                    {
                        mediaControl = MediaController.Instance();

                        LogManager.Debug(
                            "WPFWindowViewModel::playTone: incomingOrRingbackCallStatus = {0}",
                            this.incomingOrRingbackCallStatus);
                        if (this.incomingOrRingbackCallStatus == CallStatus.incomingCall)
                        {
                            mediaControl.EnableSpeaker(SpeakerType.speakerRingIn, false, 600);
                        }
                        else if (this.incomingOrRingbackCallStatus == CallStatus.ringing)
                        {
                            if (this.currentCallType == CallType.H323)
                            {
                                mediaControl.EnableSpeaker(SpeakerType.speakerRingout, false, 600);
                            }
                            else
                            {
                                mediaControl.EnableSpeaker(SpeakerType.speakerRingback, false, 600);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }

            LogManager.DebugMethodExit();
        }
        #endregion

        /// <summary>
        /// Reached from callSessions_CollectionChanged and callSession_callStatusChanged. It
        /// suspends PPCIP if needed, copies the status and call type from the session, and then
        /// acts on the new status.
        /// </summary>
        protected void onCallStatusChanged(ICallSession session)
        {
            LogManager.DebugMethodEnter();
            // This reads the status stored from the previous notification, before the session's
            // status is copied below. So a change from idle to incomingCall skips this block, and
            // the next change after incomingCall enters it.
            if (this.CallStatus == CallStatus.incomingCall)
            {
                if (ViewModel.PPCIPViewModel.Instance.IsInPPCIPMode)
                {
                    if (ViewModel.PPCIPViewModel.Instance.IsPPCIPPlaying)
                    {
                        //Before placing an incoming call
                        //we need to stop the play first and disconnect the system.
                        ViewModel.PPCIPViewModel.Instance.StopPlayContent();
                        ViewModel.PPCIPViewModel.Instance.Disconnect();
                    }
                    else if (ViewModel.PPCIPViewModel.Instance.IsPPCIPConnected)
                        ViewModel.PPCIPViewModel.Instance.Disconnect();
                    ViewModel.PPCIPViewModel.Instance.IsInPPCIPMode = false;
                    // Static, so the restore request is shared by all instances. The closed case
                    // turns PPCIP mode back on and clears the flag.
                    _needRestorePPCIPMode = true;
                }
            }
            this.CallStatus = session.callStatus;
            this.currentCallType = session.callType;
            LogManager.Debug("WPFWindowViewModel::onCallStatusChanged: CallStatus = {0}", this.CallStatus);
            switch (this.CallStatus)
            {
                case CallStatus.incomingCall:
                    {
                        if (CallSessionViewModelBase.isInUpdating)
                        {
                            LogManager.Debug("ConnectingViewModel::onCallStatusChanged updating is in progress, decline the incomming call");
                            // Only the session is declined here. The stored status stays
                            // incomingCall and the ring below still starts.
                            session.declineCall();
                        }

                        // Generate ring even when the call is declined later
                        this.incomingOrRingbackCallStatus = CallStatus.incomingCall;
                        this.playTone(ToneType.Incoming);
                    }
                    break;
                case CallStatus.ringing:
                    {
                        this.incomingOrRingbackCallStatus = CallStatus.ringing;
                        // Early media selects the ringout tone with its extra flag. Otherwise
                        // ringout or ringback is chosen by call type.
                        if (session.isEarlyMedia)
                        {
                            this.playTone(ToneType.EarlyMedia);
                        }
                        else
                        {
                            this.playTone(ToneType.Outgoing);
                        }
                    }
                    break;
                case CallStatus.connected:
                    // connected starts the 3 s auto-dismiss countdown and silences the ring.
                    // disconnected stops the countdown and clears AudioOnly but leaves any tone
                    // playing. closed silences the tone, resets the view model and restores PPCIP
                    // mode if an incoming call suspended it.
                    this.startAutoDismissTimer(3000);
                    this.playTone(ToneType.None);
                    break;
                case CallStatus.disconnected:
                    this.stopAutoDismissTimer();
                    AudioOnly = false;
                    break;
                case CallStatus.closed:
                    {
                        this.playTone(ToneType.None);    
                        this.resetViewModel();
                        if (_needRestorePPCIPMode)
                        {
                            ViewModel.PPCIPViewModel.Instance.IsInPPCIPMode = true;
                            _needRestorePPCIPMode = false;
                        }
                    }
                    break;
                default:
                    break;
            }
            // With the base resetViewModel, the closed case above has already set CallStatus to
            // idle, so this runs only when an override leaves the status as closed.
            if(this.CallStatus == CallStatus.closed)
            {
                this.resetViewModel();
            }
            LogManager.DebugMethodExit();
        }

        /// <summary>
        /// Static, so it is shared by all instances. It is set when an incoming call takes the app
        /// out of PPCIP mode and cleared when the closed status restores that mode.
        /// </summary>
        private static bool _needRestorePPCIPMode = false;
    }
}
