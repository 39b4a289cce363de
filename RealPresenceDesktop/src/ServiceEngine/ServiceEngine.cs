/*
 * Keeps a single process-wide connection to the service engine over four channels: a request Stub
 * and a notification Skeleton for call control and for the media processor. Start connects them in
 * a fixed order to one address, using a separate port for each channel. It moves Status through
 * Initializing to Ready, or to Error after stopping every channel when a ServiceEngineException
 * occurs, and Stop ends at Stoped. Requests go out synchronously through SendMessageToCC or
 * SendMessageToMP, while Skeleton notifications are re-raised as NotificationReceived and a
 * network error on any channel sets Status to Error.
 */
using System;

using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.ServiceEngine
{
    /// <summary>
    /// The link to the native service engine: one Stub (requests) and one Skeleton (notifications)
    /// for each of call control (CC) and the media processor (MP).
    /// </summary>
    class ServiceEngine
    {
        /// <summary>
        /// Created as soon as the class is first used, so the four channel objects and their
        /// handlers exist before any caller reaches Instance.
        /// </summary>
        private static readonly ServiceEngine _instance = new ServiceEngine();

        private Stub _ccStub;
        private Skeleton _ccSkeleton;
        private Stub _mpStub;
        private Skeleton _mpSkeleton;
        /// <summary>
        /// Only the private setter changes this, and each real change is logged and raised through
        /// StatusChanged.
        /// </summary>
        private ServiceEngineStatus _status = ServiceEngineStatus.Stoped;
        private object _statusLock = new object();

        public event EventHandler<ServiceEngineNotificationEventArgs> NotificationReceived;
        public event EventHandler<ServiceEngineStatusEventArgs> StatusChanged;

        private ServiceEngine()
        {
            _ccStub = Stub.CreateInstance("CCStub");
            _ccSkeleton = Skeleton.CreateInstance("CCSkeleton");
            _mpStub = Stub.CreateInstance("MPStub");
            _mpSkeleton = Skeleton.CreateInstance("MPSkeleton");

            // Every channel reports network errors to OnNetworkError, but only the two Skeletons
            // feed notifications.
            _ccStub.NetworkErrorEventHandler += OnNetworkError;
            _mpStub.NetworkErrorEventHandler += OnNetworkError;
            _ccSkeleton.NetworkErrorEventHandler += OnNetworkError;
            _mpSkeleton.NetworkErrorEventHandler += OnNetworkError;
            _ccSkeleton.NotificatonEventHandler += OnNotification;
            _mpSkeleton.NotificatonEventHandler += OnNotification;
        }

        public static ServiceEngine Instance
        {
            get { return _instance; }
        }

        public ServiceEngineStatus Status
        {
            get { return _status; }
            private set
            {
                // The lock covers only the compare-and-store, so two threads setting the same
                // value produce one change event; logging and the event run outside the lock, on
                // the thread that made the change.
                lock (_statusLock)
                {
                    if (_status == value)
                    {
                        return;
                    }
                    _status = value;
                }
                LogManager.Info("Service engine status changed to {0}", value);
                if (StatusChanged != null)
                {
                    StatusChanged(this, new ServiceEngineStatusEventArgs(value));
                }
            }
        }

        /// <summary>
        /// Connects the four channels; the status is Ready once all are connected.
        /// </summary>
        public bool Start()
        {
            Status = ServiceEngineStatus.Initializing;
            string ip = NetworkUtil.GetServiceEngineAddress();
            try
            {
                _ccStub.ConnectToServer(ip, NetworkUtil.GetPortNumber("CCStub"));
                _ccSkeleton.ConnectToServer(ip, NetworkUtil.GetPortNumber("CCSkeleton"));
                _mpStub.ConnectToServer(ip, NetworkUtil.GetPortNumber("MPStub"));
                _mpSkeleton.ConnectToServer(ip, NetworkUtil.GetPortNumber("MPSkeleton"));
            }
            catch (ServiceEngineException e)
            {
                LogManager.Error("Start service engine failed: {0}", e.ErrorMessage);
                // Stops all four channels, including any that had connected before the one that
                // failed.
                StopChannels();
                Status = ServiceEngineStatus.Error;
                return false;
            }
            Status = ServiceEngineStatus.Ready;
            return true;
        }

        public void Stop()
        {
            Status = ServiceEngineStatus.Stopping;
            StopChannels();
            Status = ServiceEngineStatus.Stoped;
        }

        public object SendMessageToCC(object req)
        {
            return SendMessage(_ccStub, req);
        }

        public object SendMessageToMP(object req)
        {
            return SendMessage(_mpStub, req);
        }

        private object SendMessage(Stub stub, object req)
        {
            // Returns null without sending when the chosen Stub is not connected; a non-zero
            // result from sendReqSync also gives null, so callers cannot tell the two cases apart.
            if (!stub.IsConnected)
            {
                LogManager.Error("Service engine is not connected, {0} is not sent", req.GetType().Name);
                return null;
            }
            // The response object is built from the request and filled in place by sendReqSync
            // through the ref parameter.
            object resp = XMLUtils.CreateResponseObjectFromRequest(req);
            if (stub.sendReqSync(req, ref resp) != 0)
            {
                return null;
            }
            return resp;
        }

        private void StopChannels()
        {
            _ccSkeleton.Stop();
            _mpSkeleton.Stop();
            _ccStub.Stop();
            _mpStub.Stop();
        }

        private void OnNotification(object sender, ServiceEngineNotificationEventArgs e)
        {
            if (NotificationReceived != null)
            {
                NotificationReceived(this, e);
            }
        }

        private void OnNetworkError(object sender, NetworkErrorEventArgs e)
        {
            LogManager.Error("Service engine network error: {0}", e.Message);
            // An error on any one channel moves the whole engine to Error; repeated errors raise
            // StatusChanged only once, because the setter ignores a value that has not changed.
            Status = ServiceEngineStatus.Error;
        }
    }
}
