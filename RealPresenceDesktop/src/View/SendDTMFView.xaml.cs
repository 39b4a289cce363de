using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.ViewModel;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.View
{
    /// <summary>
    /// Keypad panel of the talking toolbar. Each key typed into dtmfKeys or pressed on the pad is
    /// sent at once as a DTMF tone to the current call; dtmfKeys keeps what was sent.
    /// </summary>
    public partial class SendDTMFView : UserControl
    {
        SendDTMFViewModel _viewmodel = null;

        public SendDTMFView()
        {
            InitializeComponent();
            _viewmodel = new SendDTMFViewModel();
            this.DataContext = _viewmodel;
            this.MouseEnter += new MouseEventHandler(SendDTMFView_MouseEnter);
            this.MouseLeave += new MouseEventHandler(SendDTMFView_MouseLeave);
        }

        void SendDTMFView_MouseEnter(object sender, MouseEventArgs e)
        {
            this.ViewModel.IsMouseEnter = true;
        }

        void SendDTMFView_MouseLeave(object sender, MouseEventArgs e)
        {
            this.ViewModel.IsMouseEnter = false;
        }

        /// <summary>
        /// Typed text is checked before the box takes it: a key that is no DTMF key is refused,
        /// the others are sent.
        /// </summary>
        private void dtmfKeys_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            foreach (char c in e.Text)
            {
                if (!sendKey(c))
                {
                    e.Handled = true;
                    return;
                }
            }
        }

        private void key_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            string content = btn.Content as string;
            if (!string.IsNullOrEmpty(content) && sendKey(content[0]))
            {
                dtmfKeys.Text += content;
                dtmfKeys.Select(dtmfKeys.Text.Length, 0);
                dtmfKeys.Focus();
            }
        }

        /// <summary>
        /// Sends one key; returns false for a character that is no DTMF key.
        /// </summary>
        private bool sendKey(char c)
        {
            DTMFKey key;
            if (c >= '0' && c <= '9')
                key = (DTMFKey)Enum.Parse(typeof(DTMFKey), "DTMF_" + c);
            else if (c == '*')
                key = DTMFKey.DTMF_STAR;
            else if (c == '#')
                key = DTMFKey.DTMF_POUND;
            else
                return false;

            if (ModuleContext.Instance.CallManager.callSessions.Count > 0)
            {
                ModuleContext.Instance.CallManager.callSessions[0].mediaSession.SendDTMF(key);
                LogManager.Debug("SendDTMFView::sendKey -- Send Key:{0}", key.ToString());
            }
            return true;
        }

        /// <summary>
        /// Hides the panel in the side bar, as the FECC panel does.
        /// </summary>
        private void CloseButton_Clicked(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            ViewUtils.ShowPanelInSideBar("sendDTMFView", false);
        }

        public SendDTMFViewModel ViewModel
        {
            get
            {
                return _viewmodel;
            }
        }
    }
}
