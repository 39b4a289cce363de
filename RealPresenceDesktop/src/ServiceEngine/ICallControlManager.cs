using System;

namespace RealPresenceDesktop.ServiceEngine
{
    /// <summary>
    /// This enum is intended for indicating the status of service-engine.
    /// </summary>
    public enum ServiceEngineStatus
    {
        /// <summary>
        /// Service engine is on initializing.
        /// </summary>
        Initializing,
        /// <summary>
        /// Service engine is ready to work.
        /// </summary>
        Ready,
        /// <summary>
        /// Service engine is stopping.
        /// </summary>
        Stopping,
        /// <summary>
        /// Service engine is stoped.
        /// </summary>
        Stoped,
        /// <summary>
        /// Error status.
        /// </summary>
        Error
    }

    /// <summary>
    /// Error codes of service-engine.
    /// </summary>
    public enum ServiceErrorCode
    {
        /// <summary>
        /// Connection failed.
        /// </summary>
        ConnectionFailed
    }

    #region internal interface

    /// <summary>
    /// ICallControlManager defines the interface which orients config setting and  protocol engine,<para/>has more
    /// specificed operations on protocol stack.
    /// </summary>
    interface ICallControlManager
    {
        /// <summary>
        /// Dispatch the path of config file to call engine.
        /// </summary>
        /// <param name="path"></param>
        void SetConfigFilePath(String path);

        ///<summary>Initialize or update H323 h.323 stack and H.323 network settings</summary>
        void InitStack_H323();

        ///<summary>Initialize or update SIP stack and SIP settings </summary>
        void InitStack_SIP();

        /// <summary>Update config settings: network, security, auto-answer... </summary>
        void ConfigChanged();

        /// <summary>
        /// Changes to this value are announced through
        /// ICallControlManagerEventDispatcher.ServiceEngineStatusChanged.
        /// </summary>
        ServiceEngineStatus EngineStatus{ get; }
    }

    /// <summary>
    /// Event dispatch for call control
    /// </summary>
    interface ICallControlManagerEventDispatcher
    {
        /// <summary>Registration status of call server changed.</summary>
        event EventHandler<CallServerRegisterStatusChangedEventArgs> CallServerRegisterStatusChanged;

        /// <summary>Status of service engine changed.</summary>
        event EventHandler ServiceEngineStatusChanged;

        /// <summary>Network interface card changed.</summary>
        event EventHandler<NicChangedEventArgs> NicChanged;
    }

    /// <summary>
    /// The functional of calling in protocol stack
    /// </summary>
    interface ICallEngine
    {
        /// <summary>
        /// Create a new call.
        /// </summary>
        /// <returns>Call id if success, otherwise "-1"</returns>
        String createCall();
        
        /// <summary>
        /// Dial remote contact.
        /// </summary>
        /// <param name="callId">To which call</param>
        /// <param name="addresstype">Type of contact</param>
        /// <param name="address">Contact's address </param>
        /// <param name="calltype">Call type</param>
        /// <param name="rate">The rate of call</param>
        /// <returns>Terminel id if success, otherwise "-1"</returns>
        String dialTerminal(String callId, XMLAPI.schema.AddressType addresstype, String address, XMLAPI.schema.CallType calltype, int rate);

        /// <summary>
        /// Hang up a remote terminal.
        /// </summary>
        /// <param name="callId">Call id.</param>
        /// <param name="terminalId">Terminal id</param>
        void hangUpTerminal(String callId, String terminalId);

        /// <summary>
        /// Terminate a call.
        /// </summary>
        /// <param name="callId">Call id.</param>
        void callOver(String callId);

        /// <summary>
        /// Accept a call.
        /// </summary>
        /// <param name="callId">Call id.</param>
        /// <param name="terminalId">Terminal id</param>
        void acceptCall(String callId, String terminalId);

        /// <summary>
        /// Decline a incoming call.
        /// </summary>
        /// <param name="callId">Call id.</param>
        void declineCall(int callId);
    }

    /// <summary>
    /// Event dispatch for calling relations
    /// </summary>
    interface ICallEventDispatcher
    {
        /// <summary>Terminel's status changed.</summary>
        event EventHandler<TerminalStatusChangedEventArgs> terminalStatusChanged;

