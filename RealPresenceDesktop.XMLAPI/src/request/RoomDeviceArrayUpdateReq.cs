/*
 * Defines the XML body of an update that lists room devices as repeated schema-namespace elements.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class RoomDeviceArrayUpdateReq {
        
        private schema.RoomDevice[] roomDeviceField;
        
        /// <summary>
        /// The RoomDevice elements are flat repeats with no wrapper. A null array writes none, so
        /// an empty update and a null update look the same on the wire.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("RoomDevice", Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public schema.RoomDevice[] RoomDevice {
            get {
                return this.roomDeviceField;
            }
            set {
                this.roomDeviceField = value;
            }
        }
    }
}
