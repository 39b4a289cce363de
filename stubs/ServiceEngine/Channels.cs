// A stand-in for the native service engine, which can't be had here: its four TCP channels.
// A frame is an int32 message id and an int32 length (both network order) and the UTF-8 XML body.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ServiceEngineStub
{
    /// <summary>
    /// Listens on one port and keeps one program connection at a time; a new connection replaces the old one.
    /// </summary>
    abstract class Channel
    {
        private readonly TcpListener _listener;
        private Thread _acceptThread;
        protected readonly object _peerLock = new object();
        protected Socket _peer;

        protected Channel(string name, IPEndPoint endPoint)
        {
            Name = name;
            _listener = new TcpListener(endPoint);
        }

        public string Name { get; private set; }

        public void Start()
        {
            _listener.Start();
            _acceptThread = new Thread(AcceptLoop);
            _acceptThread.Name = Name;
            _acceptThread.IsBackground = true;
            _acceptThread.Start();
        }

        public void Stop()
        {
            _listener.Stop();
            lock (_peerLock)
            {
                Close(_peer);
                _peer = null;
            }
        }

        protected abstract void OnConnected(Socket peer);

        private void AcceptLoop()
        {
            while (true)
            {
                Socket peer;
                try
                {
                    peer = _listener.AcceptSocket();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                peer.NoDelay = true;
                lock (_peerLock)
                {
                    Close(_peer);
                    _peer = peer;
                }
                ServiceEngineStandIn.WriteLog("{0}: program connected", Name);
                OnConnected(peer);
            }
        }

        protected void Drop(Socket peer)
        {
            lock (_peerLock)
            {
                if (_peer == peer)
                {
                    _peer = null;
                }
            }
            Close(peer);
        }

        private static void Close(Socket peer)
        {
            if (peer != null)
            {
                try
                {
                    peer.Shutdown(SocketShutdown.Both);
                }
                catch (SocketException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
                peer.Close();
            }
        }

        protected static void WriteFrame(Socket peer, int msgId, byte[] body)
        {
            byte[] frame = new byte[8 + body.Length];
            BitConverter.GetBytes(IPAddress.HostToNetworkOrder(msgId)).CopyTo(frame, 0);
            BitConverter.GetBytes(IPAddress.HostToNetworkOrder(body.Length)).CopyTo(frame, 4);
            body.CopyTo(frame, 8);
            int sent = 0;
            while (sent < frame.Length)
            {
                sent += peer.Send(frame, sent, frame.Length - sent, SocketFlags.None);
            }
        }

        /// <summary>
        /// Reads one frame; false when the program closed the connection.
        /// </summary>
        protected static bool ReadFrame(Socket peer, out int msgId, out string xml)
        {
            msgId = 0;
            xml = null;
            byte[] header = new byte[8];
            if (!ReadAll(peer, header))
            {
                return false;
            }
            msgId = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(header, 0));
            int length = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(header, 4));
            if (length < 0)
            {
                throw new SocketException((int)SocketError.InvalidArgument);
            }
            byte[] body = new byte[length];
            if (!ReadAll(peer, body))
            {
                return false;
            }
            xml = Encoding.UTF8.GetString(body);
            return true;
        }

        private static bool ReadAll(Socket peer, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int count = peer.Receive(buffer, read, buffer.Length - read, SocketFlags.None);
                if (count == 0)
                {
                    return false;
                }
                read += count;
            }
            return true;
        }
    }

    /// <summary>
    /// CCStub / MPStub: the program's requests, each answered with its FooResp under the same message id.
    /// </summary>
    class RequestChannel : Channel
    {
        private readonly Func<object, object> _handler;

        public RequestChannel(string name, IPEndPoint endPoint, Func<object, object> handler)
            : base(name, endPoint)
        {
            _handler = handler;
        }

        protected override void OnConnected(Socket peer)
        {
            Thread thread = new Thread(() => Serve(peer));
            thread.Name = Name + " peer";
            thread.IsBackground = true;
            thread.Start();
        }

        private void Serve(Socket peer)
        {
            try
            {
                int msgId;
                string xml;
                while (ReadFrame(peer, out msgId, out xml))
                {
                    string name = XmlMessages.RootName(xml);
                    ServiceEngineStandIn.WriteLog("{0} <- {1} #{2}", Name, name, msgId);
                    byte[] answer;
                    try
                    {
                        object request = XmlMessages.ReadRequest(name, xml);
                        object response = _handler(request);
                        answer = XmlMessages.Write(response, XmlMessages.N4, XmlMessages.ResponseNs);
                    }
                    catch (Exception e)
                    {
                        // Unknown or unreadable request: the program still waits for an answer.
                        ServiceEngineStandIn.WriteLog("{0}: {1} not handled ({2}), answering an empty response", Name, name, e.Message);
                        answer = XmlMessages.EmptyResponse(name);
                    }
                    WriteFrame(peer, msgId, answer);
                    ServiceEngineStandIn.WriteLog("{0} -> {1}Resp #{2}", Name, name.Substring(0, name.Length - 3), msgId);
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            ServiceEngineStandIn.WriteLog("{0}: program connection closed", Name);
            Drop(peer);
        }
    }

    /// <summary>
    /// CCSkeleton / MPSkeleton: notifications to the program (FooReq), each acked by the program with FooResp
    /// under the same message id. Sent one at a time; dropped while the program is not connected.
    /// </summary>
    class NotificationChannel : Channel
    {
        private readonly object _sendLock = new object();
        private int _nextMsgId = 1;

        public NotificationChannel(string name, IPEndPoint endPoint)
            : base(name, endPoint)
        {
        }

        protected override void OnConnected(Socket peer)
        {
            peer.ReceiveTimeout = 10000;
        }

        public void Send(object notification)
        {
            string name = notification.GetType().Name;
            lock (_sendLock)
            {
                Socket peer;
                lock (_peerLock)
                {
                    peer = _peer;
                }
                if (peer == null)
                {
                    ServiceEngineStandIn.WriteLog("{0}: program not connected, {1} dropped", Name, name);
                    return;
                }
                int msgId = _nextMsgId++;
                try
                {
                    WriteFrame(peer, msgId, XmlMessages.Write(notification, XmlMessages.N3, XmlMessages.RequestNs));
                    ServiceEngineStandIn.WriteLog("{0} -> {1} #{2}", Name, name, msgId);
                    int ackId;
                    string ack;
                    if (ReadFrame(peer, out ackId, out ack))
                    {
                        ServiceEngineStandIn.WriteLog("{0} <- {1} #{2}", Name, XmlMessages.RootName(ack), ackId);
                        return;
                    }
                }
                catch (SocketException e)
                {
                    ServiceEngineStandIn.WriteLog("{0}: {1} not acked: {2}", Name, name, e.Message);
                }
                catch (ObjectDisposedException)
                {
                }
                ServiceEngineStandIn.WriteLog("{0}: program connection closed", Name);
                Drop(peer);
            }
        }
    }
}
