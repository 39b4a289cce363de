/*
 * Reacts to every visibility change of the audio/video settings view by setting its view model's
 * IsContentInOtherScreenVisible to Hidden.
 */
using System.Windows;
using System.Windows.Controls;
using RealPresenceDesktop.ViewModel.Setting;

namespace RealPresenceDesktop.View.Setting
{
    /// <summary>
    /// Interaction logic for AudioVideo.xaml
    /// </summary>
    public partial class AudioVideo : UserControl
    {
        public AudioVideo()
        {
            InitializeComponent();
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(AudioVideo_IsVisibleChanged);
        }

        private void AudioVideo_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Expects the DataContext to be an AVPanelViewModel, assigned from outside this class.
            // The reset runs both when the view is shown and when it is hidden.
            AVPanelViewModel vm = this.DataContext as AVPanelViewModel;
            vm.IsContentInOtherScreenVisible = Visibility.Hidden;
        }
    }
}
