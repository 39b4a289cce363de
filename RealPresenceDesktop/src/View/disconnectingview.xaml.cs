/*
 * Shows a short-lived banner when a call ends or a call is placed: it fades in, waits three
 * seconds and fades out. The view model is created in the constructor, but property changes are
 * only listened to after Loaded, when the banner's visibility changes are also wired to the status
 * bar. A CallStatus change or a CallPlaced property change leads to fadeIn, and a flag keeps a
 * disconnected status followed by closed from showing the banner twice. Hovering pauses the
 * countdown, leaving restarts it, and clicking dismisses the banner at once.
 */
using System;
using System.Windows;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.Model;
using System.Windows.Input;
using RealPresenceDesktop.Utilities.Animation.Double;
using System.Windows.Controls;
using RealPresenceDesktop.ViewModel;
using RealPresenceDesktop.Model.Call;
namespace RealPresenceDesktop.View
{
    /// <summary>
    /// DisconnectingView.xaml 的交互逻辑
    /// </summary>
    public partial class DisconnectingView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Created once in doInit. It is started only after a fade-in finishes and is stopped on
        /// each tick.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer dismissTimer = null;
        /// <summary>
        /// Set when disconnected has shown the banner, so that the following closed status is
        /// absorbed and the flag is reset.
        /// </summary>
        private bool isExecutedAtTheEndOfCall = false;
        private DisconnectingViewModel _viewmodel = null;

        public DisconnectingView()
        {
            InitializeComponent();

            // doBinding must run first, because the ViewModel property returns the field it sets.
            doBinding();
            doInit();

            this.Loaded += DisconnectingView_Loaded;

            // This subscription is made in the constructor, while PropertyChanged is only wired on
            // Loaded. A call placed before Loaded updates the view model but shows no banner.
            RecentsPanel.CallPlaced += RecentsPanel_CallPlaced;
        }
        private void doBinding()
        {
            DisconnectingViewModel viewModel = new DisconnectingViewModel();

            this.DataContext = viewModel;
            _viewmodel = viewModel;
        }

        private void doInit()
        {
            dismissTimer = new System.Windows.Threading.DispatcherTimer();
            dismissTimer.Interval = TimeSpan.FromSeconds(3);
            dismissTimer.Tick += dismissTimer_Tick;
        }
        #region event response

        private void DisconnectingView_Loaded(object sender, RoutedEventArgs e)
        {
            registerEvents();
        }

        private void registerEvents()
        {
        
            this.ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            WPFWindow window = ViewUtils.WPFWindow();

            // Each time this view's visibility changes, the status bar's ToggleShowTimeVisibility
            // is called.
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(window.statusbar.ToggleShowTimeVisibility);

        }

        void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            string propertyName = e.PropertyName;

            switch (propertyName)
            {
                case "CallStatus":

                    onCallStatusChanged(ViewModel.CallStatus);

                    break;
                case "CallPlaced":

                    this.showDisconnectedInfo();

                    break;
            }
        }

        private void RecentsPanel_CallPlaced(string msg)
        {
            // CallPlaced is handled by the "CallPlaced" case in ViewModel_PropertyChanged.
            // ConnectingInfo holds the banner text until fadeOut clears it.
            ViewModel.CallPlaced = msg;
            ViewModel.ConnectingInfo = msg;
        }

        private void onCallStatusChanged(CallStatus status)
        {
            switch (status)
            {
                // With disconnected then closed, the banner shows once at disconnected and closed
                // only resets the flag. A closed status on its own shows the banner and leaves the
                // flag false.
                case CallStatus.disconnected:
                    if (!isExecutedAtTheEndOfCall)
                    {
                        showDisconnectedInfo();
                        isExecutedAtTheEndOfCall = true;
                    }
                    break;
                case CallStatus.closed:
                    if (!isExecutedAtTheEndOfCall)
                    {
                        showDisconnectedInfo();
                    }
                    else
                    {
                        isExecutedAtTheEndOfCall = false;
                    }
                    break;
            }
        }

        #endregion



        private void showDisconnectedInfo()
        {
            fadeIn();
        }

        private void fadeIn()
        {
            // Opacity is set to 0 before the view is made visible, so the fade starts from fully
            // transparent. The connecting view and escape banner are hidden so they do not overlap
            // it.
            this.Opacity = 0;
            ViewUtils.WPFWindow().connectingView.Visibility = Visibility.Collapsed;
            ViewUtils.WPFWindow().statusbar.EscapeBanner.Visibility = Visibility.Collapsed;
            this.Visibility = Visibility.Visible;

            // The timer starts only when the fade-in completes, so the three seconds are counted
            // from full opacity.
            AnimationUtils.ChangeOpacity(this, to: 1, completedHandler: delegate(object o, EventArgs e3)
            {
                if (dismissTimer != null)
                {
                    dismissTimer.Start();
                }
            });
        }

        private void dismissTimer_Tick(object sender, EventArgs e)
        {
            if (dismissTimer != null)
            {
                // Stopping first makes the timer act once, because a DispatcherTimer would
                // otherwise keep ticking every interval.
                dismissTimer.Stop();
            }

            fadeOut();
        }

        private void fadeOut()
        {
            AnimationUtils.ChangeOpacity(this, to: 0, completedHandler: delegate(object o, EventArgs e3)
            {
                // The view collapses and its text is cleared only after the fade-out ends, so the
                // text stays visible while it fades.
                Visibility = Visibility.Collapsed;
                ViewModel.ConnectingInfo = null;
            });
        }

        private void disconnectingView_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (dismissTimer != null)
            {
                // A click calls the tick handler directly, which stops the timer and fades out at
                // once.
                dismissTimer_Tick(sender, e);
            }
        }

        private void disconnectingView_MouseEnter(object sender, MouseEventArgs e)
        {
            if (dismissTimer != null)
            {
                // While the pointer is over the banner the countdown stops. MouseLeave starts it
                // again for a full three seconds.
                dismissTimer.Stop();
            }
        }

        private void disconnectingView_MouseLeave(object sender, MouseEventArgs e)
        {
            if (dismissTimer != null)
            {
                dismissTimer.Start();
            }
        }

        #region public properties
        /// <summary>
        /// 当前Model对象。
        /// </summary>
        public DisconnectingViewModel ViewModel
        {
            get { return _viewmodel; }
        }


        /// <summary>
        /// 左坐标。
        /// </summary>
        public double X
        {
            // X and Y wrap the Canvas Left and Top attached properties. The setters write only
            // when the value differs. An unset Left reads as NaN, which never equals a value, so
            // the first set always writes.
            get { return Canvas.GetLeft(this); }
            set
            {
                if (this.X != value)
                {
                    Canvas.SetLeft(this, value);
                }
            }
        }

        /// <summary>
        /// 上坐标。
        /// </summary>
        public double Y
        {
            get { return Canvas.GetTop(this); }
            set
            {
                if (this.Y != value)
                {
                    Canvas.SetTop(this, value);
                }
               
            }
        }
        #endregion
    }
}
