/*
 * Code-behind for a status bar control that creates its own view model and reacts to its property
 * changes: call-status changes attach or detach the mouse handlers of two image buttons, and
 * activity-indicator visibility starts or stops a spin animation. The constructor binds the view
 * model before subscribing to it, and Loaded also subscribes to the main window's view model so
 * the button handlers follow the central panel opening and closing. Mouse handlers set image
 * indices on the view model: 0 on leave or release, 1 on enter, 2 on press. The left button opens
 * a server connection panel that is created on demand in the main window's root grid. The right
 * button opens the settings panel, which is found by name.
 */
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.View.Setting;
using RealPresenceDesktop.ViewModel.Statusbar;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
namespace RealPresenceDesktop.View.Statusbar
{
public partial class StatusbarView : System.Windows.Controls.UserControl
    {
        public StatusbarView()
        {
            InitializeComponent();
            // doBinding must run before registerEvents, because registerEvents reads ViewModel,
            // which stays null until doBinding assigns _viewmodel; swapping them would throw a
            // NullReferenceException.
            doBinding();
            doInit();
            registerEvents();
        }

        #region Private variables
        /// <summary>
        /// Set only when Loaded creates the panel; the same instance is also stored on the main
        /// window, which is the reference the click handler uses.
        /// </summary>
        private ServerConnectionInformationPanel serverConnectionInformationPanel = null;

        /// <summary>
        /// Same object as DataContext; exposed read-only through ViewModel.
        /// </summary>
        private StatusbarViewModel _viewmodel = null;
        #endregion
        private void doInit()
        {
        }

        private void doBinding()
        {
            StatusbarViewModel viewmodel = new StatusbarViewModel();
            DataContext = viewmodel;
            _viewmodel = viewmodel;
        }

        private void registerEvents()
        {
            this.Loaded += new RoutedEventHandler(StatusbarView_Loaded);
            ViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ViewModel_PropertyChanged);
        }

        #region Rotation
        private void startRotation()
        {
            // Each start installs a fresh RotateTransform, replacing any earlier one; stopRotation
            // later finds it by casting RenderTransform.
            RotateTransform rotation = new RotateTransform();
            activityIndicator.RenderTransform = rotation;
            // A relative origin of (0.5, 0.5) makes the indicator spin about its centre rather
            // than its top-left corner.
            activityIndicator.RenderTransformOrigin = new Point(0.5, 0.5);

            // One full turn from 0 to 360 degrees every 500 ms, repeated forever, which is two
            // revolutions per second.
            double duration = 500; //ms
            CALLENIADoubleAnimation anim = new CALLENIADoubleAnimation();
            anim.Duration = new Duration(TimeSpan.FromMilliseconds(duration));
            anim.From = 0;
            anim.To = 360;
            anim.RepeatBehavior = RepeatBehavior.Forever;
            rotation.BeginAnimation(RotateTransform.AngleProperty, anim);
        }

        private void stopRotation()
        {
            RotateTransform rotation = activityIndicator.RenderTransform as RotateTransform;
            if (rotation != null)
            {
                // Passing null to BeginAnimation removes the running animation, so the angle
                // returns to the transform's base value of 0.
                rotation.BeginAnimation(RotateTransform.AngleProperty, null);
            }
        }
        #endregion

