using System;
using System.Collections.ObjectModel;
using RealPresenceDesktop.ServiceEngine;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.Model.Call
{
    /// <summary>
    /// The media side of a call: streams, mute, local view, content, DTMF and FECC.
    /// </summary>
    public interface IMediaSession
    {
        event EventHandler SendContentChanged;
        event EventHandler CallMuteStatusChanged;
        event EventHandler LocalViewHideStatusStatusChanged;
        event EventHandler AppContentFileChanged;
        event EventHandler CommandStatusChanged;
        event EventHandler AudioOnlyChanged;
        event EventHandler<ContentChangedEventArgs> ContentCoverChanged;

        bool IsSendingContent { get; }

        bool IsMute { get; }

        bool IsLocalViewHide { get; }

        bool FECCFlag { get; }

        bool AudioOnlyFlag { get; }

        ContentStatus CurrentContentStatus { get; }

        ObservableCollection<VideoStream> streams { get; }

        void SendContent(bool isSend, string monitorName, string windowIds);

        bool MuteCall(bool mute);

        /// <summary>
        /// Mutes or unmutes the camera through the VIDEO_MUTE preference.
        /// </summary>
        void MuteVideo(bool mute);

        bool SetLocalViewHide(bool LocalViewHide);

        void SendFECC(FECCKey key, FECCAction action);

        void SendDTMF(DTMFKey key);
    }
}
