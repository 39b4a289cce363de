using System;
using RealPresenceDesktop.ServiceEngine;
using RealPresenceDesktop.Model.ErrorManager;

namespace RealPresenceDesktop.Model.ServerConnectionManage
{
    /// <summary>
    /// The connection status of server (CMA/P2P).
    /// </summary>
    public enum ServerConnectionStatus
    {
        Disconnected,
        Connecting,
        Connected
    }

    /// <summary>
    /// This interface is intended to indicate the connection status of server
    /// </summary>
    public interface IServerConnectionStatusIndicator
    {
        /// <summary>
        /// Raised when Status changes; read ErrorMessage then to learn the reason for a disconnect.
        /// </summary>
        event EventHandler ConnectionStatusChanged;

        ServerConnectionStatus Status { get; }

        String ServerAddress { get; }

        ErrorMessage ErrorMessage { get; }
    }
}
