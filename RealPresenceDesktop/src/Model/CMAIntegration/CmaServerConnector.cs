/*
 * Wraps the provisioning engine as a connection. A connect call starts an engine login and sets
 * the status to Connecting. The engine's provision result event later settles the status and, on
 * success, raises ProvisionDataArrived. AsyncConnect and the result handler both take
 * _statusChangeLock, so status and result changes do not interleave. SyncConnect adds a bounded
 * wait on top of AsyncConnect.
 */
using RealPresenceDesktop.Model.ErrorManager;
using RealPresenceDesktop.Model.ServerConnectionManage;
using RealPresenceDesktop.ServiceEngine.CMAIntergrationEngine;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.XMLAPI.schema;
using System;
using System.Threading;
using Monitor = System.Threading.Monitor;

namespace RealPresenceDesktop.Model.CMAIntegration
{
    internal class CMAServerConnector
    {
        public event EventHandler ProvisionDataArrived;

        public CMAServerConnector(ICMAProvisionEngine engine, ICMAProvisionEventDispatcher eventDispatcher)
        {
            _cmaProvisionEngine = engine;
            _cmaProvisionEventDispatcher = eventDispatcher;
            // The result handler is hooked for the connector's lifetime, from construction on.
            _cmaProvisionEventDispatcher.ProvisionResultEvent += OnProvisionResultEvent;
        }

        /// <summary>
        /// Returns false, with no login sent, for null info or when another thread holds the lock.
        /// </summary>
        public bool AsyncConnect(LoginInfo info)
        {
            if (info != null)
            {
                if (Monitor.TryEnter(_statusChangeLock))
                {
                    try
                    {
                        // The status becomes Connecting only after the engine call returns. A
                        // result event on another thread waits on the lock, so this Connecting
                        // cannot overwrite it.
                        _cmaProvisionEngine.LoginProvisionServer(info);
                        _connectionStatus.ErrorMessage = null;
                        _connectionStatus.Status = ServerConnectionStatus.Connecting;

                        return true;
                    }
                    finally
                    {
                        Monitor.Exit(_statusChangeLock);
                    }
                }
                else
                {
                    LogManager.Warn("CMAServerConnector::AsyncConnect Failed to get lock to connect server!");
                }
            }

            return false;
        }


        public bool Disconnect()
        {
            // Asks the engine to log out only when the status is not already Disconnected; this
            // method does not set the status itself. Always returns true.
            if (_connectionStatus.Status != ServerConnectionStatus.Disconnected)
            {
                _cmaProvisionEngine.LogoutProvisionServer();
            }

            return true;
        }

        /// <summary>
        /// Waits, with 30 as the limit, only when the connect was started. Returns true either way,
        /// so callers must read ConnectionStatus for the outcome.
        /// </summary>
        public bool SyncConnect(LoginInfo info)
        {
            if (AsyncConnect(info) == true)
            {
                _connectionStatus.WaitForConnect(30);                
            }
            return true;
        }

        public IServerConnectionStatusIndicator ConnectionStatus
        {
            get { return _connectionStatus; }
        }

        public ProvisionSetting ProvisionResult
        {
            get { return _provisionData; }
            private set { _provisionData = value; }
        }

        /// <summary>
        /// Maps the engine status code: not yet provisioned keeps Connecting; provisioned raises
        /// ProvisionDataArrived and then sets Connected; any other code builds a CMARegister error
        /// from the code's name and sets Disconnected. Raising the data event first lets
        /// subscribers read ProvisionResult before the status reads Connected.
        /// </summary>
        private void OnProvisionResultEvent(object sender, ProvisionResultEventArgs args)
        {
            try
            {
                Monitor.Enter(_statusChangeLock);
                this.ProvisionResult = args.Result;
                _connectionStatus.ErrorMessage = null;

                if (_provisionData.statusCode == ProvisionStatus.STATUS_OK_NOTYETPROVISION)
                {
                    _connectionStatus.Status = ServerConnectionStatus.Connecting;
                }
                else if (_provisionData.statusCode == ProvisionStatus.STATUS_OK_PROVISIONED)
                {
                    if (ProvisionDataArrived != null)
                    {
                        ProvisionDataArrived(this, null);
                    }
                    _connectionStatus.Status = ServerConnectionStatus.Connected;
                }
                else
                {
                    IErrorManager errorManager = ModuleContext.Instance.ErrorManager;
                    _connectionStatus.ErrorMessage = errorManager.CreateErrorMessage(ErrorCatetory.CMARegister, _provisionData.statusCode.ToString());
                    _connectionStatus.Status = ServerConnectionStatus.Disconnected;
                }

                LogManager.Debug("CMAServerConnector: CMA connection status change to {0} ", _connectionStatus.Status.ToString());
            }
            finally
            {
                Monitor.Exit(_statusChangeLock);
            }
        }

        private ServerConnectionStatusIndicator _connectionStatus = new ServerConnectionStatusIndicator();

        private ICMAProvisionEngine _cmaProvisionEngine;
        private ICMAProvisionEventDispatcher _cmaProvisionEventDispatcher;

        private ProvisionSetting _provisionData;
        private object _statusChangeLock = new object();
    }
}
