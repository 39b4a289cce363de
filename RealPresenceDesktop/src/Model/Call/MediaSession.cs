/*
 * Keeps the media state of one call and passes user commands to the media engine. It holds the
 * call's video streams, along with mute, local-view, content-sending, FECC and audio-only flags.
 * The constructor subscribes six dispatcher handlers and Dispose removes the same six, so a
 * session keeps receiving dispatcher events until it is disposed. The terminal ID is set on
 * connect or unhold in handleTerminalStatusChanged (or through TerminalID). Until then, MuteCall
 * and SetLocalViewHide return false without calling the engine. Resolution events create or resize
 * named streams, content status events drop the content stream and update IsSendingContent, and a
 * hold removes all streams.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using RealPresenceDesktop.XMLAPI.schema;
using System.Drawing;
using RealPresenceDesktop.XMLAPI.request;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.ServiceEngine;
using System.Diagnostics;
using RealPresenceDesktop.Model.Preference;

namespace RealPresenceDesktop.Model.Call
{
    /// <summary>
    /// a corresponding model for OLC's media session
    /// </summary>
    internal class MediaSession: IMediaSession, IDisposable
    {
        /// <summary>
        /// Streams are identified by name: "remote_content", "remote_people" or "pip_video". The
        /// observable collection lets bound views see each add and remove.
        /// </summary>
        private ObservableCollection<VideoStream> _streams;
        private string _callId;
        private string _terminalID;
        private IMediaEngine _mediaEngine;
        private IMediaEventDispatcher _mediaEventDispatcher;
        public event EventHandler SendContentChanged;
        public event EventHandler CallMuteStatusChanged;
        public event EventHandler LocalViewHideStatusStatusChanged;
        public event EventHandler AppContentFileChanged;
        /// <summary>
        /// Raised with null arguments after FECC and audio-only dispatcher events and on every
        /// CurrentContentStatus assignment, changed or not.
        /// </summary>
        public event EventHandler CommandStatusChanged;
        public event EventHandler AudioOnlyChanged;
        public event EventHandler<ContentChangedEventArgs> ContentCoverChanged;

        /// <summary>
        /// callId is stamped onto every stream this session creates; the terminal ID stays null
        /// until the call connects.
        /// </summary>
        public MediaSession(string callId, IMediaEventDispatcher mediaEventDispatcher, IMediaEngine mediaEngine)
        {
            _streams = new ObservableCollection<VideoStream>();
            _callId = callId;
            _mediaEngine = mediaEngine;
            _mediaEventDispatcher = mediaEventDispatcher;
            _mediaEventDispatcher.ResolutionChanged += new EventHandler<ResolutionChangedEventArgs>(OnResolutionChanged);
            _mediaEventDispatcher.ContentStatusChanged += new EventHandler<ContentStatusChangedEventArgs>(OnContentStatusChanged);
            _mediaEventDispatcher.AppContentFileClosed += new EventHandler(OnAppContentFileClosed);
            _mediaEventDispatcher.FeccFlagChanged += new EventHandler<FeccFlagChangedEventArgs>(OnFeccFlagChanged);
            _mediaEventDispatcher.AudioOnlyChanged += new EventHandler<AudioOnlyChangedEventArgs>(OnAudioOnlyChanged);
            _mediaEventDispatcher.ContentCoverChanged += new EventHandler<ContentChangedEventArgs>(OnContentCoverChanged);
        }

        /// <summary>
        /// The setter raises no event; OnFeccFlagChanged raises CommandStatusChanged after
        /// assigning it.
        /// </summary>
        public bool FECCFlag
        {
            get
            {
                return _feccFlag;
            }
            set
            {
                if (_feccFlag != value)
                {
                    _feccFlag = value;
                }
            }
        }

        private bool _feccFlag = false;
        private bool _audioOnlyFlag = false;

        public bool AudioOnlyFlag
        {
            get { 
                return _audioOnlyFlag; 
            }
            set 
            {
                // AudioOnlyChanged fires only on a real change; when the change comes from the
                // dispatcher, CommandStatusChanged follows it.
                if (_audioOnlyFlag != value)
                {
                    _audioOnlyFlag = value;
                    if (AudioOnlyChanged != null)
                    {
                        AudioOnlyChanged(this, new EventArgs());
                    }
                }
            }
        }

        private void OnFeccFlagChanged(object sender, FeccFlagChangedEventArgs arg)
        {
            FECCFlag = arg.FeccFlag;
            // Fires even when the dispatcher repeats the current flag value.
            if (CommandStatusChanged != null) CommandStatusChanged(this, null);
        }

        private void OnAudioOnlyChanged(object sender, AudioOnlyChangedEventArgs arg)
        {
            AudioOnlyFlag = arg.Flag;
            if (CommandStatusChanged != null) CommandStatusChanged(this, null);
        }

        /// <summary>
        /// Returns the live collection, not a snapshot, so it changes as resolution, content and
        /// hold events arrive.
        /// </summary>
        public ObservableCollection<VideoStream> streams
        {
            get { return _streams; }
        }

        private bool _isMute = false;
        /// <summary>
        /// if call is in mute
        /// </summary>
        public bool IsMute
        {
            get{
                return _isMute;
            }
            // CallMuteStatusChanged is raised with null arguments only when the value actually
            // changes.
            set{
                if (_isMute != value)
                {
                    _isMute = value;
                    if (CallMuteStatusChanged != null)
                    {
                        CallMuteStatusChanged(this, null);
                    }
                }
            }
        }

        private bool _isLocalVIewHide = false;
        /// <summary>
        /// if local view is hide
        /// </summary>
        public bool IsLocalViewHide
        {
            get
            {
                return _isLocalVIewHide;
            }
            set
            {
                if (_isLocalVIewHide != value)
                {
                    _isLocalVIewHide = value;
                    if (LocalViewHideStatusStatusChanged != null)
                    {
                        LocalViewHideStatusStatusChanged(this, null);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when a terminal ID is set and the engine accepts the mute; IsMute is
        /// updated only in that case. For example, MuteCall(true) before connect returns false and
        /// leaves IsMute false.
        /// </summary>
        public bool MuteCall(bool mute)
        {
            if (!string.IsNullOrEmpty(_terminalID))
            {
                if (_mediaEngine.MuteCall(_terminalID, mute))
                {
                    IsMute = mute;
                    return true;
                }
            }

            return false ;
        }

        /// <summary>
        /// The camera is muted through the VIDEO_MUTE preference: AVInputOutputManager observes it
        /// and sets the video input to "none" while it is true.
        /// </summary>
        public void MuteVideo(bool mute)
        {
            PreferenceItem videoMutePref = ModuleContext.Instance.UserPreferenceRetriever.GetPreferenceItem(PreferenceKey.VIDEO_MUTE);
            // If the user preferences hold no VIDEO_MUTE item, the call does nothing and reports
            // nothing. No terminal ID is needed.
            if (videoMutePref != null)
            {
                videoMutePref.ChangeValueAndNotify(mute ? "true" : "false", null);
            }
        }

        /// <summary>
        /// The terminal ID is only checked, not passed; the engine call takes just the flag.
        /// </summary>
        public bool SetLocalViewHide(bool LocalViewHide)
        {
            if (!String.IsNullOrEmpty(_terminalID))
            {
                if (_mediaEngine.SetLocalViewHide(LocalViewHide))
                {
                    IsLocalViewHide = LocalViewHide;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The engine result is only logged. IsSendingContent is not changed here; it follows the
        /// next content status event from the dispatcher. The terminal ID is passed without a
        /// check.
        /// </summary>
        public void SendContent(bool isSend, string monitorName, string windowIds)
        {
            LogManager.Debug("MediaSession - enter SendContent");
            if (isSend)
            {
                if (_mediaEngine.SendContent(_terminalID, false, monitorName, windowIds))
                {
                    LogManager.Debug(">>>>>>MediaSession - send content sucessfully");
                }
            }
            else
            {
                if (_mediaEngine.StopContent(_terminalID))
                {
                    LogManager.Debug(">>>>>>MediaSession - stop content successfully");
                }                
            }
            LogManager.Debug("MediaSession - exit SendContent");

        }

        public string TerminalID
        {
            get { return _terminalID; }
            set
            {
                if (_terminalID != value)
                {
                    _terminalID = value;
                }
            }
        }

        /// <summary>
        /// Starts as true. The first TS_CONNECTED therefore flips it to false and raises
        /// SendContentChanged once.
        /// </summary>
        private bool _isSendingContent = true;
        /// <summary>
        /// If OLC is send content
        /// </summary>
        public bool IsSendingContent
        {
            get
            {
                return _isSendingContent;
            }
            set
            {
                LogManager.Debug(">>>>>>set isSendingContent");
                if (_isSendingContent != value)
                {
                    LogManager.Debug(">>>>>>before fire");
                    _isSendingContent = value;
                    if (SendContentChanged != null)
                    {
                        LogManager.Debug(">>>>>>fire SendContentChanged event");
                        SendContentChanged(this, new EventArgs());
                    }
                    LogManager.Debug(">>>>>>end fire");
                }
            }
        }

        private ContentStatus _contentStatus;
        public ContentStatus CurrentContentStatus 
        {
            get { return _contentStatus; }
            // The assignment is skipped when equal, but CommandStatusChanged is raised on every
            // set.
            set 
            {
                if (_contentStatus != value) _contentStatus = value;
                if (CommandStatusChanged != null) CommandStatusChanged(this, null);
            }
        }

        /// <summary>
        /// A new stream gets this call's ID, an empty display name and the given type. An existing
        /// stream with the name keeps its type and only takes the new resolution.
        /// </summary>
        private void addStreamOrChangeResolution(string name, VideoType type, Size resolution)
        {
            VideoStream stream = FindStreamWithName(name);
            if (stream == null)
            {
                //no stream with this name, create a new one
                stream = new VideoStream();
                stream.callID = _callId;
                stream.displayName = "";
                stream.name = name;
                stream.type = type;
                stream.Resolution = resolution;
                addStream(stream);
            }
            else
            {
                stream.Resolution = resolution;
            }
        }

        public void addStream(VideoStream stream)
        {
            // Guards against adding the same stream object twice.
            if (!_streams.Contains(stream))
            {
                _streams.Add(stream);
            }
        }

        public void removeStream(VideoStream stream)
        {
            _streams.Remove(stream);
        }

        public void SendDTMF(DTMFKey key)
        {
            _mediaEngine.SendDTMF(_terminalID, key);
        }

        public void SendFECC(FECCKey key, FECCAction action) {
            _mediaEngine.SendFECC(_terminalID, key, action);
        }

        /// <summary>
        /// Statuses other than connect, unhold and hold are ignored. A hold keeps the terminal ID,
        /// so the next unhold overwrites it with the value from the request.
        /// </summary>
        public void handleTerminalStatusChanged(TerminalStatusChangedReq req)
        {
            switch (req.terminalStatus)
            {
                //unhold success
                case TerminalStatus.unholdSucceed:
                case TerminalStatus.TS_CONNECTED:
                    IsSendingContent = false;
                    // Written to the field directly; the TerminalID setter adds nothing beyond the
                    // equality check.
                    _terminalID = req.TerminalInfo.terminalId;
                    break;

                //hold success
                case TerminalStatus.holdSucceed:
                    //reset send content flag
                    IsSendingContent = false;                      
                    RemoveAllStreams();
                    break;
            }
        }

        
        public void OnResolutionChanged(object sender, ResolutionChangedEventArgs args)
        {
            // In a CG instance, resolution events never create or resize streams.
            if (ModuleContext.Instance.IsCGInstance)
            {
                LogManager.Debug("MediaSession:OnResolutionChanged - CGInstance, do not create stream");
            }
            else
            {
                switch (args.Resolution.windowId)
                {
                    case WindowId.RemoteContent:
                        addStreamOrChangeResolution("remote_content", VideoType.content, new Size(args.Resolution.width, args.Resolution.height));
                        break;
                    // WINDOW_NULL, and any window ID not listed here, leaves the streams
                    // unchanged.
                    case WindowId.WINDOW_NULL:
                        break;
                    case WindowId.RemotePeople:
                        addStreamOrChangeResolution("remote_people", VideoType.people, new Size(args.Resolution.width, args.Resolution.height));
                        break;
                    case WindowId.Pip:
                        // The picture-in-picture stream is typed as people video, like the remote
                        // people stream, and differs only by name.
                        addStreamOrChangeResolution("pip_video", VideoType.people, new Size(args.Resolution.width, args.Resolution.height));
                        break;
                }
            }          
        }

        public void OnAppContentFileClosed(object sender, EventArgs e)
        {
            if (AppContentFileChanged != null)
            {
                AppContentFileChanged(this, new EventArgs());
            }
        }

        public void OnContentCoverChanged(object sender, ContentChangedEventArgs args)
        {
            if (ContentCoverChanged != null)
            {
                ContentCoverChanged(this, args);
            }
        }

        /// <summary>
        /// The remote content stream is dropped on every status change; it comes back only when the
        /// next RemoteContent resolution event arrives.
        /// </summary>
        public void OnContentStatusChanged(object sender, ContentStatusChangedEventArgs args)
        {
            // The content stream is dropped before the new status is applied. For any status it
            // returns only with the next RemoteContent resolution event.
            RemoveContentStreams();
            LogManager.Debug("OnContentStatusChanged: ContentStatus = {0}, IsSending = {1}", args.ContentStatus.contentStatus, IsSendingContent);
            CurrentContentStatus = args.ContentStatus.contentStatus;
            // inactive, waitingForReceiver and error clear the sending flag; every other status
            // sets it. For example, a status of inactive while sending makes IsSendingContent
            // false and raises SendContentChanged.
            if (args.ContentStatus.contentStatus == ContentStatus.inactive || args.ContentStatus.contentStatus == ContentStatus.waitingForReceiver || args.ContentStatus.contentStatus == ContentStatus.error)
            {
                if (IsSendingContent)
                {
                    IsSendingContent = false;
                }
            }
            else
            {
                IsSendingContent = true;                
            }
        }


        /// <summary>
        /// Remove all streams
        /// </summary>
        private void RemoveAllStreams()
        {
            // Each RemoveAt raises its own Remove notification on the observable collection,
            // taking streams from the end until none are left.
            while (_streams.Count > 0)
            {
                _streams.RemoveAt(_streams.Count - 1);
            }
        }

        /// <summary>
        /// Remove content streams
        /// </summary>
        private void RemoveContentStreams()
        {
            // Matches are collected first because removing from the collection while enumerating
            // it throws InvalidOperationException.
            List<VideoStream> list = new List<VideoStream>();
            foreach (VideoStream stream in _streams)
            {
                if (stream.name.Equals("remote_content"))
                {
                    list.Add(stream);
                }
            }

            foreach (VideoStream stream in list)
            {
                _streams.Remove(stream);
            }
        }

        /// <summary>
        /// Returns the first stream with the name, or null. Names stay unique because
        /// addStreamOrChangeResolution creates a stream only when this lookup fails.
        /// </summary>
        private VideoStream FindStreamWithName(string streamName)
        {
            foreach(VideoStream stream in _streams){
                if(stream.name.Equals(streamName)){                    
                    return stream;
                }
            }

            return null;
        }

        private VideoStream[] FindStreamsWithType(VideoType videoType)
        {
            List<VideoStream> list = new List<VideoStream>();
            foreach (VideoStream stream in _streams)
            {
                if (stream.type == videoType)
                {
                    list.Add(stream);
                }
            }

            return list.ToArray();
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Delegate removal matches on target and method, so these new delegate instances
            // detach the handlers added in the constructor.
            _mediaEventDispatcher.ResolutionChanged -= new EventHandler<ResolutionChangedEventArgs>(OnResolutionChanged);
            _mediaEventDispatcher.ContentStatusChanged -= new EventHandler<ContentStatusChangedEventArgs>(OnContentStatusChanged);
            _mediaEventDispatcher.AppContentFileClosed -= new EventHandler(OnAppContentFileClosed);
            _mediaEventDispatcher.FeccFlagChanged -= new EventHandler<FeccFlagChangedEventArgs>(OnFeccFlagChanged);
            _mediaEventDispatcher.AudioOnlyChanged -= new EventHandler<AudioOnlyChangedEventArgs>(OnAudioOnlyChanged);
            _mediaEventDispatcher.ContentCoverChanged -= new EventHandler<ContentChangedEventArgs>(OnContentCoverChanged);
        }

        #endregion
    }
}
