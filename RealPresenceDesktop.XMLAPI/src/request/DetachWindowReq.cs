/*
 * Combines a terminalId string in the schema namespace with an unqualified WindowId element under
 * a DetachWindowReq root, so its two children sit in different namespaces.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class DetachWindowReq {
        
        private string terminalIdField;
        
        private schema.WindowId windowIdField;
        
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
        /// The WindowId element is declared the same way as in AttachWindowReq, which pairs it with
        /// a title instead of a terminalId; a null windowId is omitted.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("WindowId", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public schema.WindowId windowId {
            get {
                return this.windowIdField;
            }
            set {
                this.windowIdField = value;
            }
        }
    }
}
