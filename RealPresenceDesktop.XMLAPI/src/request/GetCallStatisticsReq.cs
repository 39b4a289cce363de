/*
 * Combines a callId in the schema namespace with an unqualified filter string under a
 * GetCallStatisticsReq root, so its two children sit in different namespaces.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class GetCallStatisticsReq {
        
        private string callIdField;
        
        private string filterField;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public string callId {
            get {
                return this.callIdField;
            }
            set {
                this.callIdField = value;
            }
        }
        
        /// <summary>
        /// filter is free text that this class neither parses nor checks; when null, no filter
        /// element is written and only callId remains.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string filter {
            get {
                return this.filterField;
            }
            set {
                this.filterField = value;
            }
        }
    }
}
