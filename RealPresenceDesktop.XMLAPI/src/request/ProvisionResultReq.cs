/*
 * Defines the XML body of a provisioning result that wraps one ProvisionSetting object from the
 * schema namespace.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// ProvisionSetting is null when the element is absent.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class ProvisionResultReq {
        
        private schema.ProvisionSetting provisionSettingField;
        
        /// <summary>
        /// A plain getter with no lazy creation, unlike IncomingCallReq. A null value round-trips
        /// as a missing element and reads back as null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ProvisionSetting", Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public schema.ProvisionSetting ProvisionSetting {
            get {
                return this.provisionSettingField;
            }
            set {
                this.provisionSettingField = value;
            }
        }
    }
}
