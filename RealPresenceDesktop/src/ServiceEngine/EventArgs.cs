using System;
using RealPresenceDesktop.XMLAPI.schema;
using Req=RealPresenceDesktop.XMLAPI.request;
namespace RealPresenceDesktop.ServiceEngine
{
    /**
     * This event is created to notify all UI forms the Register Status changes caused by new Notify events.
     * The UI forms that need to take action on the Register status changes need to subscribe to the event.
     * and add event handlers.
     */
    public class CallServerRegisterStatusChangedEventArgs : EventArgs
    {
        /**
         * Constructor of this event
         * @param req the XmlAPI request of eStateChanged
         */
        public CallServerRegisterStatusChangedEventArgs(Req.RegStateChangedReq req)
        {
            // The request is kept as given, with no null check; the setter is private, so it can
            // only be set here.
            RegisterStatus = req;
        }

        Req.RegStateChangedReq registerStatus;
        /**
         * Register Status getter
         */
        public Req.RegStateChangedReq RegisterStatus { get { return registerStatus; } private set { registerStatus = value; } }
    }

    public class NicChangedEventArgs : EventArgs
    {
        /**
         * Constructor of the event
         * @param addr the IP address for *this PC.
         */
        public NicChangedEventArgs(string addr)
        {
            // Kept as given, with no format check; null or an empty string reaches handlers
            // unchanged.
            NewIPAddressStr = addr;
        }
        /**
         * New *this PC's IP address string
         */
        private string newIPAddressStr;
        public String NewIPAddressStr { get { return newIPAddressStr; } private set { newIPAddressStr = value; } }
    }

    /**
     * When a termianl's status changes, this is the event arguments that will contain the information
     * about the change.
     */
    public class TerminalStatusChangedEventArgs : EventArgs
    {
        private Req.TerminalStatusChangedReq terminalStatus;
        public TerminalStatusChangedEventArgs(Req.TerminalStatusChangedReq req)
        {
            // Kept as given, with no null check; handlers read the status from the request object
            // itself.
            TerminalStatus = req;
        }
        /**
         * The new Terminal Status
         */
        public Req.TerminalStatusChangedReq TerminalStatus { get { return terminalStatus; } private set { terminalStatus = value; } }
    }

    /**
     * When MCU notifies this terminal of a new incoming call, this is
     * the event that contains the event argument containint the call information.
     */
    public class IncomingCallEventArgs : EventArgs
    {
        private Req.IncomingCallReq incomingCall;
        public IncomingCallEventArgs(Req.IncomingCallReq req)
        {
            // Kept as given, with no null check; handlers read the call data from the request
            // object itself.
            IncomingCall = req;
        }
        /**
         * The incomingCall XmlAPI request.
         */
        public Req.IncomingCallReq IncomingCall { get { return incomingCall; } private set { incomingCall = value; } }
    }
    /**
     * This event notify that the resolution changed, otherwise
     * the video resolution will be out of frame.
     */
    public class ResolutionChangedEventArgs : EventArgs
    {
        private Req.ResolutionChangedReq resolution;
        public ResolutionChangedEventArgs(Req.ResolutionChangedReq req)
        {
            // Kept as given, with no null check.
            Resolution = req;
        }
        /**
         * The resolutionChanged XmlAPI request
         */
        public Req.ResolutionChangedReq Resolution { get { return resolution; } private set { resolution = value; } }
    }
    /**
     * Create this event when MCU want user to join content or leave the content
     */
    public class ContentStatusChangedEventArgs : EventArgs
    {
        private Req.SetContentStatusReq contentStatus;
        public ContentStatusChangedEventArgs(Req.SetContentStatusReq req)
        {
            // Kept as given, with no null check; whether content is joined or left is read from
            // the request.
            ContentStatus = req;
        }
        /**
         * The SetContentStatus XmlAPI request
         */
        public Req.SetContentStatusReq ContentStatus { get { return contentStatus; } private set { contentStatus = value; } }
    }

