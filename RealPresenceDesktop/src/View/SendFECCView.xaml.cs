/*
 * Turns press-and-hold on six direction and zoom buttons into far-end camera control commands for
 * the first call session. A left press records which key was pressed, enlarges that button and the
 * center button, sends a start action and starts a 300 ms repeating timer. Each tick sends a move
 * action for the same key until release stops the timer and restores the sizes. The key lives in a
 * shared field that the press writes and the timer callback reads. Button state and mouse hover
 * are mirrored into a view model that is also the control's data context.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using RealPresenceDesktop.XMLAPI.schema;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.ViewModel;
using System.Timers;

namespace RealPresenceDesktop.View
{
    public partial class SendFECCView : UserControl
    {
        /// <summary>
        /// Last key pressed; set on the UI thread before the timer starts and read by the timer
        /// callback on every tick.
        /// </summary>
        private FECCKey _feccKey;
        /// <summary>
        /// Interval in milliseconds between repeated move commands while a button is held; holding
        /// about one second gives one start plus moves at 300, 600 and 900 ms.
        /// </summary>
        Timer _sendFECCTimer = new Timer(300);
        SendFECCViewModel _viewmodel = null;
        public SendFECCView()
        {
            InitializeComponent();
            // Creates the view model before Loaded fires, so the data context and the ViewModel
            // property are set before any handler uses them.
            doBinding();
            this.Loaded += new RoutedEventHandler(SendFECCView_Loaded);
        }

        private void doBinding()
        {
            SendFECCViewModel viewModel = new SendFECCViewModel();
            this.DataContext = viewModel;
            _viewmodel = viewModel;
        }

        void SendFECCView_Loaded(object sender, RoutedEventArgs e)
        {
            this.MouseEnter += new MouseEventHandler(SendFECCView_MouseEnter);
            this.MouseLeave += new MouseEventHandler(SendFECCView_MouseLeave);

            // The true argument registers for events already marked handled; Button handles
            // left-button down and up itself to raise Click, so an ordinary subscription would not
            // receive them.
            leftButton.AddHandler(Button.MouseLeftButtonDownEvent, new MouseButtonEventHandler(button_MouseLeftButtonDown), true);
            leftButton.AddHandler(Button.MouseLeftButtonUpEvent, new MouseButtonEventHandler(button_MouseLeftButtonUp), true);
            topButton.AddHandler(Button.MouseLeftButtonDownEvent, new MouseButtonEventHandler(button_MouseLeftButtonDown), true);
            topButton.AddHandler(Button.MouseLeftButtonUpEvent, new MouseButtonEventHandler(button_MouseLeftButtonUp), true);
            rightButton.AddHandler(Button.MouseLeftButtonDownEvent, new MouseButtonEventHandler(button_MouseLeftButtonDown), true);
            rightButton.AddHandler(Button.MouseLeftButtonUpEvent, new MouseButtonEventHandler(button_MouseLeftButtonUp), true);
            bottomButton.AddHandler(Button.MouseLeftButtonDownEvent, new MouseButtonEventHandler(button_MouseLeftButtonDown), true);
            bottomButton.AddHandler(Button.MouseLeftButtonUpEvent, new MouseButtonEventHandler(button_MouseLeftButtonUp), true);
            zoomIn.AddHandler(Button.MouseLeftButtonDownEvent, new MouseButtonEventHandler(button_MouseLeftButtonDown), true);
            zoomIn.AddHandler(Button.MouseLeftButtonUpEvent, new MouseButtonEventHandler(button_MouseLeftButtonUp), true);
            zoomOut.AddHandler(Button.MouseLeftButtonDownEvent, new MouseButtonEventHandler(button_MouseLeftButtonDown), true);
            zoomOut.AddHandler(Button.MouseLeftButtonUpEvent, new MouseButtonEventHandler(button_MouseLeftButtonUp), true);

            // Ticks arrive on a thread-pool thread rather than the UI thread.
            _sendFECCTimer.Elapsed += new ElapsedEventHandler(_sendFECCTimer_Elapsed);
            // Makes the timer keep firing every interval until Stop is called, instead of firing
            // once.
            _sendFECCTimer.AutoReset = true;
        }

        void button_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Button button = sender as Button;
            LogManager.Debug("button_MouseLeftButtonDown -- Mouse left button down");

            // Each case flags the button as down in the view model, picks the key and enlarges the
            // button as feedback; for example the left button grows from its resting 28x52 to
            // 65x70.
            switch (button.Name)
            {
                case "leftButton":
                    this.ViewModel.IsLeftButtonDown = true;
                    _feccKey = FECCKey.left;
                    button.Width = 65;
                    button.Height = 70;
                    break;
                case "topButton":
                    this.ViewModel.IsTopButtonDown = true;
                    _feccKey = FECCKey.up;
                    button.Width = 100;
                    button.Height = 64;
                    break;
                case "rightButton":
                    this.ViewModel.IsRightButtonDown = true;
                    _feccKey = FECCKey.right;
                    button.Width = 65;
                    button.Height = 70;
                    break;
                case "bottomButton":
                    this.ViewModel.IsBottomButtonDown = true;
                    _feccKey = FECCKey.down;
                    button.Width = 100;
                    button.Height = 64;
                    break;
                case "zoomIn":
                    this.ViewModel.IsZoomInButtonDown = true;
                    _feccKey = FECCKey.zoomIn;
                    button.Width = 130;
                    button.Height = 64;
                    break;
                case "zoomOut":
                    this.ViewModel.IsZoomOutButtonDown = true;
                    _feccKey = FECCKey.zoomOut;
                    button.Width = 130;
                    button.Height = 64;
                    break;
            }

            // The center button grows from its resting 80x80 while any direction or zoom button is
            // held.
            centerButton.Width = 110;
            centerButton.Height = 110;

            // Start is sent once here and the timer only adds move commands, so the first move
            // follows the start by 300 ms.
            ModuleContext.Instance.CallManager.callSessions[0].mediaSession.SendFECC(_feccKey, FECCAction.start);
            LogManager.Debug("button_MouseLeftButtonDown -- Send Key:{0}, Action:Start", _feccKey.ToString());
            _sendFECCTimer.Start();

        }

        void _sendFECCTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Resends the key chosen at press time; the UI field is read without touching any
            // control.
            ModuleContext.Instance.CallManager.callSessions[0].mediaSession.SendFECC(_feccKey, FECCAction.move);
            LogManager.Debug("_sendFECCTimer_Elapsed -- Send Key:{0}, Action:Continue", _feccKey.ToString());
        }

        void button_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Button button = sender as Button;

            // Clears the matching view model flag and returns the button to the resting size that
            // the press handler enlarged it from.
            switch (button.Name)
            {
                case "leftButton":
                    this.ViewModel.IsLeftButtonDown = false;
                    button.Width = 28;
                    button.Height = 52;
                    break;
                case "topButton":
                    this.ViewModel.IsTopButtonDown = false;
                    button.Width = 52;
                    button.Height = 30;
                    break;
                case "rightButton":
                    this.ViewModel.IsRightButtonDown = false;
                    button.Width = 28;
                    button.Height = 52;
                    break;
                case "bottomButton":
                    this.ViewModel.IsBottomButtonDown = false;
                    button.Width = 52;
                    button.Height = 30;
                    break;
                case "zoomIn":
                    this.ViewModel.IsZoomInButtonDown = false;
                    button.Width = 100;
                    button.Height = 50;
                    break;
                case "zoomOut":
                    this.ViewModel.IsZoomOutButtonDown = false;
                    button.Width = 100;
                    button.Height = 50;
                    break;
            }

            // Restores the center button to its resting size after any release.
            centerButton.Width = 80;
            centerButton.Height = 80;

            LogManager.Debug("button_MouseLeftButtonUp -- Mouse left button up");
            // Stopping the timer ends the stream of move commands for the released key.
            _sendFECCTimer.Stop();
 
        }

        void SendFECCView_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover state is exposed through the view model for bindings to react to.
            this.ViewModel.IsMouseEnter = true;
        }

        void SendFECCView_MouseLeave(object sender, MouseEventArgs e)
        {
            this.ViewModel.IsMouseEnter = false;
        }

        private void CloseButton_Clicked(object sender, RoutedEventArgs e)
        {
            // Hides the control itself and then clears its sidebar entry, which is looked up by
            // the name sendFECCView.
            this.Visibility = Visibility.Hidden;
            ViewUtils.ShowPanelInSideBar("sendFECCView", false);
        }

        /// <summary>
        /// Returns the same instance that doBinding assigned to DataContext, so handlers and
        /// bindings share one view model.
        /// </summary>
        public SendFECCViewModel ViewModel
        {
            get
            {
                return _viewmodel;
            }
        }

        private void leftButton_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
        }

        private void zoomOut_Click(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("zoomOut_Click ....");
        }


    }
}