        private void WPFWindowViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A non-null central panel detaches the button handlers. Clearing the panel reattaches
            // them only when no call sessions exist, so the buttons stay inert during a call even
            // after the panel closes.
            if (e.PropertyName == "CentralPanel")
            {
                if (ViewUtils.WPFWindow().CentralPanel != null)
                {
                    unRegisterButtonEvents();
                }
                else
                {
                    if (ModuleContext.Instance.CallManager.callSessions.Count <= 0)
                    {
                        registerButtonEvents();
                    }
                }
            }
            else if (e.PropertyName == "IsCameraStarting")
            {
            }
        }

        private void registerButtonEvents()
        {
            // Invoke runs the delegate synchronously on this control's dispatcher thread, so
            // handlers are attached before the method returns.
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (ViewUtils.WPFWindow().CentralPanel == null)
                {
                    // Detaching first keeps each handler attached at most once, even though this
                    // runs from Loaded, from a closed call status and from the central panel being
                    // cleared. Without it, repeated calls would stack subscriptions and one click
                    // would open a panel several times. Both branches perform the same
                    // detach-then-attach steps.
                    unRegisterButtonEvents();
                    leftButton.MouseLeftButtonUp += new MouseButtonEventHandler(left_MouseLeftButtonUp);
                    leftButton.MouseLeftButtonDown += new MouseButtonEventHandler(button_MouseLeftButtonDown);
                    leftButton.MouseEnter += new MouseEventHandler(button_MouseEnter);
                    leftButton.MouseLeave += new MouseEventHandler(button_MouseLeave);
                    rightButton.MouseLeftButtonUp += new MouseButtonEventHandler(right_MouseLeftButtonUp);
                    rightButton.MouseLeftButtonDown += new MouseButtonEventHandler(button_MouseLeftButtonDown);
                    rightButton.MouseEnter += new MouseEventHandler(button_MouseEnter);
                    rightButton.MouseLeave += new MouseEventHandler(button_MouseLeave);
                }
                else
                {
                    unRegisterButtonEvents();
                    leftButton.MouseLeftButtonUp += new MouseButtonEventHandler(left_MouseLeftButtonUp);
                    leftButton.MouseLeftButtonDown += new MouseButtonEventHandler(button_MouseLeftButtonDown);
                    leftButton.MouseEnter += new MouseEventHandler(button_MouseEnter);
                    leftButton.MouseLeave += new MouseEventHandler(button_MouseLeave);
                    rightButton.MouseLeftButtonUp += new MouseButtonEventHandler(right_MouseLeftButtonUp);
                    rightButton.MouseLeftButtonDown += new MouseButtonEventHandler(button_MouseLeftButtonDown);
                    rightButton.MouseEnter += new MouseEventHandler(button_MouseEnter);
                    rightButton.MouseLeave += new MouseEventHandler(button_MouseLeave);
                }
            }));
        }

        private void unRegisterButtonEvents()
        {
            // Removing a newly created delegate works because delegate equality compares target
            // and method. Removing one that is not attached does nothing, so this may run when no
            // handlers are present.
            leftButton.MouseLeftButtonUp -= new MouseButtonEventHandler(left_MouseLeftButtonUp);
            leftButton.MouseLeftButtonDown -= new MouseButtonEventHandler(button_MouseLeftButtonDown);
            leftButton.MouseEnter -= new MouseEventHandler(button_MouseEnter);
            leftButton.MouseLeave -= new MouseEventHandler(button_MouseLeave);
            rightButton.MouseLeftButtonUp -= new MouseButtonEventHandler(right_MouseLeftButtonUp);
            rightButton.MouseLeftButtonDown -= new MouseButtonEventHandler(button_MouseLeftButtonDown);
            rightButton.MouseEnter -= new MouseEventHandler(button_MouseEnter);
            rightButton.MouseLeave -= new MouseEventHandler(button_MouseLeave);
        }

        private void StatusbarView_Loaded(object sender, RoutedEventArgs e)
        {
            registerButtonEvents();
            WPFWindow mainwindow = ViewUtils.WPFWindow();
            // Links central-panel changes on the main window to attaching and detaching this
            // control's button handlers.
            mainwindow.ViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(WPFWindowViewModel_PropertyChanged);

            // The panel is shared through mainwindow.serverConnectionInfoPanel and created once.
            // It sits in row 0, column 0 of the root grid, centred, and stays collapsed until
            // ShowPanel is called. left_MouseLeftButtonUp repeats this creation if the shared
            // field is still null.
            if (mainwindow.serverConnectionInfoPanel == null)
            {
                serverConnectionInformationPanel = new ServerConnectionInformationPanel();
                serverConnectionInformationPanel.Visibility = Visibility.Collapsed;
                mainwindow.rootLayoutGrid.Children.Add(serverConnectionInformationPanel);
                Grid.SetRow(serverConnectionInformationPanel, 0);
                Grid.SetColumn(serverConnectionInformationPanel, 0);
                serverConnectionInformationPanel.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                serverConnectionInformationPanel.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                mainwindow.serverConnectionInfoPanel = serverConnectionInformationPanel;
            }
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CallStatus":
                    // CallStatus reads through to the view model, so the switch sees the value
                    // that was just raised.
                    onCallStatusChanged(this.CallStatus);
                    break;
                case "ActivityIndicatorVisibility":
                    // Visible starts the spin; Hidden and Collapsed both stop it.
                    if (this.ActivityIndicatorVisibility == Visibility.Visible)
                    {
                        startRotation();
                    }
                    else
                    {
                        stopRotation();
                    }
                    break;
                default:
                    break;
            }
        }

        private void onCallStatusChanged(CallStatus status)
        {
            LogManager.Debug("Statusbar::onCallStatusChanged - Call status changed to {0}", status.ToString());
            // dialPending, incomingCall and disconnected detach the button handlers, and closed
            // reattaches them. connected and any other value leave the current subscriptions
            // unchanged.
            switch (status)
            {
                case CallStatus.dialPending:
                    unRegisterButtonEvents();
                    break;
                case CallStatus.incomingCall:
                    unRegisterButtonEvents();
                    break;
                case CallStatus.connected:
                    break;
                case CallStatus.disconnected:
                    unRegisterButtonEvents();
                    break;
                case CallStatus.closed:
                    registerButtonEvents();
                    break;
            }
        }

        private void left_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            LogManager.Debug("Statusbar::left_MouseLeftButtonUp - Enter...");
            // Releasing the button restores image index 0, the same value mouse leave sets.
            this.ViewModel.LeftButtonImageIndex = 0;
            WPFWindow mainwindow = ViewUtils.WPFWindow();

            if (mainwindow.serverConnectionInfoPanel == null)
            {
                ServerConnectionInformationPanel serverConnectionInformationPanel = new ServerConnectionInformationPanel();
                serverConnectionInformationPanel.Visibility = Visibility.Collapsed;
                mainwindow.rootLayoutGrid.Children.Add(serverConnectionInformationPanel);
                Grid.SetColumn(serverConnectionInformationPanel, 0);
                Grid.SetRow(serverConnectionInformationPanel, 0);
                serverConnectionInformationPanel.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                serverConnectionInformationPanel.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                mainwindow.serverConnectionInfoPanel = serverConnectionInformationPanel;
            }

            // The field is non-null here, either from Loaded or from the block above.
            mainwindow.serverConnectionInfoPanel.ShowPanel();
            LogManager.Debug("Statusbar::left_MouseLeftButtonUp - Exit...");
        }

        private void right_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            LogManager.Debug("Statusbar::right_MouseLeftButtonUp - Enter...");
            WPFWindow mainwindow = ViewUtils.WPFWindow();
            // The main window must contain an element named settingPanel of type SettingPanel. A
            // different type makes the cast throw, and a missing element makes ShowPanel throw on
            // null.
            SettingPanel settingPanel = (SettingPanel)mainwindow.FindName("settingPanel");
            settingPanel.ShowPanel();
            this.ViewModel.RightButtonImageIndex = 0;
            LogManager.Debug("Statusbar::right_MouseLeftButtonUp - Exit...");
        }

        private void button_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Any sender other than leftButton is treated as the right button; these handlers are
            // attached only to those two buttons.
            if (sender == leftButton)
            {
                this.ViewModel.LeftButtonImageIndex = 2;
            }
            else
            {
                this.ViewModel.RightButtonImageIndex = 2;
            }
        }

        private void button_MouseEnter(object sender, MouseEventArgs e)
        {
            if (sender == leftButton)
            {
                this.ViewModel.LeftButtonImageIndex = 1;
            }
            else
            {
                this.ViewModel.RightButtonImageIndex = 1;
            }
        }

        private void button_MouseLeave(object sender, MouseEventArgs e)
        {
            if (sender == leftButton)
            {
                this.ViewModel.LeftButtonImageIndex = 0;
            }
            else
            {
                this.ViewModel.RightButtonImageIndex = 0;
            }
        }

        /// <summary>
        /// The date and time show only when the connecting view, the disconnecting view and the
        /// escape banner are all not visible. Otherwise the clock is Hidden, which keeps its layout
        /// space, unlike Collapsed. The signature fits DependencyPropertyChangedEventHandler;
        /// sender and e are not read.
        /// </summary>
        public void ToggleShowTimeVisibility(object sender, DependencyPropertyChangedEventArgs e)
        {
            WPFWindow mainwindow = ViewUtils.WPFWindow();
            // EscapeBanner is reached through the main window's statusbar field, not through this
            // instance.
            if((mainwindow.connectingView.Visibility != Visibility.Visible)
                && (mainwindow.disconnecting.Visibility != Visibility.Visible)
                && (mainwindow.statusbar.EscapeBanner.Visibility!=Visibility.Visible))
            {
                datetime.Visibility = Visibility.Visible;
            }
            else
            {
                datetime.Visibility = Visibility.Hidden;
            }
        }

        public StatusbarViewModel ViewModel
        {
            get
            {
                return _viewmodel;
            }
        }

        /// <summary>
        /// X and Y read and write the Canvas.Left and Canvas.Top attached properties, which
        /// position this control only when its parent is a Canvas. The setter skips writes when the
        /// value is unchanged. Canvas.Left defaults to NaN, and NaN != NaN is true, so assigning
        /// NaN always writes.
        /// </summary>
        public double X
        {
            get
            {
                return (double)GetValue(Canvas.LeftProperty);
            }

            set
            {
                if (X != value)
                {
                    SetValue(Canvas.LeftProperty, value);
                }
            }
        }

        public double Y
        {
            get
            {
                return (double)GetValue(Canvas.TopProperty);
            }

            set
            {
                if (Y != value)
                {
                    SetValue(Canvas.TopProperty, value);
                }
            }
        }

        /// <summary>
        /// Passes straight through to the view model, so the binding in the view updates from
        /// there.
        /// </summary>
        public string MyNumber
        {
            get
            {
                return this.ViewModel.MyNumber;
            }
            set
            {
                this.ViewModel.MyNumber = value;
            }
        }

        public Visibility ActivityIndicatorVisibility
        {
            get
            {
                return this.ViewModel.ActivityIndicatorVisibility;
            }
        }

        public CallStatus CallStatus
        {
            get
            {
                return this.ViewModel.CallStatus;
            }
        }
}
}
