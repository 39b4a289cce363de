/*
 * Pairs a WindowId element with a title string under an AttachWindowReq root; both children are
 * unqualified and carry no namespace.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class AttachWindowReq {
        
        private schema.WindowId windowIdField;
        
        private string titleField;
        
        /// <summary>
        /// There is no lazy creation here, so an unset windowId stays null and XmlSerializer omits
        /// its element, as it does for a null title.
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
    }
}
