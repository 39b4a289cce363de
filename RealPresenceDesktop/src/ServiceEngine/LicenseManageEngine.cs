/*
 * Sends license requests through the shared ServiceEngine's SendMessageToMP and unpacks the typed
 * reply: StartLicenseModule returns a LicenseStatus, and DoActive sends the license, keycode and
 * software version and returns the reply's valid code.
 */
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.XMLAPI.schema;
using RealPresenceDesktop.XMLAPI.request;
using RealPresenceDesktop.XMLAPI.response;

namespace RealPresenceDesktop.ServiceEngine
{
    class LicenseManageEngine
        : ILicenseManageEngine
    {
        ServiceEngine _engine;

        public LicenseManageEngine(ServiceEngine engine)
        {
            _engine = engine;
        }

        public LicenseStatus StartLicenseModule()
        {
            StartLicenseModuleReq req = new StartLicenseModuleReq();
            // A null reply passes the cast and returns null, but a reply of another type makes the
            // cast throw.
            StartLicenseModuleResp resp = (StartLicenseModuleResp)_engine.SendMessageToMP(req);
            if (resp != null)
            {
                return resp.LicenseStatus;
            }
            return null;
        }

        public int DoActive(string license, string keycode, string softwareVersion)
        {
            DoActivateReq req = new DoActivateReq();
            req.license = license;
            req.keycode = keycode;
            req.softwareVersion = softwareVersion;

            DoActivateResp resp = (DoActivateResp)_engine.SendMessageToMP(req);
            if (resp != null)
            {
                return resp.valid;
            }
            // A missing reply also gives 0, so it cannot be told apart from a reply whose valid is
            // 0.
            return 0;
        }
    }
}
