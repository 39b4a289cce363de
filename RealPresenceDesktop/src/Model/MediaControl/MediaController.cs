using System;

using RealPresenceDesktop.XMLAPI;
using RealPresenceDesktop.XMLAPI.schema;
using RealPresenceDesktop.ServiceEngine;

using System.Windows.Interop;
using System.Runtime.InteropServices;
using RealPresenceDesktop.Utilities;
using System.Windows;
using System.Windows.Threading;
namespace RealPresenceDesktop.Model.MediaControl
{
    /// <summary>
    /// the event argument for av mute status changed
    /// </summary>
    public class AVMuteStatusChangedEventArgs : EventArgs
    {
        public AVMuteStatusChangedEventArgs(SystemMuteDevice device, bool muted)
        {
            Device = device;
            Muted = muted;
        }

        /// <summary>
        /// he mute status changed device
        /// </summary>
        public SystemMuteDevice Device { get; private set; }

        /// <summary>
        /// true = Mute
        /// false = UnMute
        /// </summary>
        public Boolean Muted { get; private set; }
    }
    /// <summary>
    /// the event argument for aec status changed
    /// </summary>
    public class AVAecStatusChangedEventArgs : EventArgs
    {
        public AVAecStatusChangedEventArgs(AECStatus aecStatus)
        {
            Status = aecStatus;
        }
        public AECStatus Status { get; private set; }
    }
    /// <summary>
    /// Media控制器,该类封装一部分Media逻辑以及多媒体的设备控制
    /// </summary>
    public class MediaController : IMediaControl
    {
        /// <summary>
        /// the event of the video render info changed
        /// </summary>
        public event EventHandler<ServiceEngine.VideoRenderInfoChangedEventArgs> VideoRenderInfoChanged;
        /// <summary>
        /// the event of the speaker volume changed
        /// </summary>
        public event EventHandler SpeakerVolumeChanged;
        /// <summary>
        /// the event of the speaker mute status changed
        /// </summary>
        public event EventHandler SpeakerMuteStatusChanged;


        #region
        /// <summary>
        /// one implementation of MediaController
        /// </summary>
        private static readonly MediaController _instance = new MediaController();
        #endregion

        /// <summary>
        /// users are enable camera to show themselves on the screen
        /// </summary>
        private bool _enableCamera = false;
        /// <summary>
        /// the value of speaker volume
        /// </summary>
        private int _speakerVolume = 0;

        /// <summary>
        /// the media control of speaker volume
        /// </summary>
        private bool _speakerMute = false;

        /// <summary>
        /// the value of micphone volume
        /// </summary>
        private int _micphoneVolume = 0;

        /// <summary>
        /// the interface of MediaEngine
        /// </summary>
        private IMediaEngine _mediaEngine;

        private IMediaEventDispatcher _mediaEventDispatcher;

        /// <summary>
        /// Private constructor for MediaController
        /// </summary>
        private MediaController()
        {
            // Runs during static initialization of _instance, so the factory must be usable before
            // Instance() is first called.
            _mediaEngine = ServiceEngineFactory.Instance().GetMediaEngine();
            _mediaEventDispatcher = ServiceEngineFactory.Instance().GetMediaEventDispatcher();

            //regist videorenderinfo changed event
            _mediaEventDispatcher.VideoRenderInfoChanged += new EventHandler<ServiceEngine.VideoRenderInfoChangedEventArgs>(OnVideoRenderInfoChanged);
            // Starts from 0, so assigning 70 differs and reaches the engine once; nothing has
            // subscribed yet, so no change event is seen. SpeakerMute is already false, so the
            // next line sends nothing.
            this.SpeakerVolume = 70;
            this.SpeakerMute = false;
        }

        /// <summary>
        /// get the instance of MediaController
        /// </summary>
        /// <returns>the instance</returns>
        public static IMediaControl Instance()
        {
            LogManager.Debug("Instance(): instance=[{0}]", _instance);
            return _instance;
        }

