/*
 * Code-behind for a WPF panel that shows one contact's details. The panel opens when
 * contactDetailButtonClicked receives a contact: it binds a fresh ContactsDetailViewModel as
 * DataContext, hides the LDAP list and fades itself in. Button handlers then either forward to
 * that view model (calls, edit toggle, local save, delete) or hand the contact to the main panel's
 * edit view. Most exits go back to the LDAP view through MainPanel.setVisiblePanel. Deleting is
 * two steps: DeleteButton_Click shows a confirmation grid, and OkButton_Click or
 * CancelButton_Click closes it.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using RealPresenceDesktop.ViewModel;
using RealPresenceDesktop.Model.LDAP;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.View
{
    public partial class ContactsDetailView : UserControl
    {
        /// <summary>
        /// Main window handle, fetched once per instance; handlers reach the DialPadView through
        /// win.siderBar.MainPanel to switch panels and open the edit view.
        /// </summary>
        private WPFWindow win = ViewUtils.WPFWindow();

        /// <summary>
        /// Contact currently shown, replaced on each DoDataBinding and passed on to the edit view,
        /// the local save and the delete prompt.
        /// </summary>
        private ContactInfo contact;

        /// <summary>
        /// IsCustom of the last non-null contact bound; the delete confirmation handlers use it to
        /// clear and later restore the view model's IsCustom.
        /// </summary>
        private bool m_bIsCustom = false;

        /// <summary>
        /// Handler for a contact-detail request: rebinds to e.Contact, makes this panel visible in
        /// place of the LDAP view, then runs a fade-in.
        /// </summary>
        public void contactDetailButtonClicked(object sender, ContactsDetailInfoArgs e)
        {
            LogManager.Debug("ContactsDetailView::contactDetailButtonClicked enter");
            // Binding happens before the panel is made visible, so it appears with the new
            // contact's view model rather than the previous one.
            DoDataBinding(e.Contact);
            this.Visibility = Visibility.Visible;
            win.siderBar.MainPanel.ldapView.Visibility = Visibility.Hidden;
            //Animate entering
            var storyboard = new System.Windows.Media.Animation.Storyboard();
            // Milliseconds; opacity animates from 0.3 to 1 over 500 ms.
            var fadeInDuration = 500.0;
            var fadeinAnim = new System.Windows.Media.Animation.DoubleAnimation();
            System.Windows.Media.Animation.Storyboard.SetTarget(fadeinAnim, this);
            System.Windows.Media.Animation.Storyboard.SetTargetProperty(fadeinAnim, new PropertyPath("Opacity"));
            fadeinAnim.From = 0.3;
            fadeinAnim.To = 1;
            fadeinAnim.Duration = new Duration(TimeSpan.FromMilliseconds(fadeInDuration));
            storyboard.Children.Add(fadeinAnim);
            // Passing true makes the storyboard controllable, so it can later be paused or stopped
            // through this element.
            storyboard.Begin(this, true);
            LogManager.Debug("ContactsDetailView::contactDetailButtonClicked exit");
        }

        #region Constructor for Designer
        /// <summary>
        /// Binds a null contact so a DataContext exists before any contact is chosen.
        /// </summary>
        public ContactsDetailView()
        {
            InitializeComponent();

            DoDataBinding(null);

            // A change of LDAP user closes this panel through OnLdapUserChanged.
            ModuleContext.Instance.LDAPManager.LdapUserChanged += OnLdapUserChanged;
        }
        #endregion

        #region Method
        /// <summary>
        /// Each call builds a new view model, so state such as IsEditable or the delete grid's
        /// visibility starts from the view model's defaults rather than carrying over.
        /// </summary>
        private void DoDataBinding(ContactInfo ci)
        {
            LogManager.Debug("ContactsDetailView::DoDataBinding enter");
            contact = ci;

            // A null contact, as from the constructor, leaves m_bIsCustom at its prior value,
            // which starts as false.
            if (ci != null)
                m_bIsCustom = ci.IsCustom;

            //Data Binding
            ContactsDetailViewModel viewModel = new ContactsDetailViewModel(contact);
            this.DataContext = viewModel;
            LogManager.Debug("ContactsDetailView::DoDataBinding exit");
        }
        #endregion

        #region Property
        /// <summary>
        /// The setter only assigns the field; it does not rebind, so the displayed view model keeps
        /// the old contact.
        /// </summary>
        public ContactInfo Contact
        {
            get { return contact; }
            set { contact = value; }
        }
        #endregion

        #region Events
        /// <summary>
        /// Acts only while the panel is visible, and reuses the back-button path with null
        /// arguments so edits are reverted and the LDAP view is shown.
        /// </summary>
        private void OnLdapUserChanged(object sender, EventArgs e)
        {
            if( this.Visibility == Visibility.Visible)
                this.NavBackBtn_Click(null, null);
        }

        private void NavBackBtn_Click(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("ContactsDetailView::NavBackBtn_Click enter");
            //Revert to original contact information
            ContactsDetailViewModel viewModel = this.DataContext as ContactsDetailViewModel;
            // Reverting happens before the panel switch, so unsaved edits are dropped rather than
            // left on the contact.
            viewModel.resumeContact();

            DialPadView main = win.siderBar.MainPanel;
            main.setVisiblePanel(main.ldapView);
            LogManager.Debug("ContactsDetailView::NavBackBtn_Click exit");
        }

        /// <summary>
        /// Change whether the ContactDetailView is editable
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditableButton_Click(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("ContactsDetailView::EditableButton_Click enter");
            ContactsDetailViewModel viewModel = this.DataContext as ContactsDetailViewModel;
            // Flips edit mode; pressing twice returns to the starting state.
            viewModel.IsEditable = !viewModel.IsEditable;
            LogManager.Debug("ContactsDetailView::EditableButton_Click exit");
        }

        /// <summary>
        /// Add contact to local device
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddToLocalButton_Click(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("ContactsDetailView::AddToLocalButton_Click enter.");
            ContactsDetailViewModel viewModel = this.DataContext as ContactsDetailViewModel;
            // Saves first; the same contact is then used to refresh and scroll the local gallery
            // once the LDAP view is showing.
            viewModel.SetLocalContact(contact);

            //Navigator back
            DialPadView main = win.siderBar.MainPanel;
            main.setVisiblePanel(main.ldapView);

            //Refresh local contact gallery
            main.ldapView.updateAndScrollToLocalContact(contact);
            
            LogManager.Debug("LDAPView::AddToLocalButton_Click exit.");
        }

        /// <summary>
        /// Edit contact info
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditContactInfoButton_Click(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("ContactsDetailView::EditContactInfoButton_Click enter");
            DialPadView main = win.siderBar.MainPanel;
            // The index argument tells the edit view what to edit: -1 here for the contact's own
            // info, -2 in AddDeviceButton_Click for a new device, and a device position in
            // EditDeviceInfoButton_Click.
            main.editContactView.animatedShow(this, contact, -1);
            LogManager.Debug("ContactsDetailView::EditContactInfoButton_Click exit");
        }

        private void EditDeviceInfoButton_Click(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("ContactsDetailView::EditDeviceInfoButton_Click enter");
            Button button = sender as Button;
            // The clicked button's DataContext is the DeviceInfo of the row it sits in.
            DeviceInfo device = button.DataContext as DeviceInfo;

            int nIndex = -1;
            // Finds the device's position by counting. For devices [A, B, C] with B clicked,
            // nIndex goes 0 then 1 and the loop breaks at 1.
            foreach (RealPresenceDesktop.Model.LDAP.DeviceInfo deviceInfo in contact.Devices)
            {
                nIndex++;
                if (deviceInfo.Equal(device))
                    break;
            }

            DialPadView main = win.siderBar.MainPanel;
            main.editContactView.animatedShow(this, contact, nIndex);
            LogManager.Debug("ContactsDetailView::EditDeviceInfoButton_Click exit");
        }

        /// <summary>
        /// Add deviceInfo item for contact
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddDeviceButton_Click(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("ContactsDetailView::AddDeviceButton_Click enter");
            DialPadView main = win.siderBar.MainPanel;
            // -2 opens the edit view to add a device instead of editing an existing one.
            main.editContactView.animatedShow(this, contact, -2);
            LogManager.Debug("ContactsDetailView::AddDeviceButton_Click exit");
        }
        /// <summary>
        /// Delete contacts in local
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("ContactsDetailView::DeleteButton_Click enter");
            // The resource string is a format with the contact's LDAPUserName as argument; a
            // frequent contact replaces it with its own prompt.
            String txt = string.Format(Utilities.StringUtils.GetString("CALLENIA_CONTACTDETAIL_DELETECONTACTPROMPT"), contact.LDAPUserName);

            if (contact.IsFrequent)
                txt = string.Format(Utilities.StringUtils.GetString("CALLENIA_CONTACTDETAIL_DELETEFREQUENTCONTACTPROMPT"), contact.LDAPUserName);

            ContactsDetailViewModel viewModel = this.DataContext as ContactsDetailViewModel;

            viewModel.DeletePromption = txt;
            viewModel.DeleteGridVisibility = Visibility.Visible;

            // IsCustom is cleared while the confirmation grid is up; OK and Cancel set it back to
            // true for custom contacts.
            if (m_bIsCustom)
            {
                viewModel.IsCustom = false;
            }
            LogManager.Debug("ContactsDetailView::DeleteButton_Click exit");
        }

        /// <summary>
        /// Move from Deleting grid to ContactsDetailView
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("ContactsDetailView::OkButton_Click enter");
            ContactsDetailViewModel viewModel = this.DataContext as ContactsDetailViewModel;

            if (m_bIsCustom)
            {
                // Restored before DeGenerationContact runs, so the view model deletes with the
                // contact's custom flag in place.
                viewModel.IsCustom = true;
            }

            viewModel.DeGenerationContact();
            viewModel.DeleteGridVisibility = Visibility.Hidden;


            //Navigation back
            DialPadView main = win.siderBar.MainPanel;
            // Both local lists are refreshed before the LDAP view is shown, so the deleted contact
            // is gone when the user arrives there.
            main.ldapView.updateLocalContacts();
            main.ldapView.updateLocalFrequentContacts();
            main.setVisiblePanel(main.ldapView);
            LogManager.Debug("ContactsDetailView::OkButton_Click exit");
        }


        /// <summary>
        /// Move from deleting grid back to contact DetailView
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("ContactsDetailView::CancelButton_Click enter");
            ContactsDetailViewModel viewModel = this.DataContext as ContactsDetailViewModel;
            // Only the grid is hidden; the contact itself is untouched.
            viewModel.DeleteGridVisibility = Visibility.Hidden;

            // As user still keeps this contact in local, 
            // We restore the data to left panel
            if (m_bIsCustom)
            {
                viewModel.IsCustom = true;
            }
            LogManager.Debug("ContactsDetailView::CancelButton_Click exit");
        }

        /// <summary>
        /// Make a h323 protocol call.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MakeH323Call(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("ContactsDetailView::MakeH323Call enter");
            Button btn = sender as Button;
            DeviceInfo deviceInfo = btn.DataContext as DeviceInfo;
            ContactsDetailViewModel viewModel = this.DataContext as ContactsDetailViewModel;
            // The clicked row's DeviceInfo selects which device the H.323 call goes to.
            viewModel.makeH323Call(deviceInfo);
            LogManager.Debug("ContactsDetailView::MakeH323Call exit");
        }

        /// <summary>
        /// Make a sip protocol call.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MakeSipCall(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("ContactsDetailView::MakeSipCall enter");

            Button btn = sender as Button;
            DeviceInfo deviceInfo = btn.DataContext as DeviceInfo;
            ContactsDetailViewModel viewModel = this.DataContext as ContactsDetailViewModel;
            // Same pattern as MakeH323Call, but the view model places a SIP call.
            viewModel.makeSipCall(deviceInfo);
            LogManager.Debug("ContactsDetailView::MakeSipCall exit");
        }
        #endregion
    }
}
