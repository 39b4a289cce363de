/*
 * Lets the user preview and set up the camera while this settings control is visible. Showing the
 * control turns on the main window's preview mode. When the main window's view model reports an
 * InPreviewMode change, local video moves into this control's preview host; when preview mode
 * ends, video moves back to the main window. Hiding the control only hides the video. Clicking a
 * device item changes the video input through the view model. The webcam button opens the camera's
 * advanced property dialog on a separate thread.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RealPresenceDesktop.ViewModel.Setting;
using RealPresenceDesktop.Utilities;
using System;
using System.Windows.Interop;
using System.ComponentModel;
using RealPresenceDesktop.ViewModel;
using RealPresenceDesktop.Model.MediaControl;
using System.Threading;

namespace RealPresenceDesktop.View.Setting
{
    /// <summary>
    /// Interaction logic for CameraSettings.xaml
    /// </summary>
    public partial class CameraSettings : UserControl
    {
        public CameraSettings()
        {
            InitializeComponent();
            Loaded += CameraSettings_Loaded;
        }

        void CameraSettings_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again each time the control is re-added to the tree; registerEvents
            // removes any earlier handlers before adding them, so each is attached only once.
            registerEvents();
        }

        private void registerEvents()
        {
            this.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(CameraSettings_IsVisibleChanged);
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(CameraSettings_IsVisibleChanged);
            // The main window is fetched through ViewUtils.WPFWindow() on each call, and the
            // handler reacts only to the InPreviewMode property.
            ViewUtils.WPFWindow().ViewModel.PropertyChanged -= new PropertyChangedEventHandler(WPFWindowViewModel_PropertyChanged);
            ViewUtils.WPFWindow().ViewModel.PropertyChanged += new PropertyChangedEventHandler(WPFWindowViewModel_PropertyChanged);
        }

        private void WPFWindowViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            WPFWindowViewModel viewModel = sender as WPFWindowViewModel;
            string propertyName = e.PropertyName;

            if (propertyName == "InPreviewMode")
            {
                responseToInPreviewMode(viewModel.InPreviewMode);
            }
        }

        /// <summary>
        /// Restarts local video in the preview host. It stops the current stream, sizes the border
        /// to 16:9 of its current height, starts video on the host's window handle, and then places
        /// it with a 2-pixel inset. Example: a 180-pixel-high border becomes 320 wide, and the
        /// video is placed at (2,2) with size 316x176.
        /// </summary>
        private void moveCameraToPreviewPanel()
        {
            DeviceUtils.StopLocalVideo();

            int windowHandle = cameraPreview.Handle.ToInt32();
            double controlHeight = cameraPreviewBorder.ActualHeight;
            double controlWidth = controlHeight * 16.0 / 9.0;
            cameraPreviewBorder.Width = controlWidth; // fix the width to 16:9 fit the control height 
            Rect rect = new Rect(2, 2, controlWidth - 4, controlHeight - 4);
            // Video starts with an empty rectangle, and the MoveLocalVideo call below gives it its
            // real position and size.
            DeviceUtils.StartLocalVideo(windowHandle, 0, 0, 0, 0);
            DeviceUtils.MoveLocalVideo(windowHandle, rect.X, rect.Y, rect.Width, rect.Height);
            DeviceUtils.ShowLocalVideo();
        }

        /// <summary>
        /// Stops the preview stream and restarts it on the main window's handle. It starts with an
        /// empty rectangle, so AdjustVideoPosition on the main window is left to size and place it.
        /// </summary>
        private void moveCameraToMainWindow()
        {
            DeviceUtils.StopLocalVideo();

            int mainWindowHandle = ViewUtils.MainWindowHandle;
            DeviceUtils.StartLocalVideo(mainWindowHandle, 0, 0, 0, 0);
            DeviceUtils.ShowLocalVideo();

            WPFWindow mainWindow = ViewUtils.WPFWindow();
            mainWindow.AdjustVideoPosition();
        }

        private void responseToInPreviewMode(bool isPreviewMode)
        {
            LogManager.Debug("CameraSettings::responseToInPreviewMode -- isPreviewMode = {0}", isPreviewMode);

            if (isPreviewMode)
                moveCameraToPreviewPanel();
            else
                moveCameraToMainWindow();
        }

        /// <summary>
        /// Showing the control switches the main window into preview mode unless it is already in
        /// it, and then shows local video either way. Hiding the control only hides local video and
        /// leaves InPreviewMode unchanged.
        /// </summary>
        private void CameraSettings_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.Property == UserControl.IsVisibleProperty)
            {
                bool isVisible = (bool)e.NewValue;
                if (isVisible)
                {
                    if (!ViewUtils.WPFWindow().InPreviewMode)
                        ViewUtils.WPFWindow().InPreviewMode = true;
                    else
                        LogManager.Info("CameraSettings::CameraSettings_IsVisibleChanged -- we are already in preview mode, just set video visible.");

                    DeviceUtils.ShowLocalVideo();
                }
                else
                {
                    DeviceUtils.HideLocalVideo();
                }
            }
        }

        #region Mouse Action Handlers

        /// <summary>
        /// The clicked TextBlock's DataContext is the device entry, and it goes to the view model
        /// as an untyped object. A click from any sender that is not a TextBlock is ignored.
        /// </summary>
        private void ComboBoxItemMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var txtBlock = sender as TextBlock;
            if (txtBlock != null)
            {
                object dataContext = txtBlock.DataContext;
                ViewModel.ChangeVideoInputDevice(dataContext);
            }
        }

        #endregion

        #region Button Event Handlers

        /// <summary>
        /// The main window handle is read here on the UI thread, because WPF objects such as
        /// Application.Current.MainWindow cannot be touched from another thread. Only the raw
        /// handle goes to the worker thread, so the dialog call does not block the UI thread.
        /// </summary>
        private void WebcamSetting_Click(object sender, RoutedEventArgs e)
        {
            System.IntPtr hWnd = new WindowInteropHelper(Application.Current.MainWindow).Handle;

            // A new Thread is a foreground thread by default, so it keeps the process alive until
            // the dialog call returns.
            System.Threading.Thread threadUI = new System.Threading.Thread(new ParameterizedThreadStart(showCameraPropertySetting));
            threadUI.Start(hWnd);
        }

        #endregion

        /// <summary>
        /// Runs on the worker thread. The argument is the IntPtr boxed by WebcamSetting_Click, and
        /// it is narrowed to an int for the media controller.
        /// </summary>
        private void showCameraPropertySetting(object args)
        {
            System.IntPtr hwnd = (System.IntPtr)args;

            IMediaControl controller = MediaController.Instance();
            controller.PopupCameraPropertyAdvancedSetting(hwnd.ToInt32());
        }

        /// <summary>
        /// Uses as rather than a cast, so this returns null when DataContext holds some other type.
        /// </summary>
        public CameraSettingsViewModel ViewModel
        {
            get
            {
                return DataContext as CameraSettingsViewModel;
            }
        }
    }
}
