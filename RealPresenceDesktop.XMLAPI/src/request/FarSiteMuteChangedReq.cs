/*
 * Pairs a terminalId string in the schema namespace with an unqualified integer status under a
 * FarSiteMuteChangedReq root.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class FarSiteMuteChangedReq {
        
        private string terminalIdField;
        
        private int statusField;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public string terminalId {
            get {
                return this.terminalIdField;
            }
            set {
                this.terminalIdField = value;
            }
        }
        
        /// <summary>
        /// status is an int, not a bool as in FarSiteMuteStatusChangedReq; any integer is accepted
        /// and 0 is written when it is never set.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
    }
}
