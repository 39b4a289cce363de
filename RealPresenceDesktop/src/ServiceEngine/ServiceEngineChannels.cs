/*
 * Carries XML messages over TCP to and from the service engine, each framed as a 4-byte message id
 * and a 4-byte body length, both in network byte order, followed by a UTF-8 XML body. Skeleton
 * owns a worker thread that reads notifications pushed by the server, raises
 * NotificatonEventHandler for each and sends back an acknowledgement with the same id. Stub writes
 * requests and reads the matching response on the caller's thread, one exchange at a time. Both
 * report socket failures through NetworkErrorEventHandler and drop their socket, and
 * ConnectToServer must be called before either is used.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Reflection;

using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.ServiceEngine
{
    /// <summary>
    /// Thrown when a channel cannot connect. The code and text are kept in ErrorCode and
    /// ErrorMessage and are not passed to the base constructor, so Exception.Message does not carry
    /// them.
    /// </summary>
    class ServiceEngineException : Exception
    {
        private ServiceErrorCode errCode;
        private string errMessage;

        public ServiceEngineException(ServiceErrorCode errorCode, string message)
        {
            ErrorCode = errorCode;
            ErrorMessage = message;
        }

        public ServiceErrorCode ErrorCode
        {
            get
            {
                return errCode;
            }
            private set
            {
                errCode = value;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return errMessage;
            }
            private set
            {
                errMessage = value;
            }
        }
    }

    /// <summary>
    /// The receiving side of the protocol: after ConnectToServer, a named worker thread owns the
    /// socket until Stop is called, a socket error occurs or the peer closes the connection.
    /// </summary>
    class Skeleton
    {
        /// <summary>
        /// The three parts of a frame, read in this order; the worker returns to ReceiveMsgId after
        /// every body.
        /// </summary>
        private enum ReceiveStage
        {
            ReceiveMsgId,
            ReceiveMsgLen,
            ReceiveMsgBody
        };

        private Socket _socket;
        private Thread _workerThread;
        /// <summary>
        /// Set by Stop and read by the worker only while no data is waiting on the socket.
        /// </summary>
        private bool _stopThread;
        private string _name;
        public event EventHandler<ServiceEngineNotificationEventArgs> NotificatonEventHandler;
        public event EventHandler<NetworkErrorEventArgs> NetworkErrorEventHandler;

        private Skeleton(string name)
        {
            _name = name;
        }

        public static Skeleton CreateInstance(string name)
        {
            return new Skeleton(name);
        }

        public void ConnectToServer(string ip, int port)
        {
            Socket sock = NetworkUtil.ConnectToServer(ip, port);
            if (sock == null)
            {
                throw new ServiceEngineException(ServiceErrorCode.ConnectionFailed, "Connect to" + _name + "Failed");
            }
            _socket = sock;
            // The worker gets the socket as its start argument, and the events it raises run on
            // that thread, not on the caller's.
            _workerThread = new Thread(new ParameterizedThreadStart(SkeletonThreadMain));
            _workerThread.Name = _name;
            _stopThread = false;
            _workerThread.Start(_socket);
        }
        
        /// <summary>
        /// When a worker exists, only the flag is set and the worker closes the socket itself. Stop
        /// waits at most 50 rounds of 20 ms, about one second, and returns even if the thread is
        /// still alive.
        /// </summary>
        public void Stop()
        {
            if (_workerThread != null)
            {
                LogManager.Debug("Thread {0} exiting...", _workerThread.Name);
                _stopThread = true;
                int count = 50;
                while (_workerThread.IsAlive && (count-- > 0))
                {
                    Thread.Sleep(20);
                }
                LogManager.Debug("Thread {0} exited", _workerThread.Name);
            }
            else
            {
                if (_socket != null)
                {
                    NetworkUtil.Shutdown(_socket);
                    _socket.Close();
                    _socket = null;
                }
            }
        }

        protected virtual void OnNotificationReceived(ServiceEngineNotificationEventArgs e)
        {
            if (null != NotificatonEventHandler)
                NotificatonEventHandler(this, e);
        }

        protected virtual void OnNetworkError(NetworkErrorEventArgs e)
        {
            if (null != NetworkErrorEventHandler)
                NetworkErrorEventHandler(this, e);
        }

        private void SkeletonThreadMain(object data)
        {
            Socket sock = (Socket)data;
            int bytes2Rcv, rcvLen;
            int msgId = 0, msgLen = 0;
            string xmlMsg;

            // The receive buffer starts at this size and grows for longer bodies but never
            // shrinks, so one large message keeps the larger buffer for the rest of the
            // connection.
            byte[] bytes = new byte[1024 ];
            // bytes2Rcv is the size of the current part and rcvLen is what is still missing; both
            // start at 4 for the id.
            bytes2Rcv = rcvLen = 4 ;
            ReceiveStage rcvStage = ReceiveStage.ReceiveMsgId;

            // Non-blocking, so Receive is only called after Poll reports data, and the loop can
            // check the stop flag between polls.
            _socket.Blocking = false;
            while (true)
            {
                try
                {
                    bytes.Initialize();
                    while (rcvLen > 0)
                    {
                        // Poll waits up to 200 microseconds. A false result with the stop flag set
                        // is the only way out of the loop other than a socket error.
                        if (sock.Poll(200, SelectMode.SelectRead))
                        {
                            // Writes at offset bytes2Rcv - rcvLen, just after the bytes already
                            // received, so a part that arrives in pieces is assembled in order.
                            int received = sock.Receive(bytes, (bytes2Rcv - rcvLen), rcvLen, SocketFlags.None);
                            if (received == 0)
                            {
                                // The peer closed the connection.
                                throw new SocketException((int)SocketError.ConnectionReset);
                            }
                            rcvLen -= received;
                        }
                        else if (_stopThread)
                        {
                            NetworkUtil.Shutdown(_socket);
                            _socket.Close();
                            _socket = null;
                            return;
                        }
                    }

                    switch (rcvStage)
                    {
                        case ReceiveStage.ReceiveMsgId:
                            msgId = BitConverter.ToInt32(bytes, 0);
                            // The peer sends integers big-endian. For example, the bytes 00 00 00
                            // 07 become 7 on a little-endian machine.
                            msgId = System.Net.IPAddress.NetworkToHostOrder(msgId);
                            rcvLen = bytes2Rcv = 4;
                            rcvStage = ReceiveStage.ReceiveMsgLen;
                            break;
                        case ReceiveStage.ReceiveMsgLen:
                            msgLen = BitConverter.ToInt32(bytes, 0);
                            msgLen = System.Net.IPAddress.NetworkToHostOrder(msgLen);
                            // A negative length cannot be framed, so it is raised as a socket
                            // error and the catch below closes the connection.
                            if (msgLen < 0)
                            {
                                throw new SocketException((int)SocketError.InvalidArgument);
                            }
                            // A length of 0 leaves nothing to read, and the body stage then parses
                            // an empty string.
                            rcvLen = bytes2Rcv = msgLen;
                            if (bytes2Rcv > bytes.Length)
                            {
                                int len = bytes.Length;
                                // Doubles from the current size until the body fits; for a
                                // 3000-byte body this gives 1024, 2048, 4096. Past int.MaxValue /
                                // 2 a further doubling would overflow, so the exact length is
                                // taken instead.
                                while (bytes2Rcv > len)
                                {
                                    len = (len > int.MaxValue / 2) ? bytes2Rcv : len * 2;
                                }
                                bytes = new byte[len];
                            }
                            rcvStage = ReceiveStage.ReceiveMsgBody;
                            break;
                        case ReceiveStage.ReceiveMsgBody:
                            // Only the first msgLen bytes are decoded, because the buffer may be
                            // larger than the body.
                            xmlMsg = Encoding.UTF8.GetString(bytes, 0, msgLen);
                            Object notifyObj = XMLUtils.CreateRequestObject(msgId, msgLen, xmlMsg);
                            // A body that cannot be turned into a notification object is logged
                            // and skipped without an acknowledgement, and reading goes on with the
                            // next frame.
                            if (notifyObj == null)
                            {
                                LogManager.Error("Unmarshal notification failed, xml: {0}", xmlMsg);
                                rcvLen = bytes2Rcv = 4;
                                rcvStage = ReceiveStage.ReceiveMsgId;
                                break;
                            }
                            LogManager.Debug("<--++++++-- Receive Notification: {0} : xmlMsg = {1}", notifyObj.GetType().Name, xmlMsg );
                            PropertyInfo[] properties = notifyObj.GetType().GetProperties();
                            foreach (PropertyInfo property in properties)
                            {
                                LogManager.Debug("      {0} : {1}", property.Name, property.GetValue(notifyObj, null));
                            }

                            // Handlers run here on the worker thread, before the acknowledgement
                            // is sent; the next frame is not read until they return.
                            OnNotificationReceived(new ServiceEngineNotificationEventArgs(notifyObj));

                            // The acknowledgement is built from the notification by XMLUtils and
                            // reuses the notification's id, so the server can match the two.
                            Object ackObj = XMLUtils.CreateResponseObjectFromRequest(notifyObj);
                            byte[] ack = XMLUtils.ObjToXml(ackObj, XMLUtils.N4);
                            msgId = IPAddress.HostToNetworkOrder(msgId);
                            sock.Send(BitConverter.GetBytes(msgId));
                            msgLen = IPAddress.HostToNetworkOrder(ack.Length);
                            sock.Send(BitConverter.GetBytes(msgLen));
                            rcvLen = ack.Length;
                            // Send may write only part of the buffer on this non-blocking socket,
                            // so the loop resumes from the unsent offset. rcvLen is reused here as
                            // the count of bytes still to send.
                            while (rcvLen > 0)
                            {
                                rcvLen -= sock.Send(ack, (ack.Length - rcvLen), rcvLen, SocketFlags.None);
                            }
                            LogManager.Debug("--++++++--> Send Notification Ack: {0} : xmlMsg = {1}", ackObj.GetType().Name, xmlMsg);
                            rcvLen = bytes2Rcv = 4;
                            rcvStage = ReceiveStage.ReceiveMsgId;
                            break;
                    }
                }
                catch (SocketException se)
                {
                    // Only SocketException is handled here. The error is reported, then the socket
                    // is closed and cleared and the thread ends; ConnectToServer must be called
                    // again before receiving can resume.
                    LogManager.Debug("Socket Exception = {0}", se);
                    LogManager.Debug("Socket Exception Native code: " + se.NativeErrorCode);

                    OnNetworkError(new NetworkErrorEventArgs(se.Message));

                    NetworkUtil.Shutdown(_socket);
                    _socket.Close();
                    _socket = null;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// The request side of the protocol: each request is written and its response read on the
    /// calling thread.
    /// </summary>
    class Stub
    {
        private Socket _socket;
        public event EventHandler<NetworkErrorEventArgs> NetworkErrorEventHandler;
        /// <summary>
        /// Id of the next request, reset to 1 on each connect.
        /// </summary>
        private int _nextMsgId;
        /// <summary>
        /// Created on connect and held for a whole send and receive, so concurrent callers cannot
        /// interleave frames or take each other's responses.
        /// </summary>
        private object _sendLock;
        private string _name;

        private Stub(string name)
        {
            _name = name;
        }

        public static Stub CreateInstance(string name)
        {
            return new Stub(name);
        }

        /// <summary>
        /// False before ConnectToServer, and after Stop or a socket error in sendReqSync.
        /// </summary>
        public bool IsConnected { get { return (_socket != null); } }

        public void ConnectToServer(string ip, int port)
        {
            Socket sock = NetworkUtil.ConnectToServer(ip, port);
            if (sock == null)
            {
                throw new ServiceEngineException(ServiceErrorCode.ConnectionFailed, "connect to " + _name + "Failed");
            }
            _socket = sock;
            _nextMsgId = 1;
            _sendLock = new Object();
        }

        public void Stop()
        {
            if (_socket != null)
            {
                NetworkUtil.Shutdown(_socket);
                _socket.Close();
                _socket = null;
            }
        }

        private void OnNetworkError(NetworkErrorEventArgs e)
        {
            if (null != NetworkErrorEventHandler)
                NetworkErrorEventHandler(this, e);
        }

        /// <summary>
        /// Fills the whole buffer, looping over partial reads. A read of 0 bytes means the peer
        /// closed, and it becomes a SocketException for sendReqSync's catch.
        /// </summary>
        private int ReceiveAll(byte[] buffer)
        {
            int received = 0;
            while (received < buffer.Length)
            {
                int bytes = _socket.Receive(buffer, received, buffer.Length - received, SocketFlags.None);
                if (bytes == 0)
                {
                    throw new SocketException((int)SocketError.ConnectionReset);
                }
                received += bytes;
            }
            return received;
        }

        /// <summary>
        /// Returns 0 on success, and -1 when not connected or on a socket error. response must be a
        /// non-null object: only its runtime type is used, to choose what the reply is parsed into,
        /// and it is then replaced by the parsed object.
        /// </summary>
        public int sendReqSync(Object request, ref Object response)
        {
            if (_socket == null)
            {
                return -1;
            }

            lock (_sendLock)
            {
                try
                {
                    byte[] xmlReq = XMLUtils.ObjToXml(request, XMLUtils.N3);

                    int tick = Environment.TickCount;

                    //send msg id
                    int msgId = IPAddress.HostToNetworkOrder(_nextMsgId++);
                    // The id was taken and advanced before this send, so it is not reused even
                    // when sending fails.
                    _socket.Send(BitConverter.GetBytes(msgId));

                    //send msg len
                    int msgLen = IPAddress.HostToNetworkOrder(xmlReq.Length);
                    _socket.Send(BitConverter.GetBytes(msgLen));
                    //send msg body
                    int sendBytes = xmlReq.Length;
                    while (sendBytes > 0)
                    {
                        sendBytes -= _socket.Send(xmlReq, (xmlReq.Length - sendBytes), sendBytes, SocketFlags.None);
                    }

                    string requestXML = Encoding.UTF8.GetString(xmlReq);
                    LogManager.Debug("--++++++--> Send request: {0} : reqXml = {1}", request.GetType().Name, requestXML);

                    // receive response synchronously
                    //receive msg id
                    byte[] rcvBuf = new byte[4];
                    // The reply's id comes first and is read to keep the framing in step.
                    int rcvBytes = ReceiveAll(rcvBuf);
                    msgId = BitConverter.ToInt32(rcvBuf, 0);
                    msgId = System.Net.IPAddress.NetworkToHostOrder(msgId);

                    //receive msg len
                    rcvBuf = new byte[4];
                    rcvBytes = ReceiveAll(rcvBuf);
                    msgLen = BitConverter.ToInt32(rcvBuf, 0);
                    msgLen = System.Net.IPAddress.NetworkToHostOrder(msgLen);

                    //receive msg body
                    if (msgLen < 0)
                    {
                        // As in Skeleton, a negative length is treated as a broken connection.
                        throw new SocketException((int)SocketError.InvalidArgument);
                    }
                    rcvBuf = new byte[msgLen];
                    int leftBytes = msgLen;
                    while (leftBytes > 0)
                    {
                        rcvBytes = _socket.Receive(rcvBuf, (msgLen - leftBytes), leftBytes, SocketFlags.None);
                        if (rcvBytes == 0)
                        {
                            throw new SocketException((int)SocketError.ConnectionReset);
                        }
                        leftBytes -= rcvBytes;
                    }

                    // Round trip in milliseconds, from before the request was written until after
                    // the reply body was read; used only for the log.
                    int tickUsed = Environment.TickCount - tick;
                    LogManager.Debug("Send {0} returned in {1}ms", request.GetType().ToString(), tickUsed);

                    string RCVXML = Encoding.UTF8.GetString(rcvBuf);
                    Type responseType = response.GetType();
                    response = XMLUtils.XmlToObj(RCVXML, responseType);

                    LogManager.Debug("<--++++++-- Received response: {0} : resqXml = {1}", responseType.Name, RCVXML);

                }
                catch (SocketException se)
                {
                    LogManager.Debug("Socket Exception = {0}", se);
                    LogManager.Debug("Socket Exception Native code: " + se.NativeErrorCode);

                    // The event is raised on the calling thread while the lock is still held.
                    OnNetworkError(new NetworkErrorEventArgs(se.Message));
                    // Guarded because Stop, which does not take the lock, may already have cleared
                    // the socket.
                    if (_socket != null)
                    {
                        NetworkUtil.Shutdown(_socket);
                        _socket.Close();
                        _socket = null;
                    }
                    return -1;
                }
            }
            return 0;
        }
    }
}