        /// <summary>Incoming call notification</summary>
        event EventHandler<IncomingCallEventArgs> incomingCallEvent;
    }

    #endregion

    /// <summary>
    /// This interface is intended for history table.
    /// </summary>
    public interface ICallHistoryTable
    {
        /// <summary>
        /// Retrive group infos from database.
        /// </summary>
        /// <returns>All group infos</returns>
        Model.CallHistory.CallHistoryGroupInfo[] GetAllGroupInfos();

        /// <summary>
        /// Retrives all detail infos from database.
        /// </summary>
        /// <returns>All detail infos</returns>
        Model.CallHistory.CallHistoryDetailInfo[] GetAllDetailInfos();

        /// <summary>
        /// Find all detail infos of a group info.
        /// </summary>
        /// <param name="groupInfo">The group info</param>
        /// <returns></returns>
        Model.CallHistory.CallHistoryDetailInfo[] GetAllDetailInfosInGroup(Model.CallHistory.CallHistoryGroupInfo groupInfo);

        /// <summary>
        /// Adds a detail info to database
        /// </summary>
        /// <param name="info">The detail info to be added.</param>
        /// <returns>successful return >0, otherwise return -1</returns>
        int InsertDetailInfo(Model.CallHistory.CallHistoryDetailInfo info);

        /// <summary>
        /// Updates a detail info to database
        /// </summary>
        /// <param name="info">The detail info to be added.</param>
        /// <returns>successful return >0, otherwise return -1</returns> 
        int UpdateGroupInfo(Model.CallHistory.CallHistoryDetailInfo info);

        /// <summary>
        /// Deletes a group info and its detail infos.
        /// </summary>
        /// <param name="info">Group info</param>
        /// <returns></returns>
        int DeleteGroupInfo(Model.CallHistory.CallHistoryGroupInfo info);

        /// <summary>
        /// Clear call history.
        /// </summary>
        /// <returns></returns>
        int ClearHistory();

        /// <summary>
        ///  Counts detail info of a group info.
        /// </summary>
        /// <param name="groupInfo">Group info</param>
        /// <returns></returns>
        int CountOfDetailInfosInGroup(Model.CallHistory.CallHistoryGroupInfo groupInfo);
    }

    /// <summary>
    /// This interface is intended for contact table.
    /// </summary>
    public interface IContactsTable 
    {
        /// <summary>
        /// Maps the contact to the ldap user that if the contact exist in ldap
        /// </summary>
        /// <param name="h323E164">contact's address</param>
        /// <param name="strMappedName">the name of mapped ldap user</param>
        /// <returns>return if the mapping is successful</returns>
        Boolean MapToUserByH323E164(String  h323E164, ref String strMappedName);

        /// <summary>
        /// Maps the contact to the ldap user that if the contact exist in ldap
        /// </summary>
        /// <param name="h323Alias">contact's address</param>
        /// <param name="strMappedName">the name of mapped ldap user</param>
        /// <returns>return if the mapping is successful</returns>
        Boolean MapToUserByH323Alias(String h323Alias, ref String strMappedName);

        /// <summary>
        /// Maps the contact to the ldap user that if the contact exist in ldap
        /// </summary>
        /// <param name="h323Url">contact's address</param>
        /// <param name="strMappedName">the name of mapped ldap user</param>
        /// <returns>return if the mapping is successful</returns>
        Boolean MapToUserByH323Url(String h323Url, ref String strMappedName);

        /// <summary>
        /// Maps the contact to the ldap user that if the contact exist in ldap
        /// </summary>
        /// <param name="sipUri">contact's address</param>
        /// <param name="strMappedName">the name of mapped ldap user</param>
        /// <returns>return if the mapping is successful</returns>
        Boolean MapToUserBySIPUri(String sipUri, ref String strMappedName);

        /// <summary>
        /// Brings stored contacts in line with the given directory contacts and returns true on
        /// success.
        /// </summary>
        Boolean UpdateContacts(XMLAPI.schema.DirectoryContact[] contacts);

