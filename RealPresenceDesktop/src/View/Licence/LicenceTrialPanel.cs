/*
 * Shows the licence trial view inside the licence panel and, when activation is requested,
 * replaces itself with a licence input view. The constructor binds a new LicenceTrialViewModel and
 * caches the main window. On load, the control sizes itself from a fixed 800x486 design size
 * converted by ViewUtils.ConvertCoordinates. Active_Click goes through the cached window's
 * licencePanel to reach the shared container.
 */
namespace RealPresenceDesktop.View.Licence
{
    using RealPresenceDesktop.ViewModel.Licence;
    using RealPresenceDesktop.Utilities;
    using RealPresenceDesktop.XMLAPI.schema;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using RealPresenceDesktop.ViewModel;
    using RealPresenceDesktop.View.Setting;
    using RealPresenceDesktop.View;

    public partial class LicenceTrialPanel : UserControl
    {
        /// <summary>
        /// Captured when the view is built; Active_Click later uses it to reach
        /// licencePanel.container.
        /// </summary>
        private WPFWindow win;

        public LicenceTrialPanel()
        {
            InitializeComponent();
            win = ViewUtils.WPFWindow();
            doBinding();
            registerEvents();
        }
        private void doBinding()
        {
            LicenceTrialViewModel viewModel = new LicenceTrialViewModel();
            this.DataContext = viewModel;
        }

        private void registerEvents()
        {
            this.Loaded += LicenceTrialPanel_Loaded;
        }

        /// <summary>
        /// Sizing waits for Loaded, so the conversion runs once the control is part of the visual
        /// tree.
        /// </summary>
        private void LicenceTrialPanel_Loaded(object sender, RoutedEventArgs e)
        {
            setViewLayout();
        }

        private void setViewLayout()
        {
            WPFWindow parent = ViewUtils.WPFWindow();

            Size ms = new Size(800, 486);
            Size ds = new Size();
            ViewUtils.ConvertCoordinates(ms, ref ds);
            this.Width = ds.Width;
            this.Height = ds.Height;
        }

        private void Active_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
            // Removing before adding means the input view takes this view's place as the
            // container's child.
            win.licencePanel.container.Children.Remove(this);
            LicenceInputPanel inputPanel = new LicenceInputPanel();
            inputPanel.Visibility = Visibility.Visible;
            win.licencePanel.container.Children.Add(inputPanel);
        }
    }
}
