using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Xml;

namespace RealPresenceDesktop.Utilities
{
    /// <summary>
    /// Socket and address helpers. The service engine's address and the port of each channel come
    /// from PortMap.xml in the program's folder.
    /// </summary>
    class NetworkUtil
    {
        private const string PortMapFileName = "PortMap.xml";

        private static readonly object _portMapLock = new object();
        private static Dictionary<string, int> _portMap;
        private static string _serviceEngineAddress;

        /// <summary>
        /// Returns a connected socket, or null when the connection fails.
        /// </summary>
        public static Socket ConnectToServer(string ip, int port)
        {
            Socket sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                sock.NoDelay = true;
                sock.Connect(IPAddress.Parse(ip), port);
                return sock;
            }
            catch (SocketException e)
            {
                LogManager.Error("Connect to {0}:{1} failed: {2}", ip, port, e.Message);
                sock.Close();
                return null;
            }
        }

        public static void LoadPortMap()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PortMapFileName);
            XmlDocument doc = new XmlDocument();
            doc.Load(path);

            Dictionary<string, int> portMap = new Dictionary<string, int>();
            foreach (XmlElement port in doc.DocumentElement.SelectNodes("Port"))
            {
                portMap[port.GetAttribute("name")] = int.Parse(port.GetAttribute("value"));
            }
            lock (_portMapLock)
            {
                _serviceEngineAddress = doc.DocumentElement.GetAttribute("address");
                _portMap = portMap;
            }
            LogManager.Info("Port map loaded from {0}", path);
        }

        /// <summary>
        /// The port named in the port map, or 0 when the name is not there.
        /// </summary>
        public static int GetPortNumber(string name)
        {
            EnsurePortMap();
            int port;
            if (!_portMap.TryGetValue(name, out port))
            {
                LogManager.Error("No port named {0} in the port map", name);
                return 0;
            }
            return port;
        }

        /// <summary>
        /// The address the service engine listens on.
        /// </summary>
        public static string GetServiceEngineAddress()
        {
            EnsurePortMap();
            return _serviceEngineAddress;
        }

        /// <summary>
        /// The first IPv4 address of a working network interface, or "0.0.0.0" when there is none.
        /// </summary>
        public static string GetIPAddress()
        {
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus != OperationalStatus.Up || nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                {
                    continue;
                }
                foreach (UnicastIPAddressInformation address in nic.GetIPProperties().UnicastAddresses)
                {
                    if (address.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        return address.Address.ToString();
                    }
                }
            }
            return "0.0.0.0";
        }

        /// <summary>
        /// Shuts a connection down; a connection the engine has already dropped is only closed.
        /// </summary>
        public static void Shutdown(Socket socket)
        {
            try
            {
                socket.Shutdown(SocketShutdown.Both);
            }
            catch (SocketException)
            {
            }
        }

        private static void EnsurePortMap()
        {
            if (_portMap == null)
            {
                LoadPortMap();
            }
        }
    }
}
