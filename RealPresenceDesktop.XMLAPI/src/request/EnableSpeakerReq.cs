/*
 * Carries a speaker type, an enable flag, a duration and an early-media flag as unqualified
 * children of an EnableSpeakerReq root.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class EnableSpeakerReq {
        
        private schema.SpeakerType speakerTypeField;
        
        private bool enableField;
        
        private int durationField;
        
        private bool isEarlyMediaField;
        
        /// <summary>
        /// The element is named SpeakerType, after its type, while the other three children keep
        /// their lower-case property names.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("SpeakerType", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public schema.SpeakerType speakerType {
            get {
                return this.speakerTypeField;
            }
            set {
                this.speakerTypeField = value;
            }
        }
        
        /// <summary>
        /// enable, duration and isEarlyMedia are value types, so all three are always written; a
        /// caller that sets only speakerType sends enable false, duration 0 and isEarlyMedia false.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool enable {
            get {
                return this.enableField;
            }
            set {
                this.enableField = value;
            }
        }
        
        /// <summary>
        /// duration is an int passed through as set: this class does not fix a unit and does not
        /// reject zero or negative values.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int duration {
            get {
                return this.durationField;
            }
            set {
                this.durationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool isEarlyMedia {
            get {
                return this.isEarlyMediaField;
            }
            set {
                this.isEarlyMediaField = value;
            }
        }
    }
}
