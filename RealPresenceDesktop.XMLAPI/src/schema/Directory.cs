/*
 * Defines XmlSerializer data classes for directory data: a contact record with fields prefixed gab
 * and ldap, the devices listed under a contact, LDAP connection settings, and an empty
 * configuration element. A DirectoryContact holds its LdapDevice entries in an array written as
 * repeated elements directly inside the contact element. Apart from bUsingSSL and expireTime in
 * LdapConfig, every value is a string stored as received, so flags, identifiers and addresses pass
 * through without parsing or checks.
 */
namespace RealPresenceDesktop.XMLAPI.schema {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// The gab fields and ldap fields sit side by side with no rule tying them together. The class
    /// does not check which group is filled, and each absent element leaves its property null.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class DirectoryContact {
        
        /// <summary>
        /// Element names follow the property names exactly, and XML names are case-sensitive. For
        /// example, gabipAddr matches only an element spelt gabipAddr, never gabIpAddr.
        /// </summary>
        private string gabSystemNameField;
        
        private string gabipAddrField;
        
        private string gabe164ExtField;
        
        private string ldapUserNameField;
        
        private string ldapTitleField;
        
        private string ldapLocationField;
        
        private string ldapPhoneNumField;
        
        private string ldapEmailField;
        
        private string ldapAccountField;
        
        private string ldapDomainField;
        
        private string ldapFirstNameField;
        
        private string ldapLastNameField;
        
        private string ldapDeptField;
        
        private string ldapGuidField;
        
        private string ldapXmppJidField;
        
        private string ldapIsGroupField;
        
        private string ldapGroupNameField;
        
        private string ldapGroupIDField;
        
        private string ldapDeviceURIField;
        
        private LdapDevice[] ldapDeviceField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string gabSystemName {
            get {
                return this.gabSystemNameField;
            }
            set {
                this.gabSystemNameField = value;
            }
        }
        
