// A stand-in for the native service engine, which can't be had here. Starts it, then reads commands from
// standard input: "incoming <address>" sends the program an incoming call; "quit" or end of input stops it.
using System;

namespace ServiceEngineStub
{
    static class Program
    {
        static int Main(string[] args)
        {
            ServiceEngineStandIn engine = new ServiceEngineStandIn();
            engine.Start();
            ServiceEngineStandIn.WriteLog("Service engine stand-in listening; commands: incoming <address>, quit");
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                line = line.Trim();
                if (line == "quit")
                {
                    break;
                }
                if (line.StartsWith("incoming ") && line.Length > "incoming ".Length)
                {
                    string callId = engine.SendIncomingCall(line.Substring("incoming ".Length).Trim());
                    if (callId != null)
                    {
                        ServiceEngineStandIn.WriteLog("incoming call {0}", callId);
                    }
                }
                else if (line.Length > 0)
                {
                    ServiceEngineStandIn.WriteLog("commands: incoming <address>, quit");
                }
            }
            engine.Stop();
            return 0;
        }
    }
}
