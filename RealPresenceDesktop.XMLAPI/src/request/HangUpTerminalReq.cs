/*
 * Defines the XML body of a hang-up request that names both a call and a terminal by string id.
 * Both children sit in the schema namespace.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class HangUpTerminalReq {
        
        private string callIdField;
        
        private string terminalIdField;
        
        /// <summary>
        /// XmlSerializer writes members in declaration order, so callId always comes before
        /// terminalId. A null value here drops the element rather than writing an empty one.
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
        
        /// <summary>
        /// Held independently of callId: nothing here checks that the terminal belongs to the call,
        /// or that either id is non-empty.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public string terminalId {
            get {
                return this.terminalIdField;
            }
            set {
                this.terminalIdField = value;
            }
        }
    }
}
