/*
 * Hosts the server connection information view as the window's central panel and shows a small tip
 * box beside the list's tip buttons. ShowPanel installs it only when no central panel is present,
 * and ClosePanel removes any ServerConnectionInformationPanel there. Clicking a tip button fills
 * the tip text from the button's Tag and positions the tip once layout has run. prevTipButton
 * links the click handler to TipButtonVisibleChanged: it decides whether a second click toggles
 * the tip and whether a vanishing button hides it. Clicks on the surrounding canvas hide the tip;
 * clicks inside the tip are stopped before they get there.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using RealPresenceDesktop.ViewModel;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.ViewModel.ServerConnectionInformation;
using System.Windows.Threading;

namespace RealPresenceDesktop.View
{
    /// <summary>
    /// Interaction logic for ServerConnectionInformationPanel.xaml
    /// </summary>
    public partial class ServerConnectionInformationPanel : UserControl
    {
        private Button prevTipButton = null;
        private ServerConnectionInformationPanelViewModel _viewmodel = null;

        public ServerConnectionInformationPanel()
        {
            InitializeComponent();

            doBinding();
            doInit();
            registerEvents();
        }
        private void doBinding()
        {
            ServerConnectionInformationPanelViewModel vm = new ServerConnectionInformationPanelViewModel();
            this.DataContext = vm;
            // Kept in a field so the ViewModel property can expose it without casting DataContext.
            _viewmodel = vm;
        }
        private void doInit()
        {
        }
        private void registerEvents()
        {
            this.Loaded += new RoutedEventHandler(ServerConnectionInformationPanel_Loaded);
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(ServerConnectionInformationPanel_IsVisibleChanged);
        }

        private void ServerConnectionInformationPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Every time the panel is shown again the tip starts hidden.
            if (this.Visibility == Visibility.Visible){
                tipPanel.Visibility = Visibility.Hidden;
            }
        }

        private void ServerConnectionInformationPanel_Loaded(object sender, RoutedEventArgs e)
        {
            // The 800 x 540 layout size is converted by ViewUtils.ConvertCoordinates and applied
            // to both the control and serviceConnection.
            Size designSize = new Size(800, 540);
            Size currentSize = new Size();
            ViewUtils.ConvertCoordinates(designSize, ref currentSize);
            this.Width = currentSize.Width;
            this.Height = currentSize.Height;
            serviceConnection.Width = currentSize.Width;
            serviceConnection.Height = currentSize.Height;
        }
        private void CloseButtonClicked(object sender, RoutedEventArgs e)
        {
            ClosePanel();
        }
        public void ShowPanel()
        {
            WPFWindow wnd = ViewUtils.WPFWindow();
            // Does nothing when another panel already occupies the central slot.
            if (wnd.CentralPanel == null){
                this.Visibility = Visibility.Visible;
                wnd.CentralPanel = this;
            }
        }
        public void ClosePanel()
        {
            WPFWindow wnd = ViewUtils.WPFWindow();
            // Only clears the slot if a ServerConnectionInformationPanel is the one shown there.
            if (wnd.CentralPanel != null && wnd.CentralPanel is ServerConnectionInformationPanel){
                this.Visibility = Visibility.Hidden;
                wnd.CentralPanel = null;
            }
        }
        private void TipButtonClicked(object sender, RoutedEventArgs e)
        {
            Button tipButton = sender as Button;

            this.tipTextBlock.Inlines.Clear();
            ServerConnectionInformationListItem obj = tipButton.Tag as ServerConnectionInformationListItem;
            if (obj != null){
                // A button whose Tag is not a ServerConnectionInformationListItem leaves the tip
                // empty.
                tipTextBlock.Inlines.Add(FormattedStringUtil.Traverse(obj.Description));
            }

            // Remembered so TipButtonVisibleChanged can hide the tip if this button disappears
            // while its tip is shown; the button clicked before is kept for the comparison below.
            Button lastTipButton = prevTipButton;
            prevTipButton = tipButton;//just for TipButtonVisibleChanged to handle the situation when button disappear when tip panel is shown
            // Positioning runs at Background priority, after layout, so tipPanel.ActualWidth and
            // ActualHeight reflect the new text. The tip's right edge sits 5 units inside the
            // panel and its bottom edge at the button's top. For example, width 800 and tip width
            // 300 give Left 495, and a button at Y 200 with tip height 80 gives Top 120.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(delegate (object parameter)
            {
                Point pt = tipButton.TranslatePoint(new Point(0, 0), this);
                tipPanel.SetValue(Canvas.LeftProperty, this.ActualWidth - tipPanel.ActualWidth - 5);
                tipPanel.SetValue(Canvas.TopProperty, pt.Y - tipPanel.ActualHeight);

                // A hidden tip is shown. A visible tip is hidden only when the same button is
                // clicked again; another button keeps it visible with the new text.
                if (tipPanel.Visibility == Visibility.Hidden){
                    tipPanel.Visibility = Visibility.Visible;
                }
                else{
                    //click the same button, close tip, otherwise show the new tip
                    if (lastTipButton == tipButton){
                        tipPanel.Visibility = Visibility.Hidden;
                    }
                }
                
                return null;
            }), null);
        }

        private void TipButtonVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Button btn = sender as Button;
            // Hides the tip when the button that last opened it stops being visible.
            if (prevTipButton == sender && btn.Visibility != Visibility.Visible){
                tipPanel.Visibility = Visibility.Hidden;
            }
        }

        private void Canvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (tipPanel.Visibility != Visibility.Hidden){
                tipPanel.Visibility = Visibility.Hidden;
            }
        }

        private void tipPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Marks the click handled so it does not bubble up to the canvas handler, which would
            // hide the tip.
            e.Handled = true;
        }

        public ServerConnectionInformationPanelViewModel ViewModel
        {
            get{
                return _viewmodel;
            }
        }
    }
}
