// A stand-in for the native service engine, which can't be had here: the room systems it reaches (rooms.xml).
// Detection lists them; one of them at a time takes a connection with its password, and plays content only
// while connected.
using System.Collections.Generic;
using System.IO;
using System.Xml;
using RealPresenceDesktop.XMLAPI.request;
using RealPresenceDesktop.XMLAPI.response;
using RealPresenceDesktop.XMLAPI.schema;

namespace ServiceEngineStub
{
    class RoomSystems
    {
        private class Room
        {
            public RoomDevice Device;
            public string Password;
        }

        private readonly List<Room> _rooms = new List<Room>();
        private readonly object _lock = new object();
        private Room _connected;

        public RoomSystems(string dataDirectory)
        {
            XmlDocument rooms = new XmlDocument();
            rooms.Load(Path.Combine(dataDirectory, "rooms.xml"));
            foreach (XmlElement room in rooms.DocumentElement.SelectNodes("Room"))
            {
                RoomDevice device = new RoomDevice();
                device.name = room.GetAttribute("name");
                device.address = room.GetAttribute("address");
                device.signal = int.Parse(room.GetAttribute("signal"));
                _rooms.Add(new Room { Device = device, Password = room.GetAttribute("password") });
            }
        }

        /// <summary>
        /// What detection finds: every room.
        /// </summary>
        public RoomDeviceArrayUpdateReq Detected()
        {
            RoomDeviceArrayUpdateReq notification = new RoomDeviceArrayUpdateReq();
            notification.RoomDevice = _rooms.ConvertAll(r => r.Device).ToArray();
            return notification;
        }

        /// <summary>
        /// Fills the response of a room request.
        /// </summary>
        public void Handle(object request, object response)
        {
            lock (_lock)
            {
                switch (request)
                {
                    case RoomDeviceConnectReq req:
                        Room room = _rooms.Find(r => r.Device.address == req.address);
                        RoomDeviceResult result = (room == null) ? RoomDeviceResult.CONNECTION_FAILED
                            : (room.Password == req.password) ? RoomDeviceResult.OK : RoomDeviceResult.INVALID_PASSWORD;
                        _connected = (result == RoomDeviceResult.OK) ? room : null;
                        ((RoomDeviceConnectResp)response).result = result;
                        break;
                    case RoomDeviceDisconnectReq req:
                        _connected = null;
                        break;
                    case RoomDevicePlayContentReq req:
                        ((RoomDevicePlayContentResp)response).result = WhileConnected();
                        break;
                    case RoomDeviceStopContentReq req:
                        ((RoomDeviceStopContentResp)response).result = WhileConnected();
                        break;
                }
            }
        }

        private RoomDeviceResult WhileConnected()
        {
            return (_connected != null) ? RoomDeviceResult.OK : RoomDeviceResult.CONNECTION_FAILED;
        }
    }
}
