using System;

namespace RealPresenceDesktop.Model.Network
{
    /// <summary> Network type/media </summary>
    public enum NetWorkType
    {
        ///<summary>Unknow</summary>
        Unknown,

        /// <summary>Wire</summary>
        Wire,

        /// <summary>Wireless</summary>
        Wireless,

        /// <summary>Virtual private network</summary>
        VPN
    }

    /// <summary>
    /// This interface is intended for monitoring the change of computer network enviroment .
    /// Once network status is changed, <see cref="NetworkStatusChanged"/> will be fired , the networkInfo that paramter e containing 
    /// is the newest network status.
    /// </summary>
    public interface INetworkMonitor
    {
        /// <summary>
        /// Holds the latest network state; read it after NetworkStatusChanged fires, because that
        /// event carries no data.
        /// </summary>
        NetworkInfo NetworkConnectionInfo { get; }

        event EventHandler NetworkStatusChanged;
    }

}
