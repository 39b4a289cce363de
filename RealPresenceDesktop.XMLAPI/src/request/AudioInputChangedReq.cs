namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Each device in the array becomes its own repeated AudioInputDevice element with no wrapper;
    /// a null or empty array writes no elements.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class AudioInputChangedReq {
        
        private RealPresenceDesktop.XMLAPI.schema.AudioInputDevice[] audioInputField;
        
        [System.Xml.Serialization.XmlElementAttribute("AudioInputDevice", Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public RealPresenceDesktop.XMLAPI.schema.AudioInputDevice[] AudioInputDevice {
            get {
                return this.audioInputField;
            }
            set {
                this.audioInputField = value;
            }
        }
    }
}
