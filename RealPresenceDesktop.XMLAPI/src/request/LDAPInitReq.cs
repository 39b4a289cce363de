/*
 * Defines the XML body of a request that wraps one LdapConfig object, placed in the schema
 * namespace.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class LDAPInitReq {
        
        private schema.LdapConfig ldapConfigField;
        
        /// <summary>
        /// There is no lazy creation here, unlike IncomingCallReq: the getter can return null. When
        /// the value is null, the LdapConfig element is omitted from the output.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("LdapConfig", Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public schema.LdapConfig LdapConfig {
            get {
                return this.ldapConfigField;
            }
            set {
                this.ldapConfigField = value;
            }
        }
    }
}
