/*
 * Pairs a terminalId string in the schema namespace with an unqualified boolean muted under a
 * FarSiteMuteStatusChangedReq root.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class FarSiteMuteStatusChangedReq {
        
        private string terminalIdField;
        
        private bool mutedField;
        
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
        /// muted is always written, so an instance where only terminalId was set reports muted
        /// false; FarSiteMuteChangedReq carries an int status in its place.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool muted {
            get {
                return this.mutedField;
            }
            set {
                this.mutedField = value;
            }
        }
    }
}