        Boolean DeleteContacts(Model.LDAP.ContactInfo[] contacts);

        /// <summary>
        /// Returns the contacts that match the pattern.
        /// </summary>
        Model.LDAP.ContactInfo[] SearchContacts(String pattern);

        Boolean IfContactExist(Model.LDAP.ContactInfo contact);

        Boolean SetLocalContact(Model.LDAP.ContactInfo contact);

        /// <summary>
        /// Removes the contact's local generated status; returns true on success.
        /// </summary>
        Boolean DeGenerationContact(Model.LDAP.ContactInfo contact);

        Boolean UpdateLocalContact(Model.LDAP.ContactInfo contact);

        Model.LDAP.ContactInfo[] SearchLocalContacts();

        /// <summary>
        /// Returns the local contacts that are dialled most often, ranked by the count that
        /// IncreaseLocalDialCount raises.
        /// </summary>
        Model.LDAP.ContactInfo[] SearchLocalFrequentContacts();

        /// <summary>
        /// Adds one to the stored dial count of the contact, which orders
        /// SearchLocalFrequentContacts.
        /// </summary>
        Boolean IncreaseLocalDialCount(Model.LDAP.ContactInfo contact);
    }

    /// <summary>
    /// This interface is intended for data access of preferences
    /// </summary>
    public interface IDbAccessorForPreference
    {
        /// <summary>
        ///  Gets backup settings from persistence layer
        /// </summary>
        /// <returns>All preference settings, if there is no record in persistence layer return empty list</returns>
        System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<String, String>> GetAllSettings();

        /// <summary>
        ///  Saves the backup settings to persistence layer
        /// </summary>
        /// <param name="settings">The preference settings to be saved</param>
        /// <returns>If save  successful, it returns true</returns>
        bool SaveSettings(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<String, String>> settings);

        /// <summary>
        /// Saves a preference item to persistence layer.
        /// </summary>
        /// <param name="setting">The setting being saved</param>
        /// <returns>If save  successful, it returns true</returns>
        bool SaveSetting (System.Collections.Generic.KeyValuePair<String, String> setting);
    }

    #region internal interface

    /// <summary>
    /// Function of LDAP
    /// </summary>
    interface ILDAPEngine
    {
        /// <summary>
        /// Bind local to ldap server
        /// </summary>
        /// <param name="config">The configuration of server</param>
        /// <returns>If success return true</returns>
        Boolean BindLDAPServer(XMLAPI.schema.LdapConfig config);

        /// <summary>
        /// Search
        /// </summary>
        /// <param name="pattern">Search content</param>
        /// <returns>If success return true</returns>
        Boolean AsyncSearch(String pattern);

        /// <summary>
        /// UnBind local to ldap server
        /// </summary>
        /// <returns>If success return true</returns>
        Boolean UnbindLDAPServer();
    }

    /// <summary>
    /// Dispatch LDAP events, return search result silently
    /// </summary>
    interface ILDAPEventDispatcher
    {
        /// <summary>
        /// AsyncSearch returns before any results exist; results arrive later through this event.
        /// </summary>
        event EventHandler<LDAPSearchEventArgs> SearchResultReceived;

        /// <summary>
        /// Carries LDAP status notices that are not search results.
        /// </summary>
        event EventHandler<LDAPNotifyEventArgs> LDAPNotifyReceived;
    } 
    #endregion

    #region internal interface
    /// <summary>
    /// Function of License
    /// </summary>
    interface ILicenseManageEngine
    {
        /// <summary>
        /// Start license module 
        /// </summary>
        /// <returns>license status</returns>
        XMLAPI.schema.LicenseStatus StartLicenseModule();

        /// <summary>
        /// Input the active key
        /// </summary>
        /// <param name="license">License file content</param>
        /// <param name="keycode">Active key</param>
        /// <param name="softwareVersion">current software version</param>
        /// <returns>Result</returns>
        Int32 DoActive(String license, String keycode, String softwareVersion);
    }

