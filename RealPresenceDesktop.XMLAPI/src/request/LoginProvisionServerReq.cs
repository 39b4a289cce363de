/*
 * Defines the XML body of a login request that wraps one LoginInfo object from the schema
 * namespace.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class LoginProvisionServerReq {
        
        private schema.LoginInfo loginInfoField;
        
        /// <summary>
        /// A plain getter, so the value is null until it is assigned or deserialized. A null value
        /// means no LoginInfo element is written.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("LoginInfo", Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public schema.LoginInfo LoginInfo {
            get {
                return this.loginInfoField;
            }
            set {
                this.loginInfoField = value;
            }
        }
    }
}
