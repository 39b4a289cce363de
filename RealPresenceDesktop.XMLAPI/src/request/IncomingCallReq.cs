/*
 * Defines the XML body of an incoming-call notice that pairs a Call with a TerminalInfo. Both
 * getters create an empty child on first read, so neither property ever returns null.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Same Call and TerminalInfo children as TerminalStatusChangedReq, both in the schema namespace.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class IncomingCallReq {
        
        private schema.Call callField;
        
        private schema.TerminalInfo terminalInfoField;
        
        /// <summary>
        /// The serializer reads through this getter. As a result, a Call element is written even
        /// when no Call was ever assigned, holding whatever an empty schema.Call serializes to.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Call", Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public schema.Call Call {
            get {
                // Setting the property to null does not stick: the next read replaces it with a
                // fresh empty instance.
                if ((this.callField == null)) {
                    this.callField = new schema.Call();
                }
                return this.callField;
            }
            set {
                this.callField = value;
            }
        }
        
        /// <summary>
        /// Follows the same lazy pattern as Call. Code that needs to detect a missing TerminalInfo
        /// cannot use a null check; it must inspect the instance's contents instead.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("TerminalInfo", Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public schema.TerminalInfo TerminalInfo {
            get {
                if ((this.terminalInfoField == null)) {
                    this.terminalInfoField = new schema.TerminalInfo();
                }
                return this.terminalInfoField;
            }
            set {
                this.terminalInfoField = value;
            }
        }
    }
}
