/*
 * Shows a connecting panel whose visibility follows the call status reported by its own
 * ConnectingViewModel. The view model is created and made the DataContext in the constructor, but
 * the handlers are attached only when the control's Loaded event fires. A status change sets this
 * control's Visibility, which in turn fires the IsVisibleChanged handlers. Each time the panel
 * becomes visible, local video is hidden and any open central panel is closed and remembered on
 * the main window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using RealPresenceDesktop.ViewModel;

namespace RealPresenceDesktop.View
{
    /// <summary>
    /// Interaction logic for ConnectingView.xaml
    /// </summary>
    public partial class ConnectingView : UserControl
    {
        /// <summary>
        /// Set once in doBinding to the same instance placed in DataContext, and exposed through
        /// the ViewModel property that onCallStatusChanged reads.
        /// </summary>
        private ConnectingViewModel _viewmodel = null;

        public ConnectingView()
        {
            InitializeComponent();
            doBinding();
            this.Loaded += new RoutedEventHandler(ConnectingView_Loaded);
        }

        private void doBinding()
        {
            ConnectingViewModel viewmodel = new ConnectingViewModel();
            this.DataContext = viewmodel;
            _viewmodel = viewmodel;
        }

        private void ConnectingView_Loaded(object sender, RoutedEventArgs e)
        {
            registerEvents();
        }

        private void registerEvents()
        {
            // The status bar handler is attached before this control's own handler, so it is
            // called first for each visibility change.
            WPFWindow window = Utilities.ViewUtils.WPFWindow();
            ConnectingViewModel viewmodel = this.DataContext as ConnectingViewModel;
            // Every "CallStatus" change is routed through ViewModel_PropertyChanged into
            // onCallStatusChanged.
            viewmodel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ViewModel_PropertyChanged);
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(window.statusbar.ToggleShowTimeVisibility);
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(ConnectingView_IsVisibleChanged);
        }

        private void ConnectingView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.Property == UIElement.IsVisibleProperty)
            {
                bool newVisibility = (bool)e.NewValue;
                if (newVisibility)
                {
                    WPFWindow window = Utilities.ViewUtils.WPFWindow();
                    Utilities.DeviceUtils.HideLocalVideo();
                    if (window.CentralPanel != null)
                    {
                        // The open panel is saved before it is closed, so the window keeps a
                        // reference it can restore later; CentralPanel is cleared afterwards so it
                        // no longer points at a closed panel.
                        window.NeedsToRestoredCentralPanel = window.CentralPanel;
                        Utilities.ViewUtils.CloseCentralPanel();
                        window.CentralPanel = null;
                    }
                }
            }
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Utilities.LogManager.Debug("ConnectingView::ViewModel_PropertyChanged to {0}", e.PropertyName.ToString());

            // Only "CallStatus" is acted on; every other property name is logged and ignored.
            switch (e.PropertyName)
            {
                case "CallStatus":
                    this.onCallStatusChanged(this.ViewModel.CallStatus);
                    break;
            }
        }

        private void onCallStatusChanged(Model.Call.CallStatus status)
        {
            Utilities.LogManager.Debug("ConnectingView::onCallStatusChanged respond to {0}", status.ToString());
            WPFWindow window = Utilities.ViewUtils.WPFWindow();

            switch (status)
            {
                // Outgoing call: the panel is shown without the accept button. Incoming call: the
                // panel is shown with the accept button.
                case Model.Call.CallStatus.dialPending:
                    AcceptButton.Visibility = Visibility.Collapsed;
                    this.Visibility = Visibility.Visible;
                    break;
                // Ringing leaves both the panel's and the button's visibility as they were.
                case Model.Call.CallStatus.ringing:
                    // do nothing
                    break;
                case Model.Call.CallStatus.incomingCall:
                    AcceptButton.Visibility = Visibility.Visible;
                    this.Visibility = Visibility.Visible;
                    break;
                case Model.Call.CallStatus.connected:
                    // Hidden, unlike Collapsed, keeps the panel's layout space while it is not
                    // drawn.
                    this.Visibility = Visibility.Hidden;
                    break;
                case Model.Call.CallStatus.disconnected:
                    this.Visibility = Visibility.Hidden;
                    break;
                case Model.Call.CallStatus.closed:
                    this.Visibility = Visibility.Hidden;
                    break;
                default:
                    break;
            }
        }

        public ConnectingViewModel ViewModel
        {
            get { return _viewmodel; }
        }
    }
}
