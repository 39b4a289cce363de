/*
 * Carries an error code, a pattern string and any number of DirectoryContact entries as children
 * of a ContactsResultNotifyReq root; only the contacts are in the schema namespace.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class ContactsResultNotifyReq {
        
        private schema.DirectoryServiceErrorCode errCodeField;
        
        private string patternField;
        
        private schema.DirectoryContact[] directoryContactField;
        
        /// <summary>
        /// The property is errCode but the element is DirectoryServiceErrorCode, unqualified, so a
        /// reader must match the element name given here, not the property name.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("DirectoryServiceErrorCode", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public schema.DirectoryServiceErrorCode errCode {
            get {
                return this.errCodeField;
            }
            set {
                this.errCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string pattern {
            get {
                return this.patternField;
            }
            set {
                this.patternField = value;
            }
        }
        
        /// <summary>
        /// Every entry in the array is written as its own DirectoryContact element, with no
        /// enclosing list element, and a null or empty array produces none.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("DirectoryContact", Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public schema.DirectoryContact[] DirectoryContact {
            get {
                return this.directoryContactField;
            }
            set {
                this.directoryContactField = value;
            }
        }
    }
}
