/*
 * Sends provisioning-server login, logout, device-event reports and software-update checks to the
 * shared ServiceEngine. Each action is built as a request object, passed to SendMessageToCC, and
 * the reply is cast to the matching response type. The two EventArgs classes carry a
 * ProvisionSetting or a SoftwareUpdateMessage to event handlers, but nothing in this file raises
 * them.
 */
using System;
using System.Xml.Serialization;

using RealPresenceDesktop.ServiceEngine;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.XMLAPI.request;
using RealPresenceDesktop.XMLAPI.response;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.ServiceEngine.CMAIntergrationEngine
{
    /// <summary>
    /// Result can only be assigned by the constructor, since its setter is private; the same holds
    /// for SoftwareResponse below.
    /// </summary>
    public class ProvisionResultEventArgs : EventArgs
    {
        public ProvisionResultEventArgs(ProvisionSetting result)
        {
            Result = result;
        }

        public ProvisionSetting Result { get; private set; }
    }
    public class SoftwareUpdateResponseEventArgs : EventArgs
    {
        public SoftwareUpdateResponseEventArgs(SoftwareUpdateMessage resp)
        {
            SoftwareResponse = resp;
        }

        public SoftwareUpdateMessage SoftwareResponse { get; private set; }
    }
    class CMAProvisionEngine: ICMAProvisionEngine
    {
        ServiceEngine _engine;

        public CMAProvisionEngine(ServiceEngine engine)
        {
            _engine = engine;
        }

        public void LoginProvisionServer(LoginInfo info)
        {
            LoginProvisionServerReq req = new LoginProvisionServerReq();
            req.LoginInfo = info;

            // The cast fixes the expected reply type, so a reply of any other type would throw
            // InvalidCastException here.
            LoginProvisionServerResp resp = (LoginProvisionServerResp)_engine.SendMessageToCC(req);

        }

        public void LogoutProvisionServer()
        {
            LogoutProvisionServerReq req = new LogoutProvisionServerReq();
            LogoutProvisionServerResp resp = (LogoutProvisionServerResp)_engine.SendMessageToCC(req);
        }

        public void SendProvisionDeviceEvent(ProvisionEventType type, string info, string server)
        {
            ProvisionDeviceEventReq req = new ProvisionDeviceEventReq();
            // The three arguments map one-to-one onto the request fields; nothing is checked or
            // defaulted before sending.
            req.provisionEventType = type;
            req.eventInfo = info;
            req.configuredServer = server;
            ProvisionDeviceEventResp resp = (ProvisionDeviceEventResp)_engine.SendMessageToCC(req);

        }

        public void SendSoftwareUpdateCheck()
        {
            SoftwareUpdateCheckReq req = new SoftwareUpdateCheckReq();
            SoftwareUpdateCheckResp resp = (SoftwareUpdateCheckResp)_engine.SendMessageToCC(req);
        }
    }
}
