/*
 * Describes a message whose root ActiveMonitorControlReq, in the request namespace, holds one
 * integer intervalTime element; XmlSerializer writes and reads it.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class ActiveMonitorControlReq {
        
        private int intervalTimeField;
        
        /// <summary>
        /// Being an int, intervalTime is always written, as 0 when never set, and Unqualified puts
        /// the element in no namespace.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int intervalTime {
            get {
                return this.intervalTimeField;
            }
            set {
                this.intervalTimeField = value;
            }
        }
    }
}
