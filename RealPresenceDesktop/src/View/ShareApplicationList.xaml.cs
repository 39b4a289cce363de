/*
 * Lets the user pick an application window or a monitor and share it as content, either through a
 * PPCIP connection when one is up or through the first call session's media session otherwise. A
 * click records what is pending (the chosen application, or the monitor index with the application
 * cleared), plus the target screen and the main window's screen, and then asks to start or toggle
 * sharing. Once sharing is actually confirmed, through a PPCIP playing status or a
 * SendContentChanged event, responseToContentSending draws a monitor border or brings the
 * application forward, locks the lists and shows the stop button. If the target sits on the main
 * window's screen, it also hides this panel and the main window. Each time the panel becomes
 * visible it re-subscribes to those events and syncs the button and list state with the current
 * sharing status.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.Model.Call;
using System.Threading;
using RealPresenceDesktop.ViewModel;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using RealPresenceDesktop.View.TalkingToolbar;
using System.ComponentModel;
using System.Windows.Media;
using WinForms = System.Windows.Forms;

namespace RealPresenceDesktop.View
{
    /// <summary>
    /// Interaction logic for shareApplicationList.xaml
    /// </summary>
    public partial class ShareApplicationList : UserControl
    {
        //view model                    
        public SharedApplicationViewModel _viewModel = new SharedApplicationViewModel();
        private Dictionary<string, object> contentParam = new Dictionary<string, object>();
        /// <summary>
        /// True when the shared target is on a different screen than the main window. Both click
        /// handlers set it, and responseToContentSending resets it to false when the screens match.
        /// </summary>
        private bool m_bShareInSecondScreen = false;
        /// <summary>
        /// HWND of the last shared application, written as a decimal string. The stop button passes
        /// it back to SendContent.
        /// </summary>
        private String windowIds = "";
        /// <summary>
        /// Transparent overlay showing a monitor's number. It is created on mouse enter over a
        /// monitor item and closed on mouse leave.
        /// </summary>
        private Window win = null;
        private ToolTip tooltip = new ToolTip();
        /// <summary>
        /// Draws the border around a shared monitor. It is cleared whenever sharing stops, and
        /// while its Drawed flag is set, monitor clicks are ignored.
        /// </summary>
        private DrawingOnScreen drawingObject = new DrawingOnScreen ();
        /// <summary>
        /// Index of the chosen monitor in the monitor list, also used to index DeviceUtils screens
        /// and displays. It stays -1 until a monitor is clicked.
        /// </summary>
        private int sendMonitorContentIndex = -1;
        /// <summary>
        /// Application chosen for sharing. Null means a monitor is being shared, which makes
        /// responseToContentSending draw a border instead of bringing a window to front. A monitor
        /// click resets it to null.
        /// </summary>
        private ApplicationInfo pendingSendAppContentInfo = null;
        private Thread refreshAppsThread = null;
        /// <summary>
        /// Screen holding the share target (application window or chosen monitor).
        /// </summary>
        private WinForms.Screen screen;
        /// <summary>
        /// Screen holding the main window. It stays null until the first selection, which keeps
        /// responseToContentSending from hiding anything before then.
        /// </summary>
        private WinForms.Screen appScreen = null;
        public string WindowIds
        {
            get { return windowIds; }
            set { windowIds = value; }
        }
        public DrawingOnScreen DrawingObject
        {
            get { return drawingObject; }
        }
        public bool IsShareInSecondScreen
        {
            get { return m_bShareInSecondScreen; }
            set { m_bShareInSecondScreen = value; }
        }
        /// <summary>
        /// Bindings resolve against _viewModel. The tooltip is placed relative to sharedAppsList,
        /// so the offsets set in sharedAppsList_MouseMove are list coordinates. IsVisibleChanged is
        /// only hooked once the control has loaded.
        /// </summary>
        public ShareApplicationList()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(ShareApplicationList_Loaded);
            this.DataContext = this._viewModel;
            tooltip.PlacementTarget = sharedAppsList;
            tooltip.Placement = System.Windows.Controls.Primitives.PlacementMode.Relative;
            _viewModel.PropertyChanged += new PropertyChangedEventHandler(_viewModel_PropertyChanged);
        }

        /// <summary>
        /// Reacts to monitor list changes, for example a monitor being unplugged. If content is
        /// being sent and the selected index now falls past the end of the list (index 1 selected
        /// with only one monitor left), sending is stopped.
        /// </summary>
        void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "MonitorList")
            {
                if (ModuleContext.Instance.CallManager.callSessions.Count > 0
                    && ModuleContext.Instance.CallManager.callSessions[0].mediaSession.IsSendingContent)
                {
                    if (this.MonitorList_ListView.SelectedIndex >= _viewModel.MonitorList.Count)
                    {
                        IMediaSession mediaSession = ModuleContext.Instance.CallManager.callSessions[0].mediaSession;
                        LogManager.Debug(">>>>>>Second monitor is pulled off, Stop send content.");
                        mediaSession.SendContent(false, null, "");
                    }
                }
                // PPCIP playback is stopped on every monitor list change, whatever the selection.
                if (PPCIPViewModel.Instance.IsPPCIPPlaying)
                {
                    PPCIPViewModel.Instance.StopPlayContent();
                }
            }
        }

        void ShareApplicationList_Loaded(object sender, RoutedEventArgs e)
        {
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(ShareApplicationList_IsVisibleChanged);
        }

        /// <summary>
        /// Only PLAYING with reason PPCIP_OK completes the share. PLAYING with any other reason
        /// does nothing, and every other status clears the monitor border.
        /// </summary>
        void onPPCIPStatusChanged(PPCIPStatus status, PPCIPStatusChangeReason reason)
        {
            if (status == PPCIPStatus.PPCIP_STAT_PLAYING)
            {
                if (reason == PPCIPStatusChangeReason.PPCIP_OK) responseToContentSending();
            }
            else
            {
                drawingObject.ClearDrawing();
            }
        }

        /// <summary>
        /// Raised by the media session when its sending state flips. Stopping clears the border and
        /// closes the side panel; starting runs the same confirmation path as PPCIP.
        /// </summary>
        void mediaSession_SendContentChanged(object sender, EventArgs e)
        {
            IMediaSession mediaSession = sender as IMediaSession;
            if (!mediaSession.IsSendingContent)
            {
                drawingObject.ClearDrawing();
                ViewUtils.ShowPanelInSideBar("shareAppsView", false);
            }
            else
            {
                responseToContentSending();
            }
        }

        /// <summary>
        /// Runs only after sharing is confirmed, and relies on pendingSendAppContentInfo,
        /// sendMonitorContentIndex, screen and appScreen having been set by the last click. The
        /// toolbar is created lazily on the first share.
        /// </summary>
        void responseToContentSending()
        {
            if (App.ToolBar == null)
            {
                App.ToolBar = new AppToolBar();
            }
            if (pendingSendAppContentInfo == null)
            {
                drawingObject.DrawBorderOnMonitor(this.sendMonitorContentIndex);
            }
            else
            {
                SharedApplicationViewModel.BringApplicationToFront(pendingSendAppContentInfo.HWND);
            }
            // Target and main window share a screen, so the main window is hidden and only the
            // floating toolbar stays visible. The preview window is skipped in PPCIP mode.
            if ((appScreen != null) && appScreen.Equals (screen))
            {
                this.IsShareInSecondScreen = false;
                this.Visibility = Visibility.Hidden;
                App.ToolBar.Show();
                if (!PPCIPViewModel.Instance.IsInPPCIPMode) App.ToolBar.ShowPreviewWindow();
                ViewUtils.WPFWindow().Hide();
                ViewUtils.WPFWindow().ShowTrayIcon(false);
            }
            // The lists are locked while sharing, so only the stop button can change what is
            // shared.
            this.StopSharingBtn.Visibility = Visibility.Visible;
            this.sharedAppsList.IsEnabled = false;
            this.MonitorList_ListView.IsEnabled = false;
        }

        /// <summary>
        /// Whenever the panel is shown, refreshes the application list and rebuilds the UI state
        /// from the live connection. PPCIP takes precedence over a call session.
        /// </summary>
        void ShareApplicationList_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.Visibility == System.Windows.Visibility.Visible)
            {
                RefreshApplicationList();
                if (PPCIPViewModel.Instance.IsPPCIPConnected) //ppcip call case
                {
                    // Removing the handler before adding it keeps exactly one subscription across
                    // repeated shows.
                    PPCIPViewModel.Instance.PPCIPStatusChanged -= new PPCIPStatusCallback(onPPCIPStatusChanged);
                    PPCIPViewModel.Instance.PPCIPStatusChanged += new PPCIPStatusCallback(onPPCIPStatusChanged);
                    this.StopSharingBtn.Visibility = Visibility.Hidden;
                    this.sharedAppsList.IsEnabled = true;
                    this.MonitorList_ListView.IsEnabled = true;
                    this.MonitorList_ListView.UnselectAll();
                    this.sharedAppsList.UnselectAll();
                }
                else if (ModuleContext.Instance.CallManager.callSessions.Count > 0)
                {
                    IMediaSession mediaSession = ModuleContext.Instance.CallManager.callSessions[0].mediaSession;
                    // Same remove-then-add pattern, so the handler is never attached twice.
                    mediaSession.SendContentChanged -= new EventHandler(mediaSession_SendContentChanged);
                    mediaSession.SendContentChanged += new EventHandler(mediaSession_SendContentChanged);
                    if (mediaSession != null && mediaSession.IsSendingContent)
                    {
                        this.StopSharingBtn.Visibility = Visibility.Visible;
                        this.sharedAppsList.IsEnabled = false;
                        this.MonitorList_ListView.IsEnabled = false;
                    }
                    else
                    {
                        this.StopSharingBtn.Visibility = Visibility.Hidden;
                        this.sharedAppsList.IsEnabled = true;
                        this.MonitorList_ListView.IsEnabled = true;
                        this.MonitorList_ListView.UnselectAll();
                        this.sharedAppsList.UnselectAll();
                    }
                }
            }
        }

        /// <summary>
        /// On the UI thread the list is updated directly. From the refresh worker thread, the list
        /// is first cleared on the dispatcher, the worker sleeps 200 ms without blocking the UI,
        /// and then a second dispatcher call reloads the list, stops the spinning animation and
        /// swaps the button back in.
        /// </summary>
        public void RefreshApplicationList()
        {
            if (Util.IsMainThread())
            {
                _viewModel.UpdateApplicationList();
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _viewModel.AppInfos = null;
                }));
                Thread.Sleep(200);
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _viewModel.UpdateApplicationList();
                    refreshAppsImage.BeginAnimation(Image.SourceProperty, null);
                    refreshAppsButton.Visibility = System.Windows.Visibility.Visible;
                    refreshAppsImage.Visibility = System.Windows.Visibility.Hidden;
                }));
            }
        }

        /// <summary>
        /// Starts sharing the clicked application. Hits on a ScrollViewer or Rectangle are treated
        /// as not landing on an item and are ignored.
        /// </summary>
        private void sharedAppsList_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            LogManager.Debug("ShareApplicationList::CellMouseLeftButtonUp Enter");
            object o = sharedAppsList.InputHitTest(e.GetPosition(sender as IInputElement));
            if (o is ScrollViewer || o is Rectangle)
            {
                LogManager.Debug("RecentsPanel::the clicked region is invalid");
            }
            else
            {
                //cancel the 2nd monitor selection
                this.MonitorList_ListView.UnselectAll();
                ListBox lv = sender as ListBox;
                pendingSendAppContentInfo = lv.SelectedItem as ApplicationInfo;
                if (pendingSendAppContentInfo == null)
                {
                    LogManager.Debug("ShareApplicationList::CellMouseLeftButtonUp the info is null.");
                    return;
                }

                LogManager.Debug(">>>>>>ShareApplicationList-share application, info: handler: {0}, name:{1}", pendingSendAppContentInfo.HWND, pendingSendAppContentInfo.AppName);

                // Compares the target window's screen with the main window's screen. Both are kept
                // for responseToContentSending.
                screen = DeviceUtils.GetScreen(new IntPtr(pendingSendAppContentInfo.HWND));
                appScreen = DeviceUtils.GetScreen(ViewUtils.MainWindowHandlePtr);
                IsShareInSecondScreen = !appScreen.Equals(screen);

                if (PPCIPViewModel.Instance.IsPPCIPConnected)
                {
                    // The HWND is sent as a string together with the application content type.
                    PPCIPViewModel.Instance.PlayContent(pendingSendAppContentInfo.HWND.ToString(), ContentType.CONTENT_TYPE_APPLICATION);
                }
                else if (ModuleContext.Instance.CallManager.callSessions.Count > 0)
                {
                    IMediaSession mediaSession = ModuleContext.Instance.CallManager.callSessions[0].mediaSession;
                    WindowIds = pendingSendAppContentInfo.HWND + "";
                    // Starts sending when no application is currently being shared and stops it
                    // otherwise. The device name is left empty because a window, not a monitor, is
                    // the source.
                    mediaSession.SendContent(!_viewModel.IsApplicationSharing, "", WindowIds);
                }
                LogManager.Debug("ShareApplicationList::CellMouseLeftButtonUp Exit");
            }
        }


        /// <summary>
        /// The item's Tag holds a 1-based monitor number, while GetScreenBounds takes a zero-based
        /// index, so Tag 2 maps to index 1. The window is shown first and then moved onto the
        /// converted bounds of that monitor.
        /// </summary>
        private void monitorItem_MouseEnter (Object sender, MouseEventArgs e)
        {
            Grid g = sender as Grid;
            int monitorNumber = (int)g.Tag;
          
            System.Drawing.Rectangle r = DeviceUtils.GetScreenBounds(monitorNumber - 1);
            win = new Window();
            win.AllowsTransparency = true;
            win.WindowStyle = WindowStyle.None;
            win.Background = Brushes.Transparent;
            win.ShowInTaskbar = false;
            win.WindowStartupLocation = WindowStartupLocation.Manual;
            win.Show();
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle () ;
            ViewUtils.ConvertCoordinates (r, ref rect);
            win.Left = rect.X;
            win.Top = rect.Y;
            win.Width = rect.Width;
            win.Height = rect.Height;

            Label content = new Label();
            content.VerticalAlignment = VerticalAlignment.Stretch;
            content.HorizontalAlignment = HorizontalAlignment.Stretch;
            content.VerticalContentAlignment = VerticalAlignment.Center;
            content.HorizontalContentAlignment = HorizontalAlignment.Center;
            content.Background = Brushes.Transparent;
            // Shows the monitor number in large yellow text on a transparent background, so the
            // user can tell which physical screen the item means.
            content.Content = g.Tag;
            content.FontSize = 320;
            content.Foreground = Brushes.Yellow;
            win.Content = content;
        }

        /// <summary>
        /// Closes the overlay created by the most recent mouse enter.
        /// </summary>
        private void monitorItem_MouseLeave (Object sender, MouseEventArgs e)
        {
            win.Close();
        }

        

        /// <summary>
        /// Starts or toggles sharing of the clicked monitor. The same SelectedIndex indexes the
        /// monitor list, DeviceUtils.GetScreens and DeviceUtils.GetDisplays, so all three must list
        /// monitors in the same order.
        /// </summary>
        private void MonitorList_MouseLeftButtonUp (Object sender, MouseButtonEventArgs e)
        {
            if (drawingObject.Drawed) return;
            LogManager.DebugMethodEnter();
            object o = MonitorList_ListView.InputHitTest(e.GetPosition(sender as IInputElement));
            if (o is ScrollViewer || o is Rectangle)
            {
                LogManager.Debug("RecentsPanel::the clicked region is invalid");
            }
            else
            {
                this.sharedAppsList.UnselectAll();
                ListBox lv = sender as ListBox;
                this.sendMonitorContentIndex = lv.SelectedIndex;
                this.IsShareInSecondScreen = !DeviceUtils.GetScreen (ViewUtils.MainWindowHandlePtr).Equals (DeviceUtils.GetScreens()[this.sendMonitorContentIndex]);
                screen = DeviceUtils.GetScreens()[this.sendMonitorContentIndex];
                appScreen = DeviceUtils.GetScreen(ViewUtils.MainWindowHandlePtr);
                if (PPCIPViewModel.Instance.IsPPCIPConnected)
                {
                    PPCIPViewModel.Instance.PlayContent(this.sendMonitorContentIndex.ToString(), ContentType.CONTENT_TYPE_MONITOR);
                }
                else if (ModuleContext.Instance.CallManager.callSessions.Count > 0)
                {
                    IMediaSession mediaSession = ModuleContext.Instance.CallManager.callSessions[0].mediaSession;
                    DeviceUtils.DisplayInfoCollection displayInfo = DeviceUtils.GetDisplays();
                    DeviceUtils.MONITORINFOEX mi = displayInfo[this.sendMonitorContentIndex];
                    string deviceName = mi.deviceName;
                    LogManager.Debug(">>>>>>ShareApplicationList-share monitor:{0}, current status:{1}", deviceName, _viewModel.IsSendContent);
                    // Sends the display's device name with empty window ids. The first argument
                    // flips the current IsSendContent state.
                    mediaSession.SendContent(!_viewModel.IsSendContent, deviceName, "");
                }
                // Clearing the pending application makes responseToContentSending draw a monitor
                // border rather than bring a window forward.
                this.pendingSendAppContentInfo = null;
                LogManager.DebugMethodExit();
            }
        }

        /// <summary>
        /// Shows the text of whatever TextBlock is under the cursor, 10 units right of and below
        /// the pointer, and hides the tooltip anywhere else.
        /// </summary>
        private void sharedAppsList_MouseMove(object sender, MouseEventArgs e)
        {
            tooltip.HorizontalOffset = e.GetPosition(sender as IInputElement).X + 10;
            tooltip.VerticalOffset = e.GetPosition(sender as IInputElement).Y + 10;
            object o = sharedAppsList.InputHitTest(e.GetPosition(sender as IInputElement));
            if (o is TextBlock)
            {
                tooltip.Content = (o as TextBlock).Text;
                tooltip.IsOpen = true;
            }
            else
            {
                tooltip.IsOpen = false;
            }
        }

        private void sharedAppsList_MouseLeave(object sender, MouseEventArgs e)
        {
            tooltip.IsOpen = false;
        }

        /// <summary>
        /// Stops PPCIP playback if it is playing, otherwise stops the call session's content. It
        /// then unlocks the lists and closes the side panel without waiting for a status event.
        /// </summary>
        private void StopSharingBtn_Click(object sender, RoutedEventArgs e)
        {
            if (PPCIPViewModel.Instance.IsPPCIPPlaying)
            {
                PPCIPViewModel.Instance.StopPlayContent();
            }
            else if (ModuleContext.Instance.CallManager.callSessions.Count > 0)
            {
                IMediaSession mediaSession = ModuleContext.Instance.CallManager.callSessions[0].mediaSession;
                mediaSession.SendContent(false, null, WindowIds);
            }
            this.StopSharingBtn.Visibility = Visibility.Hidden;
            this.sharedAppsList.IsEnabled = true;
            this.MonitorList_ListView.IsEnabled = true;
            ViewUtils.ShowPanelInSideBar("shareAppsView", false);
        }

        /// <summary>
        /// Shows the spinning image in place of the button and runs RefreshApplicationList on a new
        /// thread, so its 200 ms pause never blocks the UI. The dispatcher callback in that method
        /// restores the button.
        /// </summary>
        private void refreshAppsButton_Click(object sender, RoutedEventArgs e)
        {
            AnimationTimeline refreshAnimation = this.FindResource("refreshAppsAnimation") as AnimationTimeline;
            if (refreshAnimation != null)
                refreshAppsImage.BeginAnimation(Image.SourceProperty, refreshAnimation);
            refreshAppsButton.Visibility = System.Windows.Visibility.Hidden;
            refreshAppsImage.Visibility = System.Windows.Visibility.Visible;
            refreshAppsThread = new Thread(new ThreadStart(RefreshApplicationList));
            refreshAppsThread.Start();
        }

        private void PPCIPDisconnectBtn_Click(object sender, RoutedEventArgs e)
        {
            PPCIPViewModel.Instance.Disconnect();
        }

        /// <summary>
        /// Activates the main window when the pointer reaches the stop button.
        /// </summary>
        private void StopSharingBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            ViewUtils.WPFWindow().Activate();
        }
    }
}
