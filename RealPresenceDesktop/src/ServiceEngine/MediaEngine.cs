/*
 * Wraps device, window, content, key, volume, statistics and room-device operations as
 * request/response exchanges through the ServiceEngine given to the constructor. Each method
 * builds one request object, fills it from its arguments and hands it to either SendMessageToMP or
 * SendMessageToCC, which return a response object or null. Device names, and some ids, are
 * Base64-encoded with Base64Encoder on the way out; on the way in they are decoded only for log
 * messages. Void methods discard the response, and each bool method reports only whether any
 * response arrived.
 */
using System;
using System.Collections.Concurrent;
using System.Text;
using System.Threading;

using RealPresenceDesktop.XMLAPI.request;
using RealPresenceDesktop.XMLAPI.response;
using RealPresenceDesktop.XMLAPI.schema;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.ServiceEngine
{
    class MediaEngine : IMediaEngine
    {
        /// <summary>
        /// Engine that carries every request built in this class; it is assigned only in the
        /// constructor.
        /// </summary>
        ServiceEngine _engine;
        public MediaEngine(ServiceEngine engine)
        {
            _engine = engine;
        }

        #region Audio IN/OutPut Device API
        /// <summary>
        /// Logs each entry's decoded id and name, but the decoding only feeds the log message. It
        /// returns null both when no response arrives and when the response has no list.
        /// </summary>
        public AudioInputDevice[] GetAudioInputs()
        {
            GetAudioInputsReq req = new GetAudioInputsReq();
            // A direct cast: a null response stays null, but a response of another type throws
            // InvalidCastException, unlike the as casts used in other methods here.
            GetAudioInputsResp resp = (GetAudioInputsResp)_engine.SendMessageToMP(req);
            if ((resp != null) && (resp.AudioInputDevice != null))
            {
                foreach (AudioInputDevice audioInput in resp.AudioInputDevice)
                {
                    LogManager.Debug("Get Audio Inputs : id:{0}, name:{1}", Base64Encoder.Decode(audioInput.id), Base64Encoder.Decode(audioInput.name));
                }
            }

            return (resp != null) ? resp.AudioInputDevice : null;
        }
        /// <summary>
        /// Only the name is Base64-encoded; the id is copied unchanged, whereas SetVideoInput
        /// encodes both.
        /// </summary>
        public void SetAudioInput(AudioInputDevice input)
        {
            SetAudioInputReq req = new SetAudioInputReq();
            req.AudioInputDevice.name = Base64Encoder.Encode(input.name);
            req.AudioInputDevice.id = input.id;
            SetAudioInputResp resp = (SetAudioInputResp)_engine.SendMessageToMP(req);
        }

        /// <summary>
        /// Mirrors GetAudioInputs for output devices, with the same logging and the same null
        /// results.
        /// </summary>
        public AudioOutputDevice[] GetAudioOutputs()
        {
            GetAudioOutputsReq req = new GetAudioOutputsReq();
            GetAudioOutputsResp resp = (GetAudioOutputsResp)_engine.SendMessageToMP(req);
            if ((resp != null) && (resp.AudioOutputDevice != null))
            {
                foreach (AudioOutputDevice audioOutput in resp.AudioOutputDevice)
                {
                    LogManager.Debug("Get Audio Outputs : id:{0}, name:{1}", Base64Encoder.Decode(audioOutput.id), Base64Encoder.Decode(audioOutput.name));
                }
            }

            return (resp != null) ? resp.AudioOutputDevice : null;
        }

        public void SetAudioOutput(AudioOutputDevice output)
        {
            SetAudioOutputReq req = new SetAudioOutputReq();
            req.AudioOutputDevice.name = Base64Encoder.Encode(output.name);
            req.AudioOutputDevice.id = output.id;
            SetAudioOutputResp resp = (SetAudioOutputResp)_engine.SendMessageToMP(req);
        }

        /// <summary>
        /// Set alert audio output source.
        /// </summary>
        public void SetAlertAudioOutput(AudioOutputDevice output)
        {
            SetAlertAudioOutputReq req = new SetAlertAudioOutputReq();
            req.AudioOutputDevice.name = Base64Encoder.Encode(output.name);
            req.AudioOutputDevice.id = output.id;
            SetAlertAudioOutputResp resp = (SetAlertAudioOutputResp)_engine.SendMessageToMP(req);
        }
        #endregion

        #region Video IN/OutPut Device API
        /// <summary>
        /// Same pattern as GetAudioInputs: decoded fields go to the log and the array is returned
        /// as received, or null.
        /// </summary>
        public VideoInputDevice[] GetVideoInputs()
        {
            GetVideoInputsReq req = new GetVideoInputsReq();
            GetVideoInputsResp resp = (GetVideoInputsResp)_engine.SendMessageToMP(req);
            if ((resp != null) && (resp.VideoInputDevice != null))
            {
                foreach (VideoInputDevice videoInput in resp.VideoInputDevice)
                {
                    LogManager.Debug("Get Video Inputs : id:{0}, name:{1}", Base64Encoder.Decode(videoInput.id), Base64Encoder.Decode(videoInput.name));
                }
            }

            return (resp != null) ? resp.VideoInputDevice : null;
        }
        public void SetVideoInput(VideoInputDevice input)
        {
            SetVideoInputReq req = new SetVideoInputReq();
            req.VideoInputDevice.name = Base64Encoder.Encode(input.name);
            // Unlike the audio setters, the id is Base64-encoded as well as the name.
            req.VideoInputDevice.id = Base64Encoder.Encode(input.id);
            SetVideoInputResp resp = (SetVideoInputResp)_engine.SendMessageToMP(req);
        }

        /// <summary>
        /// Returns the monitor array only when a response with a non-null list arrives, logging the
        /// first monitor's name before returning it.
        /// </summary>
        public RealPresenceDesktop.XMLAPI.schema.Monitor[] GetMonitorInputs()
        {
            GetMonitorInputsReq req = new GetMonitorInputsReq();
            // With as, a missing response and a response of another type both give null, and the
            // method then returns null.
            GetMonitorInputsResp resp = _engine.SendMessageToMP(req) as GetMonitorInputsResp;
            if ((resp != null) && (resp.Monitor != null))
            {
                LogManager.Debug(resp.Monitor[0].monitorName);
                return resp.Monitor;
            }

            return null;
        }
        #endregion

        #region Receive/Send Video API
        /// <summary>
        /// Disable the local view windows
        /// </summary>
        public bool SetLocalViewHide(bool bDisable)
        {
            SetPIPModeReq req = new SetPIPModeReq();
            // The flag goes straight into pipMode with no inversion.
            req.pipMode = bDisable;
            SetPIPModeResp resp = (SetPIPModeResp)_engine.SendMessageToMP(req);
            // Any response counts as success; its contents are not examined.
            if (resp != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Attach window
        /// </summary>
        public void AttachWindow(string terminalID, WindowId id, int windowHandle)
        {
            SetWindowHandleReq req = new SetWindowHandleReq();

            // The int handle becomes four bytes in machine byte order, then Base64 text. On a
            // little-endian machine, handle 1 gives bytes 01 00 00 00 and the string AQAAAA==.
            byte[] handleBytes = BitConverter.GetBytes(windowHandle);
            req.base64Handle = Convert.ToBase64String(handleBytes);
            req.windowId = id;
            req.terminalId = terminalID;
            SetWindowHandleResp resp = (SetWindowHandleResp)_engine.SendMessageToMP(req);
        }

        /// <summary>
        /// Detach window 
        /// </summary>
        public void DetachWindow(string terminalID, WindowId id)
        {
            // Takes the same terminal and window pair used with AttachWindow but sends no handle.
            DetachWindowReq req = new DetachWindowReq();
            req.windowId = id;
            req.terminalId = terminalID;
            DetachWindowResp resp = (DetachWindowResp)_engine.SendMessageToMP(req);
        }

        /// <summary>
        /// Set Window State
        /// </summary>
        public void SetWindowState(WindowId id, WindowState state)
        {
            SetWindowStateReq req = new SetWindowStateReq();
            req.windowId = id;
            req.windowState = state;
            SetWindowStateResp resp = (SetWindowStateResp)_engine.SendMessageToMP(req);
        }        
        #endregion

        #region Send/Receive Content APIs
        /// <summary>
        /// Mute call
        /// </summary>
        public bool MuteCall(string terminalId, bool mute)
        {
            // A null or empty id is rejected before any request is built, so nothing is sent and
            // false is returned.
            if (string.IsNullOrEmpty(terminalId))
            {
                LogManager.Error("MediaEngine.MuteCall: terminalId is null, MuteCallReq cannot be sent.");

                return false;
            }

            MuteCallReq req = new MuteCallReq();
            req.terminalId = terminalId;
            req.muted = mute;
            // Call requests such as mute, content, DTMF and the statistics request go through
            // SendMessageToCC rather than SendMessageToMP.
            MuteCallResp resp = (MuteCallResp)_engine.SendMessageToCC(req);
            if (resp != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Send Content
        /// </summary>
        public bool SendContent(string terminalId, bool isZoomContent, string monitorName, string windowIds)
        {
            if (string.IsNullOrEmpty(terminalId))
            {
                LogManager.Error("MediaEngine.SendContent: terminalId is null, SendContentReq cannot be sent.");

                return false;
            }

            SendContentReq req = new SendContentReq();
            req.terminalId = terminalId;
            req.isZoomContent = isZoomContent;
            req.monitorName = monitorName;
            // The window ids travel as one string, passed through untouched.
            req.windowIDs = windowIds;
            // Because of the as cast, a response of another type returns false rather than
            // throwing.
            SendContentResp resp = _engine.SendMessageToCC(req) as SendContentResp;
            if (resp != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Stop sending content
        /// </summary>
        public bool StopContent(string terminalId)
        {
            if (string.IsNullOrEmpty(terminalId))
            {
                LogManager.Error("MediaEngine.StopContent: terminalId is null, StopContentReq cannot be sent.");

                return false;
            }

            StopContentReq req = new StopContentReq();
            req.terminalId = terminalId;
            StopContentResp resp = _engine.SendMessageToCC(req) as StopContentResp;
            if (resp != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region Get Media Statistics API
        /// <summary>
        /// Get SVC Media Statistics
        /// </summary>
        public MediaStatistics[] GetSVCMediaStatistics(string callID)
        {
            GetSVCMediaStatisticsReq req = new GetSVCMediaStatisticsReq();
            // callID is not checked, so a null or empty id is put into the request as it is.
            req.callId = callID;
            GetSVCMediaStatisticsResp resp = _engine.SendMessageToMP(req) as GetSVCMediaStatisticsResp;
            // A response without statistics is treated the same as no response and yields null.
            if ((resp != null) && (resp.MediaStatistics != null))
            {
                return resp.MediaStatistics;
            }
            else
            {
                return null;
            }
        }
        #endregion
 
        #region Media Control API
        /// <summary>
        /// Send DTMF
        /// </summary>
        public void SendDTMF(string terminalId, DTMFKey key)
        {
            // The method is void, so after the guard logs an error the caller gets no sign that
            // nothing was sent.
            if (string.IsNullOrEmpty(terminalId))
            {
                LogManager.Error("MediaEngine.SendDTMF: terminalId is null, SendDTMFKeyReq cannot be sent.");

                return;
            }

            SendDTMFKeyReq req = new SendDTMFKeyReq();
            req.terminalId = terminalId;
            req.dtmfKey = key;
            SendDTMFKeyResp resp = (SendDTMFKeyResp)_engine.SendMessageToCC(req);
        }

        /// <summary>
        /// Enable/disable speaker
        /// </summary>
        public void EnableSpeaker(SpeakerType type, bool enable, int duration, bool isEarlyMedia)
        {
            // All four arguments are copied unchanged, and duration has no range check here.
            EnableSpeakerReq req = new EnableSpeakerReq();
            req.speakerType = type;
            req.enable = enable;
            req.duration = duration;
            req.isEarlyMedia = isEarlyMedia;
            EnableSpeakerResp resp = (EnableSpeakerResp)_engine.SendMessageToMP(req);
        }

        /// <summary>
        /// Send FECC key
        /// </summary>
        public void SendFECC(string terminalId, FECCKey key, FECCAction action)
        {
            if (string.IsNullOrEmpty(terminalId))
            {
                LogManager.Error("MediaEngine.SendFECC: terminalId is null, SendFECCKeyReq cannot be sent.");

                return;
            }

            SendFECCKeyReq req = new SendFECCKeyReq();
            req.terminalId = terminalId;
            req.feccKey = key;
            req.feccAction = action;
            // Unlike SendDTMF, which uses SendMessageToCC, FECC keys go through SendMessageToMP.
            SendFECCKeyResp resp = (SendFECCKeyResp)_engine.SendMessageToMP(req);
        }

        public void SetVolume(int vol)
        {
            SetVolumeReq req = new SetVolumeReq();
            // The volume is passed through without clamping or range checking.
            req.volume = vol;
            SetVolumeResp resp = (SetVolumeResp)_engine.SendMessageToMP(req);
        }

        public void SetMicphoneVolume(int vol)
        {
            SetMicphoneVolumeReq req = new SetMicphoneVolumeReq();
            req.volume = vol;
            SetMicphoneVolumeResp resp = (SetMicphoneVolumeResp)_engine.SendMessageToMP(req);
        }
        #endregion

        #region media log relaed api
        public void SendCallStartMessageToProvisionServer(string callId)
        {
            // Despite the method name, this sends a GetCallStatisticsReq with an empty filter
            // through SendMessageToCC and ignores the response.
            GetCallStatisticsReq req = new GetCallStatisticsReq();
            req.callId = callId;
            req.filter = "";
            GetCallStatisticsResp resp = (GetCallStatisticsResp)_engine.SendMessageToCC(req);
        }
        #endregion

        #region HD Camera Control API

        public void PopupCameraPropertyAdvancedSetting(int windowHandle)
        {
            PopupCameraPropertyAdvancedSettingsReq req = new PopupCameraPropertyAdvancedSettingsReq();
            // The handle is sent as a plain int, unlike AttachWindow, which Base64-encodes its
            // bytes.
            req.windowHandle = windowHandle;
            PopupCameraPropertyAdvancedSettingsResp resp = (PopupCameraPropertyAdvancedSettingsResp)_engine.SendMessageToMP(req);

        }
        #endregion

        #region LRG detect
        public void RoomDeviceDetect(bool start)
        {
            RoomDeviceDiscoverReq req = new RoomDeviceDiscoverReq();
            // true maps to the text start and false to stop; the response is ignored.
            if (start)
            {
                req.value = "start";
            }
            else
            {
                req.value = "stop";
            }
            _engine.SendMessageToCC(req);
        }

        public RoomDeviceResult RoomDeviceConnect(string name, string password, string address)
        {
            RoomDeviceConnectReq req = new RoomDeviceConnectReq();
            req.name = name;
            // The password goes into the request as given, with no encoding here.
            req.password = password;
            req.address = address;
            RoomDeviceConnectResp resp = _engine.SendMessageToCC(req) as RoomDeviceConnectResp;
            // A null response, or one of another type turned to null by the as cast, maps to
            // CONNECTION_FAILED; otherwise the reply's own result is returned.
            return (resp == null) ? RoomDeviceResult.CONNECTION_FAILED : resp.result;
        }

        public void RoomDeviceDisconnect()
        {
            // Sends an empty request and discards whatever comes back.
            _engine.SendMessageToCC(new RoomDeviceDisconnectReq());
        }

        public RoomDeviceResult RoomDevicePlayContent(string contentId, string contentType)
        {
            RoomDevicePlayContentReq req = new RoomDevicePlayContentReq();
            // contentId and contentType are sent as raw strings without checks.
            req.contentId = contentId;
            req.contentType = contentType;
            RoomDevicePlayContentResp resp = _engine.SendMessageToCC(req) as RoomDevicePlayContentResp;
            return (resp == null) ? RoomDeviceResult.CONNECTION_FAILED : resp.result;
        }

        public RoomDeviceResult RoomDeviceStopContent()
        {
            // Uses the same failure mapping as RoomDeviceConnect, sending an empty request.
            RoomDeviceStopContentResp resp = _engine.SendMessageToCC(new RoomDeviceStopContentReq()) as RoomDeviceStopContentResp;
            return (resp == null) ? RoomDeviceResult.CONNECTION_FAILED : resp.result;
        }
        #endregion
    }
}
