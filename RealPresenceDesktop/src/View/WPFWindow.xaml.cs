using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.Model.MediaControl;
using RealPresenceDesktop.Model.Preference;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.View.Licence;
using RealPresenceDesktop.ViewModel;

namespace RealPresenceDesktop.View
{
    /// <summary>
    /// The main window: video area, side bar, in-call toolbar, status bar and the central panels
    /// (settings, sign-in, licence, server connection). The media processor draws the video
    /// streams of a call, and the self view when idle, into this window's videoGridCell area.
    /// </summary>
    public partial class WPFWindow : Window
    {
        private WPFWindowViewModel _viewModel;
        private System.Windows.Forms.NotifyIcon _trayIcon;
        private IncomingCallPopupWindow _incomingCallPopup = null;

        /// <summary>
        /// Set by ViewUtils.LaunchLicenceView while a licence notice is on the root canvas.
        /// </summary>
        public LicencePanel licencePanel = null;

        /// <summary>
        /// Created by the status bar on first use and kept here so only one exists.
        /// </summary>
        public ServerConnectionInformationPanel serverConnectionInfoPanel = null;

        /// <summary>
        /// Missed incoming calls shown on the taskbar button; the dial pad view clears it.
        /// </summary>
        public int _incomingCallMissedCount = 0;

        public WPFWindow()
        {
            // Controls built by InitializeComponent reach this window and its view model through
            // ViewUtils in their constructors.
            _viewModel = new WPFWindowViewModel();
            ViewUtils.mainWindow = this;
            InitializeComponent();
            DataContext = _viewModel;
            Title = NativeMethods.processWindowName;

            _trayIcon = new System.Windows.Forms.NotifyIcon();
            _trayIcon.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Assembly.GetEntryAssembly().Location);
            _trayIcon.Text = Title;
            _trayIcon.DoubleClick += delegate(object sender, EventArgs e) { restoreWindow(); };
            ShowTrayIcon(true);

            registerEvents();
        }

        private void registerEvents()
        {
            _viewModel.LayoutPropertyChanged += ViewModel_LayoutPropertyChanged;
            ModuleContext.Instance.CallManager.callSessions.CollectionChanged += callSessions_CollectionChanged;
            siderBar.MainPanel.ViewModel.PropertyChanged += DialPadViewModel_PropertyChanged;
            videoGridCell.SizeChanged += delegate(object sender, SizeChangedEventArgs e) { AdjustVideoPosition(); };

            this.Loaded += WPFWindow_Loaded;
            this.SourceInitialized += WPFWindow_SourceInitialized;
            this.StateChanged += WPFWindow_StateChanged;
            this.IsVisibleChanged += WPFWindow_IsVisibleChanged;
            this.Closed += WPFWindow_Closed;
        }

        #region Properties

        public WPFWindowViewModel ViewModel
        {
            get { return _viewModel; }
        }

        public UIElement CentralPanel
        {
            get { return _viewModel.CentralPanel; }
            set { _viewModel.CentralPanel = value; }
        }

        public UIElement NeedsToRestoredCentralPanel
        {
            get { return _viewModel.NeedsToRestoredCentralPanel; }
            set { _viewModel.NeedsToRestoredCentralPanel = value; }
        }

        /// <summary>
        /// True while the camera settings show the self view in their own preview.
        /// </summary>
        public bool InPreviewMode
        {
            get { return _viewModel.InPreviewMode; }
            set { _viewModel.InPreviewMode = value; }
        }

        public bool IsOriginalFullScreen
        {
            get { return _viewModel.IsOriginalFullScreen; }
        }

        /// <summary>
        /// Set when this window answered the current call by itself; the in-call toolbar then
        /// mutes video and microphone as the auto-answer preferences say.
        /// </summary>
        public bool IsAutoAnswerVideoMute
        {
            get;
            private set;
        }

        public bool IsAutoAnswerAudioMute
        {
            get;
            private set;
        }

        /// <summary>
        /// True while the window fills the whole screen.
        /// </summary>
        public bool Immersed
        {
            get { return WindowState == WindowState.Maximized; }
        }

        #endregion

        #region Window

        public void restoreWindow()
        {
            Show();
            if (WindowState == WindowState.Minimized)
            {
                WindowState = WindowState.Normal;
            }
            Activate();
        }

        public void ShowTrayIcon(bool show)
        {
            _trayIcon.Visible = show;
        }

        public void HideForUpdate()
        {
            Hide();
            ShowTrayIcon(false);
        }

        public void ResumeFromUpdate()
        {
            restoreWindow();
        }

