/*
 * Collects five strings, a product name, a server, a protocol, a URL path and input data, as
 * unqualified children of a DoProvisioningReq root, with no namespace on any child.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class DoProvisioningReq {
        
        private string productNameField;
        
        private string serverField;
        
        private string protocolField;
        
        private string urlPathField;
        
        private string inDataField;
        
        /// <summary>
        /// Any of the five strings left null is simply absent from the serialized message, so a
        /// receiver sees fewer elements rather than empty ones.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string productName {
            get {
                return this.productNameField;
            }
            set {
                this.productNameField = value;
            }
        }
        
        /// <summary>
        /// server, protocol and urlPath are kept as separate strings; nothing here joins or
        /// validates them, so each is sent exactly as set.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string server {
            get {
                return this.serverField;
            }
            set {
                this.serverField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string protocol {
            get {
                return this.protocolField;
            }
            set {
                this.protocolField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string urlPath {
            get {
                return this.urlPathField;
            }
            set {
                this.urlPathField = value;
            }
        }
        
        /// <summary>
        /// inData is written as element text, so XmlSerializer escapes markup characters such as
        /// less-than and ampersand instead of embedding them raw, and reading back restores the
        /// original string.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string inData {
            get {
                return this.inDataField;
            }
            set {
                this.inDataField = value;
            }
        }
    }
}
