/*
 * Shows a form for saving a contact locally: it fades in over the LDAP contacts panel, and on
 * leaving it goes back either to that panel or to a call-history detail. animatedShow must run
 * before any button is used, because it stores the contact and history group and sets the
 * AddContactViewModel as DataContext, which every handler casts and uses. The Done button checks
 * the email text. It then either shows a confirmation when the view model reports the contact
 * already exists, or adds it and scrolls the contacts list to it. The device buttons pass the same
 * contact to the shared edit-contact view.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using RealPresenceDesktop.Model.LDAP;
using RealPresenceDesktop.ViewModel;
using System.Windows.Controls;
using RealPresenceDesktop.Model;
using RealPresenceDesktop.Utilities;
using System.Text.RegularExpressions;
using System.Windows.Input;
using System.Windows.Media.Effects;
using RealPresenceDesktop.View;
using RealPresenceDesktop.Utilities.Animation.Double;
using RealPresenceDesktop.Model.CallHistory;

namespace RealPresenceDesktop.View
{
    /// <summary>
    /// AddContactView.xaml action logic
    /// </summary>
    public partial class AddContactView : UserControl
    {
        /// <summary>
        /// Set by animatedShow and read by every handler. A null groupInfo means the form returns
        /// to the contacts panel, and a non-null one means it returns to that call-history group's
        /// detail.
        /// </summary>
        ContactInfo contact = null;
        CallHistoryGroupInfo groupInfo = null;
        /// <summary>
        /// Holds the email box's foreground from before it was painted red, so it can be restored.
        /// It stays null until the first invalid email.
        /// </summary>
        Brush emailOldBrush;
        /// <summary>
        /// constructor
        /// </summary>
        public AddContactView()
        {
            // Required to initialize variables
            InitializeComponent();
            // If the LDAP user changes while this form is showing, OnLdapUserChanged leaves the
            // form as if Back were pressed.
            ModuleContext.Instance.LDAPManager.LdapUserChanged += OnLdapUserChanged;
        }

        /// <summary>
        ///  add local contact
        /// </summary>
        public void animatedShow(ContactInfo ci,CallHistoryGroupInfo gi)
        {
            LogManager.Debug("AddContactView::animatedShow enter");
            contact = ci;
            groupInfo = gi;

            // Builds a new view model for ci on every show, so state from an earlier show, such as
            // a visible confirmation grid, is not carried over.
            DoDataBinding();

            WPFWindow window = ViewUtils.WPFWindow();

            this.Visibility = Visibility.Visible;
            // The LDAP panel is collapsed so this form takes its place in the main panel.
            window.siderBar.MainPanel.ldapView.Visibility = Visibility.Collapsed;

            Storyboard sb = new Storyboard();
            double duration = 500;
            DoubleAnimation doubleOpacity = new DoubleAnimation();
            Storyboard.SetTarget(doubleOpacity, this);
            Storyboard.SetTargetProperty(doubleOpacity, new PropertyPath(UIElement.OpacityProperty));
            // The fade starts at 0.3 opacity rather than 0 and reaches full opacity after 500 ms.
            doubleOpacity.From = 0.3;
            doubleOpacity.To = 1;
            doubleOpacity.Duration = new Duration(TimeSpan.FromMilliseconds(duration));

            sb.Children.Add(doubleOpacity);
            sb.Begin(this, true);
            
            LogManager.Debug("AddContactView::animatedShow exit");
        }

        private void DoDataBinding()
        {
            LogManager.Debug("AddContactView::DoDataBinding enter");

            AddContactViewModel viewModel = new AddContactViewModel(contact);

            this.DataContext = viewModel;

            LogManager.Debug("AddContactView::DoDataBinding exit");
        }
        private void OnLdapUserChanged(object sender, EventArgs e)
        {
            if (this.Visibility == Visibility.Visible)
            {
                // Passing null for sender and args is fine, because NavBackBtn_Click reads
                // neither.
                NavBackBtn_Click(null, null);
            }
        }
        /// <summary>
        /// back to up page
        /// </summary>
        private void NavBackBtn_Click(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("AddContactView::NavBackBtn_Click enter");

            // Without a history group, the email colour is restored and the contacts panel is
            // shown again.
            if (groupInfo == null)
            {
                if (emailOldBrush != null)
                    emailTextBox.Foreground = emailOldBrush;

                WPFWindow window = ViewUtils.WPFWindow();
                DialPadView dialPadView = window.siderBar.MainPanel;
                dialPadView.setVisiblePanel(dialPadView.ldapView);
            }
            else
            {
                CallHistoryGroupInfoArgs arg0 = new CallHistoryGroupInfoArgs(groupInfo);
                WPFWindow window = ViewUtils.WPFWindow();
                DialPadView dialPadView = window.siderBar.MainPanel;
                // From call history, this form hides itself, moves focus from contacts to recents,
                // reopens the detail for the same group and marks the recents button as the active
                // one.
                this.Visibility = Visibility.Collapsed;
                dialPadView.ViewModel.Contact_Focus = false;
                dialPadView.recentsDetailView.recentPanel_DetailButtonClicked(this, arg0);
                dialPadView.ViewModel.Recent_Focus = true;
                dialPadView.changeButtonStyle(dialPadView._recentBtn);
                dialPadView.activeBtn = dialPadView._recentBtn;
            }

            LogManager.Debug("AddContactView::NavBackBtn_Click exit");
        }

        /// <summary>
        /// click add done button
        /// </summary>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("AddContactView::OkButton_Click(Done Button) enter");

            AddContactViewModel viewModel = this.DataContext as AddContactViewModel;

            // An empty email passes this check, so the email field is optional.
            if (validateEmailString(emailTextBox.Text) == false)
            {
                // This check stops a second invalid press from saving red as the "old" brush,
                // which would leave the text red after a later correction.
                if (emailTextBox.Foreground != System.Windows.Media.Brushes.Red)
                {
                    emailOldBrush = emailTextBox.Foreground;
                    emailTextBox.Foreground = System.Windows.Media.Brushes.Red;
                }
                emailTextBox.Focus();
            }
            else
            {
                if (emailOldBrush != null)
                    emailTextBox.Foreground = emailOldBrush;
                // For an existing contact, nothing is added yet. The prompt names the contact, and
                // the grid offers Continue, which adds it anyway, or Cancel.
                if (viewModel.ifContactExist(contact))
                {
                    string prompt = string.Format(
                        StringUtils.GetString("CALLENIA_ADDCONTACT_ADDCONTACTPROMPT"),
                        contact.LDAPUserName);

                    viewModel.AddPromption = prompt;
                    viewModel.AddContactGridVisibility = Visibility.Visible;
                }
                else {
                    // addLocalContact returns the stored entry, which is then used to locate the
                    // row to scroll to.
                    ContactInfo ci = viewModel.addLocalContact();
                    
                    // to switch localView
                    WPFWindow window = ViewUtils.WPFWindow();
                    DialPadView dialPadView = window.siderBar.MainPanel;
                    dialPadView.setVisiblePanel(dialPadView.ldapView);

                    // to scroll to this item
                    dialPadView.ldapView.updateLocalContacts();
                    dialPadView.ldapView.scrollLocalContacts(ci);
                  
                    viewModel.AddContactGridVisibility = Visibility.Hidden;
                }
                
                // The exit is logged only on the valid-email path; an invalid email returns
                // without this log line.
                LogManager.Debug("AddContactView::OkButton_Click(Done Button) exit");
            }
        }

        /** check email validate*/
        private bool validateEmailString(string m_strEmail)
        {
            // Null or empty input counts as valid.
            if (string.IsNullOrEmpty(m_strEmail))
            {
                return true;
            }

            Regex rex = new Regex(@"^[\w-\.]+@([\w-]+\.)+[\w-]{2,4}$");

            if (rex.IsMatch(m_strEmail))
                return true;
            else
                return false;
        }

        /// <summary>
        /// switch to device page
        /// </summary>
        private void AddDeviceButton_Click(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("AddContactView::AddDeviceButton_Click enter");

            WPFWindow window = ViewUtils.WPFWindow();
            DialPadView dialPadView = window.siderBar.MainPanel;
            // Passes -2 where EditDeviceInfoButton_Click passes a position in contact.Devices.
            dialPadView.editContactView.animatedShow(this, contact, -2);
            LogManager.Debug("AddContactView::AddDeviceButton_Click exit");
        }
        /// <summary>
        /// edit device info
        /// </summary>
        private void EditDeviceInfoButton_Click(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("AddContactView::EditDeviceInfoButton_Click enter");

            Button btn = sender as Button;
            DeviceInfo di = btn.DataContext as DeviceInfo;

            // Finds the zero-based position of the first device for which Equal returns true. With
            // devices A, B, C and B clicked, the loop breaks with index 1. If none match, index
            // ends at the last position, and with no devices it stays -1.
            int index = -1;
            foreach (DeviceInfo device in contact.Devices)
            {
                index++;
                if (device.Equal(di))
                {
                    break;
                }
            }

            WPFWindow window = ViewUtils.WPFWindow();
            DialPadView dialPadView = window.siderBar.MainPanel;
            // Both branches open the editor the same way. From call history,
            // SetEditFlagFromCallHistory is called after animatedShow.
            if (groupInfo == null)
            {
                dialPadView.editContactView.animatedShow(this, contact, index);
            }
            else
            {
                dialPadView.editContactView.animatedShow(this, contact, index);
                dialPadView.editContactView.SetEditFlagFromCallHistory();
            }

            LogManager.Debug("AddContactView::EditDeviceInfoButton_Click exit");
        }
        /// <summary>
        /// add contact to tablet exist, but in this way we could change name info
        /// </summary>
        private void AddContactContinueButton_Click(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("AddContactView::AddContactContinueButton_Click enter");

            AddContactViewModel viewModel = this.DataContext as AddContactViewModel;
            // Continue adds the contact even though it already exists, then follows the same show,
            // refresh and scroll steps as Done's new-contact path.
            ContactInfo ci = viewModel.addLocalContact();

            WPFWindow window = ViewUtils.WPFWindow();
            DialPadView dialPadView = window.siderBar.MainPanel;
            dialPadView.setVisiblePanel(dialPadView.ldapView);
            dialPadView.ldapView.updateLocalContacts();
            dialPadView.ldapView.scrollLocalContacts(ci);

            viewModel.AddContactGridVisibility = Visibility.Hidden;

            LogManager.Debug("AddContactView::AddContactContinueButton_Click exit");
        }

        private void AddContactCancelButton_Click(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("AddContactView::AddContactCancelButton_Click enter");

            WPFWindow window = ViewUtils.WPFWindow();
            DialPadView dialPadView = window.siderBar.MainPanel;
            dialPadView.setVisiblePanel(dialPadView.ldapView);
            AddContactViewModel viewModel = this.DataContext as AddContactViewModel;
            viewModel.AddContactGridVisibility = Visibility.Hidden;
            // Cancel adds nothing and scrolls to the contact this form was opened with.
            dialPadView.ldapView.scrollLocalContacts(contact);

            LogManager.Debug("AddContactView::AddContactCancelButton_Click exit");
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Return moves focus to the next element instead of activating anything, and is marked
            // handled. base.OnKeyDown still runs for every key.
            if (e.Key == Key.Return)
            {
                TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
                UIElement keyboardFocus = Keyboard.FocusedElement as UIElement;

                if (keyboardFocus != null)
                {
                    keyboardFocus.MoveFocus(request);
                }
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
    }
}
