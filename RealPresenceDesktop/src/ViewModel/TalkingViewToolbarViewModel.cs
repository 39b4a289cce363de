/*
 * Drives the in-call toolbar: it mirrors call, media and audio-device state into bindable
 * properties, tooltips and commands, and rates channel quality from media statistics. Events from
 * each call session's media session, the main window, its sidebar, the speaker controller and the
 * settings panel's audio view model all feed into the properties below. Three dispatcher timers
 * run beside them: a one-second call clock, a one-second encryption probe started on connect, and
 * a channel-quality poll every 5 seconds. The probe and the poll share ChannelStat and
 * _channelEncrypt, so an encrypted call keeps its *_ENCRYPT rating whichever of the two writes
 * last. Building the object needs the main window, its sidebar and its settings panel to exist
 * already, because registerEvents reads them in the constructor.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows;

using RealPresenceDesktop.Model;
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.Model.Preference;
using RealPresenceDesktop.Model.MediaControl;
using RealPresenceDesktop.Model.CallStatistics;
using RealPresenceDesktop.ViewCommands;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.ViewModel.Setting;

using System.Windows.Controls;
using System.Windows.Threading;

namespace RealPresenceDesktop.ViewModel
{
    public class TalkingViewToolbarViewModel : CallSessionViewModelBase
    {
        /// <summary>
        /// 弱网络判断的临界值，丢包率，丢包率超过临界值1，认为网络比较弱
        /// </summary>
        private const double WEAK_NETWORK_VIDEO_LOSS_THRESHOLD_1 = 3;
        /// <summary>
        /// 丢包率，丢包率超过临界值2，认为网络很弱
        /// </summary>
        private const double WEAK_NETWORK_VIDEO_LOSS_THRESHOLD_2 = 8;
        /// <summary>
        /// audio 丢包率临界值1
        /// </summary>
        private const double WEAK_NETWORK_AUDIO_LOSS_THRESHOLD_1 = 15;
        /// <summary>
        /// audio 丢包率临界值2
        /// </summary>
        private const double WEAK_NETWORK_AUDIO_LOSS_THRESHOLD_2 = 30;
        /// <summary>
        /// 抖动临界值1
        /// </summary>
        private const double WEAK_NETWORK_JITTER_THRESHOLD_1 = 50;
        /// <summary>
        /// 抖动临界值2
        /// </summary>
        private const double WEAK_NETWORK_JITTER_THRESHOLD_2 = 80;

        /// <summary>
        /// Set by startCallDuringTimer; Timer_Tick subtracts it from the current time on every
        /// tick, so the clock is measured from wall time and is not a count of ticks.
        /// </summary>
        private DateTime _callStartTime;
        /// <summary>
        /// Holds the elapsed time from the last tick; it is only read inside Timer_Tick.
        /// </summary>
        private TimeSpan _timeSpan;

        // data binding properties
        private Visibility _uiVisibility = Visibility.Hidden;
        /// <summary>
        /// The same value startCallDuringTimer writes back, so a fresh call starts from zero.
        /// </summary>
        private string _duringTime = "00:00:00";

        /// <summary>
        /// Null means the call clock is not running; startCallDuringTimer uses this to ignore a
        /// second start.
        /// </summary>
        private DispatcherTimer _timer = null;
        /// <summary>
        /// Encryption probe, recreated each time a call reaches connected and set back to null once
        /// StopAESTimer lets it stop.
        /// </summary>
        private DispatcherTimer refreshAESImagetimer = null;
        /// <summary>
        /// Read once when the object is built, from the first call session if there is one; with no
        /// session it starts false, and later changes arrive through
        /// mediaSession_SendContentChanged.
        /// </summary>
        private bool isSendContent = ModuleContext.Instance.CallManager.callSessions.Count == 0 ? false : ModuleContext.Instance.CallManager.callSessions[0].mediaSession.IsSendingContent;

        //media statistics used
        private EChannelStat channelStat = EChannelStat.GOOD;
        /// <summary>
        /// Kept apart from ChannelStat so updateChannelStat can pick the encrypted or plain variant
        /// of its rating; RefreshAESImage sets it and a disconnect clears it.
        /// </summary>
        private bool _channelEncrypt = false;
        /// <summary>
        /// Created with a 7-second first interval; updateChannelStat shortens it to 5 seconds on
        /// its first tick.
        /// </summary>
        DispatcherTimer updateChannelStatTimer;
        /// <summary>
        /// While true, every quality poll also reloads ChannelInfos, CallType and CallRate for the
        /// statistics popup.
        /// </summary>
        private bool m_bStatisticsViewVisiable = false;

        /// <summary>
        /// The same collection instance is kept for the life of the object and refilled in place,
        /// so a control bound to it sees Clear and Add rather than a replaced list.
        /// </summary>
        private ObservableCollection<ChannelInfo> ms_Channels;
        public ObservableCollection<ChannelInfo> ChannelInfos
        {
            get
            {
                return ms_Channels;
            }
            set
            {
                ms_Channels = value;
            }
        }
        /// <summary>
        /// Copied from the statistics by updateStatisticsInfo.
        /// </summary>
        private string ms_CallType;

        /// <summary>
        /// The setter raises no change notification; the value only changes inside
        /// updateStatisticsInfo.
        /// </summary>
        public string CallType
        {
            get
            {
                return ms_CallType;
            }
            set
            {
                ms_CallType = value;
            }
        }

        /// <summary>
        /// Copied from the statistics by updateStatisticsInfo, like CallType.
        /// </summary>
        private string ms_CallRate;

        /// <summary>
        /// Like CallType, the setter raises no change notification.
        /// </summary>
        public string CallRate
        {
            get
            {
                return ms_CallRate;
            }
            set
            {
                ms_CallRate = value;
            }
        }

        /// <summary>
        /// Backs IsVideoMute; onPreferenceItemChanged keeps it in line with the VIDEO_MUTE
        /// preference.
        /// </summary>
        private bool isVideoMute = false;
        /// <summary>
        /// Backs IsLocalViewHide; it starts false and follows the media session's hide events.
        /// </summary>
        private bool isLocalViewHide = false;
        /// <summary>
        /// Like isSendContent, taken from the first call session at build time, or false when there
        /// is none.
        /// </summary>
        private bool isMicMute = ModuleContext.Instance.CallManager.callSessions.Count == 0 ? false : ModuleContext.Instance.CallManager.callSessions[0].mediaSession.IsMute;
        /// <summary>
        /// Counts RefreshAESImage ticks since the last connect; StopAESTimer only stops the probe
        /// once this passes 7.
        /// </summary>
        private int refreshAesTimerTickedCount = 0;

        //Tooltips
        private string videoTooltip = (string)App.Lang["CALLENIA_TOOLBAR_CLOSEVIDEO"];
        /// <summary>
        /// The tooltip texts start in the not-muted, not-hidden, windowed state; each one names the
        /// action a click would take.
        /// </summary>
        private string pipTooltip = (string)App.Lang["CALLENIA_TOOLBAR_CLOSESELFVIEW"];
        private string micTooltip = (string)App.Lang["CALLENIA_TOOLBAR_MUTEMIC"];
        private string speakerTooltip = (string)App.Lang["CALLENIA_TOOLBAR_MUTESPEAKER"];
        private string fullScreenTooltip = (string)App.Lang["CALLENIA_TOOLBAR_FULLSCREEN"];

        /// <summary>
        /// Device-level input mute copied from the settings panel, separate from the call mute held
        /// in isMicMute.
        /// </summary>
        private bool _audioInputMuted = false;
        private bool _audioOutputMuted = false;
        /// <summary>
        /// Echo-cancellation warning copied from the settings panel; it decides AECBtnVisibility
        /// together with both mute flags.
        /// </summary>
        private bool _aecBad = false;
        /// <summary>
        /// The echo warning button starts hidden and is only shown through the AECBad setter.
        /// </summary>
        private Visibility _aecBtnVisibility = Visibility.Hidden;
        /// <summary>
        /// The quality timer is only built and wired here; it first starts when a call reaches
        /// connected in onCallStatusChanged.
        /// </summary>
        public TalkingViewToolbarViewModel()
        {
            LogManager.Debug("TalkingViewToolbarViewModel::TalkingViewToolbarViewModel constructor enter");
            updateChannelStatTimer = new DispatcherTimer();
            updateChannelStatTimer.Interval = TimeSpan.FromSeconds(7);
            updateChannelStatTimer.Tick += new EventHandler(updateChannelStat);
            ChannelInfos = new ObservableCollection<ChannelInfo>();
            registerEvents();
            LogManager.Debug("TalkingViewToolbarViewModel::TalkingViewToolbarViewModel constructor exit");
        }

        /// <summary>
        /// Wires every event source the toolbar depends on. It subscribes to the sessions that
        /// already exist; sessions added later are wired in callSessions_CollectionChanged with the
        /// same five handlers.
        /// </summary>
        protected override void registerEvents()
        {
            // register to callsession event
            if (ModuleContext.Instance.CallManager.callSessions != null &&
                ModuleContext.Instance.CallManager.callSessions.Count > 0)
            {
                // Each session gets five handlers, and callSessions_CollectionChanged removes the
                // same five when the session leaves the collection.
                foreach (ICallSession callSession in ModuleContext.Instance.CallManager.callSessions)
                {
                    callSession.callStatusChanged += new EventHandler(callSession_callStatusChanged);
                    callSession.mediaSession.CommandStatusChanged += new EventHandler(mediaSession_CommandStatusChanged);
                    callSession.mediaSession.SendContentChanged += new EventHandler(mediaSession_SendContentChanged);
                    callSession.mediaSession.CallMuteStatusChanged += new EventHandler(mediaSession_CallMuteStatusChanged);
                    callSession.mediaSession.LocalViewHideStatusStatusChanged += new EventHandler(mediaSession_LocalViewHideStatusChanged);
                }
            }


            //panel availability
            var wpfWindow = ViewUtils.WPFWindow();
            // Window state changes can move the window in or out of full screen, so IsFullScreen
            // and its tooltip are asked to refresh.
            wpfWindow.StateChanged += new EventHandler(WPFWindow_StateChanged);
            // The sidebar panel flags are computed on each read, so this event is the only thing
            // that makes the bindings read them again.
            wpfWindow.siderBar.PanelVisibilityChanged += new EventHandler<EventArgs>(SiderBar_PanelVisibilityChanged);

            // Speaker mute and volume live in MediaController, so these two handlers only
            // republish IsSpeakerMute and Volume.
            MediaController.Instance().SpeakerMuteStatusChanged += new EventHandler(OnSpeakerMuteStatusChanged);
            MediaController.Instance().SpeakerVolumeChanged += new EventHandler(OnSpeakerVolumeChanged);

            // Copies the current device mute and echo state before subscribing, so the toolbar is
            // right before the first change event arrives.
            RegisterAVInputOutputMuteChangeCallback();

            //register config panel event changed event
            CALLENIACommandVideoMute cmdVideoMute = (CALLENIACommandVideoMute)VideoMute;
            // VideoMute must return an CALLENIACommandVideoMute, or this cast throws when the object is
            // built.
            cmdVideoMute.PreferenceItemChanged += new EventHandler<PreferenceValueChangedEventArgs>(videoMuteCmd_PreferenceItemChanged);

            //Handle Exception;
            Dispatcher.CurrentDispatcher.UnhandledException += CurrentDispatcher_UnhandledException;
            // Runs the base class registration after this class's own subscriptions.
            base.registerEvents();

        }

        /// <summary>
        /// IsFullScreen has no backing field; raising its name makes the binding read Immersed
        /// again, and that read also resets the tooltip.
        /// </summary>
        void WPFWindow_StateChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("IsFullScreen");
        }

        /// <summary>
        /// Attached to the dispatcher of the thread that built this object. It logs the message,
        /// marks the exception handled so the dispatcher keeps running, and stops the call clock,
        /// the encryption probe (only if it has ticked more than 7 times) and the quality poll.
        /// </summary>
        void CurrentDispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            LogManager.Error(e.Exception.Message);
            e.Handled = true;
            stopCallDuringTimer();
            StopAESTimer();
            stopUpdateChannelStatTimer();
        }

        /// <summary>
        /// All four sidebar flags are raised together because the event does not say which panel
        /// changed.
        /// </summary>
        void SiderBar_PanelVisibilityChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("IsDTMFPanelVisible");
            OnPropertyChanged("IsFECCPanelVisible");
            OnPropertyChanged("IsSendContentPanelVisible");
            OnPropertyChanged("IsSettingInCallPanelVisible");
        }

        /// <summary>
        /// The speaker volume is stored in MediaController, so this only asks the binding to read
        /// Volume again.
        /// </summary>
        void OnSpeakerVolumeChanged(Object sender, EventArgs args)
        {
            OnPropertyChanged("Volume");
        }

        /// <summary>
        /// The IsSpeakerMute getter also updates SpeakerTooltip, so this one notification refreshes
        /// both the icon and the tooltip.
        /// </summary>
        void OnSpeakerMuteStatusChanged(Object sender, EventArgs args)
        {
            OnPropertyChanged("IsSpeakerMute");
        }

        /// <summary>
        /// Any preference change reported by the video mute command makes the VIDEO_MUTE preference
        /// be read again.
        /// </summary>
        private void videoMuteCmd_PreferenceItemChanged(object sender, PreferenceValueChangedEventArgs e)
        {
            onPreferenceItemChanged();
        }

        /// <summary>
        /// The local variable hides the field of the same name; the value goes in through the
        /// IsVideoMute setter so the tooltip and notifications follow. Boolean.Parse accepts "True"
        /// or "False" in any case and throws on any other text or on null.
        /// </summary>
        private void onPreferenceItemChanged()
        {
            string isVideoMute = ModuleContext.Instance.UserPreferenceRetriever.GetPreferenceValue(PreferenceKey.VIDEO_MUTE);
            this.IsVideoMute = Boolean.Parse(isVideoMute);
        }

        /// <summary>
        /// Does nothing while a clock is already running, so a repeated call keeps the first start
        /// time; otherwise it resets the display and ticks once a second.
        /// </summary>
        public void startCallDuringTimer()
        {
            LogManager.Debug("TalkingViewToolbarViewModel::startCallDuringTimer enter");
            if (_timer != null) return;
            DuringTime = "00:00:00";
            _callStartTime = DateTime.Now;
            _timer = new DispatcherTimer();
            _timer.Interval = new TimeSpan(0, 0, 1);
            _timer.Tick += new EventHandler(Timer_Tick);
            _timer.Start();
        }

        /// <summary>
        /// Puts the elapsed ticks into a DateTime so the HH:mm:ss format can be used; 3725 seconds
        /// shows "01:02:05". HH is the hour of the day, so 25 hours shows as "01:00:00".
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            _timeSpan = DateTime.Now.Subtract(_callStartTime);
            DuringTime = string.Format("{0:HH:mm:ss}", new DateTime(_timeSpan.Ticks));
        }

        /// <summary>
        /// Stops and drops the clock but keeps DuringTime, so the final duration stays on screen
        /// and in the disconnect log until the next start.
        /// </summary>
        public void stopCallDuringTimer()
        {
            LogManager.Debug("stopCallDuringTimer::startCallDuringTimer enter");
            if (_timer != null) _timer.Stop();
            _timer = null;
        }

        /// <summary>
        /// Keeps the handler wiring in step with the session list. New sessions get the same five
        /// handlers as in registerEvents, and removed sessions lose them.
        /// </summary>
        protected override void callSessions_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            LogManager.Debug("TalkingViewToolbarViewModel::onCallSessionCollectionChanged enter");
            if (e.NewItems != null && e.NewItems.Count != 0)
            {
                foreach (var callSession in e.NewItems)
                {
                    ICallSession m_callSession = (ICallSession)callSession;
                    m_callSession.callStatusChanged += new EventHandler(callSession_callStatusChanged);
                    m_callSession.mediaSession.CommandStatusChanged += new EventHandler(mediaSession_CommandStatusChanged);
                    m_callSession.mediaSession.SendContentChanged += new EventHandler(mediaSession_SendContentChanged);
                    m_callSession.mediaSession.CallMuteStatusChanged += new EventHandler(mediaSession_CallMuteStatusChanged);
                    m_callSession.mediaSession.LocalViewHideStatusStatusChanged += new EventHandler(mediaSession_LocalViewHideStatusChanged);
                    // A session that arrives already in the incoming state may never raise a
                    // change event for that state, so the status handler is called at once with
                    // that session.
                    if (m_callSession.callStatus == CallStatus.incomingCall)
                    {
                        LogManager.Debug("new session, incoming call.");
                        callSession_callStatusChanged(m_callSession, null);
                    }

                }
            }
            if (e.OldItems != null && e.OldItems.Count != 0)
            {
                foreach (var callSession in e.OldItems)
                {
                    ICallSession m_callSession = (ICallSession)callSession;
                    // Removing with a new delegate works because delegates with the same target
                    // and method compare equal, so the handler added earlier is the one removed.
                    m_callSession.callStatusChanged -= new EventHandler(callSession_callStatusChanged);
                    m_callSession.mediaSession.CommandStatusChanged -= new EventHandler(mediaSession_CommandStatusChanged);
                    m_callSession.mediaSession.SendContentChanged -= new EventHandler(mediaSession_SendContentChanged);
                    m_callSession.mediaSession.CallMuteStatusChanged -= new EventHandler(mediaSession_CallMuteStatusChanged);
                    m_callSession.mediaSession.LocalViewHideStatusStatusChanged -= new EventHandler(mediaSession_LocalViewHideStatusChanged);
                }
            }

            LogManager.Debug("TalkingViewToolbarViewModel::onCallSessionCollectionChanged exit");
        }


        /// <summary>
        /// Runs on every status change of any session. It refreshes command availability, sets the
        /// self-view from the call rate, and starts or stops the per-call timers.
        /// </summary>
        protected override void onCallStatusChanged(ICallSession session)
        {
            LogManager.Debug("TalkingViewToolbarViewModel::onCallStatusChanged enter");
            CallStatus currentStatus = session.callStatus;

            //refresh command status
            CommandManager.InvalidateRequerySuggested();

            //Close self-view in calls whose bitrate is equal or less than 64
            bool isBitrate64 = (session.callRate <= 64);
            // A rate of 64 or less turns the self-view off, and anything higher turns it on; for
            // example 64 gives off and 128 gives on. This happens on every status change, not only
            // on connect.
            if (isBitrate64)
            {
                ViewUtils.togglePIP(false);
            }
            else
            {
                ViewUtils.togglePIP(true);
            }

            switch (currentStatus)
            {
                case CallStatus.dialPending:
                    UIVisibility = Visibility.Visible;
                    break;
                // On connect the encryption probe is rebuilt with its tick count reset, the rating
                // starts at plain GOOD until a probe or poll says otherwise, and the 5-second
                // quality poll begins.
                case CallStatus.connected:
                    // Stopping the old probe first keeps a second connect from leaving two probes
                    // ticking.
                    if (refreshAESImagetimer != null) refreshAESImagetimer.Stop();
                    refreshAESImagetimer = new DispatcherTimer();
                    refreshAESImagetimer.Interval = new TimeSpan(0, 0, 1);
                    refreshAESImagetimer.Tick += new EventHandler(RefreshAESImage);
                    refreshAESImagetimer.Start();
                    refreshAesTimerTickedCount = 0;

                    ChannelStat = EChannelStat.GOOD;

                    UIVisibility = Visibility.Visible;
                    CommandManager.InvalidateRequerySuggested();

                    startUpdateChannelStatTimer();
                    break;
                // Hides the toolbar and clears the encryption flag and rating so the next call
                // starts plain. Only the quality poll is stopped here; the call clock is stopped
                // by its own public method.
                case CallStatus.disconnected:
                    UIVisibility = Visibility.Hidden;
                    _channelEncrypt = false;
                    ChannelStat = EChannelStat.GOOD;

                    stopUpdateChannelStatTimer();

                    LogManager.Debug("TalkingViewToolbarViewModel::CallStatus.disconnected {0}", DuringTime);
                    break;
                // Hang-up pending needs no toolbar change; the base handler below still runs.
                case CallStatus.hangupPending:
                    break;
            }
            // The base handler runs after this class has updated its own state.
            base.onCallStatusChanged(session);
            LogManager.Debug("TalkingViewToolbarViewModel::onCallStatusChanged end");
        }

        /// <summary>
        /// Finds the audio settings view model through the settings panel's DataContext, which must
        /// be a SettingsViewModel or the cast throws. If its AVPanelVM is null, nothing is copied
        /// or subscribed.
        /// </summary>
        private void RegisterAVInputOutputMuteChangeCallback()
        {
            AVPanelViewModel vm = ((SettingsViewModel)ViewUtils.WPFWindow().settingPanel.DataContext).AVPanelVM;
            if (vm != null)
            {
                AudioInputMuted = vm.AudioInputMuted;
                AudioOutputMuted = vm.AudioOutputMuted;
                AECBad = vm.AECBad;
                // Removing before adding means a repeat call leaves one subscription rather than
                // two.
                vm.PropertyChanged -= new PropertyChangedEventHandler(avViewModel_PropertyChanged);
                vm.PropertyChanged += new PropertyChangedEventHandler(avViewModel_PropertyChanged);
            }
        }

        /// <summary>
        /// Copies only the three names listed; any other property change on the settings view model
        /// is ignored.
        /// </summary>
        private void avViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            AVPanelViewModel vm = sender as AVPanelViewModel;

            if (e.PropertyName == "AudioInputMuted")
            {
                LogManager.Debug("TalkingViewToolbarViewModel::avViewModel_PropertyChanged:AudioInputMuted: {0}", vm.AudioInputMuted);
                AudioInputMuted = vm.AudioInputMuted;
            }
            else if (e.PropertyName == "AudioOutputMuted")
            {

                LogManager.Debug("TalkingViewToolbarViewModel::avViewModel_PropertyChanged:AudioOutputMuted: {0}", vm.AudioOutputMuted);
                AudioOutputMuted = vm.AudioOutputMuted;
            }
            else if (e.PropertyName == "AECBad")
            {
                LogManager.Debug("TalkingViewToolbarViewModel::avViewModel_PropertyChanged:AECBad: {0}", vm.AECBad);
                AECBad = vm.AECBad;
            }
        }

        /// <summary>
        /// Looks for encryption on the first call session's channels. An empty Encrypted value ends
        /// the scan with no change. An encrypted channel moves the rating to its encrypted variant
        /// and ends the scan. An unencrypted channel clears the flag and keeps scanning, so with
        /// channels [false, true] the result is encrypted. bool.Parse throws on any text other than
        /// True or False.
        /// </summary>
        private void RefreshAESImage(object sender, EventArgs e)
        {
            LogManager.Debug("TalkingViewToolbarViewModel::RefreshAESImage start");
            if (ModuleContext.Instance.CallManager.callSessions.Count == 0)
            {
                LogManager.Debug("TalkingViewToolbarViewModel::RefreshAESImage" +
                                  " -- no callsession, return directly.");
                return;
            }

            // Counted only when a session exists, so ticks with no session do not bring the probe
            // closer to stopping.
            refreshAesTimerTickedCount++;
            ICallSession session = ModuleContext.Instance.CallManager.callSessions[0];
            ICallStatisticsManager statisticsMgr = ModuleContext.Instance.StatisticsManager;
            StatisticsInfo stats = statisticsMgr.GetMediaStatistics(session);
            foreach (ChannelInfo channelInfo in stats.Channels)
            {
                if (string.IsNullOrEmpty(channelInfo.Encrypted))
                {
                    break;
                }
                if (bool.Parse(channelInfo.Encrypted))
                {
                    _channelEncrypt = true;
                    if (ChannelStat == EChannelStat.COMMON)
                    {
                        ChannelStat = EChannelStat.COMMON_ENCRYPT;
                    }
                    else if (ChannelStat == EChannelStat.GOOD)
                    {
                        ChannelStat = EChannelStat.GOOD_ENCRYPT;
                    }
                    else if (ChannelStat == EChannelStat.WORSE)
                    {
                        ChannelStat = EChannelStat.WORSE_ENCRYPT;
                    }
                    // Asks to stop after each verdict, but StopAESTimer refuses until the count
                    // passes 7, so the probe runs about 8 seconds and can still change its verdict
                    // in that time.
                    StopAESTimer();
                    break;
                }
                else
                {
                    _channelEncrypt = false;
                    if (ChannelStat == EChannelStat.COMMON_ENCRYPT)
                    {
                        ChannelStat = EChannelStat.COMMON;
                    }
                    else if (ChannelStat == EChannelStat.GOOD_ENCRYPT)
                    {
                        ChannelStat = EChannelStat.GOOD;
                    }
                    else if (ChannelStat == EChannelStat.WORSE_ENCRYPT)
                    {
                        ChannelStat = EChannelStat.WORSE;
                    }
                    StopAESTimer();
                }
            }
        }

        /// <summary>
        /// Only stops the probe after more than 7 ticks; an earlier call, including the one from
        /// the exception handler, leaves it running.
        /// </summary>
        private void StopAESTimer()
        {
            LogManager.Debug("TalkingViewToolbarViewModel::stopRefreshAESImagetimer enter");
            if (refreshAESImagetimer != null && refreshAesTimerTickedCount > 7)
            {
                refreshAESImagetimer.Stop();
                refreshAESImagetimer = null;
            }
            LogManager.Debug("TalkingViewToolbarViewModel::stopRefreshAESImagetimer exit");
        }

        /// <summary>
        /// Reads the first session's loss and jitter for each audio and video channel and rates the
        /// worst of them. Any value at or above its second threshold gives WORSE, else any at or
        /// above its first gives COMMON, else GOOD. For example video loss 5 and audio loss 20 give
        /// COMMON, and audio loss 30 gives WORSE. The encrypted or plain variant follows
        /// _channelEncrypt.
        /// </summary>
        private void updateChannelStat(object sender, EventArgs e)
        {
            // After the first 7-second wait every later tick comes 5 seconds apart, and since this
            // is never set back, restarts after the first tick also wait 5 seconds.
            updateChannelStatTimer.Interval = TimeSpan.FromSeconds(5);
            // update stat only when stat popup shows
            if (StatisticsViewVisiable)
                updateStatisticsInfo();

            // With no session the stored rating is left as it was.
            if (ModuleContext.Instance.CallManager.callSessions.Count == 0)
            {
                return;
            }
            ICallSession session = ModuleContext.Instance.CallManager.callSessions[0];
            ICallStatisticsManager statisticsMgr = ModuleContext.Instance.StatisticsManager;
            StatisticsInfo stats = statisticsMgr.GetMediaStatistics(session);
            double pvtxLossRate = 0.0;
            double pvrxLossRate = 0.0;
            double patxLossRate = 0.0;
            double parxLossRate = 0.0;
            double cvrxLossRate = 0.0;

            double pvtxJitter = 0.0;
            double pvrxJitter = 0.0;
            double patxJitter = 0.0;
            double parxJitter = 0.0;
            // only check audio/video rx/tx
            foreach (ChannelInfo channelInfo in stats.Channels)
            {
                // Channel names are matched exactly. A channel that does not appear leaves its
                // values at 0, and content receive counts only its loss, judged against the video
                // thresholds.
                switch (channelInfo.ChannelName)
                {
                    case "People Rx":
                        pvrxLossRate = parsePercentString(channelInfo.PacketLossRate);
                        // TryParse sets the jitter to 0 when the text does not parse, so a bad
                        // value counts as a good one.
                        double.TryParse(channelInfo.Jitter, out pvrxJitter);
                        break;
                    case "People Tx":
                        pvtxLossRate = parsePercentString(channelInfo.PacketLossRate);
                        double.TryParse(channelInfo.Jitter, out pvtxJitter);
                        break;
                    case "Content Rx":
                        cvrxLossRate = parsePercentString(channelInfo.PacketLossRate);
                        break;
                    case "Audio Rx":
                        parxLossRate = parsePercentString(channelInfo.PacketLossRate);
                        double.TryParse(channelInfo.Jitter, out parxJitter);
                        break;
                    case "Audio Tx":
                        patxLossRate = parsePercentString(channelInfo.PacketLossRate);
                        double.TryParse(channelInfo.Jitter, out patxJitter);
                        break;
                }
            }

            LogManager.Debug(String.Format("pvtxLoss's value is : {0}", pvtxLossRate));
            LogManager.Debug(String.Format("pvrxLoss's value is : {0}", pvrxLossRate));
            LogManager.Debug(String.Format("patxLoss's value is : {0}", patxLossRate));
            LogManager.Debug(String.Format("parxLoss's value is : {0}", parxLossRate));
            LogManager.Debug(String.Format("cvrxLoss's value is : {0}", cvrxLossRate));

            LogManager.Debug(String.Format("pvtxJitter's value is : {0}", pvtxJitter));
            LogManager.Debug(String.Format("pvrxJitter's value is : {0}", pvrxJitter));
            LogManager.Debug(String.Format("patxJitter's value is : {0}", patxJitter));
            LogManager.Debug(String.Format("parxJitter's value is : {0}", parxJitter));

            // Audio loss is checked against its own, higher thresholds, while the video, content
            // and jitter values each use theirs.
            if (pvtxLossRate >= WEAK_NETWORK_VIDEO_LOSS_THRESHOLD_2 ||
                pvrxLossRate >= WEAK_NETWORK_VIDEO_LOSS_THRESHOLD_2 ||
                patxLossRate >= WEAK_NETWORK_AUDIO_LOSS_THRESHOLD_2 ||
                parxLossRate >= WEAK_NETWORK_AUDIO_LOSS_THRESHOLD_2 ||
                cvrxLossRate >= WEAK_NETWORK_VIDEO_LOSS_THRESHOLD_2 ||
                pvtxJitter >= WEAK_NETWORK_JITTER_THRESHOLD_2 ||
                pvrxJitter >= WEAK_NETWORK_JITTER_THRESHOLD_2 ||
                patxJitter >= WEAK_NETWORK_JITTER_THRESHOLD_2 ||
                parxJitter >= WEAK_NETWORK_JITTER_THRESHOLD_2)
            {
                LogManager.Debug("Channel Status is WORSE");
                if (_channelEncrypt)
                {
                    ChannelStat = EChannelStat.WORSE_ENCRYPT;
                }
                else
                {
                    ChannelStat = EChannelStat.WORSE;
                }
            }
            else if (pvtxLossRate >= WEAK_NETWORK_VIDEO_LOSS_THRESHOLD_1 ||
                pvrxLossRate >= WEAK_NETWORK_VIDEO_LOSS_THRESHOLD_1 ||
                patxLossRate >= WEAK_NETWORK_AUDIO_LOSS_THRESHOLD_1 ||
                parxLossRate >= WEAK_NETWORK_AUDIO_LOSS_THRESHOLD_1 ||
                cvrxLossRate >= WEAK_NETWORK_VIDEO_LOSS_THRESHOLD_1 ||
                pvtxJitter >= WEAK_NETWORK_JITTER_THRESHOLD_1 ||
                pvrxJitter >= WEAK_NETWORK_JITTER_THRESHOLD_1 ||
                patxJitter >= WEAK_NETWORK_JITTER_THRESHOLD_1 ||
                parxJitter >= WEAK_NETWORK_JITTER_THRESHOLD_1)
            {
                LogManager.Debug("Channel Status is COMMON");
                if (_channelEncrypt)
                {
                    ChannelStat = EChannelStat.COMMON_ENCRYPT;
                }
                else
                {
                    ChannelStat = EChannelStat.COMMON;
                }
            }
            else
            {
                LogManager.Debug("Channel Status is GOOD");
                if (_channelEncrypt)
                {
                    ChannelStat = EChannelStat.GOOD_ENCRYPT;
                }
                else
                {
                    ChannelStat = EChannelStat.GOOD;
                }
            }
        }

        /// <summary>
        /// Reloads the popup data from a fresh statistics query for the first session; with no
        /// session the old rows stay.
        /// </summary>
        private void updateStatisticsInfo()
        {
            if (ModuleContext.Instance.CallManager.callSessions.Count == 0)
            {
                return;
            }
            ICallSession session = ModuleContext.Instance.CallManager.callSessions[0];
            ICallStatisticsManager statisticsMgr = ModuleContext.Instance.StatisticsManager;
            StatisticsInfo stats = statisticsMgr.GetMediaStatistics(session);

            // Clearing and refilling the same collection keeps the popup's binding attached to it.
            ChannelInfos.Clear();
            foreach (ChannelInfo channelInfo in stats.Channels)
            {
                ChannelInfos.Add(channelInfo);
            }

            CallType = stats.CallType;
            CallRate = stats.CallRate;
        }

        /// <summary>
        /// Turns text such as "3.5%" into 3.5. Null, empty or unparsable text gives 0, and the
        /// number is parsed with the current culture.
        /// </summary>
        private double parsePercentString(string percentStr)
        {
            double rate = 0.0;
            if (!string.IsNullOrEmpty(percentStr))
            {
                if (percentStr.Contains("%"))
                {
                    percentStr = percentStr.Replace("%", "");
                }
                double.TryParse(percentStr, out rate);
            }
            return rate;
        }

        // command changed event handler. 
        private void mediaSession_CommandStatusChanged(object sender, EventArgs e)
        {
            //synthesis commanded need to be refreshed.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Reads the new state from CurrentCallSession rather than from the sender; the IsMicMute
        /// setter then updates the tooltip and may hide the echo button.
        /// </summary>
        private void mediaSession_CallMuteStatusChanged(object sender, EventArgs e)
        {
            LogManager.Debug("TalkingViewToolbarViewModel::mediaSession_CallMuteStatusChanged enter\n Invoke updateUIForMuteChanged...");
            LogManager.Debug("updateUIForMuteChanged, IsMute changed from {0} to {1}",
                IsMicMute.ToString(), CurrentCallSession.mediaSession.IsMute.ToString());
            IsMicMute = CurrentCallSession.mediaSession.IsMute;
            LogManager.Debug("TalkingViewToolbarViewModel::mediaSession_CallMuteStatusChanged exit");
        }

        /// <summary>
        /// Same pattern as the mute handler: the value comes from CurrentCallSession and the setter
        /// updates the self-view tooltip.
        /// </summary>
        private void mediaSession_LocalViewHideStatusChanged(object sender, EventArgs e)
        {
            LogManager.Debug("TalkingViewToolbarViewModel::mediaSession_LocalViewHideStatusChanged enter\n Invoke updateUIForLocalViewHideStatusChanged...");
            LogManager.Debug("updatePIPDisableStatusChanged, IsLocalViewHide changed from {0} to {1}",
                 IsLocalViewHide.ToString(), CurrentCallSession.mediaSession.IsLocalViewHide.ToString());
            IsLocalViewHide = CurrentCallSession.mediaSession.IsLocalViewHide;
            LogManager.Debug("TalkingViewToolbarViewModel::mediaSession_LocalViewHideStatusChanged exit");
        }

        /// <summary>
        /// Goes through the IsMicMute setter, so muting also hides the echo button and both paths
        /// update the tooltip.
        /// </summary>
        public void ResetMicMute(bool mute)
        {
            if (mute)
                IsMicMute = true;
            else
                IsMicMute = false;
        }

        /// <summary>
        /// Hiding is always allowed; only showing is blocked by the AECBtnVisibility setter.
        /// </summary>
        public void ResetAECBtnVisibility()
        {
            AECBtnVisibility = Visibility.Hidden;
        }

        /// <summary>
        /// Like the other media handlers, the new content-sending state is read from
        /// CurrentCallSession.
        /// </summary>
        private void mediaSession_SendContentChanged(object sender, EventArgs e)
        {
            LogManager.Debug("TalkingViewToolbarViewModel::mediaSession_SendContentChanged enter\n Invoke updateUIForSendContentChanged");
            LogManager.Debug("updateUIForSendContentChanged, IsSendContent changed from {0} to {1}",
                IsSendContent.ToString(), CurrentCallSession.mediaSession.IsSendingContent.ToString());
            IsSendContent = CurrentCallSession.mediaSession.IsSendingContent;
            LogManager.Debug("TalkingViewToolbarViewModel::mediaSession_SendContentChanged exit");
        }

        /// <summary>
        /// Also called from the connected case; the timer keeps whatever interval it last had.
        /// </summary>
        public void startUpdateChannelStatTimer()
        {
            updateChannelStatTimer.Start();
        }

        public void stopUpdateChannelStatTimer()
        {
            updateChannelStatTimer.Stop();
        }

        /// <summary>
        /// Lets outside code raise a change notification for any property name on this view model.
        /// </summary>
        public void notifyPropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        #region propertyBag

        /// <summary>
        /// The setter refreshes the popup data at once, even when the popup is being hidden.
        /// </summary>
        public bool StatisticsViewVisiable
        {
            get
            {
                return m_bStatisticsViewVisiable;
            }

            set
            {
                m_bStatisticsViewVisiable = value;
                updateStatisticsInfo();
            }
        }

        /// <summary>
        /// Set to Visible on dial-pending and connected and to Hidden on disconnect; notifies only
        /// on a real change.
        /// </summary>
        public Visibility UIVisibility
        {
            get { return this._uiVisibility; }
            set
            {
                if (_uiVisibility != value)
                {
                    _uiVisibility = value;
                    OnPropertyChanged("UIVisibility");
                }
            }
        }

        /// <summary>
        /// Notifies only when the text changes, so within a second only one notification goes out.
        /// </summary>
        public string DuringTime
        {
            get { return this._duringTime; }
            set
            {
                if (_duringTime != value)
                {
                    _duringTime = value;
                    OnPropertyChanged("DuringTime");
                }
            }
        }

        /// <summary>
        /// Stored in MediaController; the setter drops the fraction, so 42.9 becomes 42.
        /// </summary>
        public float Volume
        {
            get { return MediaController.Instance().SpeakerVolume; }
            set { MediaController.Instance().SpeakerVolume = (int)value; }
        }

        /// <summary>
        /// Driven by mediaSession_SendContentChanged; notifies only on a real change.
        /// </summary>
        public Boolean IsSendContent
        {
            get { return this.isSendContent; }
            set
            {
                if (isSendContent != value)
                {
                    this.isSendContent = value;
                    OnPropertyChanged("IsSendContent");
                }
            }
        }

        /// <summary>
        /// Holds one of GOOD, COMMON or WORSE, each in a plain or encrypted variant, as set by the
        /// probe and the quality poll.
        /// </summary>
        public EChannelStat ChannelStat
        {
            get
            {
                return channelStat;
            }
            set
            {
                if (channelStat != value)
                {
                    channelStat = value;
                    OnPropertyChanged("ChannelStat");
                }
            }
        }

        /// <summary>
        /// Setting it also switches the tooltip to the opposite action, so a muted video shows the
        /// open-video text.
        /// </summary>
        public bool IsVideoMute
        {
            get
            {
                return this.isVideoMute;
            }
            set
            {
                if (this.isVideoMute != value)
                {
                    this.isVideoMute = value;
                    
                    if (this.isVideoMute)
                    {
                        this.VideoTooltip = (string)App.Lang["CALLENIA_TOOLBAR_OPENVIDEO"];
                    }
                    else
                    {
                        this.VideoTooltip = (string)App.Lang["CALLENIA_TOOLBAR_CLOSEVIDEO"];
                    }
                    OnPropertyChanged("IsVideoMute");
                    OnPropertyChanged("VideoTooltip");
                }
            }
        }

        /// <summary>
        /// The backing field starts with the close-video text, which matches the not-muted start
        /// state.
        /// </summary>
        public String VideoTooltip
        {
            get
            {
                return videoTooltip;
            }
            set
            {
                if (videoTooltip != value)
                {
                    videoTooltip = value;
                    OnPropertyChanged("VideoTooltip");
                }
            }
        }

        /// <summary>
        /// Writes pipTooltip directly and then raises LocalViewTooltip itself, so hidden shows the
        /// open-self-view text.
        /// </summary>
        public bool IsLocalViewHide
        {
            get
            {
                return isLocalViewHide;
            }
            set
            {
                if (isLocalViewHide != value)
                {
                    isLocalViewHide = value;
                    if (isLocalViewHide)
                    {
                        pipTooltip = (string)App.Lang["CALLENIA_TOOLBAR_OPENSELFVIEW"];
                    }
                    else
                    {
                        pipTooltip = (string)App.Lang["CALLENIA_TOOLBAR_CLOSESELFVIEW"];
                    }
                    OnPropertyChanged("IsLocalViewHide");
                    OnPropertyChanged("LocalViewTooltip");
                }
            }
        }

        /// <summary>
        /// Also set indirectly through IsLocalViewHide, which writes the same field.
        /// </summary>
        public String LocalViewTooltip
        {
            get
            {
                return pipTooltip;
            }
            set
            {
                if (pipTooltip != value)
                {
                    pipTooltip = value;
                    OnPropertyChanged("LocalViewTooltip");
                }
            }
        }

        /// <summary>
        /// Written by the IsMicMute setter whenever the call mute changes.
        /// </summary>
        public String MicTooltip
        {
            get
            {
                return micTooltip;
            }
            set
            {
                if (micTooltip != value)
                {
                    micTooltip = value;
                    OnPropertyChanged("MicTooltip");
                }
            }
        }

        /// <summary>
        /// Written as a side effect of reading IsSpeakerMute.
        /// </summary>
        public String SpeakerTooltip
        {
            get
            {
                return speakerTooltip;
            }
            set
            {
                if (speakerTooltip != value)
                {
                    speakerTooltip = value;
                    OnPropertyChanged("SpeakerTooltip");
                }
            }
        }


        /// <summary>
        /// Written as a side effect of reading IsFullScreen.
        /// </summary>
        public String FullScreenTooltip
        {
            get
            {
                return fullScreenTooltip;
            }
            set
            {
                if (fullScreenTooltip != value)
                {
                    fullScreenTooltip = value;
                    OnPropertyChanged("FullScreenTooltip");
                }
            }
        }

        /// <summary>
        /// Muting hides the echo button. Unmuting does not show it again, because only a change to
        /// AECBad can make it visible.
        /// </summary>
        public Boolean IsMicMute
        {
            get { return isMicMute; }
            set
            {
                if (isMicMute != value)
                {
                    isMicMute = value;
                    if (isMicMute)
                    {
                        AECBtnVisibility = Visibility.Hidden;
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

        /// <summary>
        /// Every read resets SpeakerTooltip to the opposite of the current speaker state and raises
        /// its notification. The setter only writes to MediaController, and the view refreshes when
        /// OnSpeakerMuteStatusChanged fires.
        /// </summary>
        public Boolean IsSpeakerMute
        {
            get
            {
                if (MediaController.Instance().SpeakerMute)
                {
                    SpeakerTooltip = (string)App.Lang["CALLENIA_TOOLBAR_UNMUTESPEAKER"];
                }
                else
                {
                    SpeakerTooltip = (string)App.Lang["CALLENIA_TOOLBAR_MUTESPEAKER"];
                }

                OnPropertyChanged("SpeakerTooltip");

                return MediaController.Instance().SpeakerMute;
            }
            set
            {
                MediaController.Instance().SpeakerMute = value;
            }
        }

        /// <summary>
        /// Each command comes from the shared CALLENIACommandManager; their CanExecute is requeried
        /// through CommandManager.InvalidateRequerySuggested here.
        /// </summary>
        public ICommand HangUp
        {
            get { return CALLENIACommandManager.Instance.HangUp; }
        }
        public ICommand SendContent
        {
            get { return CALLENIACommandManager.Instance.SendContent; }
        }
        public ICommand VideoMute
        {
            get { return CALLENIACommandManager.Instance.VideoMute; }
        }
        public ICommand MicMute
        {
            get { return CALLENIACommandManager.Instance.MicMute; }
        }
        public ICommand SpeakerMute
        {
            get { return CALLENIACommandManager.Instance.SpeakerMute; }
        }
        public ICommand LocalViewHide
        {
            // The local-view command is the manager's ShowPIP command.
            get { return CALLENIACommandManager.Instance.ShowPIP; }
        }
        public ICommand FakeSendContent
        {
            get { return CALLENIACommandManager.Instance.FakeSendContent; }
        }

        public ICommand SendFECC
        {
            get { return CALLENIACommandManager.Instance.SendFecc; }
        }

        /// <summary>
        /// Determine whether the DTMF panel is open in the sidebar
        /// </summary>
        public bool IsDTMFPanelVisible
        {
            // Computed from the sidebar on every read and refreshed by
            // SiderBar_PanelVisibilityChanged; the same applies to the three panel flags below.
            get
            {
                return ViewUtils.GetPanelVisiblityInSideBar("sendDTMFView");
            }
        }

        /// <summary>
        /// Determine whether the FECC panel is open in the sidebar
        /// </summary>
        public bool IsFECCPanelVisible
        {
            get
            {
                return ViewUtils.GetPanelVisiblityInSideBar("sendFECCView");
            }
        }

        /// <summary>
        /// Determine whether the share applications panel is open in the sidebar
        /// </summary>
        public bool IsSendContentPanelVisible
        {
            get
            {
                return ViewUtils.GetPanelVisiblityInSideBar("shareAppsView");
            }
        }

        /// <summary>
        /// Determine whether the setting panel is open in the sidebar
        /// </summary>
        public bool IsSettingInCallPanelVisible
        {
            get
            {
                return ViewUtils.GetPanelVisiblityInSideBar("settingInCallView");
            }
        }

        /// <summary>
        /// Determine whether the window is in immersive full screen mode.
        /// </summary>
        public bool IsFullScreen
        {
            // Like IsSpeakerMute, each read also sets FullScreenTooltip to exit or enter full
            // screen from the window's Immersed flag.
            get
            {
                var window = ViewUtils.WPFWindow();
                bool bIsFull = window.Immersed;
                if (bIsFull)
                {
                    FullScreenTooltip = (string)App.Lang["CALLENIA_TOOLBAR_EXITFULLSCREEN"];
                }
                else
                {
                    FullScreenTooltip = (string)App.Lang["CALLENIA_TOOLBAR_FULLSCREEN"];
                }
                OnPropertyChanged("FullScreenTooltip");
                return bIsFull;
            }
        }

        /// <summary>
        /// Is AudioInput device muted
        /// </summary>
        public bool AudioInputMuted
        {
            get { return _audioInputMuted; }
            // Notifies only on a real change; muting the input device hides the echo button, and
            // unmuting leaves it hidden.
            set
            {
                if (value != _audioInputMuted)
                {
                    _audioInputMuted = value;
                    if (_audioInputMuted)
                        AECBtnVisibility = Visibility.Hidden;
                    OnPropertyChanged("AudioInputMuted");
                }
            }
        }

        /// <summary>
        /// AECBad raises its own change notification and updates AECBtnVisibility.
        /// </summary>
        public bool AECBad
        {
            get { return _aecBad; }
            set
            {
                if (value != _aecBad)
                {
                    _aecBad = value;
                    OnPropertyChanged("AECBad");
                    LogManager.Debug("_aecBad : {0} --- isMicMute : {1} --- _audioInputMuted : {2}", _aecBad, isMicMute, _audioInputMuted);
                    // The button is shown only when echo is bad and neither the call mute nor the
                    // device input mute is on; for example bad echo with a muted mic stays hidden.
                    if (_aecBad && !isMicMute && !_audioInputMuted)
                    {
                        AECBtnVisibility = Visibility.Visible;
                    }
                    else
                    {
                        AECBtnVisibility = Visibility.Hidden;
                    }
                }
            }
        }

        /// <summary>
        /// Written by AECBad, IsMicMute, AudioInputMuted and ResetAECBtnVisibility.
        /// </summary>
        public Visibility AECBtnVisibility
        {
            get { return _aecBtnVisibility; }
            set
            {
                if (value != _aecBtnVisibility)
                {
                    // A request to show the button while the input device is muted is dropped
                    // without a notification, so no caller can make it visible in that state.
                    if (value == Visibility.Visible && AudioInputMuted)
                        return;

                    _aecBtnVisibility = value;
                    base.OnPropertyChanged("AECBtnVisibility");
                }
            }
        }

        /// <summary>
        /// Is AudioOutput device muted
        /// </summary>
        public bool AudioOutputMuted
        {
            get { return _audioOutputMuted; }
            set
            {
                // Only copied from the settings panel and republished; it does not affect the echo
                // button.
                if (value != _audioOutputMuted)
                {
                    _audioOutputMuted = value;
                    OnPropertyChanged("AudioOutputMuted");
                }
            }
        }

        #endregion
    }
}
