/*
 * Code-behind for the sign-in panel, a central panel with two steps toggled by
 * showSignInDetailsView: a first view with a Next button and a details view with its own button
 * row. Each instance creates its own SignInPanelViewModel. Whenever its visibility changes it
 * picks the step from whether the view model already holds an email, and it refreshes the data
 * when shown. When the CMA server connection reports Connected while the window's signInView is
 * central, the central panel is closed. A cover image's visibility starts and stops a spinning
 * progress indicator.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.ViewModel.Setting;
using RealPresenceDesktop.Model.Preference;
using RealPresenceDesktop.Model.ServerConnectionManage;
using RealPresenceDesktop.ViewModel;
using RealPresenceDesktop.Model.CMAIntegration;

namespace RealPresenceDesktop.View.Setting
{
    public partial class SignInPanel : UserControl
    {
        public SignInPanel()
        {
            LogManager.Debug("SignInPanel start!");         
            InitializeComponent();
            // DataContext is set before any handler is attached; the visibility handlers read it
            // back as a SignInPanelViewModel.
            doDataBinding();
            registerEvent();
            registeProgressBar();
        }

        private void doDataBinding()
        {
            this.DataContext = new SignInPanelViewModel();
        }
        
        private void registerEvent()
        {
            LogManager.Debug("SignInPanel::registerEvent start!");
            ModuleContext.Instance.CMAConnectionManager.CMAServerConnectionStatus.ConnectionStatusChanged += cmaConnectionStatusChanged;         
            this.IsVisibleChanged += SignInPanel_IsVisibleChanged;
            this.Loaded += SignInPanel_Loaded;
            coverImage.IsVisibleChanged += coverImage_IsVisibleChanged;
        }
        
        /// <summary>
        /// The spinner runs exactly while the cover image is visible.
        /// </summary>
        private void coverImage_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (coverImage.Visibility == Visibility.Visible)
            {
                startRotation();
            }
            else
            {
                stopRotation();
            }
        }
        
        private void SignInPanel_Loaded(object sender, RoutedEventArgs e)
        {
            setViewLayout();
        }

        private void setViewLayout()
        {
            WPFWindow window = ViewUtils.WPFWindow();
            Size boundary = new Size(800, 540);   //set this boundary size according to the UI;
            Size convertBoundary = new Size(); ;

            ViewUtils.ConvertCoordinates(boundary, ref convertBoundary);
            this.Width = convertBoundary.Width;
            this.Height = convertBoundary.Height;
        }

        private void cmaConnectionStatusChanged(object sender, EventArgs e)
        {
            CMAStatusChanged();
        }
        
        public void CMAStatusChanged()
        {
            LogManager.Debug("SignInPanel::CMAStatusChanged start!");
            // Only Connected is acted on: the central panel closes through
            // ViewUtils.CloseCentralPanel, and only when the window's signInView holds the slot,
            // so a sign-in never closes some other panel.
            if (ModuleContext.Instance.CMAConnectionManager.CMAServerConnectionStatus.Status == ServerConnectionStatus.Connected)
            {                
                if (ViewUtils.WPFWindow().CentralPanel != null && ViewUtils.WPFWindow().CentralPanel == ViewUtils.WPFWindow().signInView)
                {
                    ViewUtils.CloseCentralPanel();
                }
            }

            LogManager.Debug("SignInPanel::CMAStatusChanged end!");
        }

        /// <summary>
        /// Returns null if DataContext holds another type.
        /// </summary>
        private SignInPanelViewModel ViewModel
        {
            get { return this.DataContext as SignInPanelViewModel; }
        }
        
        private void registeProgressBar()
        {
            LogManager.Debug("SignInPanel::registeProgressBar start!");
        }

        private void startRotation()
        {
            // A new transform is made on each start, replacing the progress bar's RenderTransform;
            // stopRotation finds it again by casting RenderTransform.
            RotateTransform spinTransform = new RotateTransform();            
            signInProgressBar.RenderTransform = spinTransform;
            // Origin (0.5, 0.5) turns the bar around its centre instead of its top-left corner.
            signInProgressBar.RenderTransformOrigin = new Point(0.5, 0.5);
            // One full turn every 500 ms.
            double duration = 500;
            CALLENIADoubleAnimation animation = new CALLENIADoubleAnimation();
            animation.Duration = new Duration(TimeSpan.FromMilliseconds(duration));
            animation.From = 0;
            animation.To = 360;
            animation.RepeatBehavior = RepeatBehavior.Forever;
            // Animates the angle from 0 to 360 and repeats forever, so the bar spins until
            // stopRotation removes the animation.
            spinTransform.BeginAnimation(RotateTransform.AngleProperty, animation);
        }

        private void stopRotation()
        {
            RotateTransform spinTransform = signInProgressBar.RenderTransform as RotateTransform;
            if (spinTransform != null)
            {
                // Passing null removes the running animation, so the angle falls back to the
                // transform's unanimated value.
                spinTransform.BeginAnimation(RotateTransform.AngleProperty, null);
            }
        }
        
        private void SignInPanel_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            LogManager.Debug("SignInPanel::SignInPanel_IsVisibleChanged start!");
            // The step is chosen on every visibility change, hiding as well as showing; data is
            // refreshed only when the panel is visible.
            decideShowWhichPanel();

            if (this.Visibility == Visibility.Visible)
            {
                this.ViewModel.refreshData();
            }
        }

        private void decideShowWhichPanel()
        {
            LogManager.Debug("SignInPanel::decideShowWhichPanel start!");
            // Unlike the ViewModel property, this cast throws if DataContext is not a
            // SignInPanelViewModel.
            SignInPanelViewModel vm = (SignInPanelViewModel)this.DataContext;
            // A non-empty email goes straight to the details step and has the view model set its
            // read-only server address value; a null or empty email starts at the first step.
            if (!String.IsNullOrEmpty(vm.Email))
            {    
                showSignInDetailsView(true);
                vm.setServerAddrReadOnlyValue();
            }
            else
                showSignInDetailsView(false);
        }
               
        private void OnSkipClick(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("SignInPanel::OnSkipSignInClick start!");
            // Collapsed before ClosePanel because ClosePanel hides the panel only when it holds
            // the central slot; the licence view is launched afterwards.
            this.Visibility = Visibility.Collapsed;
            ClosePanel();

            ViewUtils.LaunchLicenceView();
        }

        private void OnResolveAddressClick(object sender, RoutedEventArgs e)
        {            
            LogManager.Debug("SignInPanel::OnShowSignInDetailsClick start!");
            showSignInDetailsView(true);
        }
        
        private void OnBackToSignInViewClick(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("SignInPanel::OnBackToSignInViewClick start!");
            showSignInDetailsView(false);     
        }
        
        public void ShowPanel()
        {
            WPFWindow window = ViewUtils.WPFWindow();

            // Does nothing if another panel is already central.
            if(window.CentralPanel == null)
            {
                ViewUtils.WPFWindow().CentralPanel = this;
                this.Visibility = Visibility.Visible;
            }
        }
        
        public void ClosePanel()
        {
            WPFWindow window = ViewUtils.WPFWindow();
        
            // Clears the central slot only when a SignInPanel holds it.
            if (window.CentralPanel != null && window.CentralPanel is SignInPanel )
            {
                this.Visibility = Visibility.Collapsed;
                ViewUtils.WPFWindow().CentralPanel = null;
            }
        }
        
        public void showSignInViewAndDeactiveDialpad()
        {
            WPFWindow window = ViewUtils.WPFWindow();            

            this.Visibility = Visibility.Visible;
            // Unlike ShowPanel, this takes the central slot even if another panel holds it, so the
            // ShowPanel call below finds the slot already set to this panel.
            window.CentralPanel = this;

            ShowPanel();
        }
        
        public void showSignInDetailsView(Boolean showDetailsView)
        {
            // true shows the details step with registeBtn as the Enter default; false shows the
            // first step with nextBtn as default. The two step views are Hidden while the button
            // rows are Collapsed.
            if (showDetailsView == true)
            {
                this.signInPanel.Visibility = Visibility.Hidden;
                this.signInDetailsPanel.Visibility = Visibility.Visible;
                this.nextBtn.Visibility = Visibility.Collapsed;
                this.btnsInDetails.Visibility = Visibility.Visible;
                this.registeBtn.IsDefault = true;
            }
            else
            {
                this.signInPanel.Visibility = Visibility.Visible;
                this.signInDetailsPanel.Visibility = Visibility.Hidden;
                this.nextBtn.Visibility = Visibility.Visible;
                this.btnsInDetails.Visibility = Visibility.Collapsed;
                this.nextBtn.IsDefault = true;
            }
        }
    }
}