    /// <summary>
    /// Dispatch license events
    /// </summary>
    interface ILicenseEventDispatcher
    {
        /// <summary>
        /// Raised to tell the user about the trial licence.
        /// </summary>
        event EventHandler<TrialNotificationEventArgs> TrialNotificationEvent;
    } 
    #endregion

    #region Media Engine Interface

    /// <summary>
    /// Function of MediaEngine
    /// </summary>
    public interface IMediaEngine
    {
        #region Audio I/O devices settings
        /// <summary>
        /// Gets the avalible audio inputs list.
        /// </summary>
        /// <returns>Audio input list</returns>
        XMLAPI.schema.AudioInputDevice[] GetAudioInputs();

        /// <summary>
        /// Sets the audio input with the current one
        /// </summary>
        /// <param name="input">Audio input</param>
        void SetAudioInput (XMLAPI.schema.AudioInputDevice input);

        /// <summary>
        ///  Gets the audio output list.
        /// </summary>
        /// <returns>Audio output list</returns>
        XMLAPI.schema.AudioOutputDevice[] GetAudioOutputs();

        /// <summary>
        /// Sets the audio output with the current one
        /// </summary>
        /// <param name="output">Audio output</param>
        void SetAudioOutput(XMLAPI.schema.AudioOutputDevice output);

        /// <summary>
        /// Sets the output to alert player.
        /// </summary>
        /// <param name="output">Audio output</param>
        void SetAlertAudioOutput(XMLAPI.schema.AudioOutputDevice output);
        #endregion 

        #region Video I/O devices settings
        /// <summary>
        /// Gets the video input list.
        /// </summary>
        /// <returns>Video input list</returns>
        XMLAPI.schema.VideoInputDevice[] GetVideoInputs();

        /// <summary>
        /// Sets the video input with the current one
        /// </summary>
        /// <param name="input">Video input</param>
        void SetVideoInput(XMLAPI.schema.VideoInputDevice input);

        /// <summary>
        /// Gets the content input device .
        /// </summary>
        /// <returns>Monitor list</returns>
        XMLAPI.schema.Monitor[] GetMonitorInputs();
        #endregion

        #region UI window controls

#region comment
        /// <summary>
        /// Associates a window to an internal video render/image container .
        /// 
        /// In the legacy, Division has 2 windows that are associated with video renders/image .i.e.
        /// Image window: image from camera or content
        /// Video window: Video(H.263 H.264) from remote terminal
        /// 
        /// Emergence will combine this 2 windows to a single one window,
        /// currently both supports.
        /// 
        /// </summary>
        /// <param name="terminalID">
        /// Terminal id
        /// </param>
        /// <param name="id">
        /// Window id 
        /// Currently, it supports:WindowId_VideoRender, WindowId_Content_Zoom,WindowId_LocalPreview
        /// </param>
        /// <param name="windowHandle">
        /// The association window,typed by int,which indicate it is a image or video window,
        /// currently a video render window is allowed to attach to a video render with cached info.
        /// </param>
        #endregion

        void AttachWindow(String terminalID, XMLAPI.schema.WindowId id, int windowHandle);

        /// <summary>
        /// Detaches the window from a camera or content instance in the internal container of media stack.
        /// Used when the window is destroyed.
        /// </summary>
        /// <param name="terminalID">
        /// Terminal id
        /// </param>
        /// <param name="id">
        /// Window id 
        /// Currently, it supports:WindowId_VideoRender, WindowId_Content_Zoom,WindowId_LocalPreview
        /// </param>
        void DetachWindow(String terminalID, XMLAPI.schema.WindowId id);

        /// <summary>
        /// Set the state of the video render component.New call sets the 
        /// drawing state to the settings, hidden, on-hold video, remote content
        /// </summary>
        /// <param name="id"> Window id.
        /// Currently, it supports:WindowId_VideoRender, WindowId_Content_Zoom,WindowId_LocalPreview
        /// </param>
        /// <param name="state">Window state</param>
        void SetWindowState(XMLAPI.schema.WindowId id, XMLAPI.schema.WindowState state);
        #endregion

        #region Preview

        /// <summary>
        /// Sets the local preview invisible.
        /// </summary>
        /// <param name="bDisable"> True : Disable local video preview.
        ///                        False: Enable local video preview </param>
        /// <returns> True : Success. False: Fail </returns>
        bool SetLocalViewHide(bool bDisable);
        #endregion

