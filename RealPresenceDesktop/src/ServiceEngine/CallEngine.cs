/*
 * Drives call control by building one request per action, sending it through the shared
 * ServiceEngine's SendMessageToCC and casting the reply to its matching type. createCall yields a
 * call id, the kind of value that dialTerminal, hangUpTerminal, callOver and acceptCall take as
 * callId. createCall and dialTerminal log the id taken from their reply and return it.
 * hangUpTerminal, callOver and acceptCall return nothing from their replies.
 */
using System;
using System.Xml.Serialization;

using RealPresenceDesktop.ServiceEngine;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.XMLAPI.request;
using RealPresenceDesktop.XMLAPI.response;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.ServiceEngine
{
    class CallEngine : ICallEngine
    {
        ServiceEngine _engine;

        public CallEngine(ServiceEngine engine)
        {
            _engine = engine;
        }
        public string createCall()
        {
            CreateCallReq req = new CreateCallReq();
            CreateCallResp resp = (CreateCallResp)_engine.SendMessageToCC(req);

            RealPresenceDesktop.Utilities.LogManager.Debug("====== CreateCall return: CallId = " + resp.callId);
            return resp.callId;
        }
        public string dialTerminal(string callId, RealPresenceDesktop.XMLAPI.schema.AddressType addresstype, string address, RealPresenceDesktop.XMLAPI.schema.CallType calltype, int rate)
        {
            DialTerminalReq req = new DialTerminalReq();
            req.address = address;
            req.addressType = addresstype;
            req.callId = callId;
            req.callType = calltype;
            req.rate = rate;
            // The rate alone picks the media mode, and anything above 64 gives VIDEO. So a rate of
            // 128 dials video, while 64 or 0 dials audio only; calltype plays no part in this
            // choice.
            if (rate > 64)
                req.callMode = RealPresenceDesktop.XMLAPI.schema.CallMode.VIDEO;
            else
                req.callMode = RealPresenceDesktop.XMLAPI.schema.CallMode.AUDIO_ONLY;

            DialTerminalResp resp = (DialTerminalResp)_engine.SendMessageToCC(req);

            RealPresenceDesktop.Utilities.LogManager.Debug("====== DialTerminal return: CallId = " + resp.terminalId);
            return resp.terminalId;
        }
        public void hangUpTerminal(string callId, string terminalId)
        {
            HangUpTerminalReq req = new HangUpTerminalReq();
            req.callId = callId;
            req.terminalId = terminalId;

            HangUpTerminalResp resp = (HangUpTerminalResp)_engine.SendMessageToCC(req);
        }
        public void callOver(string callId)
        {
            CallOverReq req = new CallOverReq();
            req.callId = callId;
            CallOverResp resp = (CallOverResp)_engine.SendMessageToCC(req);
        }
        public void acceptCall(string callId, string terminalId)
        {
            AnswerTerminalReq req = new AnswerTerminalReq();
            // An answered call is always sent in VIDEO mode with the fixed answer parameters
            // below. The call and terminal ids are the only inputs from the caller.
            req.callMode = RealPresenceDesktop.XMLAPI.schema.CallMode.VIDEO;
            req.callId = callId;
            req.terminalId = terminalId;
            req.AnswerParam.authToken = "";
            req.AnswerParam.cryptoSuiteType = "";
            req.AnswerParam.SrtpKey = "";
            req.AnswerParam.SutLiteEnable = false;

            AnswerTerminalResp resp = (AnswerTerminalResp)_engine.SendMessageToCC(req);
        }
        public void declineCall(int callId)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
    }
}