    /**
     * When the video input device is added or removed, this is the event
     * that contains the event argument with the new list of the devices.
     */
    public class VideoSourceChangedEventArgs : EventArgs
    {
        private VideoInputDevice[] newSources;
        public VideoSourceChangedEventArgs(VideoInputDevice[] sources)
        {
            // The array is stored as given, not copied, so a change to it by the raiser or by one
            // handler shows in every other handler's view of NewSources.
            NewSources = sources;
        }
        /**
         * new list of VideoInput Devices.
         */
        public VideoInputDevice[] NewSources { get { return newSources; } private set { newSources = value; } }

    }
    /**
     * When the audio input device is added or removed, this is the event
     * that contains the event argument with the new list of the devices.
     */
    public class AudioInputSourceChangedEventArgs : EventArgs
    {
        private AudioInputDevice[] newSources;
        public AudioInputSourceChangedEventArgs(AudioInputDevice[] sources)
        {
            // Stored as given, not copied; a null or empty array reaches handlers unchanged.
            NewSources = sources;
        }
        /**
         * new list of AudioInput Devices
         */
        public AudioInputDevice[] NewSources { get { return newSources; } private set { newSources = value; } }

    }
    /**
     * When the audio output device is added or removed, this is the event
     * that contains the event argument with the new list of the devices.
     */
    public class AudioOutputSourceChangedEventArgs : EventArgs
    {
        private AudioOutputDevice[] newSources;
        public AudioOutputSourceChangedEventArgs(AudioOutputDevice[] sources)
        {
            // Stored as given, not copied; a null or empty array reaches handlers unchanged.
            NewSources = sources;
        }
        /**
         * new list of Audio output devices.
         */
        public AudioOutputDevice[] NewSources { get { return newSources; } private set { newSources = value; } }

    }
    /**
     * When Monitor changed event, App will get this event through
     * the event arguments.
     */
    public class MonitorInputsChangedEventArgs : EventArgs
    {
        private Monitor[] monitors;
        public MonitorInputsChangedEventArgs(Monitor[] monitor)
        {
            // Stored as given, not copied; handlers share this array with the raiser.
            Monitors = monitor;
        }
        /**
         * The new monitors
         */
        public Monitor[] Monitors { get { return monitors; } private set { monitors = value; } }
    }

    /**
     * Video Render Info changed event for app layer to create video render
     * TLS on the media engine.
     */
    public class VideoRenderInfoChangedEventArgs : EventArgs
    {
        private int ssrc;
        /// <summary>
        /// Public setter, unlike most args in this file, so the stream id can be reassigned after
        /// construction.
        /// </summary>
        public int SSRC { get { return ssrc; } set { ssrc = value; } }
        private int surface;
        public int Surface { get { return surface; } set { surface = value; } }
        private int frameReadyEvent;
        public int FrameReadyEvent { get { return frameReadyEvent; } set { frameReadyEvent = value; } }
        private int lockObject;
        public int LockObject { get { return lockObject; } set { lockObject = value; } }
        private WindowId windowId;
        public WindowId WindowId { get { return windowId; } set { windowId = value; } }
        /// <summary>
        /// Only the handle values are carried here; nothing is created or checked, and every
        /// property stays publicly settable so a handler can change what later handlers of the same
        /// event see.
        /// </summary>
        public VideoRenderInfoChangedEventArgs(int ssrc, int surface, int frameReadyEvent, int lockObject, WindowId windowId)
        {
            SSRC = ssrc;
            Surface = surface;
            FrameReadyEvent = frameReadyEvent;
            WindowId = windowId;
            LockObject = lockObject;
        }
    }


    /**
     * Event for app layer to setup the FECC flag.
     */
    public class FeccFlagChangedEventArgs : EventArgs
    {
        private bool feccFlag;
        public FeccFlagChangedEventArgs(Req.SetFeccFlag2UIReq req)
        {
            // Only bFlag is kept, so req must not be null; the rest of the request is dropped and
            // handlers see just the bool.
            FeccFlag = req.bFlag;
        }
        /**
         * FECC Flag
         */
        public bool FeccFlag { get { return feccFlag; } private set { feccFlag = value; } }

    }

