/*
 * In-call device picker. It creates its own SettingInCallViewModel as data context and turns
 * clicks on combo-box item TextBlocks into device changes for video input, audio input and audio
 * output. Changing the audio input also restarts the mic level meter on the main window's talking
 * toolbar.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RealPresenceDesktop.ViewModel;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.View
{
    /// <summary>
    /// Interaction logic for SettingInCall.xaml
    /// </summary>
    public partial class SettingInCall : UserControl
    {
        public SettingInCall()
        {
            InitializeComponent();
            // Set in the constructor so the ViewModel property's cast succeeds from the first
            // click; putting a different type into DataContext later would make that cast throw.
            DataContext = new SettingInCallViewModel();
        }

        private void VideoInputComboBoxItemMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var txtBlock = sender as TextBlock;
            if (txtBlock != null)
            {
                object dataContext = txtBlock.DataContext;
                ViewModel.ChangeVideoInputDevice(dataContext);
            }
        }

        private void AudioInputComboBoxItemMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var txtBlock = sender as TextBlock;
            if (txtBlock != null)
            {
                object dataContext = txtBlock.DataContext;
                ViewModel.ChangeAudioInputDevice(dataContext);

                // Runs only after the view model has switched the input, so the restarted meter
                // starts against the newly chosen microphone.
                RestartMicVolumeMeter();
            }
        }

        private void AudioOutputComboBoxItemMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var txtBlock = sender as TextBlock;
            if (txtBlock != null)
            {
                object dataContext = txtBlock.DataContext;
                ViewModel.ChangeAudioOutputDevice(dataContext);
            }
        }
        
        #region Helper

        /// <summary>
        /// Calls stop and then start, in that order, on the main window's talking toolbar.
        /// </summary>
        private void RestartMicVolumeMeter()
        {
            var talkingView = ViewUtils.WPFWindow().talkingtoolbar;
            talkingView.stopMicVolumeMeter();
            talkingView.startMicVolumeMeter();
        }
        #endregion
        /// <summary>
        /// A direct cast: it throws InvalidCastException if DataContext holds another type, and
        /// returns null if DataContext is null. The setter replaces the view model created in the
        /// constructor.
        /// </summary>
        public SettingInCallViewModel ViewModel
        {
            get
            {
                return (SettingInCallViewModel)DataContext;
            }
            set
            {
                DataContext = value;
            }
        }
    }
}
