/*
 * Event-argument classes for ServiceEngine events, each holding one value that is set through its
 * constructor. The setters are private, so the value cannot be replaced from outside after
 * construction. The notification payload is typed as object, so handlers must check or cast it
 * before use.
 */
namespace RealPresenceDesktop.ServiceEngine
{
    using System;

    using RealPresenceDesktop.XMLAPI;
    using RealPresenceDesktop.XMLAPI.schema;

    /// <summary>
    /// ServiceEngine notification event args
    /// </summary>
    class ServiceEngineNotificationEventArgs : EventArgs
    {
        #region Member variables
        /// <summary>
        /// Holds whatever the sender passed, including null; no type check is done.
        /// </summary>
        object _xmlEvent;
        #endregion

        #region Constructors
        public ServiceEngineNotificationEventArgs(object value)
        {
            this.xmlEvent = value;
        }
        #endregion

        #region Properties
        /// <summary>
        /// [READONLY] _xmlEvent
        /// </summary>
        public object xmlEvent
        {
            get { return this._xmlEvent; }
            private set { this._xmlEvent = value; }
        }
        #endregion
    }

    /// <summary>
    /// ServiceEngine Status event args
    /// </summary>
    class ServiceEngineStatusEventArgs : EventArgs
    {
        #region Member variables
        ServiceEngineStatus status;
        #endregion

        #region Constructors
        public ServiceEngineStatusEventArgs(ServiceEngineStatus status)
        {
            // The value goes through the private setter, which only stores it.
            this.Status = status;
        }
        #endregion

        #region Properties
        /// <summary>
        /// [READONLY] Status
        /// </summary>
        public ServiceEngineStatus Status
        {
            get { return this.status; }
            private set { this.status = value; }
        }
        #endregion
    }

    /// <summary>
    /// Network error event args
    /// </summary>
    class NetworkErrorEventArgs : EventArgs
    {
        #region Member variables
        string message;
        #endregion
         
        #region Constructors
        public NetworkErrorEventArgs(string message)
        {
            // A null or empty message is stored as given.
            this.Message = message;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Error message
        /// </summary>
        public string Message
        {
            get { return this.message; }
            private set { this.message = value; }
        }
        #endregion
    }
}
