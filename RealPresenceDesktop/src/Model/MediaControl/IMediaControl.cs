using System;
using System.Windows;
using RealPresenceDesktop.ServiceEngine;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.Model.MediaControl
{
    /// <summary>
    /// AllIOSources selects all three device lists at once rather than naming a single device kind.
    /// </summary>
    public enum IOSourceType
    {
        VideoInputs,
        AudioInputs,
        AudioOutputs,
        AllIOSources
    }

    public interface IMediaControl
    {
        event EventHandler<VideoRenderInfoChangedEventArgs> VideoRenderInfoChanged;

        event EventHandler SpeakerVolumeChanged;

        event EventHandler SpeakerMuteStatusChanged; 

        /// <summary>
        /// Both ids select the stream to stop, so a terminal with several streams stops only the
        /// named one.
        /// </summary>
        void StopStream(String terminalID, String streamName);

        /// <summary>
        /// Takes a raw native window handle typed as int (MediaController also takes a WPF Window).
        /// With no position or size given, the stream plays at the top-left corner of the window in
        /// a 320 by 240 area.
        /// </summary>
        void PlayStreamOn(String terminalID, String streamName, int winHandle, int x = 0, int y = 0, int width = 320, int height = 240);


        void MoveVideoPosition(String terminalID, int windowType, int left, int top, int width, int height);

        void SetVideoState(WindowId videoType, XMLAPI.schema.WindowState videoState);

        void RefreshLocalPreviewByCachedWindowInfo();

        void EnableSpeaker(SpeakerType type, Boolean enable, int duration);

        void EnableSpeaker(SpeakerType type, Boolean enable, int duration, Boolean isEarlyMedia);

        void PopupCameraPropertyAdvancedSetting(int windowHandle);


        Boolean EnableCamera { get; set; }

        /// <summary>
        /// Speaker volume level; VolumeChanged fires when it changes.
        /// </summary>
        int SpeakerVolume { get; set; }

        bool SpeakerMute { get; set; }

        int MicphoneVolume { get; set; }
    }
}