        /// <summary>
        /// this is the callback when the video render info changed
        /// </summary>
        /// <param name="sender">the sender object, MediaController ordinary</param>
        /// <param name="args">the video render info changed event args</param>
        public void OnVideoRenderInfoChanged(object sender, ServiceEngine.VideoRenderInfoChangedEventArgs args)
        {
            if (VideoRenderInfoChanged != null)
                VideoRenderInfoChanged(this, args);
        }

        /// <summary>
        /// enable the device about speaker
        /// Enable: Turn on the equipment
        /// </summary>
        /// <param name="type"></param>
        /// <param name="enable"></param>
        /// <param name="duration"></param>
        public void EnableSpeaker(SpeakerType type, bool enable, int duration)
        {
            EnableSpeaker(type, enable, duration, false);
        }

        public void EnableSpeaker(SpeakerType type, bool enable, int duration, bool isEarlyMedia)
        {
            _mediaEngine.EnableSpeaker(type, enable, duration, isEarlyMedia);
        }

        /// <summary>
        /// enable the function of camera
        /// </summary>
        public bool EnableCamera
        {
            get
            {
                return _enableCamera;
            }
            set
            {
                _enableCamera = value;

                // The field is stored even if the engine call throws, so the getter reports the
                // requested state, not the engine's.
                if (_enableCamera)
                {
                    _mediaEngine.SetWindowState(WindowId.LocalPeople, XMLAPI.schema.WindowState.Open);
                }
                else
                {
                    _mediaEngine.SetWindowState(WindowId.LocalPeople, XMLAPI.schema.WindowState.Closed);
                }
            }
        }

        /// <summary>
        /// speaker mute
        /// </summary>
        public bool SpeakerMute
        {
            get
            {
                return _speakerMute;
            }
            set
            {
                // Equal values are ignored, so the engine call and SpeakerMuteStatusChanged fire
                // only on a real change.
                if (_speakerMute != value)
                {
                    _speakerMute = value;

                    SetSpeakerVolumeBySetting();

                    if (SpeakerMuteStatusChanged != null)
                        SpeakerMuteStatusChanged(this, null);
                }
            }
        }

        /// <summary>
        /// get and set the volume of the speaker
        /// </summary>
        public int SpeakerVolume
        {
            get
            {
                return _speakerVolume;
            }
            set
            {
                // Same-value assignments send nothing and raise no SpeakerVolumeChanged; no range
                // is checked, so the value goes to the engine as given.
                if (_speakerVolume != value)
                {
                    _speakerVolume = value;

                    SetSpeakerVolumeBySetting();

                    if (this.SpeakerVolumeChanged != null)
                    {
                        this.SpeakerVolumeChanged(this, null);
                    }
                }
            }
        }

        /// <summary>
        /// Single path to the engine volume: a muted speaker is sent 0 while _speakerVolume keeps
        /// the user's level, so unmuting restores it. Both SpeakerMute and SpeakerVolume must go
        /// through here so the engine never gets the raw volume while muted.
        /// </summary>
        private void SetSpeakerVolumeBySetting()
        {
            int volume = 0;
            if (!_speakerMute)
                volume = _speakerVolume;

            _mediaEngine.SetVolume(volume);
        }

        /// <summary>
        /// get and set the volume of the micphone
        /// </summary>
        public int MicphoneVolume
        {
            get
            {
                return _micphoneVolume;
            }
            set
            {
                // Only a changed value reaches the engine; the field starts at 0, so setting 0
                // first never calls SetMicphoneVolume.
                if (_micphoneVolume != value)
                {
                    _micphoneVolume = value;

                    _mediaEngine.SetMicphoneVolume(_micphoneVolume);
                }
            }
        }

        /// <summary>
        /// the struct of the StreamWindowInfo
        /// </summary>
        private struct StreamWindowInfoCache
        {
            /// <summary>
            /// Saved with the rest but not read by RefreshLocalPreviewByCachedWindowInfo.
            /// </summary>
            public string _terminalID;
            /// <summary>
            /// the handle of the window
            /// </summary>
            public int _winHandle;
            
