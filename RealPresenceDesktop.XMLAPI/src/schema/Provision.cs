/*
 * Defines, as classes that XmlSerializer maps to and from XML, the data of the provisioning
 * exchange: login details for the request, the provisioned settings with their four nested groups,
 * a software update notice and a licence status. Each class keeps private fields behind public
 * get/set properties, and XmlSerializer needs both those properties and the implicit parameterless
 * constructor. Child elements are unqualified and carry no namespace. The exceptions are the four
 * setting groups under ProvisionSetting, which are written in the schema namespace. There are no
 * methods and no state shared between objects.
 */
namespace RealPresenceDesktop.XMLAPI.schema {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Holds what a client sends to log in to a provisioning server. The int and enum members have
    /// no Specified companions, so they are always written: an unset port goes out as 0 and
    /// serverType as CMA, the only ServerType member. String members left null are left out of the
    /// XML.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class LoginInfo {
        
        private ServerType serverTypeField;
        
        private string serverAddressField;
        
        /// <summary>
        /// Port for serverAddress. A missing port element reads back as 0, and nothing here checks
        /// that the value lies in 0–65535.
        /// </summary>
        private int portField;
        
        private string deviceTypeField;
        
        private string modelField;
        
        private string serialNumberField;
        
        private string versionField;
        
        private string userNameField;
        
        /// <summary>
        /// Kept in memory as a plain string and written as element text; the serializer applies no
        /// encoding or masking to it.
        /// </summary>
        private string passwordField;
        