        #region Options used in call
        /// <summary>
        /// The mute control of the local call
        /// </summary>
        /// <param name="terminalId">Terminal id</param>
        /// <param name="mute">Mute control</param>
        /// <returns>If mute successful return true</returns>
        bool MuteCall(String terminalId, bool mute);

        /// <summary>
        /// Sends the content to remote terminal.
        /// </summary>
        /// <param name="terminalId">Terminal id</param>
        /// <param name="isZoomContent">Normal or zoom mode</param>
        /// <param name="monitorName">Monitor name</param>
        /// <param name="windowIds">Window id need to be sent</param>
        /// <returns>If success return true</returns>
        bool SendContent(String terminalId, bool isZoomContent, string monitorName, string windowIds);

        /// <summary>
        /// Stops the content sent to remote terminal.
        /// </summary>
        /// <param name="terminalId">Terminal id</param>
        bool StopContent(String terminalId);

        #endregion

        #region Media Statistics
        /// <summary>
        /// Gets the top 3 svc media statistics which based on the bit rate.
        /// </summary>
        /// <param name="callID">
        /// Observer call.NOTE: In the call that more than 1 remote participants, it is undefined.
        /// </param>
        /// <returns>The media statistic info</returns>
        XMLAPI.schema.MediaStatistics[] GetSVCMediaStatistics(String callID);
        #endregion

        #region Operations on Provisioning Server
        /// <summary>
        /// Sends a call start message to provision server
        /// </summary>
        /// <param name="callId">Call id.</param>
        void SendCallStartMessageToProvisionServer(String callId);
        #endregion

        #region Terminal controls
        /// <summary>
        /// Sends DTMF to remote terminal.
        /// </summary>
        /// <param name="terminalId">Terminal id</param>
        /// <param name="key">Key of DTMF</param>
        void SendDTMF(String terminalId, XMLAPI.schema.DTMFKey key);
        #endregion

        #region Audio Preference
        /// <summary>
        /// Occur alert when incoming a call.
        /// </summary>
        /// <param name="type">Speaker type: ringback, call drop, ringtone,click...</param>
        /// <param name="enable">Enable/Disable</param>
        /// <param name="duration">Alert duration</param>
        void EnableSpeaker(XMLAPI.schema.SpeakerType type, bool enable, int duration, bool isEarlyMedia);
        #endregion

        #region FECC
        /// <summary>
        /// Sends fecc message to remote term when start a call.
        /// </summary>
        /// <param name="terminalId">Terminal id</param>
        /// <param name="key">Key of fecc</param>
        /// <param name="action">Action of fecc report</param>
        void SendFECC(String terminalId, XMLAPI.schema.FECCKey key, XMLAPI.schema.FECCAction action);
        #endregion

        #region Volume
        /// <summary>
        /// Sets the playback volume.
        /// </summary>
        /// <param name="vol">Volume value: from 0 to 100</param>
        void SetVolume(int vol);

        /// <summary>
        /// Sets the sound record volume value.
        /// </summary>
        /// <param name="vol">Volume value: from 0 to 100</param>
        void SetMicphoneVolume(int vol);
        #endregion

        /// <summary>
        /// Popup the camera property advanced setting page.
        /// </summary>
        void PopupCameraPropertyAdvancedSetting(int windowHandle);

        /// <summary>
        /// Passing true starts room device detection and false stops it; results arrive through
        /// RoomDeviceArrayUpdateReceived.
        /// </summary>
        void RoomDeviceDetect(bool start);

        /// <summary>
        /// Connects to the room system at the address with its password, under the given name.
        /// </summary>
        XMLAPI.schema.RoomDeviceResult RoomDeviceConnect(string name, string password, string address);

        /// <summary>
        /// Ends the connection to the room system.
        /// </summary>
        void RoomDeviceDisconnect();

        /// <summary>
        /// Plays a monitor (its index) or an application window (its handle) on the connected room
        /// system; contentType names which.
        /// </summary>
        XMLAPI.schema.RoomDeviceResult RoomDevicePlayContent(string contentId, string contentType);

