namespace RealPresenceDesktop.Model.Call
{
    /// <summary>
    /// The states a call session moves through, from creation to removal.
    /// </summary>
    public enum CallStatus
    {
        idle,
        dialPending,
        ringing,
        incomingCall,
        acceptPending,
        connected,
        hangupPending,
        disconnected,
        closed
    }

    /// <summary>
    /// The kind of video a stream carries.
    /// </summary>
    public enum VideoType
    {
        people,
        content
    }

    /// <summary>
    /// Results of placing a call; callers compare the returned string with the member names.
    /// </summary>
    public enum DialTerminalResult
    {
        OK,
        FAILED,
        ILLEGAL_ADDRESS_INFO
    }
}
