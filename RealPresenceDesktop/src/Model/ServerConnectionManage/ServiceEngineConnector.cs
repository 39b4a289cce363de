/*
 * Process-wide singleton that reflects the service engine's state in one status indicator. Its
 * constructor subscribes to engine status events and caches the call control manager. Each event
 * maps the engine status to Connecting, Connected or Disconnected. Start sets Connecting and
 * starts the engine, and SyncStart then blocks on the indicator.
 */
using System;
using RealPresenceDesktop.ServiceEngine;

namespace RealPresenceDesktop.Model.ServerConnectionManage
{
    public class ServiceEngineConnector
    {
        public static ServiceEngineConnector Instance {
            get { return _instance; } 
        }

        /// <summary>
        /// Built once when the type is first used. The constructor's event subscription therefore
        /// happens exactly once for the life of the process.
        /// </summary>
        static readonly ServiceEngineConnector _instance = new ServiceEngineConnector();
        
        ServerConnectionStatusIndicator _serviceEngineConncectionMonitor;

        /// <summary>
        /// Read in each status event to get the current EngineStatus.
        /// </summary>
        ICallControlManager _serviceEngineManager;
        
        private ServiceEngineConnector()
        {
            _serviceEngineConncectionMonitor = new ServerConnectionStatusIndicator();
            ServiceEngineFactory factory = ServiceEngineFactory.Instance();
            ICallControlManagerEventDispatcher eventDispatcher = factory.GetCallControlManagerEventDispatcher();
            eventDispatcher.ServiceEngineStatusChanged += OnServiceEngineStatusChanged;
            _serviceEngineManager = factory.GetCallControlManager();
        }

        public IServerConnectionStatusIndicator GetServiceEngineConnectionMonitor() {
            return _serviceEngineConncectionMonitor;
        }
        
        public bool Start()
        {
            // Connecting until the engine's status change arrives, so a wait begun now is pending.
            _serviceEngineConncectionMonitor.Status = ServerConnectionStatus.Connecting;
            // If the engine's Start returns false, the indicator stays Connecting until an engine
            // status event changes it.
            return ServiceEngine.ServiceEngine.Instance.Start();
        }
        
        /// <summary>
        /// Starts the engine and waits up to 10 seconds for Ready.
        /// </summary>
        public bool SyncStart()
        {
            if (Start()) {
                // Returns false at once if an engine event has already set Disconnected.
                return _serviceEngineConncectionMonitor.WaitForConnect(10);
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// Leaves the indicator alone; it changes only when the engine raises a status event.
        /// </summary>
        public void Stop()
        {
            ServiceEngine.ServiceEngine.Instance.Stop();
        }

        void OnServiceEngineStatusChanged(object sender, EventArgs args)
        {
            ServerConnectionStatus status;
            // Initializing maps to Connecting, Ready to Connected, and every other engine status
            // to Disconnected.
            if (_serviceEngineManager.EngineStatus == ServiceEngineStatus.Initializing)
            {
                status = ServerConnectionStatus.Connecting;
            }
            else if (_serviceEngineManager.EngineStatus == ServiceEngineStatus.Ready)
            {
                status = ServerConnectionStatus.Connected;
            }
            else 
            {
                status = ServerConnectionStatus.Disconnected;
            }
            if (_serviceEngineConncectionMonitor.Status != status)
            {
                _serviceEngineConncectionMonitor.Status = status;
            }
        }
    }
}
