/*
 * Defines XmlSerializer data classes for calls: a call identifier, details of a remote terminal,
 * and the parameters used when answering. Each class is a plain set of private fields behind
 * get/set properties, with no logic or validation, so whatever the XML holds is stored as is.
 * Element names come from the property names unless an attribute gives one, and each property
 * fixes whether its element is qualified in the schema namespace.
 */
namespace RealPresenceDesktop.XMLAPI.schema {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// The Serializable attribute serves runtime serialization. XmlSerializer does not need it and
    /// maps these types through their public properties.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class Call {
        
        private string callIdField;
        
        /// <summary>
        /// callId is written and matched in the schema namespace. If the sender's element is
        /// unqualified, the serializer skips it as unknown and callId stays null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public string callId {
            get {
                return this.callIdField;
            }
            set {
                this.callIdField = value;
            }
        }
    }
    
    /// <summary>
    /// TerminalInfo mixes namespace forms: terminalId is qualified in the schema namespace while
    /// every other child is unqualified. Each form must match what the other side writes, or the
    /// mismatched element is skipped on read.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class TerminalInfo {
        
        private string terminalIdField;
        
        private string srcDisplayNameField;
        
        private string e164NumberField;
        
        private string h323AliasField;
        
        private string ipAddressField;
        
        private string sipAddressField;
        
        private bool isEarlyMediaField;
        
        private int callRateField;
        
        private CallType callTypeField;
        
        /// <summary>
        /// A null terminalId is left out of the output entirely rather than written as an empty
        /// element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public string terminalId {
            get {
                return this.terminalIdField;
            }
            set {
                this.terminalIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string srcDisplayName {
            get {
                return this.srcDisplayNameField;
            }
            set {
                this.srcDisplayNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string e164Number {
            get {
                return this.e164NumberField;
            }
            set {
                this.e164NumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string h323Alias {
            get {
                return this.h323AliasField;
            }
            set {
                this.h323AliasField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ipAddress {
            get {
                return this.ipAddressField;
            }
            set {
                this.ipAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string sipAddress {
            get {
                return this.sipAddressField;
            }
            set {
                this.sipAddressField = value;
            }
        }
        
        /// <summary>
        /// isEarlyMedia and callRate are value types with no matching Specified property, so the
        /// serializer always writes them. A missing element reads back as false or 0, and text that
        /// is not a valid integer, including one outside int range, makes deserialization of
        /// callRate fail.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool isEarlyMedia {
            get {
                return this.isEarlyMediaField;
            }
            set {
                this.isEarlyMediaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int callRate {
            get {
                return this.callRateField;
            }
            set {
                this.callRateField = value;
            }
        }
        
        /// <summary>
        /// The element name is set explicitly to CallType, capitalised unlike the property.
        /// Renaming the property therefore leaves the wire name unchanged, but editing this string
        /// changes it.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("CallType", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CallType callType {
            get {
                return this.callTypeField;
            }
            set {
                this.callTypeField = value;
            }
        }
    }
    
    /// <summary>
    /// All four AnswerParam members are unqualified children. Its string members keep whatever text
    /// arrives, with no check of format or length.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class AnswerParam {
        
        private string authTokenField;
        
        private string cryptoSuiteTypeField;
        
        private string srtpKeyField;
        
        private bool sutLiteEnableField;
        
        /// <summary>
        /// A null string is omitted from the output, while an empty string is written as an empty
        /// element and reads back as an empty string. The receiver can therefore tell the two
        /// apart.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string authToken {
            get {
                return this.authTokenField;
            }
            set {
                this.authTokenField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string cryptoSuiteType {
            get {
                return this.cryptoSuiteTypeField;
            }
            set {
                this.cryptoSuiteTypeField = value;
            }
        }
        
        /// <summary>
        /// SrtpKey and SutLiteEnable take their capitalised element names from the property names,
        /// not from the lower-case backing fields. Renaming either property changes the XML it
        /// reads and writes.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SrtpKey {
            get {
                return this.srtpKeyField;
            }
            set {
                this.srtpKeyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool SutLiteEnable {
            get {
                return this.sutLiteEnableField;
            }
            set {
                this.sutLiteEnableField = value;
            }
        }
    }
    
    /// <summary>
    /// No caller reads or writes a member of it; the element is carried whole.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class CallParameters {
    }
}
