/*
 * Checks cloud account credentials taken from the bound CloudSettingViewModel and shows the
 * outcome in a single image. The image shows a spinning activity indicator while the check runs,
 * then an ok or error icon. The check's result is applied through Dispatcher.Invoke, so the image
 * is changed on the control's own thread. Any visibility change of the panel hides the image
 * again.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.ViewModel.Setting;
using System.Windows.Media;
using System.Windows.Threading;

namespace RealPresenceDesktop.View.Setting
{
    /// <summary>
    /// Interaction logic for CloudSettingPanel.xaml
    /// </summary>
    public partial class CloudSettingPanel : UserControl
    {
        public CloudSettingPanel()
        {
            LogManager.Debug("CloudSettingPanel start!");
            InitializeComponent();
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(CloudSettingPanel_IsVisibleChanged);
        }

        private void CloudSettingPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Runs on both show and hide, so the result of an earlier check is not visible when
            // the panel reappears.
            accountCheckResult.Visibility = Visibility.Hidden;
        }

        private void CheckAccountClicked(object sender, RoutedEventArgs e)
        {
            var dc = (CloudSettingViewModel)DataContext;
            CloudUtil.CheckPassword(dc.CloudAccountName, dc.CloudAccountPassword, result =>
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    // Only a result that unboxes to true shows the ok icon; null or false shows
                    // the error icon. Setting RenderTransform to null in both branches drops the
                    // rotation, so the icon stops spinning.
                    if (result != null && (bool)result == true)
                    {
                        accountCheckResult.Source = (ImageSource)new ImageSourceConverter().ConvertFromString("pack://application:,,,/Resources/Icons/ServerConnection/infopanel_ok_icon_40x40.png");
                        accountCheckResult.RenderTransform = null;
                    }
                    else
                    {
                        accountCheckResult.Source = (ImageSource)new ImageSourceConverter().ConvertFromString("pack://application:,,,/Resources/Icons/ServerConnection/infopanel_error_icon_40x40.png");
                        accountCheckResult.RenderTransform = null;
                    }
                    return;
                }));
            }, 500000);

            accountCheckResult.Visibility = Visibility.Visible;
            accountCheckResult.Source = (ImageSource)new ImageSourceConverter().ConvertFromString("pack://application:,,,/Resources/Icons/Statusbar/statusbar_activity_indicator.png");
            // Spins the image from 0 to 360 degrees every 500 ms around its centre. The spin
            // repeats forever until the callback removes the transform.
            RotateTransform rotateTransform = new RotateTransform();
            accountCheckResult.RenderTransform = rotateTransform;
            accountCheckResult.RenderTransformOrigin = new Point(0.5, 0.5);
            double duration = 500.0;
            CALLENIADoubleAnimation buttonAni = new CALLENIADoubleAnimation();
            buttonAni.Duration = new Duration(TimeSpan.FromMilliseconds(duration));
            buttonAni.From = 0;
            buttonAni.To = 360;
            buttonAni.RepeatBehavior = System.Windows.Media.Animation.RepeatBehavior.Forever;
            rotateTransform.BeginAnimation(RotateTransform.AngleProperty, buttonAni);
        }
    }
}
