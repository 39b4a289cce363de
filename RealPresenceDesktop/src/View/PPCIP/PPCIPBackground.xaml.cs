/*
 * Drives a startup animation and four status images on a background grid from the PPCIP view model
 * singleton's status. The constructor looks up the storyboard resource and subscribes to the view
 * model's PropertyChanged. Each notification is queued onto the UI dispatcher, and there only
 * CurrentPPCIPStatus changes have an effect. The storyboard runs while the status is CONNECTING
 * and stops on any other status. The images switch between the idle set and the connected set. Two
 * flags keep the storyboard and the image changes from being repeated.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using RealPresenceDesktop.ViewModel;

namespace RealPresenceDesktop.View.PPCIP
{
    public partial class PPCIPBackground : Grid
    {
        public PPCIPBackground()
        {
            this.InitializeComponent();
            // FindResource throws if no resource with this key is found in this grid's resources
            // or above it.
            ppcipConnectStory = (System.Windows.Media.Animation.Storyboard)this.FindResource("PPCIPStartupStoryboard");
            PPCIPViewModel.Instance.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Instance_PropertyChanged);
        }

        Storyboard ppcipConnectStory = null;
        bool _isPlayingStory = false;
        bool _isConnectedImage = false;

        private void UpdateAnimationStatus(string propertyname)
        {
            if (propertyname == "CurrentPPCIPStatus")
            {
                if (PPCIPViewModel.Instance.CurrentPPCIPStatus == PPCIPStatus.PPCIP_STAT_CONNECTING)
                {
                    // Without this flag, each repeated CONNECTING notification would restart the
                    // storyboard from the beginning.
                    if (!_isPlayingStory)
                    {
                        ppcipConnectStory.Begin();
                        _isPlayingStory = true;
                    }
                }
                else
                {
                    if (_isPlayingStory)
                    {
                        ppcipConnectStory.Stop();
                        _isPlayingStory = false;
                    }
                }

                // Statuses other than IDLE and CONNECTED, such as CONNECTING or PLAYING, leave the
                // images as they are.
                if (PPCIPViewModel.Instance.CurrentPPCIPStatus == PPCIPStatus.PPCIP_STAT_IDLE)
                {
                    // The flag starts false, so the first IDLE does not touch the images and they
                    // keep the visibility set in XAML.
                    if (_isConnectedImage)
                    {
                        image.Visibility = System.Windows.Visibility.Visible;
                        image1.Visibility = System.Windows.Visibility.Hidden;
                        image2.Visibility = System.Windows.Visibility.Hidden;
                        image3.Visibility = System.Windows.Visibility.Hidden;
                        _isConnectedImage = false;
                    }
                }
                else if (PPCIPViewModel.Instance.CurrentPPCIPStatus == PPCIPStatus.PPCIP_STAT_CONNECTED)
                {
                    if (!_isConnectedImage)
                    {
                        image.Visibility = System.Windows.Visibility.Hidden;
                        image1.Visibility = System.Windows.Visibility.Hidden;
                        image2.Visibility = System.Windows.Visibility.Hidden;
                        image3.Visibility = System.Windows.Visibility.Visible;
                        _isConnectedImage = true;
                    }    
                }
            }
        }

        private void Instance_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The view model may raise the event off the UI thread, while the images and
            // storyboard must be touched on it. BeginInvoke runs later, so the handler reads the
            // status current at that time, not at the time of the event.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(
                  new Action(() => { UpdateAnimationStatus(e.PropertyName); }
                  )
            );
        }
    }
}
