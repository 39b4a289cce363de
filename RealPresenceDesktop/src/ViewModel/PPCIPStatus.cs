using Model = RealPresenceDesktop.Model;

namespace RealPresenceDesktop.ViewModel
{
    /// <summary>
    /// PPCIP connection statuus emunimum
    /// </summary>
    public enum PPCIPStatus
    {
        /// <summary>
        /// Idle state, doing nothing
        /// </summary>
        PPCIP_STAT_IDLE,

        /// <summary>
        /// Connecting
        /// </summary>
        PPCIP_STAT_CONNECTING,

        /// <summary>
        /// Connected
        /// </summary>
        PPCIP_STAT_CONNECTED,

        /// <summary>
        /// Trying to play the content
        /// </summary>
        PPCIP_STAT_TRYPLAY,

        /// <summary>
        /// Playing content now
        /// </summary>
        PPCIP_STAT_PLAYING
    };

    /// <summary>
    /// PPCIP connection status change reason emunimum
    /// </summary>
    public enum PPCIPStatusChangeReason
    {
        /// <summary>
        /// Connection status changed OK
        /// </summary>
        PPCIP_OK,

        /// <summary>
        /// Connection status changed as connection failure
        /// </summary>
        PPCIP_CONNECTION_FAILED,

        /// <summary>
        /// The connection was refused because the two ends use versions that cannot work together.
        /// </summary>
        PPCIP_INCORRECT_VERSION,

        /// <summary>
        /// Incorrect password when establishing connection
        /// </summary>
        PPCIP_INVALID_PASSWORD,

        /// <summary>
        /// PPCIP stream is paused for content is covered
        /// </summary>
        PPCIP_CONTENT_COVERED,

        /// <summary>
        /// The target have driving a PPCIP connection already, the local side receives BUSY result.
        /// </summary>
        PPCIP_FAREND_BUSY,

        /// <summary>
        /// Unknown reason
        /// </summary>
        PPCIP_UNKNOWN
    };

    /// <summary>
    /// The delegate is intented to report a PPCIP status change.
    /// </summary>
    /// <param name="status">Status</param>
    /// <param name="reason">Reason</param>
    public delegate void PPCIPStatusCallback(PPCIPStatus status, PPCIPStatusChangeReason reason);

    /// <summary>
    /// This enum is intended to choose how to sort the call history list.
    /// </summary>
    public enum SortTypes
    {
        /// <summary>
        /// Lists calls by date or by how often each is used.
        /// </summary>
        DATE,
        FRENQUENCY
    };
}
