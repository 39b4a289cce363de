/*
 * Sends one GdsConfig block, in the schema namespace, as the only child of a GDSInitReq root.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class GDSInitReq {
        
        private schema.GdsConfig gdsConfigField;
        
        /// <summary>
        /// The getter fills a null field with a new GdsConfig, so it never returns null and
        /// serializing always writes a GdsConfig element, with default contents if no caller filled
        /// it.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("GdsConfig", Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public schema.GdsConfig GdsConfig {
            get {
                if ((this.gdsConfigField == null)) {
                    this.gdsConfigField = new schema.GdsConfig();
                }
                return this.gdsConfigField;
            }
            set {
                this.gdsConfigField = value;
            }
        }
    }
}
