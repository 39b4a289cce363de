/*
 * Sends three strings, license, keycode and softwareVersion, as unqualified children of a
 * DoActivateReq root; none of them is in the schema namespace.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class DoActivateReq {
        
        private string licenseField;
        
        private string keycodeField;
        
        private string softwareVersionField;
        
        /// <summary>
        /// Each of the three strings is optional in the output: a null value writes no element,
        /// while an empty string writes an empty element, so null and empty give different XML.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string license {
            get {
                return this.licenseField;
            }
            set {
                this.licenseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string keycode {
            get {
                return this.keycodeField;
            }
            set {
                this.keycodeField = value;
            }
        }
        
        /// <summary>
        /// The version is passed through as plain text; this class neither parses nor checks it.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string softwareVersion {
            get {
                return this.softwareVersionField;
            }
            set {
                this.softwareVersionField = value;
            }
        }
    }
}
