/*
 * Sends call-control requests to the service engine. Each method fills a request object, passes it
 * to the ServiceEngine given to the constructor through SendMessageToCC, and casts the reply to
 * the matching response type. Replies are never read, so callers get no result back, and a
 * non-null reply of another type makes the cast throw. InitStack_H323 and InitStack_SIP differ
 * only in the registration type.
 */
using RealPresenceDesktop.XMLAPI;
using RealPresenceDesktop.XMLAPI.request;
using RealPresenceDesktop.XMLAPI.schema;
using RealPresenceDesktop.XMLAPI.response;


namespace RealPresenceDesktop.ServiceEngine
{
    /// <summary>
    /// To wrap all the XMLAPI functions(if they are belonging to CC Service)
    /// </summary>
    /// <remarks>
    /// should contain all CC Service APIs
    /// </remarks>
    class CallControlManager : ICallControlManager
    {
        private ServiceEngine _engine;

        public CallControlManager( ServiceEngine engine )
        {
            _engine = engine;
        }

        public void SetConfigFilePath( string path )
        {
            SetConfigFilePathReq req = new SetConfigFilePathReq();
            req.path = path;
            SetConfigFilePathResp rsp = (SetConfigFilePathResp)_engine.SendMessageToCC( req );
        }

        public void InitStack_H323()
        {
            InitStackReq req = new InitStackReq();
            req.regType = RegType.H323;
            InitStackResp rsp = (InitStackResp)_engine.SendMessageToCC( req );
        }
        public void InitStack_SIP()
        {
            InitStackReq req = new InitStackReq();
            req.regType = RegType.SIP;
            InitStackResp rsp = (InitStackResp)_engine.SendMessageToCC( req );
        }
        public void ConfigChanged()
        {
            ConfigChangedReq req = new ConfigChangedReq();
            ConfigChangedResp rsp = (ConfigChangedResp)_engine.SendMessageToCC( req ); 
        }

        public ServiceEngineStatus EngineStatus
        {
            get
            {
                // Reports the live status of the engine passed to the constructor; nothing is
                // cached here.
                return _engine.Status;
            }
        }
    }
}
