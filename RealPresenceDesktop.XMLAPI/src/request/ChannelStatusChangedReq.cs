/*
 * Sends one SvcVideoChannelParam block, in the schema namespace, as the only child of a
 * ChannelStatusChangedReq root.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class ChannelStatusChangedReq {
        
        private schema.SvcVideoChannelParam svcVideoChannelParamField;
        
        /// <summary>
        /// Reading the property creates an empty SvcVideoChannelParam when the field is null, so
        /// the getter never returns null and serialization always emits the element, possibly with
        /// default contents.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("SvcVideoChannelParam", Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public schema.SvcVideoChannelParam SvcVideoChannelParam {
            get {
                if ((this.svcVideoChannelParamField == null)) {
                    this.svcVideoChannelParamField = new schema.SvcVideoChannelParam();
                }
                return this.svcVideoChannelParamField;
            }
            set {
                this.svcVideoChannelParamField = value;
            }
        }
    }
}
