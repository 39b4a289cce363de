/*
 * Tests the service-engine layer beneath the Model. ServiceEngineTests use the factory and the
 * ServiceEngine singleton against the shared engine fixture and check requests, notifications and
 * their acks, engine status, and SqliteLock. FramingTests run without the fixture: a TcpListener
 * on a free loopback port plays the peer, and each frame is a 4-byte value, then the 4-byte body
 * length, both in network byte order, then the XML body. One test checks that the Stub reads a
 * response whose header arrives a byte at a time, the other that the Skeleton skips an unknown
 * message and reports a closed peer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RealPresenceDesktop.ServiceEngine;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.XMLAPI.request;
using RealPresenceDesktop.XMLAPI.response;
using RealPresenceDesktop.XMLAPI.schema;
using ServiceEngineStub;
using Xunit;

namespace RealPresenceDesktop.Tests
{
    /// <summary>
    /// Shares the fixture with ModelTests; xunit runs tests in one collection one at a time, so
    /// stopping the engine here cannot overlap a Model test.
    /// </summary>
    [Collection("engine")]
    public class ServiceEngineTests
    {
        readonly EngineFixture _engine;

        public ServiceEngineTests(EngineFixture engine)
        {
            _engine = engine;
        }

        [Fact]
        public void CallControlAndMediaRequestsGetTheirResponsesAndNotificationsAreDeliveredAndAcked()
        {
            ServiceEngineFactory factory = ServiceEngineFactory.Instance();
            var statuses = new List<TerminalStatusChangedReq>();
            // The event may be raised on another thread, so the list is locked both here and when
            // it is polled.
            EventHandler<TerminalStatusChangedEventArgs> handler = (s, e) => { lock (statuses) statuses.Add(e.TerminalStatus); };
            factory.GetCallEventDispatcher().terminalStatusChanged += handler;
            try
            {
                ICallEngine calls = factory.GetCallEngine();
                string callId = calls.createCall();
                string terminalId = calls.dialTerminal(callId, AddressType.IPV4, "10.0.0.5", CallType.H323, 384);
                Assert.False(string.IsNullOrEmpty(callId));
                Assert.False(string.IsNullOrEmpty(terminalId));
                // A second createCall gives a different id.
                Assert.NotEqual(callId, calls.createCall());

                AudioInputDevice[] inputs = factory.GetMediaEngine().GetAudioInputs();
                // The engine side reports two audio inputs, each with a non-empty name.
                Assert.Equal(2, inputs.Length);
                Assert.All(inputs, d => Assert.False(string.IsNullOrEmpty(d.name)));

                Assert.True(EngineFixture.WaitFor(() => { lock (statuses) return statuses.Any(r => r.TerminalInfo.terminalId == terminalId && r.terminalStatus == TerminalStatus.TS_CONNECTED); }));
                // The notification is acked: the response to TerminalStatusChangedReq appears in
                // the log.
                Assert.True(EngineFixture.WaitFor(() => _engine.Log.Contains("CCSkeleton <- TerminalStatusChangedResp")));
            }
            finally
            {
                factory.GetCallEventDispatcher().terminalStatusChanged -= handler;
            }
        }

        [Fact]
        public void StatusIsReadyWhileTheEngineIsThereAndNotWhenItGoesAway()
        {
            ServiceEngine.ServiceEngine engine = ServiceEngine.ServiceEngine.Instance;
            Assert.Equal(ServiceEngineStatus.Ready, engine.Status);
            try
            {
                // Stopping the engine's peer is what takes the status out of Ready.
                _engine.StandIn.Stop();
                Assert.True(EngineFixture.WaitFor(() => engine.Status != ServiceEngineStatus.Ready));
                // With the peer gone, a request to MP returns null rather than a response.
                Assert.Null(engine.SendMessageToMP(new GetAudioInputsReq()));
            }
            finally
            {
                // Restores a running engine for later tests: a new peer object replaces the
                // stopped one in the fixture, then the engine starts again.
                engine.Stop();
                _engine.StandIn = new ServiceEngineStandIn(AppDomain.CurrentDomain.BaseDirectory);
                _engine.StandIn.Start();
                Assert.True(engine.Start());
            }
            Assert.Equal(ServiceEngineStatus.Ready, engine.Status);
        }

        [Fact]
        public void OneThreadHoldsDatabaseLocksOnTwoFilesWhileAnotherThreadWaitsForThem()
        {
            SqliteLock first = new SqliteLock("first.s3db");
            SqliteLock second = new SqliteLock("second.s3db");
            var held = new ManualResetEvent(false);
            var release = new ManualResetEvent(false);
            // One thread takes read and write locks on both files, interleaved, then releases them
            // in reverse order; this must not deadlock.
            Task holder = Task.Run(() =>
            {
                first.AcquireReadLock();
                second.AcquireWriteLock();
                first.AcquireWriteLock();
                second.AcquireReadLock();
                held.Set();
                release.WaitOne();
                second.ReleaseReadLock();
                first.ReleaseWriteLock();
                second.ReleaseWriteLock();
                first.ReleaseReadLock();
            });
            // WaitAny gives 0 only if held was set first; 1 means the task ended early, for
            // example with the exception shown, and a timeout gives WaitTimeout.
            Assert.True(WaitHandle.WaitAny(new WaitHandle[] { held, ((IAsyncResult)holder).AsyncWaitHandle }, 5000) == 0, "one thread takes both locks on both files, " + holder.Exception);

            Task reader = Task.Run(() =>
            {
                second.AcquireReadLock();
                second.ReleaseReadLock();
            });
            // The reader must still be blocked after 300 ms while the holder keeps the second
            // file.
            Assert.False(reader.Wait(300), "another thread waits while the file is held");
            release.Set();
            Assert.True(reader.Wait(5000), "and reads once it is released");
            // Waits for the holder, so any exception in its releases surfaces here.
            holder.Wait();
        }
    }

    /// <summary>The program's framing against a peer that sends its bytes in awkward pieces.</summary>
    public class FramingTests
    {
        static byte[] Int(int value)
        {
            // Converts to network byte order: 1 becomes the bytes 00 00 00 01.
            return BitConverter.GetBytes(IPAddress.HostToNetworkOrder(value));
        }

        [Fact]
        public void StubReadsAResponseWhoseHeadersArriveInPieces()
        {
            // Port 0 lets the system pick a free port, read back on the next lines.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var server = new Thread(() =>
            {
                using (Socket peer = listener.AcceptSocket())
                {
                    var header = new byte[8];
                    int got = 0;
                    while (got < 8) got += peer.Receive(header, got, 8 - got, SocketFlags.None);
                    // The body length is in bytes 4 to 7 of the header.
                    int length = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(header, 4));
                    var body = new byte[length];
                    got = 0;
                    while (got < length) got += peer.Receive(body, got, length - got, SocketFlags.None);

                    byte[] xml = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><n4:CreateCallResp xmlns:n4=\"http://www.dratavia.com/cmad/xml/response\" xmlns:n2=\"http://www.dratavia.com/cmad/xml/schema\"><n2:callId>42</n2:callId></n4:CreateCallResp>");
                    byte[] frame = Int(1).Concat(Int(xml.Length)).Concat(xml).ToArray();
                    // The 8 header bytes go out one at a time, 5 ms apart, so the stub sees
                    // partial headers and must gather them.
                    foreach (byte b in frame.Take(8))
                    {
                        peer.Send(new[] { b });
                        Thread.Sleep(5);
                    }
                    peer.Send(frame.Skip(8).ToArray());
                    // Keeps the socket open long enough for the stub to read the rest before the
                    // connection closes.
                    Thread.Sleep(200);
                }
            });
            server.Start();

            Stub stub = Stub.CreateInstance("test");
            stub.ConnectToServer("127.0.0.1", port);
            object response = XMLUtils.CreateResponseObjectFromRequest(new CreateCallReq());
            // 0 is the success return; the response object is filled in through the ref parameter.
            Assert.Equal(0, stub.sendReqSync(new CreateCallReq(), ref response));
            Assert.Equal("42", ((CreateCallResp)response).callId);

            server.Join();
            listener.Stop();
        }

        [Fact]
        public void SkeletonSkipsAnUnknownMessageAndReportsAClosedPeerAsANetworkError()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            string ack = null;
            var server = new Thread(() =>
            {
                using (Socket peer = listener.AcceptSocket())
                {
                    byte[] nic = Encoding.UTF8.GetBytes("<n3:NicChangedReq xmlns:n3=\"http://www.dratavia.com/cmad/xml/request\"><strNewIpAddr>10.9.8.7</strNewIpAddr></n3:NicChangedReq>");
                    byte[] unknown = Encoding.UTF8.GetBytes("<n3:NoSuchReq xmlns:n3=\"http://www.dratavia.com/cmad/xml/request\" />");
                    // Both frames go out in one send, the unknown message first, so the skeleton
                    // has to skip it within the same read.
                    peer.Send(Int(1).Concat(Int(unknown.Length)).Concat(unknown).Concat(Int(2)).Concat(Int(nic.Length)).Concat(nic).ToArray());
                    // Prevents the receive loop from blocking forever if no ack comes.
                    peer.ReceiveTimeout = 5000;
                    var buffer = new byte[4096];
                    int got = 0, n;
                    while (!Encoding.UTF8.GetString(buffer, 0, got).Contains("NicChangedResp") && (n = peer.Receive(buffer, got, buffer.Length - got, SocketFlags.None)) > 0) got += n;
                    ack = Encoding.UTF8.GetString(buffer, 0, got);
                }
            });
            server.Start();

            var notified = new List<object>();
            var closed = new ManualResetEvent(false);
            Skeleton skeleton = Skeleton.CreateInstance("test");
            // Handlers are attached before connecting, so the first notification is not missed.
            skeleton.NotificatonEventHandler += (s, e) => notified.Add(e.xmlEvent);
            skeleton.NetworkErrorEventHandler += (s, e) => closed.Set();
            skeleton.ConnectToServer("127.0.0.1", port);

            // The server thread closes its socket on leaving its using block, which is what the
            // skeleton must report as a network error.
            server.Join();
            Assert.True(closed.WaitOne(5000), "a closed peer is reported as a network error");
            Assert.Contains("NicChangedResp", ack);
            // Only the NicChangedReq reaches the handler; the unknown message produced no
            // notification.
            Assert.Equal("10.9.8.7", Assert.IsType<NicChangedReq>(Assert.Single(notified)).strNewIpAddr);
            listener.Stop();
        }
    }
}
