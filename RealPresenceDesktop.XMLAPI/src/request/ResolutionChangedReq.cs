/*
 * Defines the XML body of a resolution change for one window: an enum window id plus integer width
 * and height. Children are unqualified and ordered WindowId, width, height.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class ResolutionChangedReq {
        
        private schema.WindowId windowIdField;
        
        private int widthField;
        
        private int heightField;
        
        /// <summary>
        /// Renamed to WindowId. Always written, so an unset value sends the enum's zero-valued
        /// member.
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
        
        /// <summary>
        /// No range is enforced here; zero or negative values pass straight through. For example,
        /// width 1280 is written as the element text 1280.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }
        
        /// <summary>
        /// Paired with width and never validated against it. An unset height is sent as 0, so a
        /// half-filled request reports a 0-high window.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int height {
            get {
                return this.heightField;
            }
            set {
                this.heightField = value;
            }
        }
    }
}
