using System;

namespace RealPresenceDesktop.ServiceEngine.CMAIntergrationEngine
{
    /// <summary>
    /// Portal for cma service
    /// </summary>
    public interface ICMAProvisionEngine
    {
        /// <summary>
        /// Login cma
        /// </summary>
        /// <param name="info">CMA server information</param>
        void LoginProvisionServer(XMLAPI.schema.LoginInfo info);

        /// <summary>
        /// Logout cma
        /// </summary>
        void LogoutProvisionServer();

        /// <summary>
        /// Create an event and send to CMA，CMA will translate the event into iCal in a voice,send this event to the local meeting space<para>
        /// NOTE:provision's login and log out operation don not considered.
        /// </para>
        /// </summary>
        /// <param name="type">Event type</param>
        /// <param name="info">Call id or usr name</param>
        /// <param name="server">Server address</param>
        void SendProvisionDeviceEvent(XMLAPI.schema.ProvisionEventType type, String info, String server);

        ///Send software update message to cma.
        void SendSoftwareUpdateCheck();
    }

    /// <summary>
    /// Portal for dispatching cma event
    /// </summary>
    public interface ICMAProvisionEventDispatcher
    {
        /// <summary>
        /// Dispatch provision result event.
        /// </summary>
        event EventHandler<ProvisionResultEventArgs> ProvisionResultEvent;

        /// <summary>
        /// Dispatch software update response event.
        /// </summary>
        event EventHandler<SoftwareUpdateResponseEventArgs> SoftwareUpdateResponsReceived;
    }
}
