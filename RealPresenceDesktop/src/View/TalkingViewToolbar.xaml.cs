/*
 * Drives the in-call toolbar: it mirrors the call state from TalkingViewToolbarViewModel and the
 * first call session onto its buttons, tooltips, mic meter and sidebar panels. The constructor
 * builds the view model and tooltips, the Loaded handler subscribes to view-model and
 * media-session events, and ViewModel_PropertyChanged routes status changes to
 * updateUIForSessionChangeHandler, which arms the toolbar on connect and resets it on disconnect
 * or close. Toolbar clicks create each sidebar panel once, then toggle it and notify the view
 * model so all panel buttons refresh. Video mute is applied by writing the VIDEO_MUTE preference
 * on a worker thread, which forwards its change event to the VideoMute command.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using RealPresenceDesktop.Model.Call;
using System.ComponentModel;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.ViewModel;
using System.Threading;
using RealPresenceDesktop.ViewCommands;
using RealPresenceDesktop.Model.Preference;

namespace RealPresenceDesktop.View
{
    /// <summary>
    /// TalkingViewToolbar.xaml 的交互逻辑
    /// </summary>
    public partial class TalkingViewToolbar : UserControl
    {
        /// <summary>
        /// Created in the Loaded handler, not the constructor, so startMicVolumeMeter and
        /// stopMicVolumeMeter need the control to have loaded first.
        /// </summary>
        private MicVolumeMeter micVolumeMeter;
        /// <summary>
        /// Last status passed to updateUIForSessionChangeHandler; starts as idle until the first
        /// status change arrives.
        /// </summary>
        private CallStatus currentCallStatus = CallStatus.idle;
        /// <summary>
        /// Non-null only while the statistics window is open; its Closed handler sets this and
        /// statistics back to null, so the next click builds a new window.
        /// </summary>
        private Window statisticsWin = null;
        private StatisticsView statistics = null;

        /// <summary>
        /// One tooltip per toolbar control. All are created here with StaysOpen set, so each is
        /// opened and closed by hand in the matching MouseEnter and MouseLeave handlers rather than
        /// by WPF's own hover logic.
        /// </summary>
        private ToolTip tooltipStastics = new ToolTip();
        private ToolTip tooltipVideo = new ToolTip();
        private ToolTip tooltipMic = new ToolTip();
        private ToolTip tooltipSpeaker = new ToolTip();
        private ToolTip tooltipVolume = new ToolTip();
        private ToolTip tooltipHangUp = new ToolTip();
        private ToolTip tooltipKeypad = new ToolTip();
        private ToolTip tooltipFECC = new ToolTip();
        private ToolTip tooltipContentShare = new ToolTip();
        private ToolTip tooltipSettingInCall = new ToolTip();
        private ToolTip tooltipFullScreen = new ToolTip();
        private ToolTip tooltipSystemSpeaker = new ToolTip();
        private ToolTip tooltipSystemMic = new ToolTip();
        private ToolTip tooltipMicAEC = new ToolTip();
        private ToolTip tooltipLocalView = new ToolTip();

        /// <summary>
        /// Set to true when the call reaches disconnected and cleared when it reaches closed, so it
        /// is true only between those two statuses.
        /// </summary>
        private bool isExecutedAtTheEndOfCall = false;

        /// <summary>
        /// The order matters: InitializeComponent creates the named controls that SetToolTipStyle
        /// and the PlacementTarget lines use, and doBinding must run before doInit because
        /// resetVideoMute reads the ViewModel property that doBinding fills.
        /// </summary>
        public TalkingViewToolbar()
        {           
            LogManager.Debug("TalkingViewToolbar::TalkingViewToolbar constructor enter");
            InitializeComponent();
            doBinding();
            doInit();

            // Event subscriptions and the mic meter are deferred to Loaded, when the named
            // controls are in the tree and the call sessions can be inspected.
            this.Loaded += new RoutedEventHandler(TalkingViewToolbar_Loaded);
            SetToolTipStyle(tooltipStastics);
            // These tooltips get fixed localized text once; the five set up later in this
            // constructor get no text here because the Loaded handler binds their content to
            // view-model properties.
            tooltipStastics.Content = App.Lang["CALLENIA_TOOLBAR_STATISTICS"];
            tooltipStastics.PlacementTarget = statisticsButton;

            SetToolTipStyle(tooltipVolume);
            tooltipVolume.Content = App.Lang["CALLENIA_TOOLBAR_ADJUSTVOLUME"];
            tooltipVolume.PlacementTarget = volumeSlider;

            SetToolTipStyle(tooltipHangUp);
            tooltipHangUp.Content = App.Lang["CALLENIA_ERRMSG_40005"];
            tooltipHangUp.PlacementTarget = hangupButton;

            SetToolTipStyle(tooltipKeypad);
            tooltipKeypad.Content = App.Lang["CALLENIA_TOOLBAR_TITLE_DTMF"];
            tooltipKeypad.PlacementTarget = DTMFButton;

            SetToolTipStyle(tooltipFECC);
            tooltipFECC.Content = App.Lang["CALLENIA_TOOLBAR_TITLE_FECC"];
            tooltipFECC.PlacementTarget = FECCButton;

            SetToolTipStyle(tooltipSystemSpeaker);
            tooltipSystemSpeaker.Content = App.Lang["CALLENIA_TOOLBAR_MUTESYSTEMSPEAKER"];
            tooltipSystemSpeaker.PlacementTarget = volumeMuteIndicator;

            SetToolTipStyle(tooltipSystemMic);
            tooltipSystemMic.Content = App.Lang["CALLENIA_TOOLBAR_MUTESYSTEMMIC"];
            tooltipSystemMic.PlacementTarget = micMuteIndicator;

            // AEC Mic Toolbar button
            SetToolTipStyle(tooltipMicAEC);
            tooltipMicAEC.Content = App.Lang["CALLENIA_TOOLBAR_AEC"];
            tooltipMicAEC.PlacementTarget = aecBadIndicator;

            SetToolTipStyle(tooltipContentShare);
            tooltipContentShare.Content = App.Lang["CALLENIA_TOOLBAR_SHARECONTENT"];
            tooltipContentShare.PlacementTarget = sendContent;

            SetToolTipStyle(tooltipSettingInCall);
            tooltipSettingInCall.Content = App.Lang["CALLENIA_TOOLBAR_TITLE_SETTING"];
            tooltipSettingInCall.PlacementTarget = SettingInCallButton;

            // Placement and style only; the content of this tooltip and the next four is bound in
            // TalkingViewToolbar_Loaded.
            SetToolTipStyle(tooltipLocalView);
            tooltipLocalView.PlacementTarget = localviewHide;

            SetToolTipStyle(tooltipVideo);
            tooltipVideo.PlacementTarget = videoMute;

            SetToolTipStyle(tooltipMic);
            tooltipMic.PlacementTarget = micMute;

            SetToolTipStyle(tooltipFullScreen);
            tooltipFullScreen.PlacementTarget = FullScreenButton;

            SetToolTipStyle(tooltipSpeaker);
            tooltipSpeaker.PlacementTarget = volumeTuner;

            LogManager.Debug("TalkingViewToolbar::TalkingViewToolbar constructor exit");
        }
        /// <summary>
        /// Shared setup for every toolbar tooltip: opens to the right of its target, uses the
        /// ToolTipStyle resource and copies the statistics button's font size and weight, so
        /// statisticsButton must already exist when this runs.
        /// </summary>
        private void SetToolTipStyle(ToolTip tip)
        {
            tip.Placement = System.Windows.Controls.Primitives.PlacementMode.Right;
            tip.Style = FindResource("ToolTipStyle") as Style;
            tip.FontSize = statisticsButton.FontSize;
            tip.FontWeight = statisticsButton.FontWeight;
            tip.HasDropShadow = true;
            // StaysOpen true means the tooltip does not close on its own; each MouseLeave handler
            // must set IsOpen back to false.
            tip.IsOpen = false;
            tip.StaysOpen = true;
        }

        void doInit()
        {
            // Clears any video mute left from a previous call, both in the view model and in the
            // VIDEO_MUTE preference.
            resetVideoMute();
        }

        void doBinding()
        {
            // The same instance becomes the DataContext for XAML bindings and the backing field of
            // the read-only ViewModel property, so code and bindings always see one view model.
            TalkingViewToolbarViewModel viewmodel = new TalkingViewToolbarViewModel();
            DataContext = viewmodel;
            _viewmodel = viewmodel;
        }

        void TalkingViewToolbar_Loaded(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("TalkingViewToolbar::TalkingViewToolbar_Loaded enter");

            // Subscribes before the rest of the setup so later view-model changes reach
            // ViewModel_PropertyChanged.
            registerEvents();

            // Volume slider works in a 0 to 100 range.
            volumeSlider.Minimum = 0;
            volumeSlider.Maximum = 100;

            // create the mic volume meter 
            micVolumeMeter = new MicVolumeMeter();
            // The meter lives in micGrid next to the micMute button; only one of the two is
            // visible at a time, and hovering micGrid swaps them.
            micGrid.Children.Add(micVolumeMeter);
            // just show meter, hide mic mute button
            micMute.Visibility = Visibility.Hidden;
           
            // TwoWay with PropertyChanged trigger: the tooltip content follows the view model's
            // LocalViewTooltip property as soon as it changes; the next four bindings do the same
            // for video, mic, full screen and speaker.
            Binding localToolTipBinding = new Binding("LocalViewTooltip");
            localToolTipBinding.Mode = BindingMode.TwoWay;
            localToolTipBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            tooltipLocalView.SetBinding(System.Windows.Controls.ToolTip.ContentProperty, localToolTipBinding);

            Binding videoToolTipBinding = new Binding("VideoTooltip");
            videoToolTipBinding.Mode = BindingMode.TwoWay;
            videoToolTipBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            tooltipVideo.SetBinding(System.Windows.Controls.ToolTip.ContentProperty, videoToolTipBinding);

            Binding micToolTipBinding = new Binding("MicTooltip");
            micToolTipBinding.Mode = BindingMode.TwoWay;
            micToolTipBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            tooltipMic.SetBinding(System.Windows.Controls.ToolTip.ContentProperty, micToolTipBinding);

            Binding fullscrToolTipBinding = new Binding("FullScreenTooltip");
            fullscrToolTipBinding.Mode = BindingMode.TwoWay;
            fullscrToolTipBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            tooltipFullScreen.SetBinding(System.Windows.Controls.ToolTip.ContentProperty, fullscrToolTipBinding);

            Binding speakerToolTipBinding = new Binding("SpeakerTooltip");
            speakerToolTipBinding.Mode = BindingMode.TwoWay;
            speakerToolTipBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            tooltipSpeaker.SetBinding(System.Windows.Controls.ToolTip.ContentProperty, speakerToolTipBinding);

            LogManager.Debug("TalkingViewToolbar::TalkingViewToolbar_Loaded exit");
        }

        /// <summary>
        /// Handles the case where the call was already connected before the toolbar loaded, when
        /// the connected status change has already fired and updateUIForSessionChangeHandler will
        /// not see it.
        /// </summary>
        private void registerEvents()
        {
            LogManager.Debug("TalkingViewToolbar::registerEvents enter");
            TalkingViewToolbarViewModel viewmodel = this.DataContext as TalkingViewToolbarViewModel;
            viewmodel.PropertyChanged += new PropertyChangedEventHandler(ViewModel_PropertyChanged);
            // The Count check guards the index; only the first session in callSessions is
            // considered.
            if (ModuleContext.Instance.CallManager.callSessions.Count>0 &&ModuleContext.Instance.CallManager.callSessions[0].callStatus == CallStatus.connected)
            {
                    // Content sharing is disabled when the session's content status is Stop or the
                    // call is audio-only; otherwise it starts enabled.
                    if (ModuleContext.Instance.CallManager.callSessions[0].mediaSession.CurrentContentStatus == XMLAPI.schema.ContentStatus.Stop ||ModuleContext.Instance.CallManager.callSessions[0].mediaSession.AudioOnlyFlag)
                    {
                        sendContent.IsEnabled = false;
                        LogManager.Debug("TalkingViewToolbar::registerEvents set sendContent button IsEnable to false---call is ready before talkingtoolbar loaded.");
                    }
                    else
                    {
                        sendContent.IsEnabled = true;
                        LogManager.Debug("TalkingViewToolbar::registerEvents set sendContent button IsEnable to true---call is ready before talkingtoolbar loaded.");
                    }
                    // Removing before adding keeps a single subscription even if this runs again
                    // or updateUIForSessionChangeHandler already subscribed on connect.
                    ModuleContext.Instance.CallManager.callSessions[0].mediaSession.CommandStatusChanged -= new EventHandler(mediaSession_CommandStatusChanged);
                    ModuleContext.Instance.CallManager.callSessions[0].mediaSession.CommandStatusChanged += new EventHandler(mediaSession_CommandStatusChanged);
            }
            else
            {
                LogManager.Debug("TalkingViewToolbar::registerEvents set sendContent button IsEnable to false---call is not ready before talkingtoolbar loaded.");
                // No connected session yet, so sharing stays off until the connected status turns
                // it on.
                sendContent.IsEnabled = false;
            }
            LogManager.Debug("TalkingViewToolbar::registerEvents exit");
        }

        /// <summary>
        /// Runs for every view-model property change; only CallStatus, IsSendContent and IsMicMute
        /// are handled, others are logged and ignored.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            LogManager.Debug("TalkingViewToolbar::ViewModel_PropertyChanged enter\n e.PropertyName={0}", e.PropertyName);
            switch (e.PropertyName)
            {
                case "CallStatus":
                    {
                        LogManager.Debug("Call updateUIForSessionChangeHandler...");
                        updateUIForSessionChangeHandler(ViewModel.CallStatus);
                        break;
                    }

                case "IsSendContent":
                    {
                        updateUIForSendContentChange();
                        break;
                    }

                case "IsMicMute":
                    {
                        //Show the mute icon if mute or the mic meter if unmuted
                        if (!ViewModel.IsMicMute)
                        {
                            // Mute changes only touch the mic area while the first session is
                            // connected; in other states the closed branch of
                            // updateUIForSessionChangeHandler owns the meter.
                            if (ModuleContext.Instance.CallManager.callSessions[0].callStatus == CallStatus.connected)
                            {
                                // While the pointer is over micGrid the mute button is kept
                                // showing by micGrid_MouseEnter, so the swap is skipped here and
                                // micGrid_MouseLeave applies the right state when the pointer
                                // leaves.
                                if (!micGrid.IsMouseOver)
                                {
                                    micMute.Visibility = Visibility.Hidden;
                                    micVolumeMeter.Visibility = Visibility.Visible;
                                }
                                // The meter is started even when hovering, so it has live levels
                                // once it becomes visible again.
                                startMicVolumeMeter();
                            }
                        }
                        else
                        {
                            if (ModuleContext.Instance.CallManager.callSessions[0].callStatus == CallStatus.connected)
                            {
                                if (!micGrid.IsMouseOver)
                                {
                                    micMute.Visibility = Visibility.Visible;
                                    micVolumeMeter.Visibility = Visibility.Hidden;
                                }
                                // A muted mic stops the meter so it does not keep sampling.
                                stopMicVolumeMeter();                               
                            }
                        }
                        break;
                    }
                    
            }

            LogManager.Debug("TalkingViewToolbar::ViewModel_PropertyChanged exit");
        }

        /// <summary>
        /// Raised by the first session's media session. Receive enables sharing unless the call is
        /// audio-only; Stop disables it; any other content status leaves the button as it was.
        /// </summary>
        private void mediaSession_CommandStatusChanged(object sender, System.EventArgs e)
        {
            if (ModuleContext.Instance.CallManager.callSessions[0].mediaSession.CurrentContentStatus == RealPresenceDesktop.XMLAPI.schema.ContentStatus.Receive)
            {
                if (!ModuleContext.Instance.CallManager.callSessions[0].mediaSession.AudioOnlyFlag)
                {
                    sendContent.IsEnabled = true;
                    LogManager.Debug("TalkingViewToolbar::mediaSession_CommandStatusChanged set sendContent button IsEnable to true.");
                }
            }
            else if (ModuleContext.Instance.CallManager.callSessions[0].mediaSession.CurrentContentStatus == RealPresenceDesktop.XMLAPI.schema.ContentStatus.Stop)
            {
                // close the content when current content status is stop.
                sendContent.IsEnabled = false;
                LogManager.Debug("TalkingViewToolbar::mediaSession_CommandStatusChanged  set sendContent button IsEnable to false.");
            }
        }

        /// <summary>
        /// Restores the video layout to the window's saved full-screen state, so the layout returns
        /// to what it was before the call.
        /// </summary>
        private void resetTalkingToolbarStatus()
        {
            LogManager.Debug("TalkingViewToolbar::resetTalkingToolbarStatus enter");
            ViewUtils.SetVideoLayout(ViewUtils.WPFWindow().IsOriginalFullScreen);
            LogManager.Debug("TalkingViewToolbar::resetTalkingToolbarStatus exit");
        }

        /// <summary>
        /// Passes the mute state to the view model; at disconnect this is called with false to
        /// clear mic mute.
        /// </summary>
        private void resetMicMute(bool mute)
        {
            ViewModel.ResetMicMute(mute);
        }

        private void resetAECBtnVisibility()
        {
            LogManager.Debug("Reset AECBtnVisibility: enter...");
            ViewModel.ResetAECBtnVisibility();
            LogManager.Debug("Reset AECBtnVisibility: exit...");
        }

        /// <summary>
        /// Clears video mute in both places it is held: the view model flag and the persisted
        /// VIDEO_MUTE preference, whose listeners are notified of the "false" value.
        /// </summary>
        private void resetVideoMute()
        {
            ViewModel.IsVideoMute = false;

            // reset global propertrty--videoMute
            PreferenceItem videoMutePref = ModuleContext.Instance.UserPreferenceRetriever.GetPreferenceItem(PreferenceKey.VIDEO_MUTE);
            videoMutePref.ChangeValueAndNotify("false", null);
        }

        /// <summary>
        /// Shows the local view again for the next call.
        /// </summary>
        private void resetLocalVideoHide()
        {
            ViewModel.IsLocalViewHide = false;
        }

        // handle some ui operation from different object
        private delegate void updateUIForSessionChange(ICallSession callSession);
        /// <summary>
        /// Called from ViewModel_PropertyChanged with the view model's CallStatus; statuses other
        /// than the four handled below only update currentCallStatus.
        /// </summary>
        private void updateUIForSessionChangeHandler(CallStatus callStatus)
        {
            LogManager.Debug("TalkingViewToolbar::updateUIForSessionChangeHandler enter. \n callStatus={0}", callStatus.ToString());
            currentCallStatus = callStatus;
            WPFWindow window = ViewUtils.WPFWindow();
            switch (callStatus)
            {
                case CallStatus.dialPending:
                case CallStatus.ringing:
                    {
                        // Picture-in-picture is turned on only above a call rate of 64: a 64 call
                        // leaves it alone, a 128 call turns it on.
                        if (ViewModel.CurrentCallSession.callRate > 64)
                        {
                            ViewUtils.togglePIP(true);
                        }
                        break;
                    }

                case CallStatus.connected:
                    {
                        // Set video mute if auto answer option is true
                        if (window.IsAutoAnswerVideoMute)
                        {
                            ViewModel.IsVideoMute = true;
                            ExecuteVideoMuteAction();
                        }

                        // Set the mic mute if auto answer option is true
                        if (window.IsAutoAnswerAudioMute)
                        {
                            // Auto-answer audio mute goes straight to the first session's media
                            // session instead of through the view model.
                            ModuleContext.Instance.CallManager.callSessions[0].mediaSession.MuteCall(true);                            
                        }

                        ViewModel.startCallDuringTimer();
                        startMicVolumeMeter();
                        // Same rule as registerEvents: sharing is enabled unless content status is
                        // Stop or the call is audio-only. For example, Receive on a video call
                        // gives true, and Stop gives false.
                        sendContent.IsEnabled = !(ModuleContext.Instance.CallManager.callSessions[0].mediaSession.CurrentContentStatus == XMLAPI.schema.ContentStatus.Stop || ModuleContext.Instance.CallManager.callSessions[0].mediaSession.AudioOnlyFlag);
                        // Remove-then-add keeps one subscription when both this branch and
                        // registerEvents subscribe for the same session.
                        ModuleContext.Instance.CallManager.callSessions[0].mediaSession.CommandStatusChanged -= new EventHandler(mediaSession_CommandStatusChanged);
                        ModuleContext.Instance.CallManager.callSessions[0].mediaSession.CommandStatusChanged += new EventHandler(mediaSession_CommandStatusChanged);
                        break;
                    }

                case CallStatus.disconnected:
                    {
                        LogManager.Debug("CallStatus.disconnected: Hide statisticsView, and call resetTalkingToolbarStatus.");
                        // Resets layout, video mute, mic mute, local view and AEC button so the
                        // next call starts from defaults.
                        resetTalkingToolbarStatus();
                        resetVideoMute();
                        resetMicMute(false);
                        resetLocalVideoHide();  
                        resetAECBtnVisibility();
                        ViewModel.stopCallDuringTimer();
                        // The timer is stopped first so it does not overwrite this zeroed display.
                        ViewModel.DuringTime = "00:00:00";
                        if (!isExecutedAtTheEndOfCall)
                        {
                            isExecutedAtTheEndOfCall = true;
                        }
                        break;
                    }

                // Closing a call clears the end-of-call flag, turns sharing off and leaves the
                // meter visible but stopped, with the mute button hidden.
                case CallStatus.closed:
                    {
                        LogManager.Debug("TalkingViewToolbar::updateUIForSessionChangeHandler->> CallStatus.closed: ");
                        if (!isExecutedAtTheEndOfCall)
                        {
                        }
                        else
                        {
                            isExecutedAtTheEndOfCall = false;
                        }

                        sendContent.IsEnabled = false;
                        LogManager.Debug("TalkingViewToolbar::updateUIForSessionChangeHandler  set sendContent button IsEnable to false.");
                        micMute.Visibility = Visibility.Hidden;
                        micVolumeMeter.Visibility = Visibility.Visible;
                        stopMicVolumeMeter();
                        break;
                    }
            }
            LogManager.Debug("TalkingViewToolbar::updateUIForSessionChangeHandler exit");
        }

        /// <summary>
        /// Called when IsSendContent changes. An animated image replaces the share button only
        /// while content is being sent and sharing is on a second screen.
        /// </summary>
        private void updateUIForSendContentChange()
        {
            WPFWindow window = ViewUtils.WPFWindow();
            // This reads shareAppsView without a null check; that panel is created by
            // sendContentBtn_MouseClick.
            if (ViewModel.IsSendContent&&window.siderBar.shareAppsView.IsShareInSecondScreen)
            {
                sendContent.Visibility = Visibility.Hidden;
                sendContentImage.Visibility = Visibility.Visible;
                AnimationTimeline contentSendingAnimation = FindResource("sendContentAnimation") as AnimationTimeline;
                // The animation targets the image's Source, so it is applied only if the
                // sendContentAnimation resource is found and is an AnimationTimeline.
                if (contentSendingAnimation != null)
                    sendContentImage.BeginAnimation(Image.SourceProperty, contentSendingAnimation);
            }
            else
            {
                sendContent.Visibility = Visibility.Visible;
                sendContentImage.Visibility = Visibility.Hidden;
                // Passing null removes the running animation from Source, so the image stops
                // animating while hidden.
                sendContentImage.BeginAnimation(Image.SourceProperty, null);
            }
        }

        /// <summary>
        /// Each MouseEnter and MouseLeave pair below opens and closes one tooltip; because
        /// StaysOpen is set, a missing MouseLeave would leave its tooltip on screen.
        /// </summary>
        private void StasticsButton_MouseEnter(object sender, RoutedEventArgs e)
        {
            tooltipStastics.IsOpen = true;
        }

        private void StatisticsButton_MouseLeave(object sender, RoutedEventArgs e)
        {
            tooltipStastics.IsOpen = false;
        }

        private void volumeSlider_MouseEnter(object sender, RoutedEventArgs e)
        {
            tooltipVolume.IsOpen = true;
        }

        private void volumeSlider_MouseLeave(object sender, RoutedEventArgs e)
        {
            tooltipVolume.IsOpen = false;
        }

        private void DTMFButton_MouseEnter(object sender, RoutedEventArgs e)
        {
            tooltipKeypad.IsOpen = true;
        }

        private void DTMFButton_MouseLeave(object sender, RoutedEventArgs e)
        {
            tooltipKeypad.IsOpen = false;
        }

        private void FECCButton_MouseEnter(object sender, RoutedEventArgs e)
        {
            tooltipFECC.IsOpen = true;
        }

        private void FECCButton_MouseLeave(object sender, RoutedEventArgs e)
        {
            tooltipFECC.IsOpen = false;
        }

        private void SettingInCallButton_MouseEnter(object sender, RoutedEventArgs e)
        {
            tooltipSettingInCall.IsOpen = true;
        }

        private void SettingInCallButton_MouseLeave(object sender, RoutedEventArgs e)
        {
            tooltipSettingInCall.IsOpen = false;
        }

        private void hangupButton_MouseEnter(object sender, RoutedEventArgs e)
        {
            tooltipHangUp.IsOpen = true;
        }

        private void hangupButton_MouseLeave(object sender, RoutedEventArgs e)
        {
            tooltipHangUp.IsOpen = false;
        }

        private void videoMute_MouseEnter(object sender, RoutedEventArgs e)
        {
            tooltipVideo.IsOpen = true;
        }

        private void videoMute_MouseLeave(object sender, RoutedEventArgs e)
        {
            tooltipVideo.IsOpen = false;
        }

        private void localviewHide_MouseEnter(object sender, RoutedEventArgs e)
        {
            tooltipLocalView.IsOpen = true;
        }

        private void localviewHide_MouseLeave(object sender, RoutedEventArgs e)
        {
            tooltipLocalView.IsOpen = false;
        }

        private void micMuteIndicator_MouseEnter(object sender, RoutedEventArgs e)
        {
            tooltipSystemMic.IsOpen = true;
        }

        private void aecBadIndicator_MouseEnter(object sender, RoutedEventArgs e)
        {
            tooltipMicAEC.IsOpen = true;
        }

        private void aecBadIndicator_MouseLeave(object sender, RoutedEventArgs e)
        {
            tooltipMicAEC.IsOpen = false;
        }

        private void micMuteIndicator_MouseLeave(object sender, RoutedEventArgs e)
        {
            tooltipSystemMic.IsOpen = false;
        }

        private void volumeMuteIndicator_MouseEnter(object sender, RoutedEventArgs e)
        {
            tooltipSystemSpeaker.IsOpen = true;
        }

        private void volumeMuteIndicator_MouseLeave(object sender, RoutedEventArgs e)
        {
            tooltipSystemSpeaker.IsOpen = false;
        }

        /// <summary>
        /// Keeps at most one statistics window: the first click builds an 800 by 600 window centred
        /// on screen and later clicks bring the open one to the front.
        /// </summary>
        private void statisticsButton_Click(object sender, RoutedEventArgs e)
        {
            if (statisticsWin == null )
            {

                // The view gets the toolbar view model of the main window's talkingtoolbar, not
                // necessarily this instance's own view model.
                statistics = new StatisticsView(ViewUtils.WPFWindow().talkingtoolbar.ViewModel);
                statisticsWin = new Window();
                statisticsWin.Width = 800;
                statisticsWin.Height = 600;

                statisticsWin.ShowInTaskbar = false;
                statisticsWin.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                statisticsWin.Content = statistics;
                // Clearing both fields on close lets the next click build a fresh window instead
                // of activating a closed one.
                statisticsWin.Closed += (o, e1) =>
                {
                    statisticsWin = null;
                    statistics = null;
                };

                statisticsWin.Show();
            }
            else
            {
                statisticsWin.Activate();
            }

            // Closes the statistics window when the call becomes disconnected. This handler is
            // added on every click, including clicks that only activate an existing window.
            ViewUtils.WPFWindow().talkingtoolbar.ViewModel.PropertyChanged += (o, e1) =>
            {
                    switch (e1.PropertyName)
                    {
                        case "CallStatus":
                            {
                                if (ViewUtils.WPFWindow().talkingtoolbar.ViewModel.CallStatus == CallStatus.disconnected)
                                {
                                    // The window may already be closed by the user, in which case
                                    // the Closed handler has set the field to null.
                                    if (statisticsWin != null)
                                        statisticsWin.Close();
                                }
                                break;
                            }
                    }
            }; //use lambada
        }

        /// <summary>
        /// Hovering the mic area always shows the clickable mute button in place of the meter,
        /// whatever the mute state.
        /// </summary>
        private void micGrid_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            micMute.Visibility = Visibility.Visible;
            micVolumeMeter.Visibility = Visibility.Hidden;
            tooltipMic.IsOpen = true;
        }
        /// <summary>
        /// On leave, shows the mute button if muted and the meter if not, applying any mute change
        /// that ViewModel_PropertyChanged skipped while hovering.
        /// </summary>
        private void micGrid_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (ViewModel.IsMicMute)
            {
                micMute.Visibility = Visibility.Visible;
                micVolumeMeter.Visibility = Visibility.Hidden;
            }
            else
            {
                micMute.Visibility = Visibility.Hidden;
                micVolumeMeter.Visibility = Visibility.Visible;
            }
            tooltipMic.IsOpen = false;
        }

        private void volumeTuner_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            tooltipSpeaker.IsOpen = true;
        }

        private void volumeTuner_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            tooltipSpeaker.IsOpen = false;
        }

        private void FullScreenButton_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            tooltipFullScreen.IsOpen = true;
        }

        private void FullScreenButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            tooltipFullScreen.IsOpen = false;
        }

        /// <summary>
        /// Hovering shows the normal share button even while the sending animation is running, so
        /// it can be clicked.
        /// </summary>
        private void sendContentGrid_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            sendContent.Visibility = Visibility.Visible;
            sendContentImage.Visibility = Visibility.Hidden;
            tooltipContentShare.IsOpen = true;
        }

        private void sendContentGrid_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            WPFWindow window = ViewUtils.WPFWindow();
            // The null check covers the case where the share panel has never been opened; without
            // it the animation image is restored only while sending to a second screen.
            if (ViewModel.IsSendContent && window.siderBar.shareAppsView != null && window.siderBar.shareAppsView.IsShareInSecondScreen)
            {
                sendContent.Visibility = Visibility.Hidden;
                sendContentImage.Visibility = Visibility.Visible;
            }
            else
            {
                sendContent.Visibility = Visibility.Visible;
                sendContentImage.Visibility = Visibility.Hidden;
            }
            tooltipContentShare.IsOpen = false;
        }
        /// <summary>
        /// Delegates to the meter's own view model; micVolumeMeter is null until the Loaded handler
        /// runs.
        /// </summary>
        public void startMicVolumeMeter()
        {
            this.micVolumeMeter.ViewModel.Start();
        }
        public void stopMicVolumeMeter()
        {
            this.micVolumeMeter.ViewModel.Stop();
        }

        /// <summary>
        /// A window in Normal state is maximized through ViewUtils; any other state is returned to
        /// Normal and the taskbar is shown again.
        /// </summary>
        private void FullScreenButton_Click(object sender, RoutedEventArgs e)
        {
            WPFWindow window = ViewUtils.WPFWindow();
            // video is in full screen mode
            if (window.WindowState == WindowState.Normal)
            {                   
                ViewUtils.MaximizeWindows();
            }
            else // restore windows to normal
            {
                window.WindowState = WindowState.Normal;
                Taskbar.Show();
            }
            // The view model is told to raise IsFullScreen so bindings re-read it after the window
            // state has changed.
            this.ViewModel.notifyPropertyChanged("IsFullScreen");
        }

        /// <summary>
        /// Creates the FECC panel on first use: hidden, centred, on z-index 99 and draggable, added
        /// to the sidebar's container grid. Later clicks find it by name through HasPanel and only
        /// toggle it.
        /// </summary>
        private void FECCButton_Click(object sender, RoutedEventArgs e)
        {
            if (!ViewUtils.WPFWindow().siderBar.HasPanel("sendFECCView"))
            {
                LogManager.Debug("Performance detect------enter creating sendFECCView, should do just one time");
                SendFECCView feccView = new SendFECCView();
                feccView.Name = "sendFECCView";
                feccView.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                feccView.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                feccView.Visibility = Visibility.Hidden;

                Panel.SetZIndex(feccView, 99);
                DragCanvas.SetCanBeDragged(feccView, true);

                ViewUtils.WPFWindow().siderBar.containerGrid.Children.Add(feccView);
            }

            // Toggles the panel: visible becomes hidden and hidden becomes visible.
            if (ViewUtils.GetPanelVisiblityInSideBar("sendFECCView"))
            {
                ViewUtils.ShowPanelInSideBar("sendFECCView", false);
            }
            else
            {              
                ViewUtils.ShowPanelInSideBar("sendFECCView", true);
            }
            //refresh the button
            this.ViewModel.notifyPropertyChanged("IsFECCPanelVisible");
            // All four panel flags are raised, not just FECC's, so every panel button re-reads its
            // state after the toggle.
            this.ViewModel.notifyPropertyChanged("IsDTMFPanelVisible");
            this.ViewModel.notifyPropertyChanged("IsSendContentPanelVisible");
            this.ViewModel.notifyPropertyChanged("IsSettingInCallPanelVisible");
        }

        /// <summary>
        /// Same lazy create-then-toggle as the FECC panel, and also stores the panel in
        /// siderBar.sendDTMFView, which the focus step below reads.
        /// </summary>
        private void DTMFButton_Click(object sender, RoutedEventArgs e)
        {
            if (!ViewUtils.WPFWindow().siderBar.HasPanel("sendDTMFView"))
            {
                LogManager.Debug("Performance detect------enter creating sendDTMFView, should do just one time");
                SendDTMFView dtmfView = new SendDTMFView();
                dtmfView.Name = "sendDTMFView";
                dtmfView.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                dtmfView.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                dtmfView.Visibility = Visibility.Hidden;

                Panel.SetZIndex(dtmfView, 99);
                DragCanvas.SetCanBeDragged(dtmfView, true);
                ViewUtils.WPFWindow().siderBar.containerGrid.Children.Add(dtmfView);
                ViewUtils.WPFWindow().siderBar.sendDTMFView = dtmfView;
            }

            if (ViewUtils.GetPanelVisiblityInSideBar("sendDTMFView"))
            {
                ViewUtils.ShowPanelInSideBar("sendDTMFView", false);
            }
            else
            {
                ViewUtils.ShowPanelInSideBar("sendDTMFView", true);
            }
            //refresh the button
            this.ViewModel.notifyPropertyChanged("IsFECCPanelVisible");
            this.ViewModel.notifyPropertyChanged("IsDTMFPanelVisible");
            this.ViewModel.notifyPropertyChanged("IsSendContentPanelVisible");
            this.ViewModel.notifyPropertyChanged("IsSettingInCallPanelVisible");

            //focus DTMFKeys textBox
            ViewUtils.GetSidebar().sendDTMFView.dtmfKeys.Text = "";
            ViewUtils.GetSidebar().sendDTMFView.dtmfKeys.Focus();
        }

        /// <summary>
        /// Same lazy create-then-toggle pattern; the panel is also stored in
        /// siderBar.shareAppsView, which updateUIForSendContentChange and
        /// sendContentGrid_MouseLeave read.
        /// </summary>
        private void sendContentBtn_MouseClick(object sender, RoutedEventArgs e)
        {
            if (!ViewUtils.WPFWindow().siderBar.HasPanel("shareAppsView"))
            {
                LogManager.Debug("Performance detect------enter creating shareAppsView, should do just one time");
                ShareApplicationList shareAppsView = new ShareApplicationList();
                shareAppsView.Name = "shareAppsView";
                shareAppsView.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                shareAppsView.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                shareAppsView.Visibility = Visibility.Hidden;

                Panel.SetZIndex(shareAppsView, 99);
                DragCanvas.SetCanBeDragged(shareAppsView, true);
                ViewUtils.WPFWindow().siderBar.containerGrid.Children.Add(shareAppsView);
                ViewUtils.WPFWindow().siderBar.shareAppsView = shareAppsView;
            }

            if (ViewUtils.GetPanelVisiblityInSideBar("shareAppsView"))
            {
                ViewUtils.ShowPanelInSideBar("shareAppsView", false);
            }
            else
            {
                ViewUtils.ShowPanelInSideBar("shareAppsView", true);
            }
            //refresh the button
            this.ViewModel.notifyPropertyChanged("IsFECCPanelVisible");
            this.ViewModel.notifyPropertyChanged("IsDTMFPanelVisible");
            this.ViewModel.notifyPropertyChanged("IsSendContentPanelVisible");
            this.ViewModel.notifyPropertyChanged("IsSettingInCallPanelVisible");
        }

        /// <summary>
        /// Same lazy create-then-toggle pattern for the in-call settings panel, found by the name
        /// settingInCallView.
        /// </summary>
        private void SettingInCallButtonButton_Click(object sender, RoutedEventArgs e)
        {
            if (!ViewUtils.WPFWindow().siderBar.HasPanel("settingInCallView"))
            {
                LogManager.Debug("Performance detect------enter creating settingInCallView, should do just one time");
                SettingInCall settingInCallView = new SettingInCall();
                settingInCallView.Name = "settingInCallView";
                settingInCallView.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                settingInCallView.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                settingInCallView.Visibility = Visibility.Hidden;

                Panel.SetZIndex(settingInCallView, 99);
                DragCanvas.SetCanBeDragged(settingInCallView, true);

                ViewUtils.WPFWindow().siderBar.containerGrid.Children.Add(settingInCallView);
            }

            if (ViewUtils.GetPanelVisiblityInSideBar("settingInCallView"))
            {
                ViewUtils.ShowPanelInSideBar("settingInCallView", false);
            }
            else
            {
                ViewUtils.ShowPanelInSideBar("settingInCallView", true);
            }

            //refresh the button
            this.ViewModel.notifyPropertyChanged("IsFECCPanelVisible");
            this.ViewModel.notifyPropertyChanged("IsDTMFPanelVisible");
            this.ViewModel.notifyPropertyChanged("IsSendContentPanelVisible");
            this.ViewModel.notifyPropertyChanged("IsSettingInCallPanelVisible");
        }

        /// <summary>
        /// Applies only a mute: when IsVideoMute is false nothing happens. The preference write
        /// runs on a new thread, so this returns before the change is applied.
        /// </summary>
        public void ExecuteVideoMuteAction()
        {
            if (ViewModel.IsVideoMute)
            {
                Thread thread = new Thread(changePreferenceItem);
                thread.Start();
            }
        }

        /// <summary>
        /// Flips the view-model flag only; the preference is not written until
        /// ExecuteVideoMuteAction runs.
        /// </summary>
        public void PendingVideoMuteAction()
        {
            ViewModel.IsVideoMute = !ViewModel.IsVideoMute;
        }

        // set video mute on/off
        private void changePreferenceItem()
        {
            // Runs on the thread started by ExecuteVideoMuteAction and reads IsVideoMute there,
            // mapping true to "true" and false to "false".
            PreferenceItem videoMutePref = ModuleContext.Instance.UserPreferenceRetriever.GetPreferenceItem(PreferenceKey.VIDEO_MUTE);
            String confValue = (ViewModel.IsVideoMute) ? "true" : "false";
            // The handler is attached before ChangeValueAndNotify so the change this call raises
            // is forwarded to the VideoMute command.
            videoMutePref.PreferenceItemChanged += new EventHandler<PreferenceValueChangedEventArgs>(preferenceItem_PreferenceItemChanged);
            videoMutePref.ChangeValueAndNotify(confValue, null);
            LogManager.Debug("mute video executed.");
        }

        /// <summary>
        /// Passes the preference change, with its original sender and arguments, to the VideoMute
        /// command of CALLENIACommandManager.
        /// </summary>
        private void preferenceItem_PreferenceItemChanged(object sender, RealPresenceDesktop.Model.Preference.PreferenceValueChangedEventArgs e)
        {
            CALLENIACommandManager.Instance.VideoMute.TriggerPreferenceItemChangedEvent(sender, e);
        }

        private RealPresenceDesktop.ViewModel.TalkingViewToolbarViewModel _viewmodel = null;
        /// <summary>
        /// Read-only access to the view model created in doBinding; it is null before the
        /// constructor reaches doBinding.
        /// </summary>
        public RealPresenceDesktop.ViewModel.TalkingViewToolbarViewModel ViewModel
        {
            get
            {
                return _viewmodel;
            }
            
        }

        /// <summary>
        /// Wraps the Canvas.Left attached property of this control, which positions it only when
        /// its parent is a Canvas; the getter returns NaN until a value is set.
        /// </summary>
        public double X
        {
            get { return Canvas.GetLeft(this); }
            set { Canvas.SetLeft(this, value); }
        }
        /// <summary>
        /// Same as X for Canvas.Top.
        /// </summary>
        public double Y
        {
            get { return Canvas.GetTop(this); }
            set { Canvas.SetTop(this, value); }
        }
    }
}
