/*
 * Moves service engine callbacks onto one background consumer thread and raises them again as
 * typed events, on the UI dispatcher when one is set. The constructor of the single instance
 * subscribes to the engine's notification and status events. Each callback is wrapped with its
 * sender, appended to a concurrent queue, and an auto-reset event wakes the consumer. Start
 * launches the consumer, which drains the queue in arrival order and hands each item to either the
 * notification router or the status handler. The notification router checks the exact runtime type
 * of the carried XML request and raises the matching public event with arguments built from it.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using RealPresenceDesktop.XMLAPI.request;
using RealPresenceDesktop.Utilities;
using System.Windows.Threading;

namespace RealPresenceDesktop.ServiceEngine
{
    /// <summary>
    /// Implements several dispatcher interfaces in one class, so subscribers of any of them share
    /// the same queue, consumer thread and delivery order.
    /// </summary>
    class ServiceEngineEventDispatcher : ICallEventDispatcher, 
        ICallControlManagerEventDispatcher,
        IMediaEventDispatcher,
        CMAIntergrationEngine.ICMAProvisionEventDispatcher,
        ILDAPEventDispatcher,
        ILicenseEventDispatcher
    {
        /// <summary>
        /// Pairs the original sender with its event arguments so both survive the trip through the
        /// queue to the consumer thread.
        /// </summary>
        private class ServiceEngineMessage
        {
            private object _sender;
            private EventArgs _event;

            public ServiceEngineMessage(Object sender, EventArgs e)
            {
                this.Sender = sender;
                this.Event = e;
            }

            public object Sender
            {
                get { return _sender; }
                set { _sender = value; }
            }
            public EventArgs Event
            {
                get { return _event; }
                set { _event = value; }
            }
        }

        #region ICallEventDispatcher Member
        /// <summary>
        /// Raised for TerminalStatusChangedReq, IncomingCallReq and RegStateChangedReq
        /// notifications respectively, each wrapping the whole request. Handlers run on the UI
        /// thread when UIDispatcher is set, otherwise on the consumer thread.
        /// </summary>
        public event EventHandler<TerminalStatusChangedEventArgs> terminalStatusChanged;
        public event EventHandler<IncomingCallEventArgs> incomingCallEvent;
        public event EventHandler<CallServerRegisterStatusChangedEventArgs> CallServerRegisterStatusChanged;
        #endregion

        #region IUIEventDispatcher Member
        /// <summary>
        /// ServiceEngineStatusChanged is raised with null arguments, so handlers must not
        /// dereference e. NicChanged carries only the new IP address string from NicChangedReq.
        /// </summary>
        public event EventHandler ServiceEngineStatusChanged;
        public event EventHandler<NicChangedEventArgs> NicChanged;
        #endregion

        #region IMediaEventDispatcher Member
        /// <summary>
        /// Raised for ResolutionChangedReq, SetContentStatusReq, AppContentClosedReq, the video,
        /// audio input and audio output change requests, OnMonitorInputsChangedReq,
        /// VideoRenderInfoChangedReq, SetFeccFlag2UIReq and SetAudioOnlyFlagReq. The device change
        /// events carry only the device, not the request.
        /// </summary>
        public event EventHandler<ResolutionChangedEventArgs> ResolutionChanged;
        public event EventHandler<ContentStatusChangedEventArgs> ContentStatusChanged;
        public event EventHandler AppContentFileClosed;
        public event EventHandler<VideoSourceChangedEventArgs> VideoInputChanged;
        public event EventHandler<AudioInputSourceChangedEventArgs> AudioInputChanged;
        public event EventHandler<AudioOutputSourceChangedEventArgs> AudioOutputChanged;
        public event EventHandler<MonitorInputsChangedEventArgs> MonitorInputsChanged;
        public event EventHandler<VideoRenderInfoChangedEventArgs> VideoRenderInfoChanged;
        public event EventHandler<FeccFlagChangedEventArgs> FeccFlagChanged;
        public event EventHandler<AudioOnlyChangedEventArgs> AudioOnlyChanged;
        #endregion

        #region ICallControlManagerEventDispatcher Members
        /// <summary>
        /// Raised for SVCRefreshLayoutReq, SVCRefreshActiveSpeakerReq, ChannelStatusChangedReq,
        /// SystemMuteStatusChangedReq and AECStatusChangedReq. The active speaker event carries
        /// only the SSRC and the active flag.
        /// </summary>
        public event EventHandler<SVCRefreshLayoutEventArgs> SVCRefreshLayoutEvent;
        public event EventHandler<SVCActivespeakerChangedEventArgs> SVCActivespeakerChanged;
        public event EventHandler<ChannelStatusChangedEventArgs> ChannelStatusChanged;
        public event EventHandler<SystemMuteStatusChangedEventArgs> SystemMutedStatusChanged;
        public event EventHandler<AECStatusChangedEventArgs> AECStatusChanged;
        #endregion

        #region ICMAProvisionEventDispatcher Members
        /// <summary>
        /// ProvisionResultEvent is fed from ProvisionResultReq. SoftwareUpdateResponsReceived is
        /// fed from SoftwareUpdateNotifyReq and passes on only its message.
        /// </summary>
        public event EventHandler<CMAIntergrationEngine.ProvisionResultEventArgs> ProvisionResultEvent;
        public event EventHandler<CMAIntergrationEngine.SoftwareUpdateResponseEventArgs> SoftwareUpdateResponsReceived;
        #endregion

        #region ILDAPEventDispatcher Members
        /// <summary>
        /// Raised for ContactsResultNotifyReq and DirectoryServiceNotifyReq notifications, each
        /// wrapping the whole request.
        /// </summary>
        public event EventHandler<LDAPSearchEventArgs> SearchResultReceived;
        public event EventHandler<LDAPNotifyEventArgs> LDAPNotifyReceived;
        #endregion

        #region ILicenseEventDispatcher Member
        /// <summary>
        /// Raised for TrialNotificationReq; subscribers receive only its days value.
        /// </summary>
        public event EventHandler<TrialNotificationEventArgs> TrialNotificationEvent;
        #endregion

        #region IAppContentStatusEventDispatcher Member
        /// <summary>
        /// Raised for AppContentLayeredStatusChangedReq with only its new layered value.
        /// </summary>
        public event EventHandler<ContentChangedEventArgs> ContentCoverChanged;
        #endregion

        #region IRoomDeviceEventDispatcher Member
        /// <summary>
        /// Raised for RoomDeviceArrayUpdateReq with its room device data.
        /// </summary>
        public event EventHandler<RoomDeviceArrayUpdateEventArgs> RoomDeviceArrayUpdateReceived;
        #endregion

        /// <summary>
        /// BeginInvoke takes a Delegate plus an argument list, so these typed signatures let the
        /// processor methods be posted with their sender and arguments.
        /// </summary>
        private delegate void NotificatonProcessorDelegate(object sender, ServiceEngineNotificationEventArgs eventArgs);
        private delegate void ServiceEngineStatusProcessorDelegate(object sender, ServiceEngineStatusEventArgs eventArgs);

        /// <summary>
        /// Built during type initialisation, so the engine subscriptions made in the constructor
        /// exist before any caller reads Instance or calls Start.
        /// </summary>
        private static ServiceEngineEventDispatcher _instance = new ServiceEngineEventDispatcher();
        
        private ServiceEngine _engine;
        /// <summary>
        /// Unbounded. It is filled from whatever thread raises the engine events and drained only
        /// by the consumer thread, so items pile up here until Start is called.
        /// </summary>
        private ConcurrentQueue<ServiceEngineMessage> _messageQueue;
        /// <summary>
        /// Auto-reset: several Set calls made before the consumer waits collapse into one wake-up,
        /// which is why the consumer drains the whole queue on each signal.
        /// </summary>
        private AutoResetEvent _messageReceivedEvent;

        private Thread _messageQueueProcessorThread;
        /// <summary>
        /// Read by the consumer thread for each notification message; Start resets it to false.
        /// </summary>
        private Boolean _messageQueueProcessorStopped;
        private NotificatonProcessorDelegate NotificatonProcess;
        private ServiceEngineStatusProcessorDelegate ServiceEngineStatusProcess;
        /// <summary>
        /// When null, handlers run directly on the consumer thread instead of being marshalled to
        /// the UI thread.
        /// </summary>
        private Dispatcher _uiDispatcher;
                
        private ServiceEngineEventDispatcher()
        {
            // Reading ServiceEngine.Instance here means that creating this singleton also forces
            // the engine singleton to exist.
            _engine = ServiceEngine.Instance;

            _messageQueue = new ConcurrentQueue<ServiceEngineMessage>();
            _messageReceivedEvent = new AutoResetEvent(false);

            _messageQueueProcessorThread = new Thread(MessageQueueProcessor);
            // A background thread, so the endless consumer loop does not keep the process alive at
            // shutdown.
            _messageQueueProcessorThread.IsBackground = true;
            _messageQueueProcessorThread.Name = "UIMessageQueueProcessor";

            // Both engine events go through the same enqueue method, so notifications and status
            // changes share one queue and keep their relative order.
            _engine.NotificationReceived += new EventHandler<ServiceEngineNotificationEventArgs>(EnqueueEventArgs);
            _engine.StatusChanged += new EventHandler<ServiceEngineStatusEventArgs>(EnqueueEventArgs);
            
            NotificatonProcess = NotificatonProcessor;
            ServiceEngineStatusProcess = ServiceEngineStatusProcessor;
        }

        /// <summary>
        /// Read for each message, so assigning it late only affects messages dequeued after the
        /// assignment.
        /// </summary>
        public Dispatcher UIDispatcher
        {
            get { return _uiDispatcher; }
            set { _uiDispatcher = value; }
        }

        public static ServiceEngineEventDispatcher Instance
        {
            get
            { 
                return _instance;
            }
        }
            
        /// <summary>
        /// A Thread can be started only once, so a second call throws ThreadStateException. The
        /// loop polls IsAlive every 100 ms until the consumer is running, and the result is always
        /// true.
        /// </summary>
        public Boolean Start()
        {
            _messageQueueProcessorStopped = false;
            _messageQueueProcessorThread.Start();
            while(!_messageQueueProcessorThread.IsAlive)
            {
                Thread.Sleep(100);
            }
            return true;
        }

        /// <summary>
        /// Sets the flag only. The consumer thread keeps running, notifications dequeued afterwards
        /// are discarded instead of raised, and status changes are still delivered.
        /// </summary>
        public void Stop()
        {
            _messageQueueProcessorStopped = true;
        }

        /// <summary>
        /// Runs on whichever thread raises the engine event. Enqueue comes before Set, so when the
        /// consumer wakes on this signal the message is already in the queue.
        /// </summary>
        private void EnqueueEventArgs(object sender, EventArgs e)
        {
            _messageQueue.Enqueue(new ServiceEngineMessage(sender, e));
            _messageReceivedEvent.Set();
        }

        /// <summary>
        /// Loops forever. WaitOne(50) returns false every 50 ms when no signal arrives and the loop
        /// simply waits again, so a queued message is handled only after a Set.
        /// </summary>
        private void MessageQueueProcessor()
        {
            while (true)
            {
                if (_messageReceivedEvent.WaitOne(50))
                {
                    // Drains every queued message for one signal, because the auto-reset event may
                    // have absorbed several Set calls. Messages added while draining are picked up
                    // in the same pass.
                    while (!_messageQueue.IsEmpty)
                    {
                        ServiceEngineMessage message;
                        if (_messageQueue.TryDequeue(out message))
                        {
                            // Exact type comparison: a subclass of either argument type matches
                            // neither branch. Such a message, like a message of any other type, is
                            // dequeued and dropped.
                            if (message.Event.GetType() == typeof(ServiceEngineNotificationEventArgs))
                            {
                                if (!_messageQueueProcessorStopped)
                                {
                                    //if thread is closeing, call begininvoke will throw exception
                                    if (this.UIDispatcher != null)
                                    {
                                        // BeginInvoke returns without waiting, so the consumer
                                        // keeps draining. Items posted at the same priority run on
                                        // the UI thread in the order posted, which keeps the
                                        // engine's order.
                                        this.UIDispatcher.BeginInvoke(DispatcherPriority.Normal,
                               NotificatonProcess, message.Sender, message.Event);
                                    }
                                    else
                                    {
                                        // Without a UI dispatcher the handlers run synchronously
                                        // here, so a slow subscriber delays every message queued
                                        // behind it.
                                        NotificatonProcessor(message.Sender, message.Event as ServiceEngineNotificationEventArgs);
                                        LogManager.Info("UIDispatcher is null in ServiceEngineEventDispatcher, trigger notify type event in dispatcher thread");
                                    }
                                }
                            }
                            else if (message.Event.GetType() == typeof(ServiceEngineStatusEventArgs))
                            {
                                // Status messages are not gated by the stopped flag, unlike
                                // notifications.
                                if (this.UIDispatcher != null)
                                {
                                    this.UIDispatcher.BeginInvoke(DispatcherPriority.Normal,
                               ServiceEngineStatusProcess, message.Sender, message.Event);
                                }
                                else
                                {
                                    ServiceEngineStatusProcessor(message.Sender, message.Event as ServiceEngineStatusEventArgs);
                                    LogManager.Info("UIDispatcher is null in ServiceEngineEventDispatcher, trigger engine status type event in dispatcher thread");
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A chain of exact-type checks on the XML request. Only the first match fires, and an
        /// unmatched type raises nothing. Each event is raised only if it has subscribers, with
        /// this object as sender instead of the engine's original sender. Example: an
        /// IncomingCallReq fails the first test, matches the second, and raises incomingCallEvent
        /// with IncomingCallEventArgs wrapping the request.
        /// </summary>
        private void NotificatonProcessor(object sender, ServiceEngineNotificationEventArgs e) 
        {
            if (e.xmlEvent.GetType() == typeof(TerminalStatusChangedReq))
            {
                TerminalStatusChangedReq reqParam = (TerminalStatusChangedReq)e.xmlEvent;
                if (terminalStatusChanged != null)
                {
                    terminalStatusChanged(this, new TerminalStatusChangedEventArgs(reqParam));
                }
            }
            else if (e.xmlEvent.GetType() == typeof(IncomingCallReq))
            {
                IncomingCallReq reqParam = (IncomingCallReq)e.xmlEvent;
                if (incomingCallEvent != null)
                {
                    incomingCallEvent(this, new IncomingCallEventArgs(reqParam));
                }
            }
            else if (e.xmlEvent.GetType() == typeof(RegStateChangedReq))
            {
                RegStateChangedReq reqParam = (RegStateChangedReq)e.xmlEvent;
                if (CallServerRegisterStatusChanged != null)
                {
                    CallServerRegisterStatusChanged(this, new CallServerRegisterStatusChangedEventArgs(reqParam));
                }
            }
            else if (e.xmlEvent.GetType() == typeof(ResolutionChangedReq))
            {
                ResolutionChangedReq param = e.xmlEvent as ResolutionChangedReq;
                if (ResolutionChanged != null)
                {
                    this.ResolutionChanged(this, new ResolutionChangedEventArgs(param));
                }
            }
            else if (e.xmlEvent.GetType() == typeof(SetContentStatusReq))
            {
                SetContentStatusReq param = e.xmlEvent as SetContentStatusReq;
                if (ContentStatusChanged != null)
                {
                    this.ContentStatusChanged(this, new ContentStatusChangedEventArgs(param));
                }
            }
            else if (e.xmlEvent.GetType() == typeof(ProvisionResultReq))
            {
                ProvisionResultReq param = e.xmlEvent as ProvisionResultReq;
                if (ProvisionResultEvent != null)
                {
                    // Only the provision setting taken from the request is passed on, not the
                    // request itself.
                    this.ProvisionResultEvent(this, new CMAIntergrationEngine.ProvisionResultEventArgs(param.ProvisionSetting));
                }
            }
            else if (e.xmlEvent.GetType() == typeof(ContactsResultNotifyReq))
            {
                ContactsResultNotifyReq param = e.xmlEvent as ContactsResultNotifyReq;
                if (SearchResultReceived != null)
                {
                    this.SearchResultReceived(this, new LDAPSearchEventArgs(param));
                }
            }
            else if (e.xmlEvent.GetType() == typeof(DirectoryServiceNotifyReq))
            {
                DirectoryServiceNotifyReq param = e.xmlEvent as DirectoryServiceNotifyReq;
                if (LDAPNotifyReceived != null)
                {
                    this.LDAPNotifyReceived(this, new LDAPNotifyEventArgs(param));
                }
            }
            else if (e.xmlEvent.GetType() == typeof(VideoInputChangedReq))
            {
                VideoInputChangedReq param = e.xmlEvent as VideoInputChangedReq;
                if (VideoInputChanged != null)
                {
                    this.VideoInputChanged(this, new VideoSourceChangedEventArgs(param.VideoInputDevice));
                }
            }
            else if (e.xmlEvent.GetType() == typeof(AudioInputChangedReq))
            {
                AudioInputChangedReq param = e.xmlEvent as AudioInputChangedReq;
                if (AudioInputChanged != null)
                {
                    this.AudioInputChanged(this, new AudioInputSourceChangedEventArgs(param.AudioInputDevice));
                }
            }
            else if (e.xmlEvent.GetType() == typeof(AudioOutputChangedReq))
            {
                AudioOutputChangedReq param = e.xmlEvent as AudioOutputChangedReq;
                if (AudioOutputChanged != null)
                {
                    this.AudioOutputChanged(this, new AudioOutputSourceChangedEventArgs(param.AudioOutputDevice));
                }
            }
            else if (e.xmlEvent.GetType() == typeof(NicChangedReq))
            {
                NicChangedReq param = e.xmlEvent as NicChangedReq;
                if (NicChanged != null)
                {
                    this.NicChanged(this, new NicChangedEventArgs(param.strNewIpAddr));
                }
            }
            else if (e.xmlEvent.GetType() == typeof(AppContentClosedReq))
            {
                AppContentClosedReq param = e.xmlEvent as AppContentClosedReq;
                // Subscribers receive empty EventArgs and nothing from the request. The debug line
                // below is written only when there is a subscriber.
                if (AppContentFileClosed != null)
                {
                    this.AppContentFileClosed(this, new EventArgs());
                    LogManager.Debug(">>>>>> fired the appcontent file closed event in service engine.");
                }
            }
            else if (e.xmlEvent.GetType() == typeof(OnMonitorInputsChangedReq))
            {
                OnMonitorInputsChangedReq param = e.xmlEvent as OnMonitorInputsChangedReq;
                if (MonitorInputsChanged != null)
                {
                    this.MonitorInputsChanged(this, new MonitorInputsChangedEventArgs(param.Monitor));
                }
            }
            else if (e.xmlEvent.GetType() == typeof(VideoRenderInfoChangedReq))
            {
                VideoRenderInfoChangedReq param = e.xmlEvent as VideoRenderInfoChangedReq;
                // Logged before the subscriber check, so this line is written even when nobody
                // listens.
                LogManager.Debug("get video render info changed log. SSRC : {0}; Surface : {1} ",
                    param.ssrc,
                    param.pSurface);
                if (VideoRenderInfoChanged != null)
                {
                    // Forwards five fields of the request individually instead of the request
                    // object.
                    this.VideoRenderInfoChanged(this, new VideoRenderInfoChangedEventArgs(param.ssrc, param.pSurface, param.frameReadyEvent, param.lockObject, param.windowId));
                }
            }
            else if (e.xmlEvent.GetType() == typeof(SetFeccFlag2UIReq))
            {
                SetFeccFlag2UIReq param = e.xmlEvent as SetFeccFlag2UIReq;
                if (FeccFlagChanged != null)
                {
                    this.FeccFlagChanged(this, new FeccFlagChangedEventArgs(param));
                }
            }
            else if (e.xmlEvent.GetType() == typeof(TrialNotificationReq))
            {
                TrialNotificationReq param = e.xmlEvent as TrialNotificationReq;
                if (TrialNotificationEvent != null)
                {
                    this.TrialNotificationEvent(this, new TrialNotificationEventArgs(param.days));
                }
            }
            else if (e.xmlEvent.GetType() == typeof(SetAudioOnlyFlagReq))
            {
                SetAudioOnlyFlagReq param = e.xmlEvent as SetAudioOnlyFlagReq;
                if (AudioOnlyChanged != null)
                {
                    // Passes the terminal id and the flag, so subscribers can tell which terminal
                    // the audio-only change applies to.
                    this.AudioOnlyChanged(this, new AudioOnlyChangedEventArgs(param.terminalId, param.flag));
                }
            }
            else if(e.xmlEvent.GetType() == typeof(SVCRefreshLayoutReq))
            {
                SVCRefreshLayoutReq param = e.xmlEvent as SVCRefreshLayoutReq;
                if (this.SVCRefreshLayoutEvent != null)
                {
                    this.SVCRefreshLayoutEvent(this, new SVCRefreshLayoutEventArgs(param));
                }
            }
            else if (e.xmlEvent.GetType() == typeof(SVCRefreshActiveSpeakerReq))
            {
                SVCRefreshActiveSpeakerReq param = e.xmlEvent as SVCRefreshActiveSpeakerReq;
                if (this.SVCActivespeakerChanged != null)
                {
                    this.SVCActivespeakerChanged(this, new SVCActivespeakerChangedEventArgs(param.ssrc, param.isActive));
                }
            }
            else if (e.xmlEvent.GetType() == typeof(ChannelStatusChangedReq))
            {
                ChannelStatusChangedReq param = e.xmlEvent as ChannelStatusChangedReq;
                if (this.ChannelStatusChanged != null)
                {
                    this.ChannelStatusChanged(this, new ChannelStatusChangedEventArgs(param.SvcVideoChannelParam));
                }
            }
            else if (e.xmlEvent.GetType() == typeof(RealPresenceDesktop.XMLAPI.request.SystemMuteStatusChangedReq))
            {
                RealPresenceDesktop.XMLAPI.request.SystemMuteStatusChangedReq param = e.xmlEvent as RealPresenceDesktop.XMLAPI.request.SystemMuteStatusChangedReq;
                if (this.SystemMutedStatusChanged != null)
                    this.SystemMutedStatusChanged(this, new SystemMuteStatusChangedEventArgs(param.systemMuteDevice, param.muted));
            }
            else if (e.xmlEvent.GetType() == typeof(RealPresenceDesktop.XMLAPI.request.AECStatusChangedReq))
            {
                RealPresenceDesktop.XMLAPI.request.AECStatusChangedReq param = e.xmlEvent as RealPresenceDesktop.XMLAPI.request.AECStatusChangedReq;
                if (this.AECStatusChanged != null)
                {
                    this.AECStatusChanged(this, new AECStatusChangedEventArgs(param.statusCode));
                }
            }
            else if (e.xmlEvent.GetType() == typeof(RealPresenceDesktop.XMLAPI.request.AppContentLayeredStatusChangedReq))
            {
                RealPresenceDesktop.XMLAPI.request.AppContentLayeredStatusChangedReq param = e.xmlEvent as RealPresenceDesktop.XMLAPI.request.AppContentLayeredStatusChangedReq;
                if (this.ContentCoverChanged != null)
                    this.ContentCoverChanged(this, new ContentChangedEventArgs(param.newLayeredValue));
            }
            else if (e.xmlEvent.GetType() == typeof(RealPresenceDesktop.XMLAPI.request.SoftwareUpdateNotifyReq))
            {
                RealPresenceDesktop.XMLAPI.request.SoftwareUpdateNotifyReq param = e.xmlEvent as RealPresenceDesktop.XMLAPI.request.SoftwareUpdateNotifyReq;
                if (this.SoftwareUpdateResponsReceived != null)
                {
                    this.SoftwareUpdateResponsReceived(this, new CMAIntergrationEngine.SoftwareUpdateResponseEventArgs(param.SoftwareUpdateMessage));
                }
            }
            else if (e.xmlEvent.GetType() == typeof(RealPresenceDesktop.XMLAPI.request.RoomDeviceArrayUpdateReq))
            {
                RealPresenceDesktop.XMLAPI.request.RoomDeviceArrayUpdateReq param = e.xmlEvent as RealPresenceDesktop.XMLAPI.request.RoomDeviceArrayUpdateReq;
                if (this.RoomDeviceArrayUpdateReceived != null)
                {
                    this.RoomDeviceArrayUpdateReceived(this, new RoomDeviceArrayUpdateEventArgs(param.RoomDevice));
                }
            }
        }


        /// <summary>
        /// The new status is only logged. Subscribers get null arguments and no status value.
        /// </summary>
        private void ServiceEngineStatusProcessor(object sender, ServiceEngineStatusEventArgs e)
        {
            LogManager.Debug("Service Engine status is {0}", e.Status);
            if (ServiceEngineStatusChanged != null)
            {
                ServiceEngineStatusChanged(this, null);
            }
        }
    }
}
