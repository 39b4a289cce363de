/*
 * Defines the XML body of a mute-state notice that pairs an enum device kind with a bool. Both
 * children are unqualified and are written device first.
 */
namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class SystemMuteStatusChangedReq {
        
        private schema.SystemMuteDevice systemMuteDeviceField;
        
        private bool mutedField;
        
        /// <summary>
        /// Renamed to SystemMuteDevice. As an enum it is always sent, so setting only muted reports
        /// the zero-valued device.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("SystemMuteDevice", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public schema.SystemMuteDevice systemMuteDevice {
            get {
                return this.systemMuteDeviceField;
            }
            set {
                this.systemMuteDeviceField = value;
            }
        }
        
        /// <summary>
        /// Always written. A missing element reads back as false, so a notice lacking it means
        /// unmuted.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool muted {
            get {
                return this.mutedField;
            }
            set {
                this.mutedField = value;
            }
        }
    }
}
