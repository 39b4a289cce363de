/*
 * Draws a green frame around one monitor by opening four borderless, transparent, topmost windows,
 * one per screen edge, each holding a grid with two 2-unit colored strips. DrawBorderOnMonitor
 * works out each window's place and size from the screen bounds scaled by 96 /
 * ViewUtils.CurrentDPI, stores them in per-edge fields, shows the windows and starts a 200 ms
 * timer. On each tick the timer puts every loaded window back to its stored place and size and
 * lifts it into the topmost band again. ClearDrawing closes the windows and stops the timer, and
 * Alt+F4 on any border window stops content sending in the first call session.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.Model.Call;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using Microsoft.Win32;

namespace RealPresenceDesktop.View
{
    public class DrawingOnScreen
    {
        /// <summary>
        /// All four border windows share these key handlers, so an Alt key-down or key-up in any of
        /// them sets or clears this one flag, which BorderWindow_PreviewKeyDown reads to detect
        /// Alt+F4.
        /// </summary>
        private bool _altKeyDown = false;
        /// <summary>
        /// Used here only to change z-order: with SWP_NOSIZE and SWP_NOMOVE the x, y, cx and cy
        /// arguments are ignored, and HWND_TOPMOST places the window above all non-topmost windows.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

        /// <summary>
        /// The Win32 marker for the topmost z-order band, passed as hWndInsertAfter rather than a
        /// real window handle.
        /// </summary>
        private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
        /// <summary>
        /// Combined as 0x0043, these flags keep the current size and position and make sure the
        /// window is shown.
        /// </summary>
        private const UInt32 SWP_NOSIZE = 0x0001;
        private const UInt32 SWP_NOMOVE = 0x0002;
        private const UInt32 SWP_SHOWWINDOW = 0x0040;
        
        /// <summary>
        /// Each edge window comes with the place and size it is held at; the timer re-applies these
        /// fields, so a change made only to the Window's own properties is undone within 200 ms.
        /// </summary>
        System.Windows.Window leftWin = null;
        private Double leftWinLeft;
        private Double leftWinTop;
        double leftWinHeight;

        System.Windows.Window rightWin = null;
        private Double rightWinLeft;
        private Double rightWinTop;
        double rightWinHeight;

        System.Windows.Window upWin = null;
        private Double upWinLeft;
        private Double upWinTop;
        double upWinWidth;

        System.Windows.Window downWin = null;
        private Double downWinLeft;
        private Double downWinTop;
        double downWinWidth;

        /// <summary>
        /// A DispatcherTimer ticks on the dispatcher of the thread that created it, so this object
        /// must be built on the UI thread for the tick to move the windows.
        /// </summary>
        System.Windows.Threading.DispatcherTimer timer = null;

        private bool drawed;

        public DrawingOnScreen()
        {
            timer = new System.Windows.Threading.DispatcherTimer();
            // 200 ms between ticks, so a border that was moved, resized or pushed behind another
            // topmost window is restored within a fifth of a second.
            timer.Interval = new TimeSpan(0, 0, 0, 0, 200);
            timer.Tick += new EventHandler(timer_Tick);
        }

        /// <summary>
        /// Windows that are null after ClearDrawing, or not yet loaded, are skipped, so a tick with
        /// no borders drawn does nothing.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (leftWin != null && leftWin.IsLoaded)
            {
                leftWin.Left = leftWinLeft;
                leftWin.Top = leftWinTop;
                leftWin.Height = leftWinHeight;

                // Setting Left, Top and Height does not change z-order, so topmost is asserted
                // again on every tick.
                SetWindowPos(((new WindowInteropHelper(leftWin)).Handle), HWND_TOPMOST, 0, 0, 0, 0, SWP_SHOWWINDOW | SWP_NOSIZE | SWP_NOMOVE);

            }

            if (upWin != null && upWin.IsLoaded)
            {
                upWin.Left = upWinLeft;
                upWin.Top = upWinTop;
                upWin.Width = upWinWidth;

                SetWindowPos(((new WindowInteropHelper(upWin)).Handle), HWND_TOPMOST, 0, 0, 0, 0, SWP_SHOWWINDOW | SWP_NOSIZE | SWP_NOMOVE);
            }
            if (rightWin != null && rightWin.IsLoaded)
            {
                rightWin.Left = rightWinLeft;
                rightWin.Top = rightWinTop;
                rightWin.Height = rightWinHeight;

                SetWindowPos(((new WindowInteropHelper(rightWin)).Handle), HWND_TOPMOST, 0, 0, 0, 0, SWP_SHOWWINDOW | SWP_NOSIZE | SWP_NOMOVE);
            }
            if (downWin != null && downWin.IsLoaded)
            {
                downWin.Left = downWinLeft;
                downWin.Top = downWinTop;
                downWin.Width = downWinWidth;

                SetWindowPos(((new WindowInteropHelper(downWin)).Handle), HWND_TOPMOST, 0, 0, 0, 0, SWP_SHOWWINDOW | SWP_NOSIZE | SWP_NOMOVE);
            }
        }

        public bool Drawed
        {
            get
            {
                return this.drawed;
            }
            set
            {
                this.drawed = value;
            }
        }
        /// <summary>
        /// Returns the same timer instance, so a caller can stop or restart the refresh without
        /// closing the windows.
        /// </summary>
        public System.Windows.Threading.DispatcherTimer refreshTimer
        {
            get
            {
                return timer;
            }
        }

        /// <summary>
        /// Only the left window is checked; it is the first window DrawBorderOnMonitor creates and
        /// the first ClearDrawing closes.
        /// </summary>
        public bool HasBorders { get { return leftWin != null; } }

        /// <summary>
        /// Each edge window is created, configured, shown, hidden from Alt+Tab and made topmost
        /// before its content grid is assigned. Every coordinate uses (int)(value * 96 /
        /// CurrentDPI); at CurrentDPI 144 a 1920-wide screen at X 0 gives the top window Left 0 +
        /// (int)(384/144) = 2 and Width 1280 - (int)(768/144) = 1275. The stored field copies must
        /// match what is set on the windows, since the timer re-applies the fields.
        /// </summary>
        public void DrawBorderOnMonitor(int screenIndex)
        {
            System.Drawing.Rectangle rec = DeviceUtils.GetScreenBounds(screenIndex);

            // Both brushes are opaque; the first fills the strip in row or column 0 of each grid
            // and the second the strip in row or column 1.
            System.Windows.Media.Brush firstStripBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 60, 210, 60));
            System.Windows.Media.Brush secondStripBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 60, 210, 60));

            leftWin = new System.Windows.Window();
            leftWin.PreviewKeyDown -= new System.Windows.Input.KeyEventHandler(BorderWindow_PreviewKeyDown);
            leftWin.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(BorderWindow_PreviewKeyDown);
            leftWin.PreviewKeyUp -= new System.Windows.Input.KeyEventHandler(BorderWindow_PreviewKeyUp);
            leftWin.PreviewKeyUp += new System.Windows.Input.KeyEventHandler(BorderWindow_PreviewKeyUp);
            leftWin.WindowStyle = WindowStyle.None;
            leftWin.ShowInTaskbar = false;
            // AllowsTransparency works only together with WindowStyle.None, which is set just
            // above.
            leftWin.AllowsTransparency = true;
            leftWin.Background = System.Windows.Media.Brushes.Transparent;
            // Manual placement makes the Left and Top set below take effect on Show.
            leftWin.WindowStartupLocation = WindowStartupLocation.Manual;
            // At CurrentDPI 96 and rec.X 1920, Left is 1920 + 1 = 1921.
            leftWin.Left = (int)(rec.X * 96 / ViewUtils.CurrentDPI) + 1;
            leftWin.Top = (int)(rec.Y * 96 / ViewUtils.CurrentDPI);

            leftWinLeft = (int)(rec.X * 96 / ViewUtils.CurrentDPI) + 1;
            leftWinTop = (int)(rec.Y * 96 / ViewUtils.CurrentDPI);

            leftWin.Width = 0;
            // The scaled screen height minus (int)(192/CurrentDPI): at 96 DPI and a 1080-high
            // screen that is 1080 - 2 = 1078.
            leftWin.Height = (int)(rec.Height * 96 / ViewUtils.CurrentDPI) - (int)(192d / ViewUtils.CurrentDPI);
            leftWinHeight = (int)(rec.Height * 96 / ViewUtils.CurrentDPI) - (int)(192d / ViewUtils.CurrentDPI);
            // Show comes before the WindowInteropHelper calls, since Handle stays zero until the
            // native window has been created.
            leftWin.Show();
            ViewUtils.HideWindowFromAltTabSelection((new WindowInteropHelper(leftWin)).Handle);

            SetWindowPos(((new WindowInteropHelper(leftWin)).Handle), HWND_TOPMOST, 0, 0, 0, 0, SWP_SHOWWINDOW | SWP_NOSIZE | SWP_NOMOVE);

            // Two fixed 2-unit columns hold the strips and a star column takes any remaining
            // width, so the strips sit at the window's left side.
            TextBlock tbFirstStrip = new TextBlock();
            tbFirstStrip.Background = firstStripBrush;
            tbFirstStrip.Width = 2;

            Grid grid = new Grid();
            ColumnDefinition column0 = new ColumnDefinition();
            column0.Width = new GridLength(2);
            ColumnDefinition column1 = new ColumnDefinition();
            column1.Width = new GridLength(2);
            ColumnDefinition column2 = new ColumnDefinition();
            column2.Width = new GridLength(1, GridUnitType.Star);

            grid.ColumnDefinitions.Add(column0);
            grid.ColumnDefinitions.Add(column1);
            grid.ColumnDefinitions.Add(column2);

            grid.Children.Add(tbFirstStrip);
            Grid.SetColumn(tbFirstStrip, 0);

            TextBlock tbBorder = new TextBlock();
            tbBorder.Background = secondStripBrush;
            tbBorder.Width = 2;

            grid.Children.Add(tbBorder);
            Grid.SetColumn(tbBorder, 1);

            leftWin.Content = grid;

            //top border
            upWin = new System.Windows.Window();
            upWin.PreviewKeyDown -= new System.Windows.Input.KeyEventHandler(BorderWindow_PreviewKeyDown);
            upWin.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(BorderWindow_PreviewKeyDown);
            upWin.PreviewKeyUp -= new System.Windows.Input.KeyEventHandler(BorderWindow_PreviewKeyUp);
            upWin.PreviewKeyUp += new System.Windows.Input.KeyEventHandler(BorderWindow_PreviewKeyUp);
            upWin.WindowStyle = WindowStyle.None;
            upWin.ShowInTaskbar = false;
            upWin.AllowsTransparency = true;
            upWin.Background = System.Windows.Media.Brushes.Transparent;
            upWin.WindowStartupLocation = WindowStartupLocation.Manual;
            // The top window starts (int)(384/CurrentDPI) right of the screen's X and is
            // (int)(768/CurrentDPI) narrower than the screen; at 96 DPI that is 4 in and 8
            // narrower.
            upWin.Left = (int)(rec.X * 96 / ViewUtils.CurrentDPI) + (int)(384d / ViewUtils.CurrentDPI);
            upWin.Top = (int)(rec.Y * 96 / ViewUtils.CurrentDPI);

            upWinLeft = (int)(rec.X * 96 / ViewUtils.CurrentDPI) + (int)(384d / ViewUtils.CurrentDPI);
            upWinTop = (int)(rec.Y * 96 / ViewUtils.CurrentDPI);
            upWin.Width = (int)(rec.Width * 96 / ViewUtils.CurrentDPI) - (int)(768d / ViewUtils.CurrentDPI);
            upWinWidth = (int)(rec.Width * 96 / ViewUtils.CurrentDPI) - (int)(768d / ViewUtils.CurrentDPI);
            upWin.Height = 0;
            upWin.Show();
            ViewUtils.HideWindowFromAltTabSelection((new WindowInteropHelper(upWin)).Handle);
            SetWindowPos(((new WindowInteropHelper(upWin)).Handle), HWND_TOPMOST, 0, 0, 0, 0, SWP_SHOWWINDOW | SWP_NOSIZE | SWP_NOMOVE);

            TextBlock upTbFirstStrip = new TextBlock();
            upTbFirstStrip.Background = firstStripBrush;
            upTbFirstStrip.Height = 2;

            // Rows take the place of columns here, so the two strips run horizontally along the
            // window's top.
            Grid upGrid = new Grid();
            RowDefinition upRow0 = new RowDefinition();
            upRow0.Height = new GridLength(2);
            RowDefinition upRow1 = new RowDefinition();
            upRow1.Height = new GridLength(2);
            RowDefinition upRow2 = new RowDefinition();
            upRow2.Height = new GridLength(1, GridUnitType.Star);

            upGrid.RowDefinitions.Add(upRow0);
            upGrid.RowDefinitions.Add(upRow1);
            upGrid.RowDefinitions.Add(upRow2);

            upGrid.Children.Add(upTbFirstStrip);
            Grid.SetRow(upTbFirstStrip, 0);

            TextBlock upTbBorder = new TextBlock();
            upTbBorder.Background = secondStripBrush;
            upTbBorder.Height = 2;

            upGrid.Children.Add(upTbBorder);
            Grid.SetRow(upTbBorder, 1);

            upWin.Content = upGrid;

            //right border
            rightWin = new System.Windows.Window();
            rightWin.PreviewKeyDown -= new System.Windows.Input.KeyEventHandler(BorderWindow_PreviewKeyDown);
            rightWin.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(BorderWindow_PreviewKeyDown);
            rightWin.PreviewKeyUp -= new System.Windows.Input.KeyEventHandler(BorderWindow_PreviewKeyUp);
            rightWin.PreviewKeyUp += new System.Windows.Input.KeyEventHandler(BorderWindow_PreviewKeyUp);
            rightWin.WindowStyle = WindowStyle.None;
            rightWin.ShowInTaskbar = false;
            rightWin.AllowsTransparency = true;
            rightWin.Background = System.Windows.Media.Brushes.Transparent;
            rightWin.WindowStartupLocation = WindowStartupLocation.Manual;
            // Screen X plus screen width minus (int)(576/CurrentDPI); at 96 DPI, X 0 and width
            // 1920 that is 1920 - 6 = 1914.
            rightWin.Left = (int)(rec.X * 96 / ViewUtils.CurrentDPI) + (int)(rec.Width * 96 / ViewUtils.CurrentDPI) - (int)(576d / ViewUtils.CurrentDPI);
            ;
            rightWin.Top = (int)(rec.Y * 96 / ViewUtils.CurrentDPI);

            rightWinLeft = (int)(rec.X * 96 / ViewUtils.CurrentDPI) + (int)(rec.Width * 96 / ViewUtils.CurrentDPI) - (int)(576d / ViewUtils.CurrentDPI);
            rightWinTop = (int)(rec.Y * 96 / ViewUtils.CurrentDPI);

            rightWin.Width = 0;
            // The same height as the left window, so both side borders cover the same vertical
            // range.
            rightWin.Height = (int)(rec.Height * 96 / ViewUtils.CurrentDPI) - (int)(192d / ViewUtils.CurrentDPI);
            rightWinHeight = (int)(rec.Height * 96 / ViewUtils.CurrentDPI) - (int)(192d / ViewUtils.CurrentDPI);
            rightWin.Show();
            ViewUtils.HideWindowFromAltTabSelection((new WindowInteropHelper(rightWin)).Handle);
            SetWindowPos(((new WindowInteropHelper(rightWin)).Handle), HWND_TOPMOST, 0, 0, 0, 0, SWP_SHOWWINDOW | SWP_NOSIZE | SWP_NOMOVE);

            TextBlock rightTbFirstStrip = new TextBlock();
            rightTbFirstStrip.Background =firstStripBrush;
            rightTbFirstStrip.Width = 2;

            Grid rightGrid = new Grid();
            ColumnDefinition rightColumn0 = new ColumnDefinition();
            rightColumn0.Width = new GridLength(2);
            ColumnDefinition rightColumn1 = new ColumnDefinition();
            rightColumn1.Width = new GridLength(2);
            ColumnDefinition rightColumn2 = new ColumnDefinition();
            rightColumn2.Width = new GridLength(1, GridUnitType.Star);

            rightGrid.ColumnDefinitions.Add(rightColumn0);
            rightGrid.ColumnDefinitions.Add(rightColumn1);
            rightGrid.ColumnDefinitions.Add(rightColumn2);

            rightGrid.Children.Add(rightTbFirstStrip);
            Grid.SetColumn(rightTbFirstStrip, 0);

            TextBlock rightTbBorder = new TextBlock();
            rightTbBorder.Background = secondStripBrush;
            rightTbBorder.Width = 2;

            rightGrid.Children.Add(rightTbBorder);
            Grid.SetColumn(rightTbBorder, 1);

            rightWin.Content = rightGrid;


            //bottom border
            downWin = new System.Windows.Window();
            downWin.PreviewKeyDown -= new System.Windows.Input.KeyEventHandler(BorderWindow_PreviewKeyDown);
            downWin.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(BorderWindow_PreviewKeyDown);
            downWin.PreviewKeyUp -= new System.Windows.Input.KeyEventHandler(BorderWindow_PreviewKeyUp);
            downWin.PreviewKeyUp += new System.Windows.Input.KeyEventHandler(BorderWindow_PreviewKeyUp);
            downWin.WindowStyle = WindowStyle.None;
            downWin.ShowInTaskbar = false;
            downWin.AllowsTransparency = true;
            downWin.Background = System.Windows.Media.Brushes.Transparent;
            downWin.WindowStartupLocation = WindowStartupLocation.Manual;
            downWin.Left = (int)(rec.X * 96 / ViewUtils.CurrentDPI) + (int)(384d / ViewUtils.CurrentDPI);
            // Screen Y plus screen height minus (int)(576/CurrentDPI); at 96 DPI and height 1080
            // that is 1074. Left and Width match the top window.
            downWin.Top = (int)(rec.Y * 96 / ViewUtils.CurrentDPI) + (int)(rec.Height * 96 / ViewUtils.CurrentDPI) - (int)(576d / ViewUtils.CurrentDPI);

            downWinLeft = (int)(rec.X * 96 / ViewUtils.CurrentDPI) + (int)(384d / ViewUtils.CurrentDPI);
            downWinTop = (int)(rec.Y * 96 / ViewUtils.CurrentDPI) + (int)(rec.Height * 96 / ViewUtils.CurrentDPI) - (int)(576d / ViewUtils.CurrentDPI);

            downWin.Width = (int)(rec.Width * 96 / ViewUtils.CurrentDPI) - (int)(768d / ViewUtils.CurrentDPI);
            downWinWidth = (int)(rec.Width * 96 / ViewUtils.CurrentDPI) - (int)(768d / ViewUtils.CurrentDPI);
            downWin.Height = 0;
            downWin.Show();
            ViewUtils.HideWindowFromAltTabSelection((new WindowInteropHelper(downWin)).Handle);
            SetWindowPos(((new WindowInteropHelper(downWin)).Handle), HWND_TOPMOST, 0, 0, 0, 0, SWP_SHOWWINDOW | SWP_NOSIZE | SWP_NOMOVE);

            TextBlock downTbFirstStrip = new TextBlock();
            downTbFirstStrip.Background =firstStripBrush;
            downTbFirstStrip.Height = 2;

            Grid downGrid = new Grid();
            RowDefinition downRow0 = new RowDefinition();
            downRow0.Height = new GridLength(2);
            RowDefinition downRow1 = new RowDefinition();
            downRow1.Height = new GridLength(2);
            RowDefinition downRow2 = new RowDefinition();
            downRow2.Height = new GridLength(1, GridUnitType.Star);

            downGrid.RowDefinitions.Add(downRow0);
            downGrid.RowDefinitions.Add(downRow1);
            downGrid.RowDefinitions.Add(downRow2);

            downGrid.Children.Add(downTbFirstStrip);
            Grid.SetRow(downTbFirstStrip, 0);

            TextBlock downTbBorder = new TextBlock();
            downTbBorder.Background = secondStripBrush;
            downTbBorder.Height = 3;

            downGrid.Children.Add(downTbBorder);
            Grid.SetRow(downTbBorder, 1);

            downWin.Content = downGrid;

            // Set only once all four windows exist, then the timer starts re-applying the stored
            // layout.
            Drawed = true;

            timer.Start();
        }

        /// <summary>
        /// Closes and nulls each edge window that exists, so HasBorders turns false and later ticks
        /// skip them, then clears Drawed and stops the timer. With no borders drawn, only the last
        /// two steps have an effect. An exception from any Close is only logged and skips every
        /// later step, so the remaining windows stay open and the timer keeps running.
        /// </summary>
        public void ClearDrawing()
        {
            try
            {
                if (leftWin != null)
                {
                    leftWin.Close();
                    leftWin = null;
                    LogManager.Debug("sharing promption left border window closed!");
                }
                if (upWin != null)
                {
                    upWin.Close();
                    upWin = null;
                    LogManager.Debug("sharing promption up border window closed!");
                }
                if (rightWin != null)
                {
                    rightWin.Close();
                    rightWin = null;
                    LogManager.Debug("sharing promption right border window closed!");
                }
                if (downWin != null)
                {
                    downWin.Close();
                    downWin = null;
                    LogManager.Debug("sharing promption down border window closed!");
                }

                Drawed = false;

                timer.Stop();

            }
            catch (Exception e)
            {
                LogManager.Debug("ClearDrawing exception: " + e.Message);
            }
        }

        /// <summary>
        /// Alt combinations reach WPF as system keys, with e.Key set to System, so the pressed key
        /// is read from SystemKey. An Alt key-down arms the flag, and an F4 while it is armed stops
        /// content sending. The event is not marked handled here.
        /// </summary>
        internal void BorderWindow_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.SystemKey == System.Windows.Input.Key.LeftAlt || e.SystemKey == System.Windows.Input.Key.RightAlt)
            {
                _altKeyDown = true;
            }
            else if (e.SystemKey == System.Windows.Input.Key.F4 && _altKeyDown)
            {
                stopContent();
            }
        }

        /// <summary>
        /// Either Alt key-up disarms the flag, so an F4 pressed after Alt is released is not taken
        /// as Alt+F4.
        /// </summary>
        internal void BorderWindow_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.SystemKey == System.Windows.Input.Key.LeftAlt || e.SystemKey == System.Windows.Input.Key.RightAlt)
            {
                _altKeyDown = false;
            }
        }

        /// <summary>
        /// Only when at least one call session exists does it call SendContent with false on the
        /// first session's media session. The sidebar call for "shareAppsView" runs in every case.
        /// </summary>
        private void stopContent()
        {
            LogManager.Debug("AppToolBar::stopContent Enter");

            if (ModuleContext.Instance.CallManager.callSessions.Count > 0) {
                IMediaSession session = ModuleContext.Instance.CallManager.callSessions[0].mediaSession;
                session.SendContent(false, null, "");
            }

            ViewUtils.ShowPanelInSideBar("shareAppsView", false);

            LogManager.Debug("AppToolBar::stopContent Exit");
        }
    }
}
