/*
 * Defines the XML body of a registration-state notice carrying two enums and an optional failure
 * text. All three children are unqualified and serialized in declaration order.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// regFailReason is free text; the app uses it as an error table key when regState is Offline.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class RegStateChangedReq {
        
        private schema.CallType callTypeField;
        
        private schema.RegState regStateField;
        
        private string regFailReasonField;
        
        /// <summary>
        /// Renamed to CallType. Enums are always written, so the zero-valued member is sent if the
        /// caller sets only regState. Unknown text on input makes deserialization throw.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("CallType", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public schema.CallType callType {
            get {
                return this.callTypeField;
            }
            set {
                this.callTypeField = value;
            }
        }
        
        /// <summary>
        /// Renamed to RegState and always present for the same reason. It alone decides whether
        /// regFailReason is meant to be read.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("RegState", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public schema.RegState regState {
            get {
                return this.regStateField;
            }
            set {
                this.regStateField = value;
            }
        }
        
        /// <summary>
        /// Not tied to regState by the class itself: a reason can be set alongside any state, and a
        /// null reason simply drops the element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string regFailReason {
            get {
                return this.regFailReasonField;
            }
            set {
                this.regFailReasonField = value;
            }
        }
    }
}
