/*
 * Holds one server connection's status, address and last error message. It raises
 * ConnectionStatusChanged through the UI dispatcher only when Status really changes.
 * WaitForConnect blocks the calling thread and polls Status until it is Connected, Disconnected,
 * or the timeout passes while Connecting.
 */
using System;
using RealPresenceDesktop.Model.ErrorManager;

namespace RealPresenceDesktop.Model.ServerConnectionManage
{
    internal class ServerConnectionStatusIndicator : IServerConnectionStatusIndicator
    {
        /// <summary>
        /// Starts Disconnected, so WaitForConnect returns false at once unless something first sets
        /// Connecting.
        /// </summary>
        ServerConnectionStatus _status = ServerConnectionStatus.Disconnected;
        string _serverAddress;
        ErrorMessage _errorMessage;

        public event EventHandler ConnectionStatusChanged;

        public string ServerAddress
        {
            get { return _serverAddress; }
            set { _serverAddress = value; }
        }

        public ErrorMessage ErrorMessage {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }
        
        public ServerConnectionStatus Status
        {
            get { return _status; }
            set
            {
                // Assigning the current value does nothing and raises no event.
                if (_status != value)
                {
                    _status = value;
                    // The event is posted to the UI dispatcher asynchronously, so handlers may
                    // read a Status newer than the change that queued them; with no UI dispatcher
                    // nothing is raised.
                    if ((ConnectionStatusChanged != null) && (ModuleContext.Instance.UIDispatcher != null))
                    {
                        // Handlers receive this indicator as sender and null event arguments.
                        ModuleContext.Instance.UIDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, ConnectionStatusChanged, this, null);
                    }
                }
            }
        }

        /// <summary>
        /// Polls once a second. With a timeout of 10, Connecting is checked about eleven times
        /// before false is returned, and Connected returns true at the next check. A timeout of
        /// zero or less returns false at the first Connecting check.
        /// </summary>
        public bool WaitForConnect(int timeoutIntervalInSeconds)
        {
            DateTime beginTime = DateTime.Now;

            while (true)
            {
                if (Status == ServerConnectionStatus.Disconnected) {
                    return false;
                }
                else if (Status == ServerConnectionStatus.Connecting)
                {
                    // Elapsed time comes from DateTime.Now, so a change of the system clock while
                    // waiting changes the effective timeout.
                    if (DateTime.Now.Subtract(beginTime) < TimeSpan.FromSeconds(timeoutIntervalInSeconds))
                    {
                        System.Threading.Thread.Sleep(1000);
                    }
                    else {
                        return false;
                    }
                }
                else {
                    return true;
                }
            }
        }
    }
}
