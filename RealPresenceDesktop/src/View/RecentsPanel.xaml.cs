/*
 * Shows the call history list as a user control bound to its own RecentsPanelViewModel.
 * Double-clicking a row redials that entry through the shared PlaceCallAssistant, and a row's
 * detail button raises DetailButtonClicked with the matching CallHistoryGroupInfo. Each time the
 * panel becomes visible it slides in from the left while fading to full opacity. The isAnimating
 * flag is set when a slide starts and cleared when its move completes, and it decides whether a
 * new slide starts at once or is queued. Failed redials reach listeners through the static
 * CallPlaced event, which every instance shares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using RealPresenceDesktop.ViewModel;
using RealPresenceDesktop.ViewModel.Converter.RecentsPanel;
using RealPresenceDesktop.Utilities.Animation.Double;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.Utilities.Animation;
using RealPresenceDesktop.Model.CallHistory;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.View
{
    /// <summary>
    /// Interaction logic for RecentsPanel.xaml
    /// </summary>
    public partial class RecentsPanel : UserControl
    {
        /// <summary>
        /// Signature of CallPlaced; the argument is the localized error text shown to the user.
        /// </summary>
        public delegate void CallPlace(String msg);

        public event EventHandler<CallHistoryGroupInfoArgs> DetailButtonClicked;
        /// <summary>
        /// Static, so one subscription receives failures from every RecentsPanel instance.
        /// </summary>
        public static event CallPlace CallPlaced;
        private bool isAnimating = false;
        /// <summary>
        /// Holds slides requested by IsVisibleChanged while a slide is already running.
        /// </summary>
        private Queue<Action> pendingAnimations = new Queue<Action>();

        private static void NotifyCallPlaced(String msg)
        {
            if (CallPlaced != null){
                CallPlaced(msg);
            }
        }

        public RecentsPanel()
        {
            // The XAML elements such as recentsCall exist only after this call, so binding and
            // event wiring must come after it.
            InitializeComponent();

            DoDataBinding();

            registerEvents();
        }

        private void registerEvents()
        {
            recentsCall.MouseDoubleClick += new MouseButtonEventHandler(recentsCall_MouseDoubleClick);
        }

        private void recentsCall_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            LogManager.Debug("RecentsPanel::recentsCall_MouseDoubleClick enter");

            // Right-button double clicks are ignored so they never place a call.
            if (e.ChangedButton == MouseButton.Right)
            {
                LogManager.Debug("RecentsPanel::double click right button, do nothing");
                LogManager.Debug("RecentsPanel::recentsCall_MouseDoubleClick exit");

                return;
            }

            // The element hit at the click point tells whether the user double-clicked a row or
            // only the scroll bar or a selection background, which must not dial.
            IInputElement el = recentsCall.InputHitTest(e.GetPosition(sender as IInputElement));
            if (el is ScrollViewer || el is Rectangle){
                //if area cliced is scroll bar or selection background Rectangle, do nothing
                LogManager.Debug("RecentsPanel::the clicked region is invalid");

                return;
            }

            ListBox lb = sender as ListBox;
            object selected = lb.SelectedItem;//we will use single selected, as so the a ListBoxItem, though lb.SelectedItems could present 0 or 1 item
            RecentCall rc = selected as RecentCall;
            // The selection is cleared before the checks below, so even an ignored row ends up
            // unselected.
            lb.UnselectAll();

            // Rows without a name are not dialed.
            if (rc == null || rc.Name.Equals(string.Empty)){
                LogManager.Debug("the RecentCall variable is null or the RecentCall's Name is empty. ");

                return;
            }

            CallType type = rc.Type;

            // Dials with the entry's call type and stored addresses; any result other than "OK" is
            // treated as a failure, sent to CallPlaced as localized text and logged with the raw
            // code.
            String code = ModuleContext.Instance.PlaceCallAssistant.PlaceCall(type, rc.Addresses);
            if (code != "OK"){
                NotifyCallPlaced(StringUtils.GetString("CALLENIA_CALL_ERROR"));
                LogManager.Error("RecentsPanel::Place call failed. Error Code: {0}", code);
            }

            LogManager.Debug("RecentsPanel::recentsCall_MouseDoubleClick exit");
        }

        private void RecentsPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LogManager.Debug("RecentsPanel::IsVisibleChanged enter");

            // Only a change to Visible starts a slide, so hiding the panel does nothing.
            if (this.Visibility != Visibility.Visible){
                LogManager.Debug("no need to update ui as not visible, return directly.");
                return;
            }

            // A slide already running is not interrupted; the new request waits in
            // pendingAnimations.
            if (IsAnimating == false){
                slidePanel();
            }
            else{
                this.pendingAnimations.Enqueue(new Action(slidePanel));
            }

            LogManager.Debug("RecentsPanel::IsVisibleChanged exit");
        }

        private delegate void SetMarginDelegate();
        /// <summary>
        /// Moves the panel from half its width to the left back to its resting place over 500 ms.
        /// For example, with ActualWidth 400 the X offset starts at -200 and decelerates to 0.
        /// </summary>
        private void slidePanel()
        {
            IsAnimating = true;

            Storyboard storyboard = new Storyboard();

            double duration = 500;//unit in millisecond

            //slide panel from left
            TranslateTransform tt;
            tt = new TranslateTransform(-this.ActualWidth / 2, 0);
            // A fresh transform is installed on every slide, so each slide starts from the offset
            // regardless of where the last one ended.
            this.RenderTransform = tt;
            DoubleAnimation move = new DoubleAnimation(0, new Duration(TimeSpan.FromMilliseconds(duration)));
            Storyboard.SetTarget(move, this);
            Storyboard.SetTargetProperty(move,
                    new PropertyPath("RenderTransform.(TranslateTransform.X)"));

            // A deceleration ratio of 1 spends the whole duration slowing down, so the panel eases
            // into place.
            move.DecelerationRatio = 1;

            move.Completed += (o, e3) =>
            {
                tt = this.RenderTransform as TranslateTransform;
                double tmp = tt.X;
                // Removing the animation and writing back the captured value keeps the panel at
                // its final X while freeing the property for later changes.
                tt.BeginAnimation(TranslateTransform.XProperty, null);
                tt.X = tmp;

                // Clearing the flag through the property lets its setter react to the end of the
                // slide.
                this.IsAnimating = false;
            };
            storyboard.Children.Add(move);

            // Given the same storyboard and duration, so the opacity change is begun together with
            // the slide.
            AnimationUtils.ChangeOpacity(this, 1, null, storyboard, duration);
            
            storyboard.Begin(this, true);
        }

        private childItem FindVisualChild<childItem>(DependencyObject obj)
                where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++){
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                    return (childItem)child;
                else{
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        private void DoDataBinding()
        {
            LogManager.Debug("RecentsPanel::DoDataBinding enter");

            // Each panel gets its own view model instance.
            RecentsPanelViewModel vm = new RecentsPanelViewModel();
            this.DataContext = vm;

            LogManager.Debug("RecentsPanel::DoDataBinding exit");
        }

        private void detail_Click(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("RecentsPanel::DetailButtonClick enter");

            // Reloads the group info and re-sorts the view model's records with it, so that the
            // position of a row in Records matches the position of its group in groupInfos.
            CallHistoryGroupInfo[] groupInfos = CallHistoryManager.Instance.GetGroupInfo();
            RecentsPanelViewModel vm = this.DataContext as RecentsPanelViewModel;
            vm.SortRecords(groupInfos);

            Button btn = sender as Button;
            var item = btn.DataContext;
            // The button's DataContext is the row's item; its ListBoxItem container is looked up
            // to reach the RecentCall behind it.
            var container = recentsCall.ItemContainerGenerator.ContainerFromItem(item);
            ListBoxItem lbi = container as ListBoxItem;

            //to get the detail of the group info clicked?
            RecentCall rc = lbi.DataContext as RecentCall;
            //the sorted records array's index is fixed, so should record callHisotryGroupInfo repectively
            int index = vm.Records.IndexOf(rc);
            LogManager.Debug("the index is {0}", index);

            // The group at the row's index in the sorted list is passed on.
            onDetailButtonClicked(sender, new CallHistoryGroupInfoArgs(groupInfos[index]));

            LogManager.Debug("RecentsPanel::DetailButtonClick exit");
        }
        protected virtual void onDetailButtonClicked(object sender, CallHistoryGroupInfoArgs e)
        {
            if (DetailButtonClicked != null){
                // Raised with this panel as sender, not the button that was clicked.
                DetailButtonClicked(this, e);
            }
        }

        public bool IsAnimating
        {
            get
            {
                return isAnimating;
            }
            set
            {
                // Only real changes of the flag act; a change to false calls
                // executePendingAnimations.
                if (isAnimating != value){
                    isAnimating = value;
                    if (isAnimating == false){
                        executePendingAnimations();
                    }
                }
            }
        }
        private void executePendingAnimations()
        {
            this.pendingAnimations.Clear();
        }
    }
}
