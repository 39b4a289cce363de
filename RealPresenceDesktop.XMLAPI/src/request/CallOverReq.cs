/*
 * Carries one callId string, written in the schema namespace under a CallOverReq root that sits in
 * the request namespace.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class CallOverReq {
        
        private string callIdField;
        
        /// <summary>
        /// A null callId is omitted rather than written empty, so the message then reduces to its
        /// bare root element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public string callId {
            get {
                return this.callIdField;
            }
            set {
                this.callIdField = value;
            }
        }
    }
}