            /// <summary>
            /// the left location
            /// </summary>
            public int _x;
            
            /// <summary>
            /// the top location
            /// </summary>
            public int _y;
            
            /// <summary>
            /// the width of the stream
            /// </summary>
            public int _width;
            
            /// <summary>
            /// the height of the stream
            /// </summary>
            public int _height;

            /// <summary>
            /// save info
            /// </summary>
            /// <param name="terminalID"></param>
            /// <param name="handle"></param>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <param name="width"></param>
            /// <param name="height"></param>
            public void SaveInfo(string terminalID, int handle, int x, int y, int width, int height)
            {
                _terminalID = terminalID;
                _winHandle = handle;
                this._x = x;
                this._y = y;
                this._width = width;
                this._height = height;
            }

            public void Clear()
            {
                _winHandle = 0;
            }
        }

        private StreamWindowInfoCache _localPreviewWindowInfoCache = new StreamWindowInfoCache();


        /// <summary>
        /// Play the stream
        /// </summary>
        /// <param name="terminalID"> the id of the terminal</param>
        /// <param name="streamName"> the name of the stream</param>
        /// <param name="target"> the window to play on</param>
        /// <param name="x"> left location</param>
        /// <param name="y">top location</param>
        /// <param name="width">width of the screen</param>
        /// <param name="height">height of the screen</param>
        public void PlayStreamOn(string terminalID, string streamName, Window target, int x = 0, int y = 0, int width = 320, int height = 240)
        {
            // The handle is truncated to 32 bits by ToInt32; if the window has no handle yet, 0 is
            // passed on.
            int targetHwnd = (new WindowInteropHelper(target)).Handle.ToInt32();
            PlayStreamOn(terminalID, streamName, targetHwnd, x, y, width, height);
        }

        /// <summary>
        /// Play the stream
        /// </summary>
        /// <param name="terminalID"> the id of the terminal</param>
        /// <param name="streamName"> the name of the stream</param>
        /// <param name="winHandle"> the handle of the window</param>
        /// <param name="x"> left location</param>
        /// <param name="y">top location</param>
        /// <param name="width">width of the screen</param>
        /// <param name="height">height of the screen</param>
        public void PlayStreamOn(string terminalID, string streamName, int winHandle, int x = 0, int y = 0, int width = 320, int height = 240)
        {
            // Stream names are matched by exact, case-sensitive string; an unknown name does
            // nothing. A null streamName throws NullReferenceException.
            if (streamName.Equals("remote_people"))
            {
                _mediaEngine.AttachWindow(terminalID, WindowId.RemotePeople, winHandle);
                // The window type is the number of the WindowId used just above. MoveVideoPosition
                // callers must pass the same numbers.
                MP_MoveVideoWindow(terminalID, (int)WindowId.RemotePeople, x, y, width, height);
            }
            else if (streamName.Equals("local_people"))
            {
                _mediaEngine.AttachWindow(terminalID, WindowId.LocalPeople, winHandle);
                MP_MoveVideoWindow(terminalID, (int)WindowId.LocalPeople, x, y, width, height);

                //cache the window info for local preview
                _localPreviewWindowInfoCache.SaveInfo(terminalID, winHandle, x, y, width, height);
            }
            else if (streamName.Equals("remote_content"))
            {
                _mediaEngine.AttachWindow(terminalID, WindowId.RemoteContent, winHandle);
                MP_MoveVideoWindow(terminalID, (int)WindowId.RemoteContent, x, y, width, height);
            }
            else if (streamName.Equals("pip_video"))
            {
                _mediaEngine.AttachWindow(terminalID, WindowId.Pip, winHandle);
                MP_MoveVideoWindow(terminalID, (int)WindowId.Pip, x, y, width, height);
            }
        }

