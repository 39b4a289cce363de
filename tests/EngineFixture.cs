using System;
using System.IO;
using System.Threading;
using RealPresenceDesktop.ServiceEngine;
using ServiceEngineStub;
using Xunit;

namespace RealPresenceDesktop.Tests
{
    /// <summary>
    /// The engine stand-in on the port map's loopback ports, and the program's ServiceEngine
    /// connected to it through ServiceEngineFactory (which starts the event dispatcher).
    /// </summary>
    public sealed class EngineFixture : IDisposable
    {
        public readonly StringWriter EngineLog = new StringWriter();
        public ServiceEngineStandIn StandIn;

        public EngineFixture()
        {
            ServiceEngineStandIn.Log = EngineLog;
            StandIn = new ServiceEngineStandIn(AppDomain.CurrentDomain.BaseDirectory);
            StandIn.Start();
            ServiceEngineFactory.Instance();
            Assert.True(ServiceEngine.ServiceEngine.Instance.Start());
        }

        /// <summary>Lines the stand-in wrote: what reached the engine and what it sent.</summary>
        public string Log
        {
            get { lock (EngineLog) { return EngineLog.ToString(); } }
        }

        public static bool WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            int deadline = Environment.TickCount + milliseconds;
            while (!condition())
            {
                if (Environment.TickCount > deadline) return false;
                Thread.Sleep(20);
            }
            return true;
        }

        public void Dispose()
        {
            ServiceEngine.ServiceEngine.Instance.Stop();
            StandIn.Stop();
        }
    }

    [CollectionDefinition("engine")]
    public class EngineCollection : ICollectionFixture<EngineFixture>
    {
    }
}
