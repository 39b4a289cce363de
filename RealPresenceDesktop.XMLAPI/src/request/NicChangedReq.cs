/*
 * Defines the XML body of a network-change notice that carries a new address as plain text.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class NicChangedReq {
        
        private string strNewIpAddrField;
        
        /// <summary>
        /// The text is passed through as is. Nothing here parses or validates it as an address, and
        /// a null value omits the element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string strNewIpAddr {
            get {
                return this.strNewIpAddrField;
            }
            set {
                this.strNewIpAddrField = value;
            }
        }
    }
}
