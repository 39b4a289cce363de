/*
 * Wraps a single ComponentId child under a ButtonClickReq root in the request namespace.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class ButtonClickReq {
        
        private schema.ComponentId componentIdField;
        
        /// <summary>
        /// The element is named ComponentId and sits in no namespace; a null componentId is left
        /// out, which leaves only an empty root.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ComponentId", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public schema.ComponentId componentId {
            get {
                return this.componentIdField;
            }
            set {
                this.componentIdField = value;
            }
        }
    }
}
