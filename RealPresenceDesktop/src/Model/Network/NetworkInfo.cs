/*
 * Holds one network interface's identity, address, type and signal strength, and compares two
 * instances field by field.
 */
using System;
namespace RealPresenceDesktop.Model.Network
{
    public class NetworkInfo
    {
        public string ID { get; set; }
        public string InterfaceName { get; set; }
        public string IpAddress { get; set; }
        public uint SignalStregth { get; set; }
        public NetWorkType Type { get; set; }

        public NetworkInfo()
        {
            // With no arguments, the type starts as Unknown and the signal strength at zero, while
            // the string properties stay null.
            Type = NetWorkType.Unknown;
            SignalStregth = 0;
        }
        public NetworkInfo(string id, string interfaceName, string ipAddress, NetWorkType type, uint signalStrength = 0)
        {
            ID = id;
            InterfaceName = interfaceName;
            IpAddress = ipAddress;
            Type = type;
            SignalStregth = signalStrength;
        }

        /// <summary>
        /// Returns false for null; otherwise true only when all five properties match, with two
        /// null strings counting as equal.
        /// </summary>
        public bool Equals(NetworkInfo right)
        {
            if (right == null)
                return false;

            if (!(string.Equals(ID, right.ID) && string.Equals(InterfaceName, right.InterfaceName) && string.Equals(IpAddress, right.IpAddress) && Type == right.Type && SignalStregth == right.SignalStregth))
                return false;

            return true;
        }
    }
}
