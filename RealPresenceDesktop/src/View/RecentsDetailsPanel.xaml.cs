/*
 * Shows the records of one call-history group, chosen in the recents list.
 * recentPanel_DetailButtonClicked gives the panel a new view model for that group, collapses the
 * recents list and fades the panel in. Double-clicking a record places a call using the group's
 * call type and that record's addresses. The back button returns to the recents list through
 * DialPadView.setVisiblePanel. The add-contact button builds a contact from the group and its
 * first record, then switches the sidebar to the LDAP tab's add view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Animation;

namespace RealPresenceDesktop.View
{
    /// <summary>
    /// Interaction logic for RecentsDetailsPanel.xaml
    /// </summary>
    public partial class RecentsDetailsPanel : UserControl
    {
        public RecentsDetailsPanel()
        {
            InitializeComponent();
            registerEvents();

            // Binding with a null group gives the panel a view model before any group is chosen.
            DoDataBinding(null);
        }

        private void recentsDetailsList_Loaded(object sender, RoutedEventArgs e)
        {
            WPFWindow window = Utilities.ViewUtils.WPFWindow();
        }

        private void registerEvents()
        {
            recentsDetailsList.MouseDoubleClick += recentsDetailsList_MouseDoubleClick;
        }

        /// <summary>
        /// Right-button double-clicks are ignored. The call type comes from the group as a whole,
        /// while the addresses come from the selected record.
        /// </summary>
        private void recentsDetailsList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Utilities.LogManager.Debug("RecentsDetailsPanel::recentsDetailsList_MouseDoubleClick enter");
            if (e.ChangedButton == MouseButton.Right)
            {
                Utilities.LogManager.Debug("RecentsPanel::double click right button, do nothing");
                Utilities.LogManager.Debug("RecentsPanel::recentsCall_MouseDoubleClick exit");
                return;
            }
            // A hit on the list's ScrollViewer or on a Rectangle is treated as a click outside any
            // record, so nothing is dialed.
            IInputElement inputElement = this.recentsDetailsList.InputHitTest(e.GetPosition(sender as IInputElement));
            if (inputElement is System.Windows.Controls.ScrollViewer || inputElement is System.Windows.Shapes.Rectangle) {
                RealPresenceDesktop.Utilities.LogManager.Debug("RecentsDetailsPanel::the clicked region is invalid");
                return;
            }

            ListBox selectedList = sender as ListBox;
            ViewModel.Converter.RecentsDetailsPanel.RecentCallDetails selectedCall =
                selectedList.SelectedItem as ViewModel.Converter.RecentsDetailsPanel.RecentCallDetails;
            if (selectedList.SelectedItem == null || null == selectedCall)
            {
                Utilities.LogManager.Debug("the RecentsDetail listbox selected item or callDetails is null.");
                return;
            }
            // The selection is cleared before the call is placed. Only the local selectedCall
            // reference is used after this point.
            selectedList.UnselectAll();

            RealPresenceDesktop.Model.PlaceCallHelper.AddressInfos addresses = selectedCall.Addresses;
            ViewModel.RecentsDetailsPanelViewModel viewModel = this.DataContext as ViewModel.RecentsDetailsPanelViewModel;
            XMLAPI.schema.CallType callType = viewModel.GroupInfo.CallType;

            ModuleContext.Instance.PlaceCallAssistant.PlaceCall(callType, addresses);

            Utilities.LogManager.Debug("RecentsDetailsPanel::recentsDetailsList_MouseDoubleClick exit");
        }

        /// <summary>
        /// Walks the visual tree depth-first and returns the first descendant of the requested
        /// type. It returns null if none is found.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                    return (childItem)child;
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        private delegate void SetMarginDelegate();

        private delegate void updateUIForCallHistoryChange();

        /// <summary>
        /// Hides the recents list with Collapsed rather than Hidden. Later calls to setVisiblePanel
        /// set the list back to Visible or Hidden.
        /// </summary>
        public void recentPanel_DetailButtonClicked(object sender, CallHistoryGroupInfoArgs e)
        {
            Utilities.LogManager.Debug("RecentsDetailsPanel::DetailButtonClicked enter");

            DoDataBinding(e.Info);
            this.Visibility = Visibility.Visible;
            Utilities.ViewUtils.WPFWindow().siderBar.MainPanel.recents.Visibility = Visibility.Collapsed;
            // Fades Opacity from 0.3 to 1.0 over 500 ms. With its default fill behavior, the
            // animation holds Opacity at 1.0 after it finishes.
            Storyboard sb2 = new Storyboard();
            double duration = 500.0;
            DoubleAnimation da = new DoubleAnimation();
            Storyboard.SetTarget(da, this);
            Storyboard.SetTargetProperty(da, new PropertyPath(OpacityProperty));
            da.From = 0.3;
            da.To = 1.0;
            da.Duration = new Duration(TimeSpan.FromMilliseconds(duration));
            sb2.Children.Add(da);
            sb2.Begin(this, true);

            Utilities.LogManager.Debug("RecentsDetailsPanel::DetailButtonClicked exit");
        }

        /// <summary>
        /// A new view model replaces the DataContext on every call, so nothing carries over from
        /// the previously shown group.
        /// </summary>
        private void DoDataBinding(RealPresenceDesktop.Model.CallHistory.CallHistoryGroupInfo info)
        {
            Utilities.LogManager.Debug("RecentsDetailsPanel::DoDataBinding enter");

            ViewModel.RecentsDetailsPanelViewModel viewmodel = new ViewModel.RecentsDetailsPanelViewModel();
            this.DataContext = viewmodel;
            viewmodel.GroupInfo = info;

            Utilities.LogManager.Debug("RecentsDetailsPanel::DoDataBinding exit");
        }

        /// <summary>
        /// Goes back by asking the sidebar's DialPadView to show its recents panel. This also hides
        /// this panel through setVisiblePanel.
        /// </summary>
        private void NavBackBtn_Click(object sender, RoutedEventArgs e)
        {
            WPFWindow window = Utilities.ViewUtils.WPFWindow();
            View.DialPadView panel = window.siderBar.MainPanel;
            panel.setVisiblePanel(panel.recents);
        }

        /// <summary>
        /// The new contact is marked custom and named after the group's display name. It has one
        /// device, "NewDevice", whose addresses are copied from Records[0]. This assumes the group
        /// has at least one record.
        /// </summary>
        private void addLocalContactButton_Click(object sender, RoutedEventArgs e)
        {
            Model.LDAP.ContactInfo model = new Model.LDAP.ContactInfo();
            model.IsCustom = true;
            ViewModel.RecentsDetailsPanelViewModel viewModel = this.DataContext as ViewModel.RecentsDetailsPanelViewModel;
            model.LDAPFirstName = viewModel.GroupInfo.DisplayName;
            model.Devices = new Model.LDAP.DeviceInfo[] {
                new Model.LDAP.DeviceInfo() {
                    ResourceName = "NewDevice",
                    E164Ext = viewModel.Records[0].Addresses.H323E164,
                    H323Alias = viewModel.Records[0].Addresses.H323Alias,
                    H323URL = viewModel.Records[0].Addresses.H323URL,
                    SIPURI = viewModel.Records[0].Addresses.SIPURI,
                    IPAddress = viewModel.Records[0].Addresses.IPAddress
                }
            };

            WPFWindow window = Utilities.ViewUtils.WPFWindow();
            View.DialPadView panel = window.siderBar.MainPanel;

            // Simulating the LDAP button click creates addContactView if it does not exist yet.
            // That is why it can be used a few lines below.
            panel.button_Clicked(panel._ldapBtn, new RoutedEventArgs());
            this.Visibility = Visibility.Hidden;
            panel.ViewModel.Recent_Focus = false;
            panel.addContactView.animatedShow(model, viewModel.GroupInfo);
            panel.ViewModel.Contact_Focus = true;
            // button_Clicked has already made _ldapBtn the active button, so this
            // changeButtonStyle call returns immediately.
            panel.changeButtonStyle(panel._ldapBtn);
            panel.activeBtn = panel._ldapBtn;
        }
    }
}
