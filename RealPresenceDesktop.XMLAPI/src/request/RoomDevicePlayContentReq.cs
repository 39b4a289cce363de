/*
 * Defines the XML body of a play-content request made of two unqualified strings, contentId then
 * contentType.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Plays content on the connected room system: a monitor (contentId its index) or an application window (its handle); contentType names which.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class RoomDevicePlayContentReq {
        
        private string contentIdField;
        
        private string contentTypeField;
        
        /// <summary>
        /// Kept as a string even when it holds a monitor index. For example, index 2 is sent as the
        /// text 2, and the receiver must parse it.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string contentId {
            get {
                return this.contentIdField;
            }
            set {
                this.contentIdField = value;
            }
        }
        
        /// <summary>
        /// Nothing here ties contentType to contentId or restricts its values. A null value omits
        /// the element and leaves the kind unstated.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string contentType {
            get {
                return this.contentTypeField;
            }
            set {
                this.contentTypeField = value;
            }
        }
    }
}
