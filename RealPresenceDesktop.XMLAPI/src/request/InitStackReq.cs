/*
 * Defines the XML body of a stack-initialization request that carries one enum registration type.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class InitStackReq {
        
        private schema.RegType regTypeField;
        
        /// <summary>
        /// Renamed to an unqualified RegType element. An enum is always serialized, so an unset
        /// property sends the zero-valued member. On input, text that matches no member makes
        /// deserialization throw.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("RegType", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public schema.RegType regType {
            get {
                return this.regTypeField;
            }
            set {
                this.regTypeField = value;
            }
        }
    }
}