        /// <summary>
        /// Stops the content playing on the connected room system.
        /// </summary>
        XMLAPI.schema.RoomDeviceResult RoomDeviceStopContent();
    }
    #endregion

    #region Media Event Dispatcher Interface

    /// <summary>
    /// Dispatch media events
    /// </summary>
    public interface IMediaEventDispatcher
    {
        #region Events of Content
        /// <summary>
        /// Encoded or decoded resolution changed.
        /// </summary>
        event EventHandler<ResolutionChangedEventArgs> ResolutionChanged;

        /// <summary>
        /// Begins to send content or stops content sent. !! Using this event need notice:
        /// Generally monitor 1-3 are reserved,for a monitor has more than 1 content,
        /// all the monitors in system is not sure after several various switching.
        /// </summary>
        event EventHandler<ContentStatusChangedEventArgs> ContentStatusChanged;

        /// <summary>
        /// Closes content sharing's file.NOTE: It is not the role of 
        /// monitor's content sharing handling.
        /// </summary>
        event EventHandler AppContentFileClosed;
        #endregion

        #region Events of Devices
        /// <summary>
        /// Video source has been changed.
        /// </summary>
        event EventHandler<VideoSourceChangedEventArgs> VideoInputChanged;

        /// <summary>
        /// Audio input source has been changed.
        /// </summary>
        event EventHandler<AudioInputSourceChangedEventArgs> AudioInputChanged;

        /// <summary>
        /// Audio output source has been changed.
        /// </summary>
        event EventHandler<AudioOutputSourceChangedEventArgs> AudioOutputChanged;


        /// <summary>
        /// Content source has been changed.
        /// </summary>
        event EventHandler<MonitorInputsChangedEventArgs> MonitorInputsChanged;
        #endregion

        #region Events of RenderInfo
        /// <summary>
        /// Internal cache: the video render(time stamps...) has been changed.
        /// </summary>
        event EventHandler<VideoRenderInfoChangedEventArgs> VideoRenderInfoChanged;
        #endregion

        #region Events of Controls for Fecc
        /// <summary>
        /// Fecc send permission changed.
        /// </summary>
        event EventHandler<FeccFlagChangedEventArgs> FeccFlagChanged;
        #endregion

        #region Event of DSR
        /// <summary>
        /// Audio only changed.
        /// </summary>
        event EventHandler<AudioOnlyChangedEventArgs> AudioOnlyChanged;
        #endregion

        #region Event of SVC
        /// <summary>
        /// SVC refresh layout
        /// </summary>
        event EventHandler<SVCRefreshLayoutEventArgs> SVCRefreshLayoutEvent;

        /// <summary>
        /// SVC Active speaker changed event
        /// </summary>
        event EventHandler<SVCActivespeakerChangedEventArgs> SVCActivespeakerChanged;
        #endregion

        #region Event of Channel Status 
        /// <summary>
        /// Channel status notification
        /// </summary>
        event EventHandler<ChannelStatusChangedEventArgs> ChannelStatusChanged;
        #endregion

        #region Event of mute status
        /// <summary>
        /// System device mute status changed notification
        /// </summary>
        event EventHandler<SystemMuteStatusChangedEventArgs> SystemMutedStatusChanged;
        #endregion

        #region Event of AEC
        /// <summary>
        /// Raised when echo cancellation turns on or off.
        /// </summary>
        event EventHandler<AECStatusChangedEventArgs> AECStatusChanged;
        #endregion

        #region Event of Content Cover
        /// <summary>
        /// Raised when shared content is covered or uncovered; a covered stream is reported as
        /// PPCIP_CONTENT_COVERED.
        /// </summary>
        event EventHandler<ContentChangedEventArgs> ContentCoverChanged;
        #endregion

        #region Room Device Event
        /// <summary>
        /// Carries the results of detection started by RoomDeviceDetect(true).
        /// </summary>
        event EventHandler<RoomDeviceArrayUpdateEventArgs> RoomDeviceArrayUpdateReceived;
        #endregion 
    }
    #endregion
}
