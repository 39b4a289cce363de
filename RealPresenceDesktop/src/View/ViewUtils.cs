using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.Model.LicenseManage;
using RealPresenceDesktop.View;
using RealPresenceDesktop.View.Licence;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.Utilities
{
    /// <summary>
    /// Access to the main window and its side bar, coordinate conversion between device pixels and
    /// WPF units, and the licence panel. Everything that touches the main window runs on the UI
    /// thread.
    /// </summary>
    public static class ViewUtils
    {
        /// <summary>
        /// Set by the main window's constructor before its InitializeComponent, so the controls it
        /// builds can already reach it.
        /// </summary>
        internal static View.WPFWindow mainWindow = null;

        /// <summary>
        /// Licence state reported by the licence module at startup; LicencePanel sets status 3
        /// (activated) after a successful activation.
        /// </summary>
        public static LicenseStatus LicenseStatus = null;

        /// <summary>
        /// The licence number of the last successful activation.
        /// </summary>
        public static string LicenseNumber = "";

        private const int GWL_EXSTYLE = (int)WindowStyles.GWL_EXSTYLE;
        private const int WS_EX_TOOLWINDOW = (int)WindowStyles.WS_EX_TOOLWINDOW;
        private const int SM_CYCAPTION = 4;
        private const int SM_CXSIZEFRAME = 32;
        private const int SM_CYSIZEFRAME = 33;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll")]
        private static extern int GetSystemMetrics(int nIndex);

        public static View.WPFWindow WPFWindow()
        {
            return mainWindow;
        }

        public static IntPtr MainWindowHandlePtr
        {
            get { return new WindowInteropHelper(mainWindow).Handle; }
        }

        public static int MainWindowHandle
        {
            get { return MainWindowHandlePtr.ToInt32(); }
        }

        /// <summary>
        /// Dots per inch of the screen; 96 means one WPF unit is one device pixel.
        /// </summary>
        public static double CurrentDPI
        {
            get
            {
                using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
                {
                    return graphics.DpiX;
                }
            }
        }

        #region Coordinates

        /// <summary>
        /// Device pixels to WPF units.
        /// </summary>
        public static void ConvertCoordinates(System.Windows.Size source, ref System.Windows.Size target)
        {
            target = new System.Windows.Size(source.Width * 96 / CurrentDPI, source.Height * 96 / CurrentDPI);
        }

        public static void ConvertCoordinates(Rect source, out Rect target)
        {
            double dpi = CurrentDPI;
            target = new Rect(source.X * 96 / dpi, source.Y * 96 / dpi, source.Width * 96 / dpi, source.Height * 96 / dpi);
        }

        public static void ConvertCoordinates(Rectangle source, ref Rectangle target)
        {
            double dpi = CurrentDPI;
            target = new Rectangle((int)(source.X * 96 / dpi), (int)(source.Y * 96 / dpi), (int)(source.Width * 96 / dpi), (int)(source.Height * 96 / dpi));
        }

        /// <summary>
        /// WPF units to device pixels.
        /// </summary>
        public static void ConvertCoordinatesBack(Rect source, ref Rect target)
        {
            double dpi = CurrentDPI;
            target = new Rect(source.X * dpi / 96, source.Y * dpi / 96, source.Width * dpi / 96, source.Height * dpi / 96);
        }

        public static void ConvertSize(int source, ref int target)
        {
            target = (int)(source * 96 / CurrentDPI);
        }

        public static int WindowFrameSize(WindowFrameSizeIndex index)
        {
            switch (index)
            {
                case WindowFrameSizeIndex.LeftBorder:
                case WindowFrameSizeIndex.RightBorder:
                    return GetSystemMetrics(SM_CXSIZEFRAME);
                case WindowFrameSizeIndex.TopBorder:
                case WindowFrameSizeIndex.BottomBorder:
                    return GetSystemMetrics(SM_CYSIZEFRAME);
                default:
                    return GetSystemMetrics(SM_CYCAPTION);
            }
        }

        /// <summary>
        /// A tool window is left out of Alt+Tab and the taskbar.
        /// </summary>
        public static void HideWindowFromAltTabSelection(IntPtr hwnd)
        {
            int exStyle = GetWindowLong(hwnd, GWL_EXSTYLE);
            SetWindowLong(hwnd, GWL_EXSTYLE, exStyle | WS_EX_TOOLWINDOW);
        }

        #endregion

        #region Main window layout

        public static SiderBar GetSidebar()
        {
            return mainWindow.siderBar;
        }

        public static void ShowSidebar(bool show)
        {
            mainWindow.siderBar.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Showing a panel opens the side bar first, since it may have been closed for a call.
        /// </summary>
        public static void ShowPanelInSideBar(string panelName, bool show)
        {
            if (show)
            {
                ShowSidebar(true);
            }
            mainWindow.siderBar.ShowPanel(panelName, show);
        }

        public static bool GetPanelVisiblityInSideBar(string panelName)
        {
            return mainWindow.siderBar.GetPanelVisiblity(panelName);
        }

        /// <summary>
        /// Hides whatever panel is in the middle of the main window and clears the slot.
        /// </summary>
        public static void CloseCentralPanel()
        {
            UIElement panel = mainWindow.CentralPanel;
            if (panel != null)
            {
                mainWindow.InPreviewMode = false;
                panel.Visibility = Visibility.Collapsed;
                mainWindow.CentralPanel = null;
            }
        }

        public static void togglePIP(bool show)
        {
            mainWindow.ViewModel.IsShowPIP = show;
        }

        public static void SetVideoLayout(bool isFullScreen)
        {
            mainWindow.ViewModel.IsFullScreen = isFullScreen;
        }

        /// <summary>
        /// Without a frame the maximized window also covers the taskbar; the window puts its frame
        /// back when it leaves the maximized state.
        /// </summary>
        public static void MaximizeWindows()
        {
            mainWindow.WindowStyle = WindowStyle.None;
            mainWindow.WindowState = System.Windows.WindowState.Maximized;
        }

        #endregion

        #region Licence

        /// <summary>
        /// Post-startup step: asks the licence module for the licence state and, on the UI thread,
        /// shows the licence panel when the software is not activated.
        /// </summary>
        public static bool StartLicenseModule()
        {
            LicenseStatus = ModuleContext.Instance.LicenseManager.StartLicenseModule();
            if (LicenseStatus == null)
            {
                return false;
            }
            Application.Current.Dispatcher.Invoke(new Action(LaunchLicenceView));
            return true;
        }

        /// <summary>
        /// Shows the trial or error notice for the current licence state; an activated licence
        /// shows nothing.
        /// </summary>
        public static void LaunchLicenceView()
        {
            if (LicenseStatus == null || LicenseStatus.status == (int)ActiveStatus.LICENSE_ACTIVATED)
            {
                return;
            }
            if (mainWindow.licencePanel != null)
            {
                mainWindow.rootCanvas.Children.Remove(mainWindow.licencePanel);
            }

            LicencePanel panel = new LicencePanel(LicenseStatus);
            // The panel sizes itself on Loaded; it is centred on the root canvas after that.
            panel.Loaded += delegate(object sender, RoutedEventArgs e)
            {
                Canvas.SetLeft(panel, (mainWindow.rootCanvas.ActualWidth - panel.Width) / 2);
                Canvas.SetTop(panel, (mainWindow.rootCanvas.ActualHeight - panel.Height) / 2);
            };
            mainWindow.rootCanvas.Children.Add(panel);
            mainWindow.licencePanel = panel;
            panel.ShowPanel();
        }

        #endregion

        /// <summary>
        /// The display name the far end sent, or else its first known address.
        /// </summary>
        public static string RemoteNameFromCallSession(ICallSession callSession)
        {
            RemoteAddressInfo info = callSession.remoteAddressInfo;
            if (info == null)
            {
                return "";
            }
            if (!string.IsNullOrEmpty(info.displayName))
            {
                return info.displayName;
            }
            foreach (string address in info.addressMap.Values)
            {
                if (!string.IsNullOrEmpty(address))
                {
                    return address;
                }
            }
            return "";
        }
    }
}
