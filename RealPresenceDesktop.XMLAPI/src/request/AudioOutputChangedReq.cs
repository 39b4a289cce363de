namespace RealPresenceDesktop.XMLAPI.request {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Each device in the array becomes its own repeated AudioOutputDevice element with no wrapper;
    /// a null or empty array writes no elements.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
    public class AudioOutputChangedReq {
        
        private RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice[] audioOutputField;
        
        [System.Xml.Serialization.XmlElementAttribute("AudioOutputDevice", Namespace="http://www.dratavia.com/cmad/xml/schema")]
        public RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice[] AudioOutputDevice {
            get {
                return this.audioOutputField;
            }
            set {
                this.audioOutputField = value;
            }
        }
    }
}