        /// <summary>
        /// Stop the media stream
        /// </summary>
        /// <param name="terminalID"></param>
        /// <param name="streamName"></param>
        public void StopStream(string terminalID, string streamName)
        {
            if (streamName.Equals("remote_people"))
            {
                _mediaEngine.DetachWindow(terminalID, WindowId.RemotePeople);
            }
            else if (streamName.Equals("local_people"))
            {
                // Clearing zeroes only the handle, which is what
                // RefreshLocalPreviewByCachedWindowInfo tests; the stale rectangle stays but is
                // unused until the next save.
                _localPreviewWindowInfoCache.Clear();
                _mediaEngine.DetachWindow(terminalID, WindowId.LocalPeople);
            }
            else if (streamName.Equals("remote_content"))
            {
                _mediaEngine.DetachWindow(terminalID, WindowId.RemoteContent);
            }
            else if (streamName.Equals("pip_video"))
            {
                _mediaEngine.DetachWindow(terminalID, WindowId.Pip);
            }
        }

        public void RefreshLocalPreviewByCachedWindowInfo()
        {
            // A zero handle means no local preview was played, or it was stopped, so there is
            // nothing to rebuild.
            if (_localPreviewWindowInfoCache._winHandle != 0)
            {
                //sample window info
                Rect windowSampleRect = new Rect(
                    _localPreviewWindowInfoCache._x,
                    _localPreviewWindowInfoCache._y,
                    _localPreviewWindowInfoCache._width,
                    _localPreviewWindowInfoCache._height);

                //convert rect
                Rect windowScaledRect = new Rect(0, 0, 0, 0);
                // The cached rectangle is in the coordinates given to PlayStreamOn and is
                // converted before the native start call.
                ViewUtils.ConvertCoordinatesBack(windowSampleRect, ref windowScaledRect);

                //creat local video window
                DeviceUtils.StartLocalVideo(_localPreviewWindowInfoCache._winHandle, windowScaledRect.X, windowScaledRect.Y, windowScaledRect.Width, windowScaledRect.Height);

                //show local video
                System.Windows.Application.Current.Dispatcher.Invoke(
                    new Action(delegate()
                    {
                        // With no central panel the preview is shown; otherwise it is created but
                        // kept hidden.
                        if (ViewUtils.WPFWindow().CentralPanel == null)
                        {
                            DeviceUtils.ShowLocalVideo();
                        }
                        else
                        {
                            DeviceUtils.HideLocalVideo();
                        }
                    })
                );
            }
        }

        /// <summary>
        /// Updates only the rectangle; the handle and terminal ID stay as last saved, so a cleared
        /// cache stays cleared.
        /// </summary>
        private void updateVideoRect(int x, int y, int width, int height)
        {
            _localPreviewWindowInfoCache._x = x;
            _localPreviewWindowInfoCache._y = y;
            _localPreviewWindowInfoCache._width = width;
            _localPreviewWindowInfoCache._height = height;
        }

        [DllImport("MediaProcessor.dll")]
        public static extern void MP_MoveVideoWindow(string terminalID, int windowType, int left, int top, int width, int height);

        /// <summary>
        /// When windowType is 0 (local people), the rectangle is stored in the local preview cache,
        /// so a later refresh uses the last local position moved here.
        /// </summary>
        public void MoveVideoPosition(string terminalID, int windowType, int left, int top, int width, int height)
        {
            MP_MoveVideoWindow(terminalID, windowType, left, top, width, height);
            if (windowType == (int)WindowId.LocalPeople)
                updateVideoRect(left, top, width, height);
        }

        public void SetVideoState(WindowId videoType, XMLAPI.schema.WindowState videoState)
        {
            _mediaEngine.SetWindowState(videoType, videoState);
        }

        [DllImport("MediaProcessor.dll")]
        public static extern void MP_SetVideoWindowPos(string terminalID, int windowType, int bTop);
        
        public void PopupCameraPropertyAdvancedSetting(int windowHandle)
        {
            _mediaEngine.PopupCameraPropertyAdvancedSetting(windowHandle);
        }
    }
}
