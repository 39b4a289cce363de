/*
 * Hosts the licence flow: it records the licence status and property in static fields shared by
 * every LicenceViewModelBase, then fills its container with either the error view or the trial
 * view based on the status code. The constructor also starts an endless spinning animation on the
 * progress bar. ShowPanel makes this panel the window's CentralPanel. ClosePanel takes it off the
 * window's root canvas, and on success it records status 3, which initChildrenView maps to the
 * trial view. Child views later replace themselves inside this panel's container through the
 * window's licencePanel reference.
 */
namespace RealPresenceDesktop.View.Licence
{
    using RealPresenceDesktop.ViewModel.Licence;
    using RealPresenceDesktop.Utilities;
    using RealPresenceDesktop.XMLAPI.schema;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using RealPresenceDesktop.ViewModel;
    using RealPresenceDesktop.View.Setting;
    using RealPresenceDesktop.View;

    public partial class LicencePanel : UserControl
    {
        private WPFWindow win;

        public LicencePanel(LicenseStatus licenceStatus)
        {
            InitializeComponent();
            // Binding runs before initChildrenView, so the static status and property are already
            // stored when the child views and their view models are created.
            doBinding(licenceStatus);
            win = ViewUtils.WPFWindow();
            initChildrenView(licenceStatus.status);
            registerEvents();
            registeProgressBar();
        }

        private void doBinding(LicenseStatus licenceStatus)
        {
            LicenceViewModelBase viewModel = new LicenceViewModelBase();
            // These are static fields, so they hold the values from the most recently constructed
            // LicencePanel for all instances, not only this one.
            LicenceViewModelBase.STATUS_FIELD = licenceStatus.status;
            LicenceViewModelBase.PROPERTY_FIELD = licenceStatus.property;
            this.DataContext = viewModel;
        }

        private void registerEvents()
        {
            this.Loaded += LicencePanel_Loaded;
        }

        private void registeProgressBar()
        {
            LogManager.Debug("LicencePanel::registeProgressBar start!");
            // The rotation is centred at (0.5, 0.5), so the progress bar spins in place instead of
            // swinging around its top-left corner.
            RotateTransform r = new RotateTransform();
            progressBar.RenderTransform = r;
            progressBar.RenderTransformOrigin = new Point(0.5, 0.5);

            double endTIme = 500;
            CALLENIADoubleAnimation rotateAni = new CALLENIADoubleAnimation();
            
            // One full turn (0 to 360 degrees) every 500 ms, repeating until the transform's
            // animation is replaced or stopped.
            rotateAni.Duration = new Duration(TimeSpan.FromMilliseconds(endTIme));
            rotateAni.From = 0;
            rotateAni.To = 360;
            rotateAni.RepeatBehavior = RepeatBehavior.Forever;
            r.BeginAnimation(RotateTransform.AngleProperty, rotateAni);
        }

        private void LicencePanel_Loaded(object sender, RoutedEventArgs e)
        {
            setViewLayout();
        }

        private void setViewLayout()
        {
            WPFWindow parent = ViewUtils.WPFWindow();

            Size ms = new Size(800, 540);
            Size ds = new Size();
            ViewUtils.ConvertCoordinates(ms, ref ds);
            this.Width = ds.Width;
            this.Height = ds.Height;
        }

        private void initChildrenView(int state)
        {
            // Clearing first keeps only one child view; any status outside 0 to 5 leaves the
            // container empty.
            container.Children.Clear();
            switch (state)
            {
                // For example, status 2 gives the error view and status 3 gives the trial view.
                case 0:
                case 2:
                case 4:
                case 5:
                    LicenceErrorPanel errorPanel = new LicenceErrorPanel();
                    container.Children.Add(errorPanel);
                    break;
                case 1:
                case 3:
                    LicenceTrialPanel trialPanel = new LicenceTrialPanel();
                    container.Children.Add(trialPanel);
                    break;
            }
        }

        public void ShowPanel()
        {
            WPFWindow win = ViewUtils.WPFWindow();
            this.Visibility = Visibility.Visible;
            // Assigning CentralPanel registers this panel as the window's current central panel,
            // which ClosePanel checks later.
            win.CentralPanel = this;
        }

        public void ClosePanel(bool LicenseSuccess)
        {
            WPFWindow win = ViewUtils.WPFWindow();
            
            // The check only asks whether some LicencePanel is central, and then this instance is
            // removed from the root canvas.
            if ((win.CentralPanel != null) && (win.CentralPanel is LicencePanel))
            {
                this.Visibility = Visibility.Collapsed;
                win.rootCanvas.Children.Remove(this);
                win.CentralPanel = null;
            }
            // The status update happens even when no LicencePanel was central; status 3 falls in
            // initChildrenView's trial group.
            if(LicenseSuccess)
                ViewUtils.LicenseStatus.status = 3;
        }

    }
}
