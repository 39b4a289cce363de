/*
 * A sidebar user control that switches among tabs: dial pad, LDAP contacts, recent calls, PPCIP
 * and meeting management. Each tab button routes to button_Clicked, which creates that tab's
 * panels on the first click and adds them to tabBody. It then sets the view model's focus flags,
 * restyles the buttons and calls setVisiblePanel so that one panel is visible and the others are
 * hidden. The active button is tracked in activeBtn, which the hover handlers and
 * changeButtonStyle read. Once loaded, the control follows the main window's view model and
 * disables itself while the window has a central panel. The file also declares attached Image and
 * ImageUri properties for buttons.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using RealPresenceDesktop.ViewModel;
using System.ComponentModel;

namespace RealPresenceDesktop.View
{
    /// <summary>
    /// Interaction logic for DialPadView.xaml
    /// </summary>
    public partial class DialPadView : UserControl
    {
        /// <summary>
        /// Every panel field except dialpadPanel stays null until its tab button is first clicked.
        /// setVisiblePanel skips any panel that is still null. The contact detail, add and edit
        /// views are created together with ldapView, and recentsDetailView is created together with
        /// recents.
        /// </summary>
        public RecentsPanel recents = null;
        public RecentsDetailsPanel recentsDetailView = null;
        public LDAPView ldapView = null;
        public ContactsDetailView ldapContactsDetailView = null;
        public AddContactView addContactView = null;
        public EditContactView editContactView = null;
        public PPCIPPanel ppcipView = null;
        public View.PPCIP.PPCIPBackground ppcipBackground = null;
        public MeetingManagementPanel meetingManagementPanel = null;

        /// <summary>
        /// The currently highlighted tab button. changeButtonStyle reads it to remove the old
        /// highlight, so callers assign it only after calling changeButtonStyle.
        /// </summary>
        public Button activeBtn = null;

        private DialPadViewViewModel _viewmodel = null;

        /// <summary>
        /// doBinding runs before Loaded can fire, so the ViewModel property is non-null by the time
        /// DialPadView_Loaded reads it.
        /// </summary>
        public DialPadView()
        {
            InitializeComponent();
            doBinding();

            this.Loaded += DialPadView_Loaded;
            doInit();
        }

        private void doBinding()
        {
            DialPadViewViewModel viewmodel = new DialPadViewViewModel();
            this.DataContext = viewmodel;

            _viewmodel = viewmodel;
        }

        private void doInit()
        {
        }

        /// <summary>
        /// Only makes the meeting button visible. The meeting panel itself is still created on that
        /// button's first click.
        /// </summary>
        public void EnableCloudFeature()
        {
            _meetingBtn.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Each known panel is set to Visible if it is the argument and to Hidden otherwise. Hidden
        /// panels keep their layout space in tabBody. Panels with no branch below, such as the
        /// meeting panel, the detail views and the contact editors, fall through to the final else
        /// and log a warning. They are still shown by the assignments above.
        /// </summary>
        public void setVisiblePanel(UIElement panel)
        {
            RealPresenceDesktop.Utilities.LogManager.Debug("DialPadView::setVisiblePanel enter");
            dialpadPanel.Visibility = dialpadPanel == panel ? Visibility.Visible : Visibility.Hidden;
            if (null != recents) recents.Visibility = recents == panel ? Visibility.Visible : Visibility.Hidden;
            if (null != ldapView) ldapView.Visibility = ldapView == panel ? Visibility.Visible : Visibility.Hidden;
            if (null != ppcipView) ppcipView.Visibility = ppcipView == panel ? Visibility.Visible : Visibility.Hidden;
            if (null != meetingManagementPanel) meetingManagementPanel.Visibility = meetingManagementPanel == panel ? Visibility.Visible : Visibility.Hidden;
            if (null != recentsDetailView) recentsDetailView.Visibility = recentsDetailView == panel ? Visibility.Visible : Visibility.Hidden;
            if (null != ldapContactsDetailView) ldapContactsDetailView.Visibility = ldapContactsDetailView == panel ? Visibility.Visible : Visibility.Hidden;
            if (null != addContactView) addContactView.Visibility = addContactView == panel ? Visibility.Visible : Visibility.Hidden;
            if (null != editContactView) editContactView.Visibility = editContactView == panel ? Visibility.Visible : Visibility.Hidden;
            // The dial pad and LDAP panels are reset every time they become the visible panel, not
            // only the first time.
            if (panel == dialpadPanel)
            {
                dialpadPanel.ResetDialPadPanel();
                RealPresenceDesktop.Utilities.LogManager.Debug("show dialpad panel");
            }
            else if (panel == recents)
            {
                RealPresenceDesktop.Utilities.LogManager.Debug("show recents panel");
            }
            else if (panel == ppcipView)
            {
                RealPresenceDesktop.Utilities.LogManager.Debug("show ppcip panel");
            }
            else if (panel == ldapView)
            {
                ldapView.ResetLdapPanel();
                RealPresenceDesktop.Utilities.LogManager.Debug("show ldap panel");
            }
            else
            {
                RealPresenceDesktop.Utilities.LogManager.Warn("unknown panel specified.");
            }
            RealPresenceDesktop.Utilities.LogManager.Debug("DialPadView::setVisiblePanel exit");
        }

        /// <summary>
        /// activeBtn is still null here, so changeButtonStyle highlights the dial button without
        /// clearing any earlier highlight. activeBtn is assigned after that call.
        /// </summary>
        void DialPadView_Loaded(object sender, RoutedEventArgs e)
        {
            registerEvents();

            setVisiblePanel(this.dialpadPanel);
            this.Visibility = Visibility.Visible;
            changeButtonStyle(_dialBtn);
            this.activeBtn = this._dialBtn;
            this.ViewModel.Dialpad_Focus = true;
        }

        /// <summary>
        /// Subscribes to the main window's view model rather than this control's own view model.
        /// The handler reads WPFWindow().CentralPanel.
        /// </summary>
        private void registerEvents()
        {
            Utilities.ViewUtils.WPFWindow().ViewModel.PropertyChanged +=
                new PropertyChangedEventHandler(ViewModel_PropertyChanged);
        }

        /// <summary>
        /// While the main window shows a central panel, the whole sidebar is disabled. Setting that
        /// panel back to null re-enables the sidebar. Other property names are ignored.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CentralPanel":
                    {
                        if (Utilities.ViewUtils.WPFWindow().CentralPanel == null)
                        {
                            this.IsEnabled = true;
                        }
                        else
                        {
                            this.IsEnabled = false;
                        }
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Public because RecentsDetailsPanel calls it directly with _ldapBtn to switch tabs. Each
        /// branch picks the panel for the sender, and every branch except the meeting one sets
        /// exactly one focus flag. Any sender that matches no branch falls back to the dial pad.
        /// </summary>
        public void button_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            UIElement panel = null;
            if (sender == this._dialBtn)
            {
                panel = dialpadPanel;
                this.ViewModel.Dialpad_Focus = true;
                this.ViewModel.Contact_Focus = false;
                this.ViewModel.Recent_Focus = false;
                this.ViewModel.PPCIP_Focus = false;
            }
            else if (sender == this._ldapBtn)
            {
                // The first LDAP click builds four views in tabBody: the contact list, the detail
                // view, the add view and the edit view. It also wires the list's
                // DetailButtonClicked event to the detail view. Later clicks reuse these views.
                if (ldapView == null)
                {
                    ldapView = new LDAPView();
                    ldapView.HorizontalAlignment = HorizontalAlignment.Stretch;
                    ldapView.VerticalAlignment = VerticalAlignment.Stretch;
                    tabBody.Children.Add(ldapView);

                    ldapContactsDetailView = new ContactsDetailView();
                    ldapContactsDetailView.HorizontalAlignment = HorizontalAlignment.Stretch;
                    ldapContactsDetailView.VerticalAlignment = VerticalAlignment.Stretch;
                    // The detail view starts partly transparent.
                    ldapContactsDetailView.Opacity = 0.3;
                    tabBody.Children.Add(ldapContactsDetailView);

                    addContactView = new AddContactView();
                    addContactView.HorizontalAlignment = HorizontalAlignment.Stretch;
                    addContactView.VerticalAlignment = VerticalAlignment.Stretch;
                    tabBody.Children.Add(addContactView);

                    editContactView = new EditContactView();
                    editContactView.HorizontalAlignment = HorizontalAlignment.Stretch;
                    editContactView.VerticalAlignment = VerticalAlignment.Stretch;
                    tabBody.Children.Add(editContactView);

                    ldapView.DetailButtonClicked +=
                        new EventHandler<ViewModel.ContactsDetailInfoArgs>(
                            ldapContactsDetailView.contactDetailButtonClicked);
                }
                panel = ldapView;
                this.ViewModel.Dialpad_Focus = false;
                this.ViewModel.Contact_Focus = true;
                this.ViewModel.Recent_Focus = false;
                this.ViewModel.PPCIP_Focus = false;
            }
            else if (sender == this._recentBtn)
            {
                if (recents == null)
                {
                    recents = new RecentsPanel();
                    recents.HorizontalAlignment = HorizontalAlignment.Stretch;
                    recents.VerticalAlignment = VerticalAlignment.Stretch;
                    tabBody.Children.Add(recents);

                    // The recents detail view starts at opacity 0.3, which matches the From value
                    // of the fade-in run by recentPanel_DetailButtonClicked.
                    recentsDetailView = new RecentsDetailsPanel();
                    recentsDetailView.HorizontalAlignment = HorizontalAlignment.Stretch;
                    recentsDetailView.VerticalAlignment = VerticalAlignment.Stretch;
                    recentsDetailView.Opacity = 0.3;
                    tabBody.Children.Add(recentsDetailView);

                    // Clicking a group's detail button in the recents list hands its
                    // CallHistoryGroupInfo to the detail panel through CallHistoryGroupInfoArgs.
                    recents.DetailButtonClicked +=
                        new EventHandler<CallHistoryGroupInfoArgs>(
                            recentsDetailView.recentPanel_DetailButtonClicked);
                }
                panel = recents;
                this.ViewModel.Dialpad_Focus = false;
                this.ViewModel.Contact_Focus = false;
                this.ViewModel.Recent_Focus = true;
                this.ViewModel.PPCIP_Focus = false;
            }
            else if (sender == this._ppcipBtn)
            {
                if (ppcipView == null)
                {
                    ppcipView = new PPCIPPanel();
                    ppcipView.HorizontalAlignment = HorizontalAlignment.Stretch;
                    ppcipView.VerticalAlignment = VerticalAlignment.Stretch;
                    tabBody.Children.Add(ppcipView);

                    // The PPCIP background is placed in the main window's video grid cell rather
                    // than in tabBody. It is inserted at index 0, so it comes before the cell's
                    // existing children and draws beneath those with the same z-index.
                    ppcipBackground = new View.PPCIP.PPCIPBackground();
                    WPFWindow window = Utilities.ViewUtils.WPFWindow();
                    window.videoGridCell.Children.Insert(0, ppcipBackground);
                }
                // InitPPCIP runs on every PPCIP click, not only when the panel is first created.
                PPCIPViewModel.Instance.InitPPCIP();
                panel = ppcipView;
                this.ViewModel.Dialpad_Focus = false;
                this.ViewModel.Contact_Focus = false;
                this.ViewModel.Recent_Focus = false;
                this.ViewModel.PPCIP_Focus = true;
            }
            else if (sender == this._meetingBtn)
            {
                // Unlike the other tabs, the meeting tab leaves the focus flags unchanged.
                if (meetingManagementPanel == null)
                {
                    meetingManagementPanel = new MeetingManagementPanel();
                    meetingManagementPanel.HorizontalAlignment = HorizontalAlignment.Stretch;
                    meetingManagementPanel.VerticalAlignment = VerticalAlignment.Stretch;

                    tabBody.Children.Add(meetingManagementPanel);
                }

                panel = meetingManagementPanel;
            }
            else
            {
                panel = dialpadPanel;
            }

            // changeButtonStyle must run before activeBtn is reassigned, because it uses the old
            // activeBtn to remove its highlight and to detect that the recents tab is being left.
            changeButtonStyle(btn);
            activeBtn = btn;

            setVisiblePanel(panel);

            // PPCIP mode is on exactly when the PPCIP panel was chosen. Switching to any other tab
            // turns it off.
            PPCIPViewModel.Instance.IsInPPCIPMode = panel == ppcipView;
        }

        /// <summary>
        /// Gives a hovered tab button the same shadow and 110% scale used for the active button.
        /// The active button is skipped so that its highlight is left alone.
        /// </summary>
        private void button_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == activeBtn) return;

            DropShadowEffect e1 = new DropShadowEffect();
            e1.ShadowDepth = 5;
            e1.BlurRadius = 10;
            e1.Color = Colors.LightSkyBlue;

            btn.Effect = e1;

            ScaleTransform btnScale = new ScaleTransform();
            btnScale.ScaleX = 1.1;
            btnScale.ScaleY = 1.1;

            btn.RenderTransform = btnScale;
        }

        /// <summary>
        /// Removes the hover effect from inactive buttons only. This means leaving the active
        /// button does not strip its highlight.
        /// </summary>
        private void button_MouseLeave(object sender, MouseEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == activeBtn) return;

            btn.Effect = null;
            btn.RenderTransform = null;
        }

        /// <summary>
        /// Returns at once if btn is already active. Otherwise it removes the old button's shadow
        /// and resets its scale to 1.0. If the old button was the recents tab, it also zeroes the
        /// missed-call count on both view models and clears the taskbar overlay. For example, going
        /// from recents to dial clears the count, but clicking recents again while it is active
        /// does not. The method does not set activeBtn itself.
        /// </summary>
        public void changeButtonStyle(Button btn)
        {
            if (btn == activeBtn) return;

            if (null != activeBtn)
            {
                activeBtn.Effect = null;
                activeBtn.RenderTransform = new ScaleTransform(1.0, 1.0);
            }

            if (activeBtn == this._recentBtn)
            {
                this.ViewModel.IncomingCallMissedCount = 0;
                Utilities.ViewUtils.WPFWindow()._incomingCallMissedCount = 0;
                Utilities.ViewUtils.WPFWindow().TaskbarItemInfo.Overlay = null;
            }

            DropShadowEffect e1 = new DropShadowEffect();
            e1.ShadowDepth = 5;
            e1.BlurRadius = 10;
            e1.Color = Colors.LightSkyBlue;

            btn.Effect = e1;

            ScaleTransform btnScale = new ScaleTransform();
            btnScale.ScaleX = 1.1;
            btnScale.ScaleY = 1.1;

            btn.RenderTransform = btnScale;
        }

        public DialPadViewViewModel ViewModel
        {
            get { return _viewmodel; }
        }

        /// <summary>
        /// Wraps Canvas.Left, so it only affects layout when this control sits in a Canvas. An
        /// unset Canvas.Left reads as NaN, and NaN never equals itself, so writing NaN always goes
        /// through. Y does the same with Canvas.Top.
        /// </summary>
        public double X
        {
            get { return Canvas.GetLeft(this); }
            set
            {
                if (Canvas.GetLeft(this) != value)
                {
                    Canvas.SetLeft(this, value);
                }
            }
        }

        public double Y
        {
            get { return Canvas.GetTop(this); }
            set
            {
                if (Canvas.GetTop(this) != value)
                {
                    Canvas.SetTop(this, value);
                }
            }
        }
    }

    /// <summary>
    /// Attached properties that let XAML attach an image, or an image URI, to any element. Both
    /// default to null. Neither has a change callback, so a value only has an effect where
    /// something reads it.
    /// </summary>
    public class ButtonImageDependencyObject : DependencyObject
    {
        public static readonly DependencyProperty ImageProperty =
            DependencyProperty.RegisterAttached(
            "Image",
            typeof(ImageSource),
            typeof(ButtonImageDependencyObject),
            new FrameworkPropertyMetadata((ImageSource)null));

        public static ImageSource GetImage(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(ImageProperty);
        }

        public static void SetImage(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(ImageProperty, value);
        }

        public static readonly DependencyProperty ImageUriProperty =
            DependencyProperty.RegisterAttached(
            "ImageUri",
            typeof(Uri),
            typeof(ButtonImageDependencyObject),
            new FrameworkPropertyMetadata((Uri)null));

        public static Uri GetImageUri(DependencyObject obj)
        {
            return (Uri)obj.GetValue(ImageUriProperty);
        }

        public static void SetImageUri(DependencyObject obj, Uri value)
        {
            obj.SetValue(ImageUriProperty, value);
        }
    }
}
