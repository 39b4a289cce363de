namespace RealPresenceDesktop.ViewModel
{
    /// <summary>
    /// Signal strength indicator enumration
    /// </summary>
    public enum EChannelStat
    {
        /// <summary>
        /// High signal strength without encryption.
        /// </summary>
        GOOD,

        /// <summary>
        /// High signal strength with encryption.
        /// </summary>
        GOOD_ENCRYPT,

        /// <summary>
        /// Medium signal strength without encryption.
        /// </summary>
        COMMON,

        /// <summary>
        /// Medium signal strength with encryption.
        /// </summary>
        COMMON_ENCRYPT,

        /// <summary>
        /// Low signal strength without encryption.
        /// </summary>
        WORSE,

        /// <summary>
        /// Low signal strength with encryption.
        /// </summary>
        WORSE_ENCRYPT

    }
}
