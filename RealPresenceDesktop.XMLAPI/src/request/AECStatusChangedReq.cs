/*
 * Defines the XML body of a request that carries a single enum status; XmlSerializer writes it as
 * a root element named after the class, in the request namespace.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class AECStatusChangedReq {
        
        private schema.AECStatus statusCodeField;
        
        /// <summary>
        /// The child element is named AECStatus rather than statusCode and has no namespace.
        /// Because the value is an enum it is always written, and a missing element reads back as
        /// the zero value.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("AECStatus", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public schema.AECStatus statusCode {
            get {
                return this.statusCodeField;
            }
            set {
                this.statusCodeField = value;
            }
        }
    }
}
