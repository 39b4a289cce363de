/*
 * Defines XmlSerializer data classes for media: per-channel call statistics and a set of
 * memberless classes for video channel, content, monitor, quality-of-service and layout elements.
 * MediaStatistics keeps every figure, including rates, loss, jitter and frame rate, as a string.
 * The serializer therefore never parses them, and any conversion to numbers happens in whatever
 * reads the object. All MediaStatistics children are unqualified elements named after their
 * properties.
 */
namespace RealPresenceDesktop.XMLAPI.schema {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// One instance describes the channel named in channelName. The fields are grouped by audio and
    /// video, but nothing links or checks them, and an element absent from the XML leaves its
    /// property null.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class MediaStatistics {
        
        private string channelNameField;
        
        /// <summary>
        /// strCSRC and strSSRC keep the sender's textual form with no numeric conversion, so their
        /// format is whatever the producer wrote.
        /// </summary>
        private string strCSRCField;
        
        private string strSSRCField;
        
        private string strParticipantNameField;
        
        /// <summary>
        /// packetLoss and errorConcealment are plain text, so a value such as an empty string or a
        /// percent sign passes through without error.
        /// </summary>
        private string packetLossField;
        
        private string errorConcealmentField;
        
        private string audioProtocolField;
        
        /// <summary>
        /// The audio members mirror the video ones below as separate strings. Neither group depends
        /// on the other being present.
        /// </summary>
        private string audioRateField;
        
        private string audioPacketsLostField;
        
        private string audioJitterField;
        
        private string audioEncryptField;
        
        private string videoProtocolField;
        
        private string videoRateField;
        
        private string videoRateUsedField;
        
        private string videoFrameRateField;
        
        private string videoPacketsLostField;
        
        private string videoJitterField;
        
        private string videoFormatField;
        
        private string videoEncryptField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string channelName {
            get {
                return this.channelNameField;
            }
            set {
                this.channelNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string strCSRC {
            get {
                return this.strCSRCField;
            }
            set {
                this.strCSRCField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string strSSRC {
            get {
                return this.strSSRCField;
            }
            set {
                this.strSSRCField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string strParticipantName {
            get {
                return this.strParticipantNameField;
            }
            set {
                this.strParticipantNameField = value;
            }
        }
        
        /// <summary>
        /// Because packetLoss is a string, a consumer that parses it must handle null, empty text
        /// and the decimal separator. For example, parsing 2.5 with a culture that uses a comma
        /// separator would not yield 2.5.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string packetLoss {
            get {
                return this.packetLossField;
            }
            set {
                this.packetLossField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string errorConcealment {
            get {
                return this.errorConcealmentField;
            }
            set {
                this.errorConcealmentField = value;
            }
        }
        
        /// <summary>
        /// audioProtocol, like videoProtocol, is free text rather than an enumeration, so unknown
        /// protocol names are accepted.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string audioProtocol {
            get {
                return this.audioProtocolField;
            }
            set {
                this.audioProtocolField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string audioRate {
            get {
                return this.audioRateField;
            }
            set {
                this.audioRateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string audioPacketsLost {
            get {
                return this.audioPacketsLostField;
            }
            set {
                this.audioPacketsLostField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string audioJitter {
            get {
                return this.audioJitterField;
            }
            set {
                this.audioJitterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string audioEncrypt {
            get {
                return this.audioEncryptField;
            }
            set {
                this.audioEncryptField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string videoProtocol {
            get {
                return this.videoProtocolField;
            }
            set {
                this.videoProtocolField = value;
            }
        }
        
        /// <summary>
        /// videoRate and videoRateUsed are independent strings. Nothing computes one from the other
        /// or checks that they agree.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string videoRate {
            get {
                return this.videoRateField;
            }
            set {
                this.videoRateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string videoRateUsed {
            get {
                return this.videoRateUsedField;
            }
            set {
                this.videoRateUsedField = value;
            }
        }
        
        /// <summary>
        /// videoFrameRate arrives as text, so a fractional or empty value does not make
        /// deserialization fail.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string videoFrameRate {
            get {
                return this.videoFrameRateField;
            }
            set {
                this.videoFrameRateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string videoPacketsLost {
            get {
                return this.videoPacketsLostField;
            }
            set {
                this.videoPacketsLostField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string videoJitter {
            get {
                return this.videoJitterField;
            }
            set {
                this.videoJitterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string videoFormat {
            get {
                return this.videoFormatField;
            }
            set {
                this.videoFormatField = value;
            }
        }
        
        /// <summary>
        /// videoEncrypt and audioEncrypt are strings, not bool, so any text is accepted and the
        /// reader decides what counts as encrypted.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string videoEncrypt {
            get {
                return this.videoEncryptField;
            }
            set {
                this.videoEncryptField = value;
            }
        }
    }
    
    /// <summary>
    /// No caller reads or writes a member of it; the element is carried whole.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class SvcVideoChannelParam {
    }
    
    /// <summary>
    /// No caller reads or writes a member of it; the element is carried whole.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class ContentRect {
    }
    
    /// <summary>
    /// No caller reads or writes a member of it; the element is carried whole.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class MonitorSettings {
    }
    
    /// <summary>
    /// No caller reads or writes a member of it; the element is carried whole.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class MonitorVideoAdjustment {
    }
    
    /// <summary>
    /// No caller reads or writes a member of it; the element is carried whole.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class QoSStruct {
    }
    
    /// <summary>
    /// No caller reads or writes a member of it; the element is carried whole.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public class LayoutUnit {
    }
}
