/*
 * Defines the XML body of an update notice that wraps one SoftwareUpdateMessage from the schema
 * namespace.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SoftwareUpdateNotifyReq {
        
        private schema.SoftwareUpdateMessage softwareUpdateMessageField;
        
        /// <summary>
        /// A plain getter with no lazy creation, so it can be null. A null value omits the element,
        /// leaving an empty root.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("SoftwareUpdateMessage", Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public schema.SoftwareUpdateMessage SoftwareUpdateMessage {
            get {
                return this.softwareUpdateMessageField;
            }
            set {
                this.softwareUpdateMessageField = value;
            }
        }
    }
}
