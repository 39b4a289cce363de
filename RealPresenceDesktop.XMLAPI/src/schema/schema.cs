namespace RealPresenceDesktop.XMLAPI.schema {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum AddressType {
        E164,
        H323_ID,
        IPV4,
        SIP,
        DIALSTRING,
    }
    
    /// <summary>
    /// none marks "no call type yet". The member name is also stored as the last used call type
    /// preference and parsed back by name.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum CallType {
        H323,
        SIP,
        none,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum CallMode {
        VIDEO,
        AUDIO_ONLY,
    }
    
    /// <summary>
    /// inactive is first, so a session that has seen no status yet reads as not sending content.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum ContentStatus {
        inactive,
        waitingForReceiver,
        Receive,
        Send,
        Stop,
        error,
        p2PCONTENTUNAVAILABLE,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum DirectoryServiceErrorCode {
        UNDEFINED,
        DIRECTORY_SERVICE_SUCCESS,
        DIRECTORY_SERVICE_ERROR,
        REGISTER_ERROR,
        AUTHENTICATE_ERROR,
        CONNECTION_ERROR,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum DirectoryServiceOperationType {
        NOTIFY,
        REGISTER,
        UNREGISTER,
    }
    
    /// <summary>
    /// ABORTED is first, so a cause that was never set reads as ABORTED. The member name is the
    /// key looked up in the error table.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum DisconnectCause {
        ABORTED,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum TerminalStatus {
        TS_ALERTING,
        TS_CONNECTED,
        TS_DISCONNECTED,
        holdSucceed,
        unholdSucceed,
    }
    
    /// <summary>
    /// The order gives the window type numbers 0 local people, 1 remote people, 2 remote content,
    /// 3 pip.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum WindowId {
        LocalPeople,
        RemotePeople,
        RemoteContent,
        Pip,
        WINDOW_NULL,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum WindowState {
        Open,
        Closed,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum SpeakerType {
        speakerRingIn,
        speakerRingback,
        speakerRingout,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum FECCKey {
        up,
        down,
        left,
        right,
        zoomIn,
        zoomOut,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum FECCAction {
        start,
        move,
    }
    
    /// <summary>
    /// One member per key of a dial pad: the ten digits, then * and #.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum DTMFKey {
        DTMF_0,
        DTMF_1,
        DTMF_2,
        DTMF_3,
        DTMF_4,
        DTMF_5,
        DTMF_6,
        DTMF_7,
        DTMF_8,
        DTMF_9,
        DTMF_STAR,
        DTMF_POUND,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum RegType {
        H323,
        SIP,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum RegState {
        Offline,
        Inline,
        Online,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum ProvisionEventType {
        H323_GATEKEEPER,
        SIP_REGISTRAR,
        LDAP_DIRECTORY,
    }
    
    /// <summary>
    /// The member name is the key looked up in the error table for a failed provision.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum ProvisionStatus {
        OFFLINE,
        STATUS_OK_NOTYETPROVISION,
        STATUS_OK_PROVISIONED,
        STATUS_ERR_AUTHENTICATION_FAILED,
        STATUS_ERR_DEVICE_TYPE,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum ServerType {
        CMA,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum SystemMuteDevice {
        AudioInput,
        AudioOutput,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum AECStatus {
        Normal,
        Abnormal,
    }
    
    /// <summary>
    /// The values are the LicenseStatus.status codes: 0 no licence, 1 in trial (property carries
    /// the remaining days), 3 activated.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum LicenseStatus_status {
        LICENSE_NONE = 0,
        LICENSE_INTRIAL = 1,
        LICENSE_ACTIVATED = 3,
    }
    
    /// <summary>
    /// No caller names a value yet. UNDEFINED is the zero value, so the messages that carry this
    /// element can be written and read.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum LogLevel {
        UNDEFINED,
    }
    
    /// <summary>
    /// No caller names a value yet. UNDEFINED is the zero value, so the messages that carry this
    /// element can be written and read.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum CallSettingsType {
        UNDEFINED,
    }
    
    /// <summary>
    /// No caller names a value yet. UNDEFINED is the zero value, so the messages that carry this
    /// element can be written and read.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum ComponentId {
        UNDEFINED,
    }
    
    /// <summary>
    /// No caller names a value yet. UNDEFINED is the zero value, so the messages that carry this
    /// element can be written and read.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum ComponentStatus {
        UNDEFINED,
    }
    
    /// <summary>
    /// No caller names a value yet. UNDEFINED is the zero value, so the messages that carry this
    /// element can be written and read.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
    public enum SvcLayoutModeType {
        UNDEFINED,
    }
}