    /**
     * Event for Changing Audio only 
     */
    public class AudioOnlyChangedEventArgs : EventArgs
    {
        private string terminalID;
        /// <summary>
        /// The private setter makes the id and flag fixed once the event is built.
        /// </summary>
        public string TerminalID { get { return terminalID; } private set { terminalID = value; } }
        private bool flag;
        public bool Flag { get { return flag; } private set { flag = value; } }
        public AudioOnlyChangedEventArgs(string id, bool flag)
        {
            // The id is kept as given; a null or empty id is not rejected here.
            TerminalID = id;
            Flag = flag;
        }

    }


    /// <summary>
    /// Carries the layout refresh request as given, with no null check.
    /// </summary>
    public class SVCRefreshLayoutEventArgs : EventArgs
    {
        private RealPresenceDesktop.XMLAPI.request.SVCRefreshLayoutReq request;
        public SVCRefreshLayoutEventArgs(RealPresenceDesktop.XMLAPI.request.SVCRefreshLayoutReq req)
        {
            Request = req;
        }
        public RealPresenceDesktop.XMLAPI.request.SVCRefreshLayoutReq Request { get { return request; } private set { request = value; } }
    }

    /// <summary>
    /// Pairs a stream id with whether that stream is now the active speaker.
    /// </summary>
    public class SVCActivespeakerChangedEventArgs : EventArgs
    {
        private int ssrc;
        public int SSRC { get { return ssrc; } private set { ssrc = value; } }
        private bool isActive;
        public bool IsActive { get { return isActive; } private set { isActive = value; } }
        public SVCActivespeakerChangedEventArgs(int ssrc, bool isActive)
        {
            // The ssrc is kept as given, with no range check.
            SSRC = ssrc;
            IsActive = isActive;
        }
    }
    
    /// <summary>
    /// Wraps one video channel parameter object, kept as given.
    /// </summary>
    public class ChannelStatusChangedEventArgs : EventArgs
    {
        private SvcVideoChannelParam status;
        public SvcVideoChannelParam Status { get { return status; } private set { status = value; } }

        public ChannelStatusChangedEventArgs(SvcVideoChannelParam status)
        {
            Status = status;
        }
    }

    /// <summary>
    /// Pairs a device with its new mute state; both are fixed once the event is built.
    /// </summary>
    public class SystemMuteStatusChangedEventArgs : EventArgs
    {
        private SystemMuteDevice device;
        public SystemMuteDevice Device { get { return device; } private set { device = value; } }
        private bool muted;
        public bool Muted { get { return muted; } private set { muted = value; } }
        public SystemMuteStatusChangedEventArgs(SystemMuteDevice device, bool muted)
        {
            Device = device;
            Muted = muted;
        }
    }

    /// <summary>
    /// Carries the new echo cancelling status, fixed once the event is built.
    /// </summary>
    public class AECStatusChangedEventArgs : EventArgs
    {
        private AECStatus status;

        public AECStatus Status { get { return status; } private set { status = value; } }

        public AECStatusChangedEventArgs(AECStatus aecStatus)
        {
            Status = aecStatus;
        }
    }

    /// <summary>
    /// Carries a single bool for a content change; its meaning is left to the raiser and handlers.
    /// </summary>
    public class ContentChangedEventArgs : EventArgs
    {
        private bool changeFlag;
        public bool ChangeFlag { get { return changeFlag; } private set { changeFlag = value; } }
        public ContentChangedEventArgs(bool changeFlag)
        {
            ChangeFlag = changeFlag;
        }
    }

    public class RoomDeviceArrayUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// Public field with no wrapper, so any handler can replace the array and later handlers of
        /// the same event see the new one; it may be null if the caller passed null.
        /// </summary>
        public RealPresenceDesktop.XMLAPI.schema.RoomDevice[] RoomDevices;

        public RoomDeviceArrayUpdateEventArgs(RealPresenceDesktop.XMLAPI.schema.RoomDevice[] value)
        {
            RoomDevices = value;
        }

    }
}
