/*
 * Manages a side bar whose panels are the direct visual children of containerGrid. Panels are
 * shown or hidden by name, matched case-insensitively after trimming, and the whole side bar is
 * hidden whenever none is left visible. The control also watches the call manager's session
 * collection and subscribes to each added session's status changes. While a call is dialing,
 * ringing or incoming, the side bar is hidden; when a call closes, the side bar is shown with
 * MainPanel. Other parts of the UI are told about panel changes through PanelVisibilityChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using RealPresenceDesktop.View.Setting;
using RealPresenceDesktop.ViewModel;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.Model.Call;
using System.Collections.Specialized;

namespace RealPresenceDesktop.View
{
    /// <summary>
    /// Interaction logic for siderbar.xaml
    /// </summary>
    public partial class SiderBar : UserControl
    {
        /// <summary>
        /// Raised at the end of every ShowPanel call, with a null sender and empty event args.
        /// </summary>
        public event EventHandler<System.EventArgs> PanelVisibilityChanged;

        public SendDTMFView sendDTMFView = null;
        public ShareApplicationList shareAppsView = null;

        public SiderBar()
        {
            InitializeComponent();

            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(SiderBar_IsVisibleChanged);
            ModuleContext.Instance.CallManager.callSessions.CollectionChanged -= OnCallSessionCollectionChanged;
            ModuleContext.Instance.CallManager.callSessions.CollectionChanged += OnCallSessionCollectionChanged;
        }

        /// <summary>
        /// When the side bar itself becomes hidden while its parent stays visible, every child
        /// panel is hidden too, so the bar reopens with no panel showing. The loop stops at the
        /// first child that is not a FrameworkElement.
        /// </summary>
        void SiderBar_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var parent = this.Parent as UIElement;
            if (parent.IsVisible && (!this.IsVisible))
            {
                var childCount = VisualTreeHelper.GetChildrenCount(containerGrid);

                for (int i = 0; i < childCount; i++)
                {
                    var element = VisualTreeHelper.GetChild(containerGrid, i) as FrameworkElement;
                    if (element == null)
                    {
                        return;
                    }
                    element.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Hooks status changes on added sessions and unhooks removed ones. A session that is
        /// already in the incoming state when added is handled at once, because its status is
        /// already set and no change event has to fire first.
        /// </summary>
        private void OnCallSessionCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null && e.NewItems.Count != 0)
            {
                foreach (object newItem in e.NewItems)
                {
                    var session = (ICallSession)newItem;
                    session.callStatusChanged += new EventHandler(callSession_callStatusChanged);
                    if (session.callStatus == CallStatus.incomingCall)
                        callSession_callStatusChanged(session, null);
                }
            }

            if (e.OldItems != null && e.OldItems.Count != 0)
            {
                foreach (object oldItem in e.OldItems)
                {
                    var session = (ICallSession)oldItem;
                    // Removing a new delegate built from the same method and instance detaches the
                    // earlier one, because delegates compare by target and method.
                    session.callStatusChanged -= new EventHandler(callSession_callStatusChanged);
                }
            }
        }

        /// <summary>
        /// Dialing, ringing and incoming calls hide the side bar; a closed call shows it and
        /// switches it to MainPanel. Any other status leaves the side bar as it is. The event args
        /// are not read, which is why the call with null args from OnCallSessionCollectionChanged
        /// works.
        /// </summary>
        void callSession_callStatusChanged(object sender, EventArgs e)
        {
            ICallSession session = sender as ICallSession;

            switch (session.callStatus)
            {
                case CallStatus.dialPending:
                case CallStatus.ringing:
                case CallStatus.incomingCall:
                    ViewUtils.ShowSidebar(false);
                    break;
                case CallStatus.closed:
                    ViewUtils.ShowSidebar(true); // make sure siderbar is in mainpanel showing case
                    ViewUtils.ShowPanelInSideBar("MainPanel", true);
                    break;
            }
        }

        /// <summary>
        /// Visits containerGrid's direct visual children in order and stops at the first child that
        /// is not a FrameworkElement. Every name lookup and visibility check below goes through
        /// this loop.
        /// </summary>
        private void GoThoughPanel(Action<FrameworkElement> action)
        {
            var childCount = VisualTreeHelper.GetChildrenCount(containerGrid);

            for (int i = 0; i < childCount; i++)
            {
                var element = VisualTreeHelper.GetChild(containerGrid, i) as FrameworkElement;
                if (element == null)
                {
                    break;
                }
                action(element);
            }
        }

        /// <summary>
        /// Names match case-insensitively and ignore surrounding whitespace, so " mainpanel " finds
        /// "MainPanel". A null panelName always returns false.
        /// </summary>
        public bool HasPanel(String panelName)
        {
            FrameworkElement panel = null;
            Action<FrameworkElement> find = (element) =>
                {
                    if (panelName != null && element.Name != null && element.Name.ToLower().Trim() == panelName.Trim().ToLower())
                    {
                        panel = element;
                    }
                };

            GoThoughPanel(find);

            if (panel == null)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Hides every panel except the matching one, which becomes Visible or Hidden according to
        /// show. So ShowPanel("X", false), or a name that matches nothing, hides all panels, and
        /// then the side bar itself is hidden.
        /// </summary>
        public void ShowPanel(String panelName, bool show)
        {
            Action<FrameworkElement> action = (element) =>
            {
                bool hasFound = (panelName != null && element.Name != null && element.Name.ToLower().Trim() == panelName.Trim().ToLower());
                if (!hasFound)
                {
                    element.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                    element.Visibility = show ? Visibility.Visible : Visibility.Hidden;
            };
            GoThoughPanel(action);

            if (PanelVisibilityChanged != null)
            {
                // Raised even when no visibility actually changed.
                PanelVisibilityChanged.Invoke(null, System.EventArgs.Empty);
            }

            if (!hasPanelShow())
                ViewUtils.ShowSidebar(false);
        }

        /// <summary>
        /// Returns false both when no panel matches and when the matching panel is Hidden or
        /// Collapsed. If several children share the name, the last one visited decides.
        /// </summary>
        public bool GetPanelVisiblity(string panelName)
        {
            FrameworkElement panel = null;
            Action<FrameworkElement> find = (element) =>
            {
                if (panelName != null && element.Name != null && element.Name.ToLower().Trim() == panelName.Trim().ToLower())
                {
                    panel = element;
                }
            };

            GoThoughPanel(find);

            if (panel == null)
                return false;

            return (panel.Visibility == Visibility.Visible) ? true : false;
        }

        /// <summary>
        /// True if at least one visited child is Visible. Hidden and Collapsed both count as not
        /// shown.
        /// </summary>
        public bool hasPanelShow()
        {
            bool result = false;
            Action<FrameworkElement> action = (element) =>
            {
                result = (result || element.Visibility == Visibility.Visible);
            };

            GoThoughPanel(action);
            return result;
        }
    }
}