        /// <summary>
        /// The element is written and matched as ServerType, not as the property name, so renaming
        /// the property leaves the XML unchanged.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ServerType", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ServerType serverType {
            get {
                return this.serverTypeField;
            }
            set {
                this.serverTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string serverAddress {
            get {
                return this.serverAddressField;
            }
            set {
                this.serverAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int port {
            get {
                return this.portField;
            }
            set {
                this.portField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string deviceType {
            get {
                return this.deviceTypeField;
            }
            set {
                this.deviceTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string model {
            get {
                return this.modelField;
            }
            set {
                this.modelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string serialNumber {
            get {
                return this.serialNumberField;
            }
            set {
                this.serialNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string userName {
            get {
                return this.userNameField;
            }
            set {
                this.userNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
    }
    
    /// <summary>
    /// The four setting groups are created on first read, so a result without one reads as
    /// default values instead of null.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class ProvisionSetting {
        
        /// <summary>
        /// A reply without a ProvisionStatus element deserializes to OFFLINE, the first member, so
        /// an empty reply reads as offline rather than failing.
        /// </summary>
        private ProvisionStatus statusCodeField;
        
        private string systemNameField;
        
        private bool aesEncryptionField;
        
        /// <summary>
        /// Kept as the raw element text. Nothing here parses it as a date or time, so its format is
        /// whatever the sender wrote.
        /// </summary>
        private string expireTimeField;
        
        /// <summary>
        /// These four group fields stay null until their getter runs or a setter assigns them; all
        /// outside reads go through the lazy getters below.
        /// </summary>
        private H323Setting h323SettingField;
        
        private SIPSetting sIPSettingField;
        
        private CallSetting callSettingField;
        
        private LDAPSetting lDAPSettingField;
        
        /// <summary>
        /// The XML element is ProvisionStatus, not statusCode, so both serializing and
        /// deserializing use the attribute's name.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ProvisionStatus", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ProvisionStatus statusCode {
            get {
                return this.statusCodeField;
            }
            set {
                this.statusCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string systemName {
            get {
                return this.systemNameField;
            }
            set {
                this.systemNameField = value;
            }
        }
        
        /// <summary>
        /// Reads as false when the element is absent, the same as an explicit false.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool aesEncryption {
            get {
                return this.aesEncryptionField;
            }
            set {
                this.aesEncryptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string expireTime {
            get {
                return this.expireTimeField;
            }
            set {
                this.expireTimeField = value;
            }
        }
        
        /// <summary>
        /// Unlike the scalar members, this element is qualified with the schema namespace. An
        /// incoming H323Setting element without that namespace is not matched, so the group keeps
        /// its default values.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public H323Setting H323Setting {
            get {
                // Because the getter never returns null, XmlSerializer always finds a group to
                // write. An object that was never filled still serializes an H323Setting element,
                // with its bools as false and its ints as 0.
                if ((this.h323SettingField == null)) {
                    this.h323SettingField = new H323Setting();
                }
                return this.h323SettingField;
            }
            set {
                // Assigning null only clears the field until the next read. The getter then puts a
                // fresh default group in its place, so null cannot be kept here.
                this.h323SettingField = value;
            }
        }
        
        /// <summary>
        /// Works the same way as H323Setting. On a result whose XML lacked this element, reading
        /// SIPSetting returns an empty group with enableCall and enableRegistration both false.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public SIPSetting SIPSetting {
            get {
                if ((this.sIPSettingField == null)) {
                    this.sIPSettingField = new SIPSetting();
                }
                return this.sIPSettingField;
            }
            set {
                this.sIPSettingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public CallSetting CallSetting {
            get {
                // Created on first read, so reading CallSetting on a result that has no
                // CallSetting element gives useFixedPorts false and every port bound 0.
                if ((this.callSettingField == null)) {
                    this.callSettingField = new CallSetting();
                }
                return this.callSettingField;
            }
            set {
                this.callSettingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public LDAPSetting LDAPSetting {
            get {
                // Created on first read. Reading LDAPSetting therefore returns a group whose
                // strings are null and whose bUsingSSL is false when the reply carried no LDAP
                // data.
                if ((this.lDAPSettingField == null)) {
                    this.lDAPSettingField = new LDAPSetting();
                }
                return this.lDAPSettingField;
            }
            set {
                this.lDAPSettingField = value;
            }
        }
    }
    
    /// <summary>
    /// Gatekeeper and call settings for H.323. Its bools and ints are always written and read as
    /// false or 0 when their element is absent. Its strings are written only when they are not
    /// null.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class H323Setting {
        
        private bool enableCallField;
        
        private bool enableRegistrationField;
        
        private string gkAddressField;
        
        private string h323NameField;
        
        private string h323ExtensionField;
        
        /// <summary>
        /// The two call rates are plain ints. No unit or range is enforced here, and a missing
        /// element gives 0.
        /// </summary>
        private int inboundCallRateField;
        
        private int outBoundCallRateField;
        
        private bool h460FireWallTraversalField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool enableCall {
            get {
                return this.enableCallField;
            }
            set {
                this.enableCallField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool enableRegistration {
            get {
                return this.enableRegistrationField;
            }
            set {
                this.enableRegistrationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string gkAddress {
            get {
                return this.gkAddressField;
            }
            set {
                this.gkAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string h323Name {
            get {
                return this.h323NameField;
            }
            set {
                this.h323NameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string h323Extension {
            get {
                return this.h323ExtensionField;
            }
            set {
                this.h323ExtensionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int inboundCallRate {
            get {
                return this.inboundCallRateField;
            }
            set {
                this.inboundCallRateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int outBoundCallRate {
            get {
                return this.outBoundCallRateField;
            }
            set {
                this.outBoundCallRateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool h460FireWallTraversal {
            get {
                return this.h460FireWallTraversalField;
            }
            set {
                this.h460FireWallTraversalField = value;
            }
        }
    }
    
    /// <summary>
    /// Registrar, proxy and credential settings for SIP. As in the other groups, bools and ints are
    /// always written, while null strings are left out.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class SIPSetting {
        
        private bool enableCallField;
        
        private bool enableRegistrationField;
        
        private string registrarServerField;
        
        private string proxyServerField;
        
        /// <summary>
        /// Free text rather than an enum, so any protocol value the sender writes is kept without
        /// validation.
        /// </summary>
        private string protocolField;
        
        private int inboundCallRateField;
        
        private int outBoundCallRateField;
        
        private string userNameField;
        
        private string domainField;
        
        private string authorizationNameField;
        
        /// <summary>
        /// Held as plain text, like LoginInfo.password, and written as element text with no
        /// encoding.
        /// </summary>
        private string passwordField;
        
        /// <summary>
        /// Both listening ports are plain ints with no range check, and each reads as 0 when its
        /// element is absent.
        /// </summary>
        private int sipClientListeningPortField;
        
        private int sipClientListeningTLSPortField;
        
        /// <summary>
        /// Reads as false when the element is absent, so a reply that omits it cannot be told apart
        /// from one that sets it false.
        /// </summary>
        private bool bVerifyCertField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool enableCall {
            get {
                return this.enableCallField;
            }
            set {
                this.enableCallField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool enableRegistration {
            get {
                return this.enableRegistrationField;
            }
            set {
                this.enableRegistrationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string registrarServer {
            get {
                return this.registrarServerField;
            }
            set {
                this.registrarServerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string proxyServer {
            get {
                return this.proxyServerField;
            }
            set {
                this.proxyServerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string protocol {
            get {
                return this.protocolField;
            }
            set {
                this.protocolField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int inboundCallRate {
            get {
                return this.inboundCallRateField;
            }
            set {
                this.inboundCallRateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int outBoundCallRate {
            get {
                return this.outBoundCallRateField;
            }
            set {
                this.outBoundCallRateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string userName {
            get {
                return this.userNameField;
            }
            set {
                this.userNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string domain {
            get {
                return this.domainField;
            }
            set {
                this.domainField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string authorizationName {
            get {
                return this.authorizationNameField;
            }
            set {
                this.authorizationNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int sipClientListeningPort {
            get {
                return this.sipClientListeningPortField;
            }
            set {
                this.sipClientListeningPortField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int sipClientListeningTLSPort {
            get {
                return this.sipClientListeningTLSPortField;
            }
            set {
                this.sipClientListeningTLSPortField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool bVerifyCert {
            get {
                return this.bVerifyCertField;
            }
            set {
                this.bVerifyCertField = value;
            }
        }
    }
    
    /// <summary>
    /// Holds a fixed-ports flag and start/end bounds for a TCP range and a UDP range. The setters
    /// store values as given. Nothing checks that a start is not above its end, or that the values
    /// lie within 0–65535, so callers that use the ranges must check them. A group read from XML
    /// that has none of these elements has both ranges as 0 to 0.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class CallSetting {
        
        private bool useFixedPortsField;
        
        private int tcpPortStartField;
        
        private int tcpPortEndField;
        
        private int udpPortStartField;
        
        private int udpPortEndField;
        
        /// <summary>
        /// Stored independently of the four bounds. Setting it true does not fill in any range, and
        /// setting it false does not clear one.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool useFixedPorts {
            get {
                return this.useFixedPortsField;
            }
            set {
                this.useFixedPortsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int tcpPortStart {
            get {
                return this.tcpPortStartField;
            }
            set {
                this.tcpPortStartField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int tcpPortEnd {
            get {
                return this.tcpPortEndField;
            }
            set {
                this.tcpPortEndField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int udpPortStart {
            get {
                return this.udpPortStartField;
            }
            set {
                this.udpPortStartField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int udpPortEnd {
            get {
                return this.udpPortEndField;
            }
            set {
                this.udpPortEndField = value;
            }
        }
    }
    
    /// <summary>
    /// Directory connection settings. ldapServerType and authenticationType are free strings, not
    /// enums, so any value the sender writes is kept without validation.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class LDAPSetting {
        
        private string ldapServerTypeField;
        
        private string serverAddressField;
        
        private string userNameField;
        
        /// <summary>
        /// Plain text in memory, written as element text like the other password fields.
        /// </summary>
        private string passwordField;
        
        /// <summary>
        /// baseDN and deviceDN are stored as given. Nothing here parses them or checks
        /// distinguished-name syntax.
        /// </summary>
        private string baseDNField;
        
        private string deviceDNField;
        
        /// <summary>
        /// Reads as false when the element is absent.
        /// </summary>
        private bool bUsingSSLField;
        
        private string authenticationTypeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ldapServerType {
            get {
                return this.ldapServerTypeField;
            }
            set {
                this.ldapServerTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string serverAddress {
            get {
                return this.serverAddressField;
            }
            set {
                this.serverAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string userName {
            get {
                return this.userNameField;
            }
            set {
                this.userNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string baseDN {
            get {
                return this.baseDNField;
            }
            set {
                this.baseDNField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string deviceDN {
            get {
                return this.deviceDNField;
            }
            set {
                this.deviceDNField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool bUsingSSL {
            get {
                return this.bUsingSSLField;
            }
            set {
                this.bUsingSSLField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string authenticationType {
            get {
                return this.authenticationTypeField;
            }
            set {
                this.authenticationTypeField = value;
            }
        }
    }
    
    /// <summary>
    /// No caller reads or writes a member of it; the element is carried whole.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class ProvisionMsg {
    }
    
    /// <summary>
    /// A notice that an application update is on offer. All three members are strings and are
    /// written only when they are not null. uri and newVersion stay as text, with no URI parsing or
    /// version comparison here.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class SoftwareUpdateMessage {
        
        /// <summary>
        /// A string rather than a bool or enum, so how its values are read depends on what the
        /// sender and the callers agree on.
        /// </summary>
        private string appUpdateField;
        
        private string uriField;
        
        private string newVersionField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string appUpdate {
            get {
                return this.appUpdateField;
            }
            set {
                this.appUpdateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string uri {
            get {
                return this.uriField;
            }
            set {
                this.uriField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string newVersion {
            get {
                return this.newVersionField;
            }
            set {
                this.newVersionField = value;
            }
        }
    }
    
    /// <summary>
    /// status holds a LicenseStatus_status code. property carries the remaining trial days for
    /// code 1; otherwise the day count follows the first '|'.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class LicenseStatus {
        
        /// <summary>
        /// Stored as an int rather than as LicenseStatus_status, so a code outside 0, 1 and 3
        /// deserializes without error and readers must handle unknown codes. An absent element
        /// reads as 0, the value of LICENSE_NONE.
        /// </summary>
        private int statusField;
        
        /// <summary>
        /// Written only when it is not null. For status 1 with property "14", the trial has 14 days
        /// left. When status is 1 and property is null, there is no day count to read.
        /// </summary>
        private string propertyField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string property {
            get {
                return this.propertyField;
            }
            set {
                this.propertyField = value;
            }
        }
    }
}
