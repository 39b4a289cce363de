/*
 * Shows an always-on-top popup that stays out of the taskbar and is pinned to the bottom-right
 * corner of the desktop work area, with a new IncomingCallPopupWindowModel as its data context.
 * Accepting closes the popup and restores the main window; rejecting only closes it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.ViewModel;

namespace RealPresenceDesktop.View
{
    public partial class IncomingCallPopupWindow : Window
    {
        public IncomingCallPopupWindow()
        {
            InitializeComponent();
            doBinding();

            // set window locaiton to bottom-right 
            System.Windows.Rect rcWork = System.Windows.SystemParameters.WorkArea;
            // Subtracting the window's own size from the work-area edges lines up its bottom-right
            // corner with the work area, which excludes the taskbar.
            Left = rcWork.Right - this.Width;
            Top = rcWork.Bottom - this.Height;
            Topmost = true;
            ShowInTaskbar = false;
        }

        private void doBinding()
        {
            var vm = new IncomingCallPopupWindowModel();
            DataContext = vm;
        }

        void AcceptBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
            var mainwindow = ViewUtils.WPFWindow();
            mainwindow.restoreWindow();
        }

        void RejectBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
