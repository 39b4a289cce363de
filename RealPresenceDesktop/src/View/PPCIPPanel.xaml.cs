/*
 * Code-behind for the panel where the user enters an address and password to connect to a PPCIP
 * peer; its bindings go to the view model singleton. Picking an auto-detected item copies its
 * address into the combo box. The connect button checks the address and calls Connect while idle,
 * and otherwise calls Disconnect. Status callbacks from the view model change the side bar: on
 * IDLE it goes back to MainPanel when no call sessions exist. On CONNECTED it shows a
 * shared-application list, which is built once, added to the side bar's grid and kept on the side
 * bar.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using RealPresenceDesktop.ViewModel;
using RealPresenceDesktop.Utilities;
using System.Windows.Threading;
using System.Windows.Media.Animation;

namespace RealPresenceDesktop.View
{
    public partial class PPCIPPanel : UserControl
    {
        public PPCIPPanel()
        {
            InitializeComponent();
            this.DataContext = PPCIPViewModel.Instance;
            PPCIPViewModel.Instance.PPCIPStatusChanged += new PPCIPStatusCallback(onPPCIPStatusChanged);
        }

        private void OnAutoDetectedListBoxItemSelected(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.ListBoxItem item = sender as System.Windows.Controls.ListBoxItem;
            // The cast throws if an item's content is anything other than a SmartPairingItem.
            if (item != null && item.Content != null)
                CmbIP.Text = ((SmartPairingItem)item.Content).Address;
        }
        
        private void onPPCIPStatusChanged(PPCIPStatus status, PPCIPStatusChangeReason reason)
        {
            switch (status)
            {
                case PPCIPStatus.PPCIP_STAT_IDLE:
                    //PPCIP IDLE, show the MainPanel when no call is active
                    if (ModuleContext.Instance.CallManager.callSessions.Count <= 0)
                        ViewUtils.ShowPanelInSideBar("MainPanel", true);
                    break;
                case PPCIPStatus.PPCIP_STAT_CONNECTING:
                    break;
                case PPCIPStatus.PPCIP_STAT_CONNECTED:
                    //PPCIP CONNECTED, show the panel of app choice
                    if(!ViewUtils.WPFWindow().siderBar.HasPanel("shareAppsView"))//keep shareAppsView unique
                    {
                        LogManager.Debug("Performance detect------enter creating shareAppsView, should do just one time");
                        ShareApplicationList shareAppsView = new ShareApplicationList();
                        shareAppsView.Name = "shareAppsView";
                        shareAppsView.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                        shareAppsView.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                        // Created hidden and then shown through ShowPanelInSideBar below, which
                        // also runs when the list already exists.
                        shareAppsView.Visibility = System.Windows.Visibility.Hidden;
                        Panel.SetZIndex(shareAppsView, 99);
                        // Z-index 99 puts the list above lower siblings in the grid, and the mark
                        // lets the main window's DragCanvas move it.
                        DragCanvas.SetCanBeDragged(shareAppsView, true);
                        ViewUtils.WPFWindow().siderBar.containerGrid.Children.Add(shareAppsView);
                        //keep the reference
                        ViewUtils.WPFWindow().siderBar.shareAppsView = shareAppsView;
                    }
                    ViewUtils.ShowPanelInSideBar("shareAppsView", true);
                    break;
                case PPCIPStatus.PPCIP_STAT_TRYPLAY:
                    break;
                case PPCIPStatus.PPCIP_STAT_PLAYING:
                    break;
                default:
                    break;
            }
        }

        private void ConnectBtn_Click(object sender, RoutedEventArgs e)
        {
            // Any status other than IDLE, including CONNECTING and CONNECTED, turns the button
            // into a disconnect.
            if (PPCIPViewModel.Instance.CurrentPPCIPStatus == PPCIPStatus.PPCIP_STAT_IDLE)
            {
                string ip = CmbIP.Text;
                string password = TxtPassword.Password;
                // An empty address does nothing and sets no error message.
                if (!string.IsNullOrEmpty(ip))
                {
                    // Looks for four dot-separated decimal numbers from 0 to 255 each, such as
                    // 192.168.1.10.
                    System.Text.RegularExpressions.Regex ip2RefExp = new System.Text.RegularExpressions.Regex(@"((?:(?:25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))\.){3}(?:25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d))))");
                    if (!ip2RefExp.IsMatch(ip))
                    {
                        PPCIPViewModel.Instance.ErrorMessage = App.Lang["CALLENIA_PPCIP_ERROR_INVALIDIPFORMAT"].ToString();
                    }
                    else
                    {
                        PPCIPViewModel.Instance.Connect("CALLENIA-WIN", password, ip);

                        // The selection is reset after the address has been read, so the address
                        // passed to Connect is not changed by it.
                        this.CmbIP.SelectedIndex = 0;
                    }
                }
            }
            else
            {
                PPCIPViewModel.Instance.Disconnect();
            }
        }
    }
}
