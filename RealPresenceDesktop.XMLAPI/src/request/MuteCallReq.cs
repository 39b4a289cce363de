/*
 * Defines the XML body of a mute request for one terminal. It mixes a terminal id in the schema
 * namespace with an unqualified bool flag.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class MuteCallReq {
        
        private string terminalIdField;
        
        private bool mutedField;
        
        /// <summary>
        /// This element is qualified with the schema namespace while muted carries no namespace.
        /// Changing either Namespace or Form alters which XML binds to the property.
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
        
        /// <summary>
        /// Always written. An unset flag sends false, and a missing element reads back as false, so
        /// unmute is the default.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool muted {
            get {
                return this.mutedField;
            }
            set {
                this.mutedField = value;
            }
        }
    }
}
