/*
 * Defines XmlSerializer data classes for audio input, audio output and video input devices,
 * monitors and room systems, plus a result enumeration for room system requests. The three device
 * classes share the same id and name shape but are separate types, so an array of one kind cannot
 * hold another. Every child element is unqualified, and no class checks or converts its values.
 */
namespace RealPresenceDesktop.XMLAPI.schema {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// AudioInputDevice, AudioOutputDevice and VideoInputDevice have identical members, but each
    /// XML type takes its name from its own class. The schema types therefore stay distinct even
    /// though their content matches.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class AudioInputDevice {
        
        private string idField;
        
        private string nameField;
        
        /// <summary>
        /// id and name are stored as plain strings with no parsing. An element missing from the XML
        /// leaves the property null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class AudioOutputDevice {
        
        private string idField;
        
        private string nameField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class VideoInputDevice {
        
        private string idField;
        
        private string nameField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
    
    /// <summary>
    /// Monitor carries a single string, monitorName. An absent element leaves it null.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class Monitor {
        
        private string monitorNameField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string monitorName {
            get {
                return this.monitorNameField;
            }
            set {
                this.monitorNameField = value;
            }
        }
    }
    
    /// <summary>
    /// A room system found by room device detection: its name, address and signal strength.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class RoomDevice {
        
        private string nameField;
        
        private string addressField;
        
        private int signalField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
        
        /// <summary>
        /// signal is an int with no Specified companion, so it is always written and a missing
        /// element reads as 0. A reported 0 and an absent reading therefore look the same, and
        /// non-integer text makes deserialization fail.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int signal {
            get {
                return this.signalField;
            }
            set {
                this.signalField = value;
            }
        }
    }
    
    /// <summary>
    /// The outcome of a request to a room system: done, refused for its password, or not reached.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum RoomDeviceResult {
        /// <summary>
        /// Enum members serialize as their names, so the wire text is exactly OK, INVALID_PASSWORD
        /// or CONNECTION_FAILED. Renaming a member changes the XML, and text matching no member
        /// makes deserialization fail. OK is the first member and has value 0, so a default
        /// RoomDeviceResult reads as OK.
        /// </summary>
        OK,
        INVALID_PASSWORD,
        CONNECTION_FAILED,
    }
}
