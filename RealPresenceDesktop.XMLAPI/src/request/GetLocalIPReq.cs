/*
 * Carries one unqualified serverAddr string under a GetLocalIPReq root in the request namespace.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class GetLocalIPReq {
        
        private string serverAddrField;
        
        /// <summary>
        /// The address is kept as plain text and is not parsed or checked here; a null value omits
        /// the element entirely.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string serverAddr {
            get {
                return this.serverAddrField;
            }
            set {
                this.serverAddrField = value;
            }
        }
    }
}
