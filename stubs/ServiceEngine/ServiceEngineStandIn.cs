// A stand-in for the native service engine (call control "CC" and media processor "MP"), which can't be
// had here. It listens where the port-map settings file says, answers the program's requests and sends it
// the notifications the engine's role implies.
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Xml;

namespace ServiceEngineStub
{
    public class ServiceEngineStandIn
    {
        /// <summary>
        /// How often this machine's addresses are compared with the last ones, in milliseconds.
        /// </summary>
        private const int AddressCheckPeriod = 2000;

        private static TextWriter _log = Console.Out;

        private readonly string _dataDirectory;
        private RequestChannel _ccStub;
        private RequestChannel _mpStub;
        private NotificationChannel _ccSkeleton;
        private NotificationChannel _mpSkeleton;
        private CallControl _callControl;
        private Timer _addressCheck;

        /// <summary>
        /// Reads PortMap.xml, contacts.xml, provision.xml, update.xml and rooms.xml from the folder this assembly lies in.
        /// </summary>
        public ServiceEngineStandIn()
            : this(Path.GetDirectoryName(typeof(ServiceEngineStandIn).Assembly.Location))
        {
        }

        public ServiceEngineStandIn(string dataDirectory)
        {
            _dataDirectory = dataDirectory;
        }

        /// <summary>
        /// Where the engine writes one line per message; Console.Out unless set. Each line is written
        /// while holding a lock on this writer.
        /// </summary>
        public static TextWriter Log
        {
            get { return _log; }
            set { _log = value; }
        }

        internal static void WriteLog(string format, params object[] args)
        {
            TextWriter log = _log;
            lock (log)
            {
                log.WriteLine(format, args);
            }
        }

        /// <summary>
        /// Binds the four channels of the port map and returns once they listen.
        /// </summary>
        public void Start()
        {
            XmlDocument portMap = new XmlDocument();
            portMap.Load(Path.Combine(_dataDirectory, "PortMap.xml"));
            IPAddress address = IPAddress.Parse(portMap.DocumentElement.GetAttribute("address"));

            _ccSkeleton = new NotificationChannel("CCSkeleton", new IPEndPoint(address, PortNumber(portMap, "CCSkeleton")));
            _mpSkeleton = new NotificationChannel("MPSkeleton", new IPEndPoint(address, PortNumber(portMap, "MPSkeleton")));
            _callControl = new CallControl(_ccSkeleton, _dataDirectory);
            MediaProcessor mediaProcessor = new MediaProcessor(_callControl);
            _ccStub = new RequestChannel("CCStub", new IPEndPoint(address, PortNumber(portMap, "CCStub")), _callControl.Handle);
            _mpStub = new RequestChannel("MPStub", new IPEndPoint(address, PortNumber(portMap, "MPStub")), mediaProcessor.Handle);

            _ccStub.Start();
            _ccSkeleton.Start();
            _mpStub.Start();
            _mpSkeleton.Start();
            // Polled: under Mono, NetworkChange's netlink socket can be closed by the finalizer while it
            // is still read, which then takes data from whatever socket reuses its descriptor.
            _addressCheck = new Timer(state => _callControl.CheckAddress(), null, AddressCheckPeriod, AddressCheckPeriod);
        }

        /// <summary>
        /// Closes the listeners and every connection, so the program sees the engine go away.
        /// </summary>
        public void Stop()
        {
            if (_addressCheck != null)
            {
                _addressCheck.Dispose();
            }
            foreach (Channel channel in new Channel[] { _ccStub, _ccSkeleton, _mpStub, _mpSkeleton })
            {
                if (channel != null)
                {
                    channel.Stop();
                }
            }
        }

        /// <summary>
        /// A call from the given address comes in: sends IncomingCall and returns the new call's id; null
        /// (the reason logged) while the program's config file has that call type off or unregistered.
        /// </summary>
        public string SendIncomingCall(string address)
        {
            return _callControl.IncomingCall(address);
        }

        /// <summary>
        /// The provisioning server, which refuses every sign-in, lets this account sign in from now on.
        /// For tests only: the console offers no way to call it.
        /// </summary>
        public void AllowSignIn(string userName)
        {
            _callControl.AllowSignIn(userName);
        }

        private static int PortNumber(XmlDocument portMap, string name)
        {
            XmlElement port = (XmlElement)portMap.DocumentElement.SelectSingleNode("Port[@name='" + name + "']");
            return int.Parse(port.GetAttribute("value"));
        }
    }
}
