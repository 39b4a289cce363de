// A stand-in for the native service engine, which can't be had here: its media processor (MP). It offers two
// microphones, two speakers, two cameras and one monitor (names and ids Base64-encoded, as the engine sends
// them), reports the statistics of connected calls (no media flows, so all zero), and plays the licence
// module: no licence is installed and every activation is refused.
using System;
using System.Text;
using RealPresenceDesktop.XMLAPI.request;
using RealPresenceDesktop.XMLAPI.response;
using RealPresenceDesktop.XMLAPI.schema;

namespace ServiceEngineStub
{
    class MediaProcessor
    {
        private readonly CallControl _callControl;

        public MediaProcessor(CallControl callControl)
        {
            _callControl = callControl;
        }

        public object Handle(object request)
        {
            object response = XmlMessages.CreateResponse(request);
            switch (request)
            {
                case GetAudioInputsReq req:
                    ((GetAudioInputsResp)response).AudioInputDevice = new AudioInputDevice[]
                    {
                        new AudioInputDevice { id = Encode("mic-1"), name = Encode("Microphone 1") },
                        new AudioInputDevice { id = Encode("mic-2"), name = Encode("Microphone 2") }
                    };
                    break;
                case GetAudioOutputsReq req:
                    ((GetAudioOutputsResp)response).AudioOutputDevice = new AudioOutputDevice[]
                    {
                        new AudioOutputDevice { id = Encode("speaker-1"), name = Encode("Speakers 1") },
                        new AudioOutputDevice { id = Encode("speaker-2"), name = Encode("Speakers 2") }
                    };
                    break;
                case GetVideoInputsReq req:
                    ((GetVideoInputsResp)response).VideoInputDevice = new VideoInputDevice[]
                    {
                        new VideoInputDevice { id = Encode("camera-1"), name = Encode("Camera 1") },
                        new VideoInputDevice { id = Encode("camera-2"), name = Encode("Camera 2") }
                    };
                    break;
                case GetMonitorInputsReq req:
                    ((GetMonitorInputsResp)response).Monitor = new Monitor[] { new Monitor { monitorName = "DISPLAY1" } };
                    break;
                case GetSVCMediaStatisticsReq req:
                    ((GetSVCMediaStatisticsResp)response).MediaStatistics = _callControl.Statistics(req.callId);
                    break;
                case StartLicenseModuleReq req:
                    LicenseStatus status = new LicenseStatus();
                    status.status = (int)LicenseStatus_status.LICENSE_NONE;
                    status.property = "";
                    ((StartLicenseModuleResp)response).LicenseStatus = status;
                    break;
                case DoActivateReq req:
                    // A licence stand-in holds no keys, so no activation is valid.
                    ((DoActivateResp)response).valid = 0;
                    break;
            }
            return response;
        }

        private static string Encode(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }
    }
}
