/*
 * Holds an answer message for XmlSerializer: two identifier strings, a call mode and an answer
 * parameter block become child elements of an AnswerTerminalReq root in the request namespace.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// callId and terminalId sit in the schema namespace, not the request namespace of the
    /// root, so a reader must match them there.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class AnswerTerminalReq {
        
        private string callIdField;
        
        private string terminalIdField;
        
        private schema.CallMode callModeField;
        
        private schema.AnswerParam answerParamField;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public string callId {
            get {
                return this.callIdField;
            }
            set {
                this.callIdField = value;
            }
        }
        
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
        /// The element is named CallMode rather than callMode and lies in no namespace, so its name
        /// and its form both differ from the two identifier elements above.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("CallMode", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public schema.CallMode callMode {
            get {
                return this.callModeField;
            }
            set {
                this.callModeField = value;
            }
        }
        
        /// <summary>
        /// The getter makes an empty AnswerParam on first read, so it never returns null and
        /// serializing always writes an AnswerParam element, even when no caller set one; assigning
        /// null only means the next read builds a fresh empty one.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public schema.AnswerParam AnswerParam {
            get {
                if ((this.answerParamField == null)) {
                    this.answerParamField = new schema.AnswerParam();
                }
                return this.answerParamField;
            }
            set {
                this.answerParamField = value;
            }
        }
    }
}