        /// <summary>
        /// gabipAddr is held as text with no address parsing, so a malformed or empty value is kept
        /// as it came and reaches whatever reads the contact.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string gabipAddr {
            get {
                return this.gabipAddrField;
            }
            set {
                this.gabipAddrField = value;
            }
        }
        
        /// <summary>
        /// gabe164Ext is a string rather than a number, so leading zeros and any prefix characters
        /// survive a round trip unchanged.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string gabe164Ext {
            get {
                return this.gabe164ExtField;
            }
            set {
                this.gabe164ExtField = value;
            }
        }
        
        /// <summary>
        /// Each ldap-prefixed property is an unqualified child element holding raw text. An empty
        /// element reads back as an empty string, and a missing one reads back as null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ldapUserName {
            get {
                return this.ldapUserNameField;
            }
            set {
                this.ldapUserNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ldapTitle {
            get {
                return this.ldapTitleField;
            }
            set {
                this.ldapTitleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ldapLocation {
            get {
                return this.ldapLocationField;
            }
            set {
                this.ldapLocationField = value;
            }
        }
        
        /// <summary>
        /// ldapPhoneNum is a string, so spaces, punctuation and leading zeros stay exactly as sent.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ldapPhoneNum {
            get {
                return this.ldapPhoneNumField;
            }
            set {
                this.ldapPhoneNumField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ldapEmail {
            get {
                return this.ldapEmailField;
            }
            set {
                this.ldapEmailField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ldapAccount {
            get {
                return this.ldapAccountField;
            }
            set {
                this.ldapAccountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ldapDomain {
            get {
                return this.ldapDomainField;
            }
            set {
                this.ldapDomainField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ldapFirstName {
            get {
                return this.ldapFirstNameField;
            }
            set {
                this.ldapFirstNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ldapLastName {
            get {
                return this.ldapLastNameField;
            }
            set {
                this.ldapLastNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ldapDept {
            get {
                return this.ldapDeptField;
            }
            set {
                this.ldapDeptField = value;
            }
        }
        
        /// <summary>
        /// ldapGuid is plain text. Unlike a System.Guid member, which would fail on malformed
        /// input, it accepts any content.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ldapGuid {
            get {
                return this.ldapGuidField;
            }
            set {
                this.ldapGuidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ldapXmppJid {
            get {
                return this.ldapXmppJidField;
            }
            set {
                this.ldapXmppJidField = value;
            }
        }
        
        /// <summary>
        /// ldapIsGroup is text rather than bool, so the serializer accepts any content and leaves
        /// its meaning to callers. A check against it is a string comparison.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ldapIsGroup {
            get {
                return this.ldapIsGroupField;
            }
            set {
                this.ldapIsGroupField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ldapGroupName {
            get {
                return this.ldapGroupNameField;
            }
            set {
                this.ldapGroupNameField = value;
            }
        }
        
        /// <summary>
        /// ldapGroupID, with a capital ID, matches only an element spelt that way.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ldapGroupID {
            get {
                return this.ldapGroupIDField;
            }
            set {
                this.ldapGroupIDField = value;
            }
        }
        
        /// <summary>
        /// ldapDeviceURI is a single string kept separately from the LdapDevice array. Nothing here
        /// keeps the two consistent.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ldapDeviceURI {
            get {
                return this.ldapDeviceURIField;
            }
            set {
                this.ldapDeviceURIField = value;
            }
        }
        
        /// <summary>
        /// Putting XmlElementAttribute on an array gives a flat layout: each entry becomes its own
        /// LdapDevice element directly under the contact, with no wrapper element, and entries keep
        /// document order. Unlike the other members of this class, these elements are qualified in
        /// the schema namespace. A null array writes no LdapDevice elements.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("LdapDevice", Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public LdapDevice[] LdapDevice {
            get {
                return this.ldapDeviceField;
            }
            set {
                this.ldapDeviceField = value;
            }
        }
    }
    
    /// <summary>
    /// Each LdapDevice element is read into one instance. Its children are unqualified even though
    /// the LdapDevice element itself is qualified by the contact's mapping.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class LdapDevice {
        
        private string resourceNameField;
        
        private string commonUniqueIdField;
        
        /// <summary>
        /// ipAddr and e164Ext are strings, so address text and leading digits are kept verbatim,
        /// with no validation.
        /// </summary>
        private string ipAddrField;
        
        private string e164ExtField;
        
        private string h323AliasField;
        
        private string h323URLField;
        
        private string sipURLField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string resourceName {
            get {
                return this.resourceNameField;
            }
            set {
                this.resourceNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string commonUniqueId {
            get {
                return this.commonUniqueIdField;
            }
            set {
                this.commonUniqueIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ipAddr {
            get {
                return this.ipAddrField;
            }
            set {
                this.ipAddrField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string e164Ext {
            get {
                return this.e164ExtField;
            }
            set {
                this.e164ExtField = value;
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
        
        /// <summary>
        /// h323URL and sipURL are raw strings, not Uri objects, so values that are not well-formed
        /// URIs still deserialize.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string h323URL {
            get {
                return this.h323URLField;
            }
            set {
                this.h323URLField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string sipURL {
            get {
                return this.sipURLField;
            }
            set {
                this.sipURLField = value;
            }
        }
    }
    
    /// <summary>
    /// LdapConfig mixes string settings with two value types. The strings are omitted when null,
    /// while bUsingSSL and expireTime are always written.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class LdapConfig {
        
        private string serverTypeField;
        
        private string serverAddressDirectoryField;
        
        private string userNameField;
        
        /// <summary>
        /// password is written as element text in the same way as the other string members. Nothing
        /// in this class transforms it.
        /// </summary>
        private string passwordField;
        
        private string baseDNField;
        
        private string deviceDNField;
        
        /// <summary>
        /// bUsingSSL reads as false when its element is missing. It accepts true, false, 1 or 0,
        /// and other text makes deserialization fail.
        /// </summary>
        private bool bUsingSSLField;
        
        /// <summary>
        /// ldapAuthenticationType is free text, not an enumeration, so any value is accepted and
        /// left for the reader to interpret.
        /// </summary>
        private string ldapAuthenticationTypeField;
        
        /// <summary>
        /// expireTime is an int with no unit stated in this code. A missing element reads as 0, and
        /// text outside int range or not an integer makes deserialization fail.
        /// </summary>
        private int expireTimeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string serverType {
            get {
                return this.serverTypeField;
            }
            set {
                this.serverTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string serverAddressDirectory {
            get {
                return this.serverAddressDirectoryField;
            }
            set {
                this.serverAddressDirectoryField = value;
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
        public string ldapAuthenticationType {
            get {
                return this.ldapAuthenticationTypeField;
            }
            set {
                this.ldapAuthenticationTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int expireTime {
            get {
                return this.expireTimeField;
            }
            set {
                this.expireTimeField = value;
            }
        }
    }
    
    /// <summary>
    /// No caller reads or writes a member of it; the element is carried whole.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class GdsConfig {
    }
}
