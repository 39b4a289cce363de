/*
 * Code-behind for a panel that edits one entry of a contact and then returns to the panel that
 * opened it. animatedShow must run first: it stores the contact and device index, puts a new
 * EditContactViewModel in DataContext, hides the calling panel and fades this one in. The Done
 * handler checks the email or IP text, saves through the view model, and then either refreshes the
 * contact detail view and lists or reopens the add-contact panel. The delete handlers only switch
 * confirmation grids and edit flags on the view model. Text boxes turned red on bad input keep
 * their earlier brush in fields so that Back or a successful save can restore it.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using RealPresenceDesktop.Model.LDAP;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.ViewModel;

namespace RealPresenceDesktop.View
{
    /// <summary>
    /// EditContactView.xaml 的交互逻辑
    /// </summary>
    public partial class EditContactView : UserControl
    {
        /// <summary>
        /// Set by animatedShow; read for the delete prompt and handed back when returning to the
        /// add-contact panel.
        /// </summary>
        private ContactInfo contact = null;
        /// <summary>
        /// Index of the device being edited, passed on to each new view model in DoDataBinding.
        /// </summary>
        private int deviceIndex = 0;

        /// <summary>
        /// Foreground saved just before a box is turned red; stays null until the first failed
        /// check and is restored by Back or a successful save.
        /// </summary>
        private Brush deviceNameOldBrush = null;
        private Brush emailOldBrush = null;
        private Brush ipOldBrush = null;

        /// <summary>
        /// Panel shown before this one; Back returns to it, and its type (AddContactView or not)
        /// decides between add and modify.
        /// </summary>
        private UIElement origianlPanel = null;

        /// <summary>
        /// Main window captured at construction; every navigation goes through its
        /// siderBar.MainPanel.
        /// </summary>
        private WPFWindow wpfWin = ViewUtils.WPFWindow();

        public EditContactView()
        {
            InitializeComponent();
            // Stays subscribed for the control's lifetime, so the handler itself checks visibility
            // before acting.
            ModuleContext.Instance.LDAPManager.LdapUserChanged += OnLdapUserChanged;
        }

        /// <summary>
        /// Entry point that must be called before any handler below, since they all cast
        /// DataContext to the view model it creates.
        /// </summary>
        public void animatedShow(UIElement orgPanel, ContactInfo ci, int devIndex)
        {
            LogManager.Debug("EditContactView::animatedShow enter");
            contact = ci;
            deviceIndex = devIndex;
            // Binding runs before the panel becomes visible, so it appears already showing the new
            // contact.
            DoDataBinding();

            WPFWindow wpfWin = ViewUtils.WPFWindow();
            this.Visibility = Visibility.Visible;
            origianlPanel = orgPanel;
            // Hidden rather than Collapsed, so the caller keeps its layout space while this panel
            // covers it.
            origianlPanel.Visibility = Visibility.Hidden;

            Storyboard storyboard = new Storyboard();
            double duration = 500;

            var fadeIn = new DoubleAnimation();
            Storyboard.SetTarget(fadeIn, this);
            Storyboard.SetTargetProperty(fadeIn, new PropertyPath("Opacity"));
            // Opacity goes from 0.3 to 1 over the 500 ms set above.
            fadeIn.From = 0.3;
            fadeIn.To = 1;
            fadeIn.Duration = new Duration(TimeSpan.FromMilliseconds(duration));

            storyboard.Children.Add(fadeIn);
            // The storyboard is started on this control with isControllable set to true.
            storyboard.Begin(this, true);
            LogManager.Debug("EditContactView::animatedShow exit");
        }

        /// <summary>
        /// Valid only after animatedShow has set DataContext; before that the cast yields null and
        /// the assignment throws.
        /// </summary>
        public void SetEditFlagFromCallHistory()
        {
            EditContactViewModel ecvm = this.DataContext as EditContactViewModel;
            ecvm.IsEditForCallHistory = true;
        }

        private void DoDataBinding()
        {
            LogManager.Debug("EditContactView::DoDataBinding enter");
            // A fresh view model on every show, so edits from an earlier session do not carry
            // over.
            EditContactViewModel vm = new EditContactViewModel(contact);
            this.DataContext = vm;
            vm.DeviceIndex = deviceIndex;
            LogManager.Debug("EditContactView::DoDataBinding exit");
        }

        private void OnLdapUserChanged(object sender, EventArgs e)
        {
            // Ignored while this panel is hidden, so an LDAP change only affects an edit in
            // progress.
            if (this.Visibility == Visibility.Visible)
            {
                EditContactViewModel mvm = this.DataContext as EditContactViewModel;
                // Same resumeContact call as Back, but navigation goes to the LDAP view instead of
                // origianlPanel.
                mvm.resumeContact();

                DialPadView mainPanel = wpfWin.siderBar.MainPanel;
                mainPanel.setVisiblePanel(mainPanel.ldapView);
            }
        }

        private void NavBackBtn_Click(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("EditContactView::NavBackBtn_Click enter");
            EditContactViewModel mvm = this.DataContext as EditContactViewModel;
            mvm.resumeContact();

            // Each saved brush is restored only if that box was turned red at some point.
            if (deviceNameOldBrush != null)
                deviceNameTextBox.Foreground = deviceNameOldBrush;
            if (emailOldBrush != null)
                emailTextBox.Foreground = emailOldBrush;
            if (ipOldBrush != null)
                ipTextBox.Foreground = ipOldBrush;
            // validateIpString makes this text visible on failure and never hides it, so leaving
            // the panel must.
            if(ipErrorInfoTextBlock.Visibility == Visibility.Visible)
                ipErrorInfoTextBlock.Visibility = Visibility.Hidden;
            DialPadView mainPanel = wpfWin.siderBar.MainPanel;
            mainPanel.setVisiblePanel(origianlPanel);
            LogManager.Debug("EditContactView::NavBackBtn_Click exit");
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("EditContactView::OkButton_Click(Dont Button) enter");
            EditContactViewModel mvm = this.DataContext as EditContactViewModel;

            // Opened from AddContactView means adding; from anywhere else means modifying.
            bool isModify = true;//编辑还是添加
            if (origianlPanel is AddContactView)
            {
                isModify = false;
            }

            // Email is checked only when modifying with neither IsAddDevice nor IsEditDeviceInfo
            // set; every other case, including any add, checks the IP text instead.
            if (isModify && !mvm.IsAddDevice && !mvm.IsEditDeviceInfo)
            {
                if (!validateEmailString(emailTextBox.Text.Trim()))
                {
                    // The earlier brush is saved only when the box is not already red, so repeated
                    // failures do not overwrite it with red.
                    if (emailTextBox.Foreground != Brushes.Red)
                    {
                        emailOldBrush = emailTextBox.Foreground;
                        emailTextBox.Foreground = Brushes.Red;
                    }
                    emailTextBox.Focus();
                    return;
                }
            }
            else
            {
              // On failure validateIpString has already filled and shown ipErrorInfoTextBlock;
              // here only the box colour and focus change.
              if (!validateIpString(ipTextBox.Text.Trim()))
              {
                 if (ipTextBox.Foreground != Brushes.Red)
                 {
                     ipOldBrush = ipTextBox.Foreground;
                     ipTextBox.Foreground = Brushes.Red;
                 }
                 ipTextBox.Focus();
                 return;
              }
            }

            // A false result from saveEditedContact is shown by turning the device name box red
            // and focusing it.
            if (!mvm.saveEditedContact(isModify))
            {
                LogManager.Debug("EditContactView::OkButton_Click(Done Button) exit");
                deviceNameTextBox.Focus();
                if (deviceNameTextBox.Foreground != Brushes.Red)
                {
                    deviceNameOldBrush = deviceNameTextBox.Foreground;
                    deviceNameTextBox.Foreground = Brushes.Red;
                }
            }
            else
            {
                if (isModify)
                {
                    this.Visibility = Visibility.Hidden;
                    DialPadView mainPanel = wpfWin.siderBar.MainPanel;

                    // Reopens the detail view with the saved contact so it shows the edited
                    // values.
                    ContactsDetailInfoArgs arg = new ContactsDetailInfoArgs(mvm.Contact);
                    mainPanel.ldapContactsDetailView.contactDetailButtonClicked(sender, arg);

                    // Both the local and frequent lists are refreshed so the change appears in
                    // each.
                    mainPanel.ldapView.updateLocalContacts();

                    mainPanel.ldapView.updateLocalFrequentContacts();
                }
                else
                {
                    this.Visibility = Visibility.Hidden;


                    DialPadView mainPanel = wpfWin.siderBar.MainPanel;
                    // Back to the add-contact panel with the stored contact so the add flow
                    // continues.
                    mainPanel.addContactView.animatedShow(contact, null);
                }

                // Clears any red marking and error text so the next show starts clean.
                if (deviceNameOldBrush != null)
                    deviceNameTextBox.Foreground = deviceNameOldBrush;
                if (emailOldBrush != null)
                    emailTextBox.Foreground = emailOldBrush;
                if (ipOldBrush != null)
                    ipTextBox.Foreground = ipOldBrush;
                if (ipErrorInfoTextBlock.Visibility == Visibility.Visible)
                    ipErrorInfoTextBlock.Visibility = Visibility.Hidden;

                LogManager.Debug("EditContactView::OkButton_Click(Done Button) exit");

            }
        }

        private void DeleteContactButton_Click(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("EditContactView::DeleteContactButton_Click enter");

            // Frequent contacts get their own prompt; both formats take the contact's
            // LDAPUserName.
            string delPromption = String.Format(StringUtils.GetString("CALLENIA_CONTACTDETAIL_DELETECONTACTPROMPT"), contact.LDAPUserName);
            if (contact.IsFrequent)
                delPromption = String.Format(StringUtils.GetString("CALLENIA_CONTACTDETAIL_DELETEFREQUENTCONTACTPROMPT"), contact.LDAPUserName);

            EditContactViewModel ecvm = this.DataContext as EditContactViewModel;
            ecvm.DeletePromption = delPromption;
            // Contact editing is switched off while the confirmation grid is shown; Cancel
            // switches it back on.
            ecvm.IsEditContactInfo = false;
            ecvm.DeleteContactGridVisibility = Visibility.Visible;

            LogManager.Debug("EditContactView::DeleteContactButton_Click exit");
        }

        private void DeleteContactOkButton_Click(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("EditContactView::DeleteContactOkButton_Click enter");

            EditContactViewModel ecvm = this.DataContext as EditContactViewModel;
            // After DeGenerationContact, both lists are refreshed and the LDAP view is shown, not
            // origianlPanel.
            ecvm.DeGenerationContact();

            ecvm.DeleteContactGridVisibility = Visibility.Hidden;

            DialPadView mainPanel = wpfWin.siderBar.MainPanel;
            mainPanel.ldapView.updateLocalContacts();

            mainPanel.ldapView.updateLocalFrequentContacts();

            mainPanel.setVisiblePanel(mainPanel.ldapView);

            LogManager.Debug("EditContactView::DeleteContactOkButton_Click exit");
        }

        private void DeleteContactCancelButton_Click(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("EditContactView::DeleteContactCancelButton_Click enter");

            EditContactViewModel ecvm = this.DataContext as EditContactViewModel;
            ecvm.DeleteContactGridVisibility = Visibility.Hidden;
            ecvm.IsEditContactInfo = true;

            LogManager.Debug("EditContactView::DeleteContactCancelButton_Click exit");
        }

        private void DeleteDeviceButton_Click(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("EditContactView::DeleteDeviceButton_Click enter");

            EditContactViewModel ecvm = this.DataContext as EditContactViewModel;
            // Mirrors the contact delete: show the device confirmation grid and switch off device
            // editing until Ok or Cancel.
            ecvm.DeleteDeviceGridVisibility = Visibility.Visible;
            ecvm.IsEditDeviceInfo = false;

            LogManager.Debug("EditContactView::DeleteDeviceButton_Click exit");
        }

        private void DeleteDeviceOkButton_Click(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("EditContactView::DeleteOkButton_Click enter");


            EditContactViewModel ecvm = this.DataContext as EditContactViewModel;

            // Same add-or-modify test as in OkButton_Click, and it decides both what deleteDevice
            // is told and where navigation goes.
            bool isModify = true;//编辑还是添加
            if (origianlPanel is AddContactView)
            {
                isModify = false;
            }

            // Deletion happens before navigation, so the refreshed lists and detail view already
            // leave out the device.
            ecvm.deleteDevice(isModify);

            if (isModify)
            {
                //此时上一级菜单是联系人详细，返回到联系人详细页面
                this.Visibility = Visibility.Hidden;
                DialPadView mainPanel = wpfWin.siderBar.MainPanel;
                mainPanel.ldapView.updateLocalContacts();
                mainPanel.ldapView.updateLocalFrequentContacts();
                //刷新当前联系人详细信息
                ContactsDetailInfoArgs arg = new ContactsDetailInfoArgs(ecvm.Contact);
                mainPanel.ldapContactsDetailView.contactDetailButtonClicked(sender, arg);
            }
            else
            {
                //此时上一级菜单为添加联系人
                this.Visibility = Visibility.Hidden;
                DialPadView mainPanel = wpfWin.siderBar.MainPanel;
                // Returns to the add-contact panel with the same stored contact, as after a
                // successful add.
                mainPanel.addContactView.animatedShow(contact, null);
            }

            LogManager.Debug("EditContactView::DeleteOkButton_Click exit");
        }

        private void DeleteDeviceCancelButton_Click(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("EditContactView::DeleteCancelButton_Click enter");

            EditContactViewModel ecvm = this.DataContext as EditContactViewModel;
            ecvm.DeleteDeviceGridVisibility = Visibility.Hidden;
            // Restores device editing that DeleteDeviceButton_Click switched off.
            ecvm.IsEditDeviceInfo = true;

            LogManager.Debug("EditContactView::DeleteCancelButton_Click exit");
        }


        /// <summary>
        /// 处理键盘按键
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Enter moves focus to the next element instead of reaching other handlers; the event
            // is marked handled, but base.OnKeyDown still runs.
            if (e.Key == Key.Return)
            {
                TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
                UIElement elementJustFocused = Keyboard.FocusedElement as UIElement;
                if (elementJustFocused != null)
                {
                    elementJustFocused.MoveFocus(request);
                }
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        private bool validateEmailString(string m_strEmail)
        {
            // An empty email counts as valid, so the field is optional.
            if (string.IsNullOrEmpty(m_strEmail))
            {
                return true;
            }
            else
            {
                Regex objRegExp = new Regex(@"^[\w-\.]+@([\w-]+\.)+[\w-]{2,4}$");
                if (objRegExp.IsMatch(m_strEmail)) return true;
                else return false;
            }
        }

        private bool validateIpString(string m_strIp)
        {
            // An empty address counts as valid; each failing branch below fills and shows
            // ipErrorInfoTextBlock before returning false.
            if (string.IsNullOrEmpty(m_strIp))
            {
                return true;
            }
            else
            {
                if (!m_strIp.Contains("."))
                {
                    ipErrorInfoTextBlock.Text = StringUtils.GetString("CALLENIA_EDITDEVICE_IPFORMATERROR");
                    ipErrorInfoTextBlock.Visibility = Visibility.Visible;

                    return false;
                }
                else
                {
                    string ip0 = m_strIp.Substring(0, m_strIp.IndexOf("."));
                    string ipSuffix = m_strIp.Substring(m_strIp.LastIndexOf(".") + 1, m_strIp.Length - m_strIp.LastIndexOf(".") - 1);

                    if ("0".Equals(ip0) || "0".Equals(ipSuffix))
                    {
                        ipErrorInfoTextBlock.Text = StringUtils.GetString("CALLENIA_EDITDEVICE_IP0ERROR");
                        ipErrorInfoTextBlock.Visibility = Visibility.Visible;
                        return false;
                    }
                    else if ("127".Equals(ip0))
                    {
                        ipErrorInfoTextBlock.Text = StringUtils.GetString("CALLENIA_EDITDEVICE_IP127ERROR");
                        ipErrorInfoTextBlock.Visibility = Visibility.Visible;
                        return false;
                    }
                    else
                    {
                        Regex regex1, regex2, regex3;
                        regex1 = new Regex(@"^(([0-9]|([1-9]\d)|(1\d\d)|(2([0-4]\d|5[0-5])))\.){3}([0-9]|([1-9]\d)|(1\d\d)|(2([0-4]\d|5[0-5])))$");
                        regex2 = new Regex(@"^(([0-9]|([1-9]\d)|(1\d\d)|(2([0-4]\d|5[0-5])))\.){3}([0-9]|([1-9]\d)|(1\d\d)|(2([0-4]\d|5[0-5])))(([#]{2,2})(\d+))$");
                        regex3 = new Regex(@"^(([0-9]|([1-9]\d)|(1\d\d)|(2([0-4]\d|5[0-5])))\.){3}([0-9]|([1-9]\d)|(1\d\d)|(2([0-4]\d|5[0-5])))((([#]{2,2})(\d+)){2,2})$");
                        if (regex1.IsMatch(m_strIp) || regex2.IsMatch(m_strIp) || regex3.IsMatch(m_strIp))
                        {
                            // Parsing cannot fail here, because every pattern starts with one to
                            // three digits before a dot.
                            int ip0Int = int.Parse(m_strIp.Substring(0, m_strIp.IndexOf(".")));
                            if (ip0Int >= 223 && ip0Int < 240)
                            {
                                ipErrorInfoTextBlock.Text = StringUtils.GetString("CALLENIA_EDITDEVICE_IP223ERROR");
                                ipErrorInfoTextBlock.Visibility = Visibility.Visible;
                                return false;
                            }
                            else if (ip0Int >= 240)
                            {
                                ipErrorInfoTextBlock.Text = StringUtils.GetString("CALLENIA_EDITDEVICE_IP240ERROR");
                                ipErrorInfoTextBlock.Visibility = Visibility.Visible;
                                return false;
                            }
                            else
                                return true;
                        }
                        else
                        {
                            ipErrorInfoTextBlock.Text = StringUtils.GetString("CALLENIA_EDITDEVICE_IPFORMATERROR");
                            ipErrorInfoTextBlock.Visibility = Visibility.Visible;
                            return false;
                        }
                    }
                }
            }
        }
    }
}
