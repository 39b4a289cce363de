/*
 * Gathers six values, a call identifier, an address with its type, a rate, a call type and a call
 * mode, into children of a DialTerminalReq root; only callId is in the schema namespace and the
 * other five are unqualified.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class DialTerminalReq {
        
        private string callIdField;
        
        private string addressField;
        
        private schema.AddressType addressTypeField;
        
        private int rateField;
        
        private schema.CallType callTypeField;
        
        private schema.CallMode callModeField;
        
        /// <summary>
        /// A null callId drops this element entirely rather than writing an empty one; the same
        /// holds for a null address below.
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
        
        /// <summary>
        /// AddressType, CallType and CallMode are written under these capitalised names, while
        /// address and rate keep their lower-case property names, so element names here do not
        /// follow one pattern.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("AddressType", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public schema.AddressType addressType {
            get {
                return this.addressTypeField;
            }
            set {
                this.addressTypeField = value;
            }
        }
        
        /// <summary>
        /// As an int, rate has no unset state: an instance built without setting it sends rate 0,
        /// and a message with no rate element reads back as 0 too.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int rate {
            get {
                return this.rateField;
            }
            set {
                this.rateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CallType", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public schema.CallType callType {
            get {
                return this.callTypeField;
            }
            set {
                this.callTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CallMode", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public schema.CallMode callMode {
            get {
                return this.callModeField;
            }
            set {
                this.callModeField = value;
            }
        }
    }
}
