/*
 * Defines request messages as plain classes that XmlSerializer turns into XML documents and reads
 * back from them. Each class becomes a root element named after the class, in the request
 * namespace. The classes only hold values: setters store what they are given and getters return
 * it, except the getters of nested schema objects, which build a default instance on first read
 * and so never return null. Throughout, terminalId and those lazily created nested objects are
 * qualified with the schema namespace, while every other child element is unqualified and carries
 * no namespace. Nothing here checks values, and the classes share no state.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Root element SendContentReq in the request namespace. AnonymousType keeps the class from
    /// appearing as a named type in a generated schema. IsNullable=false means a null root object
    /// is not written as an xsi:nil element.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SendContentReq {
        
        /// <summary>
        /// A null value here leaves the terminalId element out of the output, because string
        /// elements are not nillable by default and the serializer skips null members.
        /// </summary>
        private string terminalIdField;
        
        /// <summary>
        /// A bool member is always written, so a request built without touching this flag still
        /// goes out with isZoomContent set to false.
        /// </summary>
        private bool isZoomContentField;
        
        private string monitorNameField;
        
        private string windowIDsField;
        
        /// <summary>
        /// Qualified with the schema namespace, unlike its siblings. A reader must match both the
        /// name terminalId and that namespace. Otherwise the element is treated as unknown, and the
        /// property stays null after Deserialize.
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
        
        /// <summary>
        /// Unqualified, so the element is written with no namespace rather than inheriting the
        /// request namespace of the root. On reading, text such as true, false, 1 or 0 parses, and
        /// other text makes Deserialize throw InvalidOperationException.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool isZoomContent {
            get {
                return this.isZoomContentField;
            }
            set {
                this.isZoomContentField = value;
            }
        }
        
        /// <summary>
        /// Stored and written as given. A null value drops the element, while an empty string still
        /// writes an empty monitorName element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string monitorName {
            get {
                return this.monitorNameField;
            }
            set {
                this.monitorNameField = value;
            }
        }
        
        /// <summary>
        /// Carried as one plain string. Any list structure inside it is neither split nor checked
        /// here, so the receiver sees exactly the text the caller set.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string windowIDs {
            get {
                return this.windowIDsField;
            }
            set {
                this.windowIDsField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SendDTMFKeyReq, carrying one key value and the target terminal. It is built the
    /// same way as the other request roots in this namespace.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SendDTMFKeyReq {
        
        /// <summary>
        /// The XML name of this value comes from the attribute on the property, DTMFKey, not from
        /// this field's name.
        /// </summary>
        private RealPresenceDesktop.XMLAPI.schema.DTMFKey dtmfKeyField;
        
        private string terminalIdField;
        
        /// <summary>
        /// The explicit element name makes the output DTMFKey while the property keeps the name
        /// dtmfKey. Renaming the property leaves the XML unchanged, but editing this string changes
        /// the wire format that readers must match.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("DTMFKey", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RealPresenceDesktop.XMLAPI.schema.DTMFKey dtmfKey {
            get {
                return this.dtmfKeyField;
            }
            set {
                this.dtmfKeyField = value;
            }
        }
        
        /// <summary>
        /// Same schema-qualified terminalId as in the other requests. Null omits it.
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
    }
    
    /// <summary>
    /// Root element SendFECCKeyReq, pairing a key with an action for one terminal. Both are written
    /// under names set explicitly on their properties.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SendFECCKeyReq {
        
        /// <summary>
        /// Null drops the schema-qualified terminalId element from the output.
        /// </summary>
        private string terminalIdField;
        
        private RealPresenceDesktop.XMLAPI.schema.FECCKey feccKeyField;
        
        private RealPresenceDesktop.XMLAPI.schema.FECCAction feccActionField;
        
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
        /// Written as the unqualified element FECCKey. The property name feccKey plays no part in
        /// the XML.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("FECCKey", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RealPresenceDesktop.XMLAPI.schema.FECCKey feccKey {
            get {
                return this.feccKeyField;
            }
            set {
                this.feccKeyField = value;
            }
        }
        
        /// <summary>
        /// Written as the unqualified element FECCAction, independent of the property name.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("FECCAction", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RealPresenceDesktop.XMLAPI.schema.FECCAction feccAction {
            get {
                return this.feccActionField;
            }
            set {
                this.feccActionField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SendTXResolutionToUIReq, carrying a terminal id and a resolution value.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SendTXResolutionToUIReq {
        
        private string terminalIdField;
        
        /// <summary>
        /// The resolution is kept as free text. Its format is not parsed or validated, so the
        /// serializer sends any string unchanged.
        /// </summary>
        private string resolutionField;
        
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
        /// Unqualified element named resolution. A null value omits it.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string resolution {
            get {
                return this.resolutionField;
            }
            set {
                this.resolutionField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetAlertAudioOutputReq. Its body has the same shape as SetAudioOutputReq, and
    /// only the root name tells the two apart. The Serializable attribute also lets runtime
    /// formatters copy the private fields, where the nested object exists only once the getter has
    /// run.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetAlertAudioOutputReq {
        
        /// <summary>
        /// The field is named audioOutputField, but the XML element name comes from the property,
        /// AudioOutputDevice.
        /// </summary>
        private RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice audioOutputField;
        
        /// <summary>
        /// Reading never yields null. The first get stores a default-constructed AudioOutputDevice,
        /// so the element is always written, even when the caller filled nothing in. After setting
        /// null, the next read creates a fresh default object rather than returning any earlier
        /// one.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice AudioOutputDevice {
            get {
                if ((this.audioOutputField == null)) {
                    this.audioOutputField = new RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice();
                }
                return this.audioOutputField;
            }
            set {
                this.audioOutputField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetAudioInputReq, wrapping one input device object in the schema namespace.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetAudioInputReq {
        
        private RealPresenceDesktop.XMLAPI.schema.AudioInputDevice audioInputField;
        
        /// <summary>
        /// Created on first read, like the other nested objects in these requests. Serializing a
        /// new SetAudioInputReq therefore emits an AudioInputDevice element built from default
        /// values.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public RealPresenceDesktop.XMLAPI.schema.AudioInputDevice AudioInputDevice {
            get {
                if ((this.audioInputField == null)) {
                    this.audioInputField = new RealPresenceDesktop.XMLAPI.schema.AudioInputDevice();
                }
                return this.audioInputField;
            }
            set {
                this.audioInputField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetAudioOnlyFlagReq, pairing a terminal id with one boolean.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetAudioOnlyFlagReq {
        
        private string terminalIdField;
        
        /// <summary>
        /// Defaults to false and is always written, so an untouched request still states flag=false
        /// explicitly.
        /// </summary>
        private bool flagField;
        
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
        /// Unqualified flag element. If it is missing when reading, the property stays false.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool flag {
            get {
                return this.flagField;
            }
            set {
                this.flagField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetAudioOutputReq. Its body matches SetAlertAudioOutputReq, so code choosing
    /// between them must pick the class and not just fill the device.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetAudioOutputReq {
        
        private RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice audioOutputField;
        
        /// <summary>
        /// Lazily created on first get, so this element is never omitted from the output.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice AudioOutputDevice {
            get {
                if ((this.audioOutputField == null)) {
                    this.audioOutputField = new RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice();
                }
                return this.audioOutputField;
            }
            set {
                this.audioOutputField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetAudioPropertiesReq, whose whole payload is one string.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetAudioPropertiesReq {
        
        /// <summary>
        /// The properties text is opaque here. No structure is parsed out of it or checked.
        /// </summary>
        private string propertiesField;
        
        /// <summary>
        /// Unqualified element. A null string drops it, leaving an empty root element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string properties {
            get {
                return this.propertiesField;
            }
            set {
                this.propertiesField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetCallParametersReq, wrapping one CallParameters object.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetCallParametersReq {
        
        private RealPresenceDesktop.XMLAPI.schema.CallParameters callParametersField;
        
        /// <summary>
        /// Lazily created, so a new request serializes with a default CallParameters element
        /// instead of omitting it.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public RealPresenceDesktop.XMLAPI.schema.CallParameters CallParameters {
            get {
                if ((this.callParametersField == null)) {
                    this.callParametersField = new RealPresenceDesktop.XMLAPI.schema.CallParameters();
                }
                return this.callParametersField;
            }
            set {
                this.callParametersField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetCallSettingsReq, pairing a setting selector with a string value.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetCallSettingsReq {
        
        /// <summary>
        /// Serialized under the explicit name CallSettingsType, not under this field's name.
        /// </summary>
        private RealPresenceDesktop.XMLAPI.schema.CallSettingsType callSettingsTypeField;
        
        private string valueField;
        
        /// <summary>
        /// The element name CallSettingsType is fixed by the attribute. The property is named
        /// callSettingsType.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("CallSettingsType", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RealPresenceDesktop.XMLAPI.schema.CallSettingsType callSettingsType {
            get {
                return this.callSettingsTypeField;
            }
            set {
                this.callSettingsTypeField = value;
            }
        }
        
        /// <summary>
        /// The property is called value. Inside its setter, the bare word value is the implicit
        /// setter parameter, which is why the backing field is written through this.valueField.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetCameraPropertiesReq. It has the same single-string shape as
    /// SetAudioPropertiesReq under a different root name.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetCameraPropertiesReq {
        
        private string propertiesField;
        
        /// <summary>
        /// Unqualified, opaque text, sent as given. Null omits the element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string properties {
            get {
                return this.propertiesField;
            }
            set {
                this.propertiesField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetConfigContentReq, carrying XML as a string.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetConfigContentReq {
        
        private string xmlField;
        
        /// <summary>
        /// The serializer escapes markup characters in this string, so a value such as &lt;a/&gt;
        /// travels as the text &amp;lt;a/&amp;gt; inside the xml element, not as child elements.
        /// Reading it back restores the original text.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string xml {
            get {
                return this.xmlField;
            }
            set {
                this.xmlField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetConfigFilePathReq, carrying one path string.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetConfigFilePathReq {
        
        private string pathField;
        
        /// <summary>
        /// The path is neither checked nor normalized here. It goes out exactly as set, and null
        /// omits it.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string path {
            get {
                return this.pathField;
            }
            set {
                this.pathField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetContentPageReq, combining a page number, a zoom factor and a rectangle
    /// object.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetContentPageReq {
        
        /// <summary>
        /// An int defaults to 0 and is always written, so an unset page goes out as pageNumber 0.
        /// </summary>
        private int pageNumberField;
        
        /// <summary>
        /// A float is written in invariant format regardless of the current culture, for example
        /// 1.5 rather than 1,5. An unset zoom goes out as 0.
        /// </summary>
        private float zoomField;
        
        private RealPresenceDesktop.XMLAPI.schema.ContentRect contentRectField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int pageNumber {
            get {
                return this.pageNumberField;
            }
            set {
                this.pageNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float zoom {
            get {
                return this.zoomField;
            }
            set {
                this.zoomField = value;
            }
        }
        
        /// <summary>
        /// Lazily created, so the ContentRect element, qualified with the schema namespace, appears
        /// even when the caller set only the page and zoom.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public RealPresenceDesktop.XMLAPI.schema.ContentRect ContentRect {
            get {
                if ((this.contentRectField == null)) {
                    this.contentRectField = new RealPresenceDesktop.XMLAPI.schema.ContentRect();
                }
                return this.contentRectField;
            }
            set {
                this.contentRectField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetContentStatusReq, pairing a terminal id with a status value.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetContentStatusReq {
        
        private string terminalIdField;
        
        private RealPresenceDesktop.XMLAPI.schema.ContentStatus contentStatusField;
        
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
        /// Written as the unqualified element ContentStatus, a name set by the attribute rather
        /// than by the property.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ContentStatus", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RealPresenceDesktop.XMLAPI.schema.ContentStatus contentStatus {
            get {
                return this.contentStatusField;
            }
            set {
                this.contentStatusField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetControlLogLevelReq. It has the same body as SetMPLogLevelReq, and only the
    /// root name distinguishes them.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetControlLogLevelReq {
        
        private RealPresenceDesktop.XMLAPI.schema.LogLevel logLevelField;
        
        /// <summary>
        /// Serialized as the unqualified element LogLevel.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("LogLevel", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RealPresenceDesktop.XMLAPI.schema.LogLevel logLevel {
            get {
                return this.logLevelField;
            }
            set {
                this.logLevelField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetDBAEnableReq, with one boolean. SetQosEnableReq has the same shape.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetDBAEnableReq {
        
        private bool enableField;
        
        /// <summary>
        /// Always written, so an untouched request sends enable=false rather than omitting the
        /// element.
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
    }
    
    /// <summary>
    /// Root element SetFeccFlag2UIReq, pairing a terminal id with a boolean named bFlag.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetFeccFlag2UIReq {
        
        private string terminalIdField;
        
        private bool bFlagField;
        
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
        /// Unqualified and always present in the output. A missing element on input leaves it
        /// false.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool bFlag {
            get {
                return this.bFlagField;
            }
            set {
                this.bFlagField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetFullScreenReq, naming a window and a full-screen flag.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetFullScreenReq {
        
        private RealPresenceDesktop.XMLAPI.schema.WindowId windowIdField;
        
        private bool fullScreenField;
        
        /// <summary>
        /// Written as the unqualified element WindowId.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("WindowId", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RealPresenceDesktop.XMLAPI.schema.WindowId windowId {
            get {
                return this.windowIdField;
            }
            set {
                this.windowIdField = value;
            }
        }
        
        /// <summary>
        /// Always written. false is sent explicitly when the caller did not set it.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool fullScreen {
            get {
                return this.fullScreenField;
            }
            set {
                this.fullScreenField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetMonitorSettingsReq, holding one settings object and two optional video
    /// adjustments.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetMonitorSettingsReq {
        
        private RealPresenceDesktop.XMLAPI.schema.MonitorSettings monitorSettingsField;
        
        private RealPresenceDesktop.XMLAPI.schema.MonitorVideoAdjustment peopleVideoField;
        
        private RealPresenceDesktop.XMLAPI.schema.MonitorVideoAdjustment contentVideoField;
        
        /// <summary>
        /// Lazily created, so MonitorSettings is always written, qualified with the schema
        /// namespace.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public RealPresenceDesktop.XMLAPI.schema.MonitorSettings MonitorSettings {
            get {
                if ((this.monitorSettingsField == null)) {
                    this.monitorSettingsField = new RealPresenceDesktop.XMLAPI.schema.MonitorSettings();
                }
                return this.monitorSettingsField;
            }
            set {
                this.monitorSettingsField = value;
            }
        }
        
        /// <summary>
        /// peopleVideo and contentVideo are both MonitorVideoAdjustment values, written under their
        /// own element names.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RealPresenceDesktop.XMLAPI.schema.MonitorVideoAdjustment peopleVideo {
            // Unlike MonitorSettings, this getter and the contentVideo getter return whatever was
            // stored. A request that sets neither writes only the MonitorSettings element.
            get {
                return this.peopleVideoField;
            }
            set {
                this.peopleVideoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RealPresenceDesktop.XMLAPI.schema.MonitorVideoAdjustment contentVideo {
            get {
                return this.contentVideoField;
            }
            set {
                this.contentVideoField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetMPLogLevelReq. It has the same body as SetControlLogLevelReq under a
    /// different root name.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetMPLogLevelReq {
        
        private RealPresenceDesktop.XMLAPI.schema.LogLevel logLevelField;
        
        /// <summary>
        /// Serialized as the unqualified element LogLevel.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("LogLevel", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RealPresenceDesktop.XMLAPI.schema.LogLevel logLevel {
            get {
                return this.logLevelField;
            }
            set {
                this.logLevelField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetPIPModeReq, with one boolean that is always written.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetPIPModeReq {
        
        private bool pipModeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool pipMode {
            get {
                return this.pipModeField;
            }
            set {
                this.pipModeField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetQosEnableReq. It has the same single enable flag as SetDBAEnableReq.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetQosEnableReq {
        
        private bool enableField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool enable {
            get {
                return this.enableField;
            }
            set {
                this.enableField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetQoSValueReq, wrapping one QoSStruct object.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetQoSValueReq {
        
        private RealPresenceDesktop.XMLAPI.schema.QoSStruct qoSStructField;
        
        /// <summary>
        /// Lazily created on first get, so the element is never missing from the output.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public RealPresenceDesktop.XMLAPI.schema.QoSStruct QoSStruct {
            get {
                if ((this.qoSStructField == null)) {
                    this.qoSStructField = new RealPresenceDesktop.XMLAPI.schema.QoSStruct();
                }
                return this.qoSStructField;
            }
            set {
                this.qoSStructField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetScreenSaverReq, with one boolean named bEnable.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetScreenSaverReq {
        
        private bool bEnableField;
        
        /// <summary>
        /// Always written, so an untouched request sends false.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool bEnable {
            get {
                return this.bEnableField;
            }
            set {
                this.bEnableField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetStatusReq, pairing a component id with a status value.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetStatusReq {
        
        private RealPresenceDesktop.XMLAPI.schema.ComponentId componentIdField;
        
        private RealPresenceDesktop.XMLAPI.schema.ComponentStatus componentStatusField;
        
        /// <summary>
        /// Written as the unqualified element ComponentId. SetTextReq and SetValueReq use the same
        /// element name.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ComponentId", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RealPresenceDesktop.XMLAPI.schema.ComponentId componentId {
            get {
                return this.componentIdField;
            }
            set {
                this.componentIdField = value;
            }
        }
        
        /// <summary>
        /// Written as the unqualified element ComponentStatus.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ComponentStatus", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RealPresenceDesktop.XMLAPI.schema.ComponentStatus componentStatus {
            get {
                return this.componentStatusField;
            }
            set {
                this.componentStatusField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetTextReq, pairing a component id with free text.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetTextReq {
        
        private RealPresenceDesktop.XMLAPI.schema.ComponentId componentIdField;
        
        private string textField;
        
        [System.Xml.Serialization.XmlElementAttribute("ComponentId", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RealPresenceDesktop.XMLAPI.schema.ComponentId componentId {
            get {
                return this.componentIdField;
            }
            set {
                this.componentIdField = value;
            }
        }
        
        /// <summary>
        /// A null text drops the element, while an empty string writes an empty text element. A
        /// receiver can tell the two apart.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetValueReq, pairing a component id with an integer.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetValueReq {
        
        private RealPresenceDesktop.XMLAPI.schema.ComponentId componentIdField;
        
        private int valueField;
        
        [System.Xml.Serialization.XmlElementAttribute("ComponentId", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RealPresenceDesktop.XMLAPI.schema.ComponentId componentId {
            get {
                return this.componentIdField;
            }
            set {
                this.componentIdField = value;
            }
        }
        
        /// <summary>
        /// Always written, with 0 when unset. On input, text that is not an integer makes
        /// Deserialize throw InvalidOperationException.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetVideoInputReq, wrapping one video input device object.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetVideoInputReq {
        
        private RealPresenceDesktop.XMLAPI.schema.VideoInputDevice videoInputField;
        
        /// <summary>
        /// Lazily created, so a default VideoInputDevice element is written even when the caller
        /// filled none of it.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public RealPresenceDesktop.XMLAPI.schema.VideoInputDevice VideoInputDevice {
            get {
                if ((this.videoInputField == null)) {
                    this.videoInputField = new RealPresenceDesktop.XMLAPI.schema.VideoInputDevice();
                }
                return this.videoInputField;
            }
            set {
                this.videoInputField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetVideoLayoutReq, wrapping one LayoutUnit object.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetVideoLayoutReq {
        
        private RealPresenceDesktop.XMLAPI.schema.LayoutUnit layoutUnitField;
        
        /// <summary>
        /// Created on first read. Replacing it through the setter discards the earlier instance,
        /// and null is replaced by a new default on the next get.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public RealPresenceDesktop.XMLAPI.schema.LayoutUnit LayoutUnit {
            get {
                if ((this.layoutUnitField == null)) {
                    this.layoutUnitField = new RealPresenceDesktop.XMLAPI.schema.LayoutUnit();
                }
                return this.layoutUnitField;
            }
            set {
                this.layoutUnitField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetVolumeReq, with one integer volume.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetVolumeReq {
        
        private int volumeField;
        
        /// <summary>
        /// No range is enforced. Values such as -5 or 1000 are serialized as given, and an unset
        /// volume goes out as 0.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int volume {
            get {
                return this.volumeField;
            }
            set {
                this.volumeField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetWindowHandleReq, naming a window, a terminal and a handle passed as text.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetWindowHandleReq {
        
        private RealPresenceDesktop.XMLAPI.schema.WindowId windowIdField;
        
        private string terminalIdField;
        
        /// <summary>
        /// Held as a string. Nothing here encodes or decodes it, so the caller must store text
        /// already in the expected form.
        /// </summary>
        private string base64HandleField;
        
        /// <summary>
        /// Written as the unqualified element WindowId.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("WindowId", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RealPresenceDesktop.XMLAPI.schema.WindowId windowId {
            get {
                return this.windowIdField;
            }
            set {
                this.windowIdField = value;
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
        /// Unqualified element base64Handle. Null omits it.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string base64Handle {
            get {
                return this.base64HandleField;
            }
            set {
                this.base64HandleField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element SetWindowStateReq, pairing a window id with a state value.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SetWindowStateReq {
        
        private RealPresenceDesktop.XMLAPI.schema.WindowId windowIdField;
        
        private RealPresenceDesktop.XMLAPI.schema.WindowState windowStateField;
        
        [System.Xml.Serialization.XmlElementAttribute("WindowId", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RealPresenceDesktop.XMLAPI.schema.WindowId windowId {
            get {
                return this.windowIdField;
            }
            set {
                this.windowIdField = value;
            }
        }
        
        /// <summary>
        /// Written as the unqualified element WindowState.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("WindowState", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RealPresenceDesktop.XMLAPI.schema.WindowState windowState {
            get {
                return this.windowStateField;
            }
            set {
                this.windowStateField = value;
            }
        }
    }
    
    /// <summary>
    /// Root element ShowCameraConfigurationReq with no members. It serializes as an empty root
    /// element in the request namespace, and reading it requires only that the root name and
    /// namespace match.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class ShowCameraConfigurationReq {
    }
    
    /// <summary>
    /// Root element ShowNoVideoPictureReq, carrying only a terminal id.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class ShowNoVideoPictureReq {
        
        private string terminalIdField;
        
        /// <summary>
        /// Schema-qualified terminalId. If it is null, the root element is written empty.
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
    }
}
