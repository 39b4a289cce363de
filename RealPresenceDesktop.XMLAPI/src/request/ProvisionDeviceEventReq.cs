/*
 * Defines the XML body of a provisioning event: an enum event kind plus two optional text fields.
 * All three children are unqualified and are written in declaration order: ProvisionEventType,
 * eventInfo, configuredServer.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class ProvisionDeviceEventReq {
        
        private schema.ProvisionEventType provisionEventTypeField;
        
        private string eventInfoField;
        
        private string configuredServerField;
        
        /// <summary>
        /// The element is renamed to ProvisionEventType. As an enum it is always sent, even when
        /// only the text fields were set, so the zero-valued member goes out by default.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ProvisionEventType", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public schema.ProvisionEventType provisionEventType {
            get {
                return this.provisionEventTypeField;
            }
            set {
                this.provisionEventTypeField = value;
            }
        }
        
        /// <summary>
        /// Free text. A null value omits the element, while an empty string writes an empty
        /// element, so the receiver can tell the two apart.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string eventInfo {
            get {
                return this.eventInfoField;
            }
            set {
                this.eventInfoField = value;
            }
        }
        
        /// <summary>
        /// Optional in the same way as eventInfo. No format is enforced here on the server value.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string configuredServer {
            get {
                return this.configuredServerField;
            }
            set {
                this.configuredServerField = value;
            }
        }
    }
}