        private void WPFWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The self view fills the video area while there is no call.
            MediaController.Instance().PlayStreamOn("", "local_people", ViewUtils.MainWindowHandle);
            AdjustVideoPosition();
            if (CentralPanel == null)
            {
                DeviceUtils.ShowLocalVideo();
            }
        }

        /// <summary>
        /// A second start of the program sends its call link as WM_COPYDATA, broadcasts WM_SHOWME
        /// and exits; this window places the call and comes forward.
        /// </summary>
        private void WPFWindow_SourceInitialized(object sender, EventArgs e)
        {
            HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(WndProc);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == NativeMethods.WM_SHOWME)
            {
                restoreWindow();
                handled = true;
            }
            else if (msg == NativeMethods.WM_COPYDATA)
            {
                NativeMethods.COPYDATASTRUCT data = (NativeMethods.COPYDATASTRUCT)Marshal.PtrToStructure(lParam, typeof(NativeMethods.COPYDATASTRUCT));
                string link = Marshal.PtrToStringUni(data.lpData);
                // Placed after the sender is released, as placing waits on the engine.
                Dispatcher.BeginInvoke(new Action(delegate { ModuleContext.Instance.PlaceCallAssistant.PlaceCallLink(link); }));
                handled = true;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// ViewUtils.MaximizeWindows drops the frame to cover the screen; it comes back on restore.
        /// </summary>
        private void WPFWindow_StateChanged(object sender, EventArgs e)
        {
            if (WindowState == WindowState.Normal)
            {
                WindowStyle = WindowStyle.SingleBorderWindow;
            }
        }

        /// <summary>
        /// Content sharing and updates hide the window together with its tray icon; the icon
        /// returns with the window.
        /// </summary>
        private void WPFWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible)
            {
                ShowTrayIcon(true);
            }
        }

        private void WPFWindow_Closed(object sender, EventArgs e)
        {
            _trayIcon.Dispose();
        }

        private void DialPadViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IncomingCallMissedCount")
            {
                _incomingCallMissedCount = siderBar.MainPanel.ViewModel.IncomingCallMissedCount;
                TaskbarItemInfo.Overlay = (_incomingCallMissedCount > 0) ? missedCallBadge(_incomingCallMissedCount) : null;
            }
        }

        /// <summary>
        /// A small red disc with the count, for the taskbar button.
        /// </summary>
        private ImageSource missedCallBadge(int count)
        {
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext dc = visual.RenderOpen())
            {
                dc.DrawEllipse(Brushes.Red, null, new Point(8, 8), 8, 8);
                FormattedText text = new FormattedText(count.ToString(), CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                    new Typeface("Segoe UI"), 10, Brushes.White, 1.0);
                dc.DrawText(text, new Point(8 - text.Width / 2, 8 - text.Height / 2));
            }
            RenderTargetBitmap bitmap = new RenderTargetBitmap(16, 16, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            return bitmap;
        }

        #endregion

        #region Calls

        private void callSessions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (ICallSession session in e.NewItems)
                {
                    session.callStatusChanged += callSession_callStatusChanged;
                    session.mediaSession.streams.CollectionChanged += streams_CollectionChanged;
                    // A session that is already ringing in raises no status change for it.
                    if (session.callStatus == CallStatus.incomingCall)
                    {
                        callSession_callStatusChanged(session, null);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (ICallSession session in e.OldItems)
                {
                    session.callStatusChanged -= callSession_callStatusChanged;
                    session.mediaSession.streams.CollectionChanged -= streams_CollectionChanged;
                }
                // The self view comes back once the last call is gone.
                if (ModuleContext.Instance.CallManager.callSessions.Count == 0 && CentralPanel == null)
                {
                    DeviceUtils.ShowLocalVideo();
                }
            }
        }

        private void callSession_callStatusChanged(object sender, EventArgs e)
        {
            ICallSession session = sender as ICallSession;
            if (session.callStatus != CallStatus.incomingCall && _incomingCallPopup != null)
            {
                _incomingCallPopup.Close();
                _incomingCallPopup = null;
            }

            switch (session.callStatus)
            {
                case CallStatus.incomingCall:
                    onIncomingCall(session);
                    break;
                case CallStatus.closed:
                    IsAutoAnswerVideoMute = false;
                    IsAutoAnswerAudioMute = false;
                    break;
            }
        }

        /// <summary>
        /// With auto-answer on, the call is accepted at once; otherwise, when this window is out of
        /// sight, a popup announces the call.
        /// </summary>
        private void onIncomingCall(ICallSession session)
        {
            ISettingRetriever preferences = ModuleContext.Instance.UserPreferenceRetriever;
            if (bool.Parse(preferences.GetPreferenceValue(PreferenceKey.AUTOANSWER)))
            {
                IsAutoAnswerVideoMute = bool.Parse(preferences.GetPreferenceValue(PreferenceKey.AUTO_ANSWER_VIDEO_MUTE));
                IsAutoAnswerAudioMute = bool.Parse(preferences.GetPreferenceValue(PreferenceKey.AUTO_ANSWER_AUDIO_MUTE));
                // Accepted after every listener has seen the call ringing in.
                Dispatcher.BeginInvoke(new Action(session.acceptCall));
            }
            else if (WindowState == WindowState.Minimized || !IsVisible)
            {
                _incomingCallPopup = new IncomingCallPopupWindow();
                _incomingCallPopup.Show();
            }
        }

        #endregion

        #region Video

        private void streams_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            IMediaControl mediaControl = MediaController.Instance();
            if (e.NewItems != null)
            {
                foreach (VideoStream stream in e.NewItems)
                {
                    ICallSession session = sessionOf(stream);
                    if (session != null)
                    {
                        stream.ResolutionChanged += stream_ResolutionChanged;
                        mediaControl.PlayStreamOn(session.terminalId, stream.name, ViewUtils.MainWindowHandle);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (VideoStream stream in e.OldItems)
                {
                    stream.ResolutionChanged -= stream_ResolutionChanged;
                    ICallSession session = sessionOf(stream);
                    if (session != null)
                    {
                        mediaControl.StopStream(session.terminalId, stream.name);
                    }
                }
            }
            AdjustVideoPosition();
        }

        private void stream_ResolutionChanged(object sender, EventArgs e)
        {
            AdjustVideoPosition();
        }

        private ICallSession sessionOf(VideoStream stream)
        {
            foreach (ICallSession session in ModuleContext.Instance.CallManager.callSessions)
            {
                if (session.callId == stream.callID)
                {
                    return session;
                }
            }
            return null;
        }

        private void ViewModel_LayoutPropertyChanged(object sender, LayoutPropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CentralPanel":
                    // The media processor would draw over a panel, so the self view gives way to
                    // it, except when the camera settings show it in their own preview.
                    if (e.NewCentralPanel != null)
                    {
                        if (!InPreviewMode)
                        {
                            DeviceUtils.HideLocalVideo();
                        }
                    }
                    else if (ModuleContext.Instance.CallManager.callSessions.Count == 0)
                    {
                        DeviceUtils.ShowLocalVideo();
                    }
                    break;
                case "IsShowPIP":
                    MediaController.Instance().SetVideoState(XMLAPI.schema.WindowId.Pip, e.NewIsShowPIP ? XMLAPI.schema.WindowState.Open : XMLAPI.schema.WindowState.Closed);
                    break;
                case "IsFullScreen":
                    AdjustVideoPosition();
                    break;
            }
        }

        /// <summary>
        /// Places every stream in the video area: content (or else the far end) in the middle, the
        /// far end in the top right corner while content is shown, the picture-in-picture in the
        /// bottom right corner. Out of full-screen layout the middle picture keeps its aspect
        /// ratio. The self view fills the area unless the camera settings hold it.
        /// </summary>
        public void AdjustVideoPosition()
        {
            Rect cell = new Rect(videoGridCell.TranslatePoint(new Point(0, 0), this), new Size(videoGridCell.ActualWidth, videoGridCell.ActualHeight));
            Rect topCorner = new Rect(cell.X + cell.Width * 3 / 4, cell.Y, cell.Width / 4, cell.Height / 4);
            Rect bottomCorner = new Rect(cell.X + cell.Width * 3 / 4, cell.Y + cell.Height * 3 / 4, cell.Width / 4, cell.Height / 4);

            foreach (ICallSession session in ModuleContext.Instance.CallManager.callSessions)
            {
                bool hasContent = false;
                foreach (VideoStream stream in session.mediaSession.streams)
                {
                    hasContent = hasContent || stream.name == "remote_content";
                }
                foreach (VideoStream stream in session.mediaSession.streams)
                {
                    switch (stream.name)
                    {
                        case "remote_people":
                            moveVideo(session.terminalId, (int)XMLAPI.schema.WindowId.RemotePeople, hasContent ? topCorner : mainVideoRect(cell, stream));
                            break;
                        case "remote_content":
                            moveVideo(session.terminalId, (int)XMLAPI.schema.WindowId.RemoteContent, mainVideoRect(cell, stream));
                            break;
                        case "pip_video":
                            moveVideo(session.terminalId, (int)XMLAPI.schema.WindowId.Pip, bottomCorner);
                            break;
                    }
                }
            }

            if (!InPreviewMode)
            {
                moveVideo("", (int)XMLAPI.schema.WindowId.LocalPeople, cell);
            }
        }

        private Rect mainVideoRect(Rect cell, VideoStream stream)
        {
            if (_viewModel.IsFullScreen || stream.Resolution.Width <= 0 || stream.Resolution.Height <= 0)
            {
                return cell;
            }
            double scale = Math.Min(cell.Width / stream.Resolution.Width, cell.Height / stream.Resolution.Height);
            double width = stream.Resolution.Width * scale;
            double height = stream.Resolution.Height * scale;
            return new Rect(cell.X + (cell.Width - width) / 2, cell.Y + (cell.Height - height) / 2, width, height);
        }

        /// <summary>
        /// Window types are WindowId numbers. The media processor takes device pixels.
        /// </summary>
        private void moveVideo(string terminalId, int windowType, Rect rect)
        {
            Rect pixels = new Rect();
            ViewUtils.ConvertCoordinatesBack(rect, ref pixels);
            MediaController.Instance().MoveVideoPosition(terminalId, windowType, (int)pixels.X, (int)pixels.Y, (int)pixels.Width, (int)pixels.Height);
        }

        #endregion
    }
}
