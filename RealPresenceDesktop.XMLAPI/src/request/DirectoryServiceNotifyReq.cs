/*
 * Carries two values, an operation type and an error code, each as an unqualified element named
 * after its type, inside a DirectoryServiceNotifyReq root.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class DirectoryServiceNotifyReq {
        
        private schema.DirectoryServiceOperationType directoryServiceOperationTypeField;
        
        private schema.DirectoryServiceErrorCode directoryServiceErrorCodeField;
        
        /// <summary>
        /// The element name is fixed by the string in the attribute, so renaming this property
        /// leaves the XML unchanged while changing that string breaks readers.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("DirectoryServiceOperationType", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public schema.DirectoryServiceOperationType directoryServiceOperationType {
            get {
                return this.directoryServiceOperationTypeField;
            }
            set {
                this.directoryServiceOperationTypeField = value;
            }
        }
        
        /// <summary>
        /// ContactsResultNotifyReq writes an element with this same name,
        /// DirectoryServiceErrorCode, so code reading either message can match it the same way.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("DirectoryServiceErrorCode", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public schema.DirectoryServiceErrorCode directoryServiceErrorCode {
            get {
                return this.directoryServiceErrorCodeField;
            }
            set {
                this.directoryServiceErrorCodeField = value;
            }
        }
    }
}
