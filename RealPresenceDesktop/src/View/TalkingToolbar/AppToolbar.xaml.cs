/*
 * Topmost toolbar window shown while application content is being sent in a call. The constructor
 * creates an AppToolBarViewModel as DataContext, then subscribes to mouse, focus, key and
 * view-model changes, and to content-cover events from the first call session or PPCIP. Cover
 * events switch the panel between a green "shown" look and a red/yellow "covered" look. View-model
 * changes drive teardown: stopContent ends sending, and when IsSendContent turns false, the window
 * closes itself through App.ToolBar and brings the main window back. ShowPreviewWindow and
 * ClosePreviewWindow are paired: the first hides the local video view and saves its earlier state,
 * and the second restores it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Controls;
using System.ComponentModel;
using System.Threading;
using System.Windows.Threading;

using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.ServiceEngine;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.ViewModel.TalkingToolbar;

namespace RealPresenceDesktop.View.TalkingToolbar
{
    /// <summary>
    /// AppToolBar.xaml 的交互逻辑
    /// </summary>
    public partial class AppToolBar : Window
    {
        private delegate void WorkerDelegate();
        /// <summary>
        /// Screen top that setToolbarLayout places the toolbar at.
        /// </summary>
        private double _toolBarTopPos;
        private bool isAnimating = false;
        private bool isShown = false;
        /// <summary>
        /// Set while either Alt key is held. The preview key handlers use it so that Alt+F4 stops
        /// content sharing.
        /// </summary>
        private bool _altKeyDown = false;

        /// <summary>
        /// Border colors for the two cover states, applied through greenBrush and yellowBrush in
        /// ContentCoverChangeStyle.
        /// </summary>
        private static Color rightColor = (Color)ColorConverter.ConvertFromString("#299029");
        private static Color errorColor = (Color)ColorConverter.ConvertFromString("#fa7a14");

        private SolidColorBrush greenBrush = new SolidColorBrush(rightColor); /**< default color of rounded border rectangle */
        private SolidColorBrush yellowBrush = new SolidColorBrush(errorColor);

        /// <summary>
        /// Position used when an existing preview window is shown again; it starts at (0,0).
        /// </summary>
        private Point positionBeforeHide = new Point() { X = 0, Y = 0 };
        private Dictionary<String, Object> contentParam = new Dictionary<String, Object>();

        /// <summary>
        /// Created in AppToolBar_Loaded. They are opened and closed by hand from the button
        /// MouseEnter/MouseLeave handlers.
        /// </summary>
        private ToolTip tooltipVideo = null;
        private ToolTip tooltipMic = null;
        private ToolTip tooltipStopContent = null;

        /// <summary>
        /// Panel backgrounds for the shown and covered states. Fill stretches the fixed-size bitmap
        /// over the whole panel.
        /// </summary>
        private ImageBrush myGreenBrush = new ImageBrush() { Stretch = System.Windows.Media.Stretch.Fill };
        private ImageBrush myRedBrush = new ImageBrush() { Stretch = System.Windows.Media.Stretch.Fill };

        /// <summary>
        /// Null means no saved state. It holds the local view's hidden flag from when the preview
        /// window opened, and is reset to null once that flag is restored on close.
        /// </summary>
        private bool? m_LocalViewHideStatus_before_share = null; // that is useful only when get into content share from P2P video share call

        public AppToolBar()
        {
            InitializeComponent();
            this.Loaded -= AppToolBar_Loaded;
            this.Loaded += new RoutedEventHandler(AppToolBar_Loaded);
            // doBinding must run before registerEvents, which subscribes to
            // ViewModel.PropertyChanged; _viewmodel is null until doBinding sets it.
            doBinding();
            registerEvents();

            // The main window becomes the owner, so WPF keeps this toolbar in front of it.
            Owner = ViewUtils.WPFWindow();

            // The Image only carries each BitmapImage into a brush. Overwriting its Source
            // afterwards leaves the green brush with the first bitmap.
            Image tmpImg = new Image();
            tmpImg.Source = new System.Windows.Media.Imaging.BitmapImage(
                new Uri("pack://application:,,,/Resources/Icons/AppTopbar/normal-info-bar_724x30.png"));
            myGreenBrush.ImageSource = tmpImg.Source;

            tmpImg.Source = new System.Windows.Media.Imaging.BitmapImage(
                new Uri("pack://application:,,,/Resources/Icons/AppTopbar/covered-info-bar_724x30.png"));
            myRedBrush.ImageSource = tmpImg.Source;

        }

        void AppToolBar_Loaded(object sender, RoutedEventArgs e)
        {
            // The native handle exists by the time Loaded fires, so the Alt+Tab hiding gets a real
            // window.
            ViewUtils.HideWindowFromAltTabSelection(new WindowInteropHelper(this).Handle);
            setToolbarLayout();
            Topmost = true;
            Focusable = true;
            Taskbar.Refresh();
            tooltipStopContent = new ToolTip();
            tooltipStopContent.Opened += new RoutedEventHandler(tooltipStopContent_Opened);

            tooltipVideo = new ToolTip();
            tooltipVideo.Opened += new RoutedEventHandler(tooltipVideo_Opened);

            tooltipMic = new ToolTip();
            tooltipMic.Opened += new RoutedEventHandler(tooltipMic_Opened);

            // Must follow the three constructions above, because SetToolTip styles and binds those
            // instances.
            SetToolTip();


            // Starts in the "not covered" look, the same as ContentCoverChangeStyle(false).
            buttonPanel.Background = myGreenBrush;
            this.BorderMsg.BorderBrush = greenBrush;
            this.txtMsg.Content = StringUtils.GetString("CALLENIA_SHOWCONTENTSHARINGMSG");
        }

        private void SetToolTip()
        {
            // set tooltips
            SetToolTipStyle(tooltipVideo);
            tooltipVideo.PlacementTarget = videoMuteButton;

            SetToolTipStyle(tooltipMic);
            tooltipMic.PlacementTarget = micMuteButton;


            SetToolTipStyle(tooltipStopContent);
            // This text is read once from App.Lang, while the video and mic tooltips follow
            // view-model properties through the bindings below.
            tooltipStopContent.Content = (string)App.Lang["CALLENIA_STOPSHARING_BUTTON"];
            tooltipStopContent.PlacementTarget = sendContent;

            // binding
            Binding bd1 = new Binding("VideoTooltip");
            bd1.Mode = BindingMode.TwoWay;
            bd1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Inside a Window, ContentProperty is ContentControl.ContentProperty, which ToolTip
            // also inherits, so this binds the tooltip's content.
            this.tooltipVideo.SetBinding(ContentProperty, bd1);

            Binding bd2 = new Binding("MicTooltip");
            bd2.Mode = BindingMode.TwoWay;
            bd2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.tooltipMic.SetBinding(ContentProperty, bd2);

            Binding bd3 = new Binding("HideConfTooltip");
            bd3.Mode = BindingMode.TwoWay;
            bd3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
        }

        private void SetToolTipStyle(ToolTip tip)
        {
            // Right of the PlacementTarget button. IsOpen starts false and StaysOpen is true, so
            // only the MouseEnter/MouseLeave handlers open and close it.
            tip.Placement = System.Windows.Controls.Primitives.PlacementMode.Right;
            // FindResource throws if no "ToolTipStyle" resource is reachable from this window.
            tip.Style = this.FindResource("ToolTipStyle") as Style;
            tip.HasDropShadow = true;
            tip.IsOpen = false;
            tip.StaysOpen = true;
        }
        private void registerEvents()

        {
            // Each handler is removed before being added, so a repeat call still leaves exactly
            // one subscription. Removing a newly built delegate works because delegates compare
            // equal by target and method.
            this.MouseEnter -= AppToolBar_MouseEnter;
            this.MouseEnter += new System.Windows.Input.MouseEventHandler(AppToolBar_MouseEnter);

            this.MouseLeave -= AppToolBar_MouseLeave;
            this.MouseLeave += new System.Windows.Input.MouseEventHandler(AppToolBar_MouseLeave);

            Deactivated -= AppToolBar_Deactivated;
            Deactivated += new EventHandler(AppToolBar_Deactivated);

            this.LostFocus -= AppToolBar_LostFocus;
            this.LostFocus += new RoutedEventHandler(AppToolBar_LostFocus);

            this.PreviewKeyDown -= new System.Windows.Input.KeyEventHandler(SendContentPreviewWindow_PreviewKeyDown);
            this.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(SendContentPreviewWindow_PreviewKeyDown);
            this.PreviewKeyUp -= new System.Windows.Input.KeyEventHandler(SendContentPreviewWindow_PreviewKeyUp);
            this.PreviewKeyUp += new System.Windows.Input.KeyEventHandler(SendContentPreviewWindow_PreviewKeyUp);

            this.ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            this.ViewModel.PropertyChanged += ViewModel_PropertyChanged;

            // Only the first call session present when the toolbar is built is watched for cover
            // changes. With no session, no cover updates come from here.
            if (ModuleContext.Instance.CallManager.callSessions.Count > 0)
            {
                ModuleContext.Instance.CallManager.callSessions[0].mediaSession.ContentCoverChanged
                                       -= new System.EventHandler<ContentChangedEventArgs>(meidaSession_ContentCoverChanged);
                ModuleContext.Instance.CallManager.callSessions[0].mediaSession.ContentCoverChanged
                    += new System.EventHandler<ContentChangedEventArgs>(meidaSession_ContentCoverChanged);
            }

            // PPCIP status is followed only if PPCIP mode is already on when the toolbar is
            // constructed.
            if (RealPresenceDesktop.ViewModel.PPCIPViewModel.Instance.IsInPPCIPMode)
            {
                RealPresenceDesktop.ViewModel.PPCIPViewModel.Instance.PPCIPStatusChanged -= new RealPresenceDesktop.ViewModel.PPCIPStatusCallback(onPPCIPStatusChanged);
                RealPresenceDesktop.ViewModel.PPCIPViewModel.Instance.PPCIPStatusChanged += new RealPresenceDesktop.ViewModel.PPCIPStatusCallback(onPPCIPStatusChanged);
            }
        }

        void onPPCIPStatusChanged(RealPresenceDesktop.ViewModel.PPCIPStatus status, RealPresenceDesktop.ViewModel.PPCIPStatusChangeReason reason)
        {
            // Only the PLAYING status changes the look. A COVERED reason gives the covered style,
            // and any other reason while playing restores the normal one.
            if (status == RealPresenceDesktop.ViewModel.PPCIPStatus.PPCIP_STAT_PLAYING)
            {
                ContentCoverChangeStyle(reason == RealPresenceDesktop.ViewModel.PPCIPStatusChangeReason.PPCIP_CONTENT_COVERED);
            }
        }

        /* That one is for content share among p2p video call */
        public void meidaSession_ContentCoverChanged(object send, ContentChangedEventArgs e)
        {
            // ChangeFlag true means the shared content is covered.
            ContentCoverChangeStyle(e.ChangeFlag);
        }

        private void ContentCoverChangeStyle(bool covered)
        {
            // Background image, border brush and message text always switch together, so the three
            // never show mixed states.
            if (covered)
            {
                this.buttonPanel.Background = myRedBrush;
                this.BorderMsg.BorderBrush = yellowBrush;
                this.txtMsg.Content = StringUtils.GetString("CALLENIA_BLOCKCONTENTSHARINGMSG");
            }
            else
            {
                this.buttonPanel.Background = myGreenBrush;
                this.BorderMsg.BorderBrush = greenBrush;
                this.txtMsg.Content = StringUtils.GetString("CALLENIA_SHOWCONTENTSHARINGMSG");
            }
        }

        internal void SendContentPreviewWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // While Alt is held, WPF reports keys as Key.System with the real key in SystemKey;
            // that is why Alt and F4 are read from SystemKey.
            if (e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt)
            {
                _altKeyDown = true;
            }
            else if (e.SystemKey == Key.F4 && _altKeyDown)
            {

                // e.Handled is not set, so after sharing stops the key still goes through normal
                // processing.
                stopContent();
            }
        }

        internal void SendContentPreviewWindow_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt)
            {
                _altKeyDown = false;
            }
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            LogManager.Debug("AppToolBar::ViewModel_PropertyChanged Enter -- e.PropertyName:{0}", e.PropertyName);
            switch (e.PropertyName)
            {
                case "IsApplicationContentClosed":
                    // The view model reports that the shared application closed, so sending is
                    // stopped.
                    stopContent();
                    break;
                case "CallStatus":
                    if (CallStatus == Model.Call.CallStatus.disconnected)
                    {
                        // While still sending, only stopContent runs here. The IsSendContent case
                        // below closes the toolbar once that property reports false.
                        if (IsSendContent)
                        {
                            stopContent();
                        }
                        else
                        {
                            // Not sending, so the toolbar is torn down directly and the main
                            // window is shown again.
                            ViewUtils.ShowPanelInSideBar("shareAppsView", false);
                            closeAppToolbar();
                            showMainPanel();
                        }
                    }
                    break;
                case "IsSendContent":
                    if (!IsSendContent)
                    {
                        // In PPCIP mode the share-apps panel is shown again only while still
                        // connected; in PPCIP mode without a connection, the panel is left as it
                        // is.
                        if (RealPresenceDesktop.ViewModel.PPCIPViewModel.Instance.IsInPPCIPMode)
                        {
                            if (RealPresenceDesktop.ViewModel.PPCIPViewModel.Instance.IsPPCIPConnected)
                                ViewUtils.ShowPanelInSideBar("shareAppsView", true);
                        }
                        else
                        {
                            ViewUtils.ShowPanelInSideBar("shareAppsView", false);
                        }
                        // closeAppToolbar closes App.ToolBar, so it assumes this window is the one
                        // stored there.
                        closeAppToolbar();
                        showMainPanel();

                    }

                    break;
                case "IsVideoMute":
                    break;
                case "IsMicMute":
                    break;
                default:
                    break;
            }
            LogManager.Debug("AppToolBar::ViewModel_PropertyChanged Exit");
        }

        private void doBinding()
        {
            // The same instance serves XAML bindings through DataContext and code through
            // _viewmodel.
            AppToolBarViewModel talkingToolbarVM = new AppToolBarViewModel();

            this.DataContext = talkingToolbarVM;
            this._viewmodel = talkingToolbarVM;
        }

        #region Event handlers
        void AppToolBar_MouseEnter(object sender, MouseEventArgs e)
        {
            DispatcherTimer timer = ViewUtils.WPFWindow().siderBar.shareAppsView.DrawingObject.refreshTimer;
            // While the pointer is over the toolbar, the refresh timer for the shared-window
            // border drawing is paused, but only if borders are drawn. MouseLeave restarts it
            // under the same test.
            if (ViewUtils.WPFWindow().siderBar.shareAppsView.DrawingObject.HasBorders && timer != null)
            {
                timer.Stop();
                LogManager.Info("Mouse entered AppToolBar, stopped ViewUtils.WPFWindow().siderBar.shareAppsView.DrawingObject.refreshTimer");
            }
        }

        void AppToolBar_MouseLeave(object sender, MouseEventArgs e)
        {
            DispatcherTimer timer = ViewUtils.WPFWindow().siderBar.shareAppsView.DrawingObject.refreshTimer;
            if (ViewUtils.WPFWindow().siderBar.shareAppsView.DrawingObject.HasBorders && timer != null)
            {
                timer.Start();
                LogManager.Info("Mouse leaved AppToolBar, started ViewUtils.WPFWindow().siderBar.shareAppsView.DrawingObject.refreshTimer");
            }
        }

        void AppToolBar_LostFocus(object sender, RoutedEventArgs e)
        {
            // Topmost is set again whenever focus leaves or the window is deactivated.
            Topmost = true;
        }

        void AppToolBar_Deactivated(object sender, EventArgs e)
        {
            Topmost = true;
        }

        #endregion

        private void setToolbarLayout()
        {
            Rect rc;
            // On the primary screen, WorkArea is used; it already leaves out the taskbar and is in
            // WPF units. Other screens give pixel bounds, which are converted to WPF coordinates.
            if (DeviceUtils.GetScreen(ViewUtils.MainWindowHandlePtr).Primary)
            {
                rc = SystemParameters.WorkArea;
            }
            else
            {
                System.Drawing.Rectangle rect = DeviceUtils.GetScreenBounds(ViewUtils.MainWindowHandlePtr);
                rc = new Rect(rect.X, rect.Y, rect.Width, rect.Height);
                ViewUtils.ConvertCoordinates(rc, out rc);
            }

            // Centers a 640-wide span horizontally. For a 1920-wide work area at Left 0, Left =
            // (1920 - 640) / 2 = 640.
            Left = rc.Left + (rc.Width - 640) / 2;
            Top = _toolBarTopPos = rc.Top;
        }

        /// <summary>
        /// Close the toolbar
        /// </summary>
        private void closeAppToolbar()
        {
            LogManager.Debug("AppToolBar::closeAppToolbar Enter");
            // The preview window is closed first, which also restores the local view, before the
            // view model is unhooked and the window closed.
            ClosePreviewWindow();
            App.ToolBar.ViewModel.UnRegisterEvents();
            App.ToolBar.Close();
            // Clearing the static reference is what lets a later share create a fresh toolbar.
            App.ToolBar = null;
            LogManager.Debug("AppToolBar::closeAppToolbar Exit");
        }

        private void stopContent()
        {
            LogManager.Debug("AppToolBar::stopContent Enter");
            // PPCIP playback takes precedence. Otherwise, the first call session's media session
            // stops sending. With neither, only the sidebar panel is hidden.
            if (RealPresenceDesktop.ViewModel.PPCIPViewModel.Instance.IsPPCIPPlaying)
            {
                RealPresenceDesktop.ViewModel.PPCIPViewModel.Instance.StopPlayContent();
            }
            else if (ModuleContext.Instance.CallManager.callSessions.Count > 0)
            {
                IMediaSession mediaSession = ModuleContext.Instance.CallManager.callSessions[0].mediaSession;
                mediaSession.SendContent(false, null, "");
            }
            // Runs in every case, so the share-apps panel always goes away.
            ViewUtils.ShowPanelInSideBar("shareAppsView", false);
            LogManager.Debug("AppToolBar::stopContent Exit");
        }

        public void stopContent_Click(object sender, RoutedEventArgs e)
        {
            stopContent();
        }

        private void showMainPanel()
        {
            LogManager.Debug("AppToolBar::showMainPanel Enter");
            WPFWindow wnd = ViewUtils.WPFWindow();
            if (wnd == null)
            {
                LogManager.Error("The main window is not exist while calling showMainPanel()");
                return;
            }

            // Restored from minimized before being made visible and activated, so it does not
            // reappear only as a taskbar entry.
            if (wnd.WindowState == WindowState.Minimized)
            {
                wnd.WindowState = WindowState.Normal;
            }
            wnd.Visibility = System.Windows.Visibility.Visible;

            wnd.Activate();

            wnd.ShowInTaskbar = true;

            // Focus does nothing on an element that is not Focusable, so that flag is set first.
            if (!wnd.Focusable)
            {
                wnd.Focusable = true;
            }
            wnd.Focus();
            LogManager.Debug("AppToolBar::showMainPanel Exit");
        }

        #region mouseEvent
        private void micMuteButton_MouseEnter(object sender, RoutedEventArgs e)
        {
            // Opens the tooltip directly; SetToolTipStyle left it closed with StaysOpen set.
            tooltipMic.IsOpen = true;
        }

        private void micMuteButton_MouseLeave(object sender, RoutedEventArgs e)
        {
            tooltipMic.IsOpen = false;
        }

        private void videoMuteButton_MouseEnter(object sender, RoutedEventArgs e)
        {
            tooltipVideo.IsOpen = true;
        }

        private void videoMuteButton_MouseLeave(object sender, RoutedEventArgs e)
        {
            tooltipVideo.IsOpen = false;
        }

        private void sendContent_MouseEnter(object sender, RoutedEventArgs e)
        {
            tooltipStopContent.IsOpen = true;
        }

        private void sendContent_MouseLeave(object sender, RoutedEventArgs e)
        {
            tooltipStopContent.IsOpen = false;
        }
        #endregion

        #region MouseHoverOpen
        public void tooltipStopContent_Opened(object sender, RoutedEventArgs e)
        {
            //make tooltip diplaying being delayed for 0.250 seconds.
            System.Threading.Thread.Sleep(250);
        }

        public void tooltipVideo_Opened(object sender, RoutedEventArgs e)
        {
            //make tooltip diplaying being delayed for 0.250 seconds.
            System.Threading.Thread.Sleep(250);
        }

        public void tooltipMic_Opened(object sender, RoutedEventArgs e)
        {
            //make tooltip diplaying being delayed for 0.250 seconds.
            System.Threading.Thread.Sleep(250);
        }
        #endregion
        /// <summary>
        /// Null until doBinding runs in the constructor.
        /// </summary>
        public AppToolBarViewModel ViewModel
        {
            get
            {
                return _viewmodel;
            }
        }

        /// <summary>
        /// Both this and IsSendContent read through to the view model, so they reflect its current
        /// state on every call.
        /// </summary>
        public CallStatus CallStatus
        {
            get { return this.ViewModel.CallStatus; }
        }

        public bool IsSendContent
        {
            get { return this.ViewModel.IsSendContent; }
        }

        /// <summary>
        /// Set by ShowPreviewWindow and cleared by ClosePreviewWindow.
        /// </summary>
        public bool IsPreviewWindowShow
        {
            get;
            set;
        }

        public SendContentPreviewWindow PreviewWindow
        {
            get
            {
                return previewWindow;
            }
            set
            {
                previewWindow = value;
            }
        }

        private void HideLocaViewOnShareContent(bool IsGotoShareStart)
        {
            // Does nothing while PPCIP is connected or playing, or when there is no call session.
            if (
                RealPresenceDesktop.ViewModel.PPCIPViewModel.Instance.IsPPCIPConnected
                || RealPresenceDesktop.ViewModel.PPCIPViewModel.Instance.IsPPCIPPlaying
                )
            {
                return;
            }

            if (ModuleContext.Instance.CallManager.callSessions.Count <= 0)
            {
                return;
            }

            MediaSession mediaSession = (MediaSession)ModuleContext.Instance.CallManager.callSessions[0].mediaSession;
            if (IsGotoShareStart)
            {
                // Only the first start saves the state. A second start without an end in between
                // just logs, and the first saved value is kept.
                if (!m_LocalViewHideStatus_before_share.HasValue)
                {
                    // Example: the local view is visible (false), so false is saved and the view
                    // is hidden. The matching end restores false and resets the field to null.
                    m_LocalViewHideStatus_before_share = mediaSession.IsLocalViewHide;
                    mediaSession.SetLocalViewHide(true);
                }
                else
                {
                    LogManager.Debug("[localviewhide] When get into content share, m_LocalViewHideStatus_before_share status have error!\n");
                }
            }
            else
            {
                // An end without a saved state only logs, leaving the local view untouched.
                if (m_LocalViewHideStatus_before_share.HasValue)
                {
                    mediaSession.SetLocalViewHide(m_LocalViewHideStatus_before_share.Value);
                    m_LocalViewHideStatus_before_share = null;
                }
                else
                {
                    LogManager.Debug("[localviewhide] When get out content share, m_LocalViewHideStatus_before_share status have error!\n");
                }
            }
        }

        public void ClosePreviewWindow()
        {
            LogManager.Debug("AppToolBar::ClosePreviewWindow Enter");
            if (PreviewWindow != null)
            {
                // WantClose is set before Close so the preview window can tell that the close is
                // deliberate. The reference is then dropped, so the next ShowPreviewWindow builds
                // a new window.
                PreviewWindow.WantClose = true;
                PreviewWindow.Close();
                PreviewWindow = null;
            }
            IsPreviewWindowShow = false;
            LogManager.Debug("AppToolBar::ClosePreviewWindow Exit");

            // Runs even when no preview window existed, so the local view is restored whenever a
            // saved state is present.
            HideLocaViewOnShareContent(false);
        }

        public void ShowPreviewWindow()
        {
            LogManager.Debug("AppToolBar::ShowPreviewWindow enter");
            if (PreviewWindow == null)
            {
                LogManager.Debug("currently there's no preview window, create new preview window.");
                PreviewWindow = new SendContentPreviewWindow();

                // The frame sizes are in pixels and are scaled to WPF units by 96 / DPI. For
                // example, 8 + 8 px of side borders at 144 DPI gives 16 * 96 / 144 ≈ 10.7, so the
                // width is ≈ 330.7 for a 320-wide client area.
                double windowBoderWidth = (ViewUtils.WindowFrameSize(WindowFrameSizeIndex.LeftBorder) + ViewUtils.WindowFrameSize(WindowFrameSizeIndex.RightBorder)) * 96 / ViewUtils.CurrentDPI;
                PreviewWindow.Width = 320 + windowBoderWidth;

                double windowBoderHeight = (ViewUtils.WindowFrameSize(WindowFrameSizeIndex.TopBorder) + ViewUtils.WindowFrameSize(WindowFrameSizeIndex.BottomBorder) + ViewUtils.WindowFrameSize(WindowFrameSizeIndex.CaptionBar)) * 96 / ViewUtils.CurrentDPI;
                PreviewWindow.Height = 180 + windowBoderHeight;
                Rect rc;
                if (DeviceUtils.GetScreen(ViewUtils.MainWindowHandlePtr).Primary)
                {
                    rc = SystemParameters.WorkArea;
                }
                else
                {
                    System.Drawing.Rectangle rect = DeviceUtils.GetScreenBounds(ViewUtils.MainWindowHandlePtr);
                    rc = new Rect(rect.X, rect.Y, rect.Width, rect.Height);
                    ViewUtils.ConvertCoordinates(rc, out rc);
                }

                PreviewWindow.WindowStartupLocation = WindowStartupLocation.Manual;
                // The window goes against the right edge, centered vertically. With a 1920x1040
                // work area at (0,0) and a height of 210, Left = 1710 and Top = (1040 - 210) / 2 =
                // 415.
                PreviewWindow.Left = rc.Left + rc.Width - PreviewWindow.Width;
                PreviewWindow.Top = rc.Top + (rc.Height - PreviewWindow.Height) / 2;
                PreviewWindow.WindowState = WindowState.Normal;
                LogManager.Debug("new preview window size x:{0}, y:{1}, width:{2},height:{3}", PreviewWindow.Left, PreviewWindow.Top, PreviewWindow.Width, PreviewWindow.Height);
            }
            else
            {
                // A window that already exists is shown again at positionBeforeHide instead of
                // being placed from scratch.
                PreviewWindow.Left = positionBeforeHide.X;
                PreviewWindow.Top = positionBeforeHide.Y;
            }

            PreviewWindow.Show();
            IsPreviewWindowShow = true;
            LogManager.Debug("AppToolBar::ShowPreviewWindow exit");
            // The local view is hidden only after the preview is shown, and ClosePreviewWindow
            // undoes this.
            HideLocaViewOnShareContent(true);
        }

        private AppToolBarViewModel _viewmodel = null;
        private SendContentPreviewWindow previewWindow = null;
    }
}
