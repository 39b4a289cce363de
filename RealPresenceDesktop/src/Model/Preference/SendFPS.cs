namespace RealPresenceDesktop.Model.Preference
{
    /// <summary>
    /// This are the predefined frame rates for sending video.
    /// </summary>
    public enum SendFPS
    {
        /// <summary>
        /// Members hold the frames per second as their values, so casting to int gives 15 or 30.
        /// </summary>
        FifteenFPS = 15,
        ThirtyFPS = 30
    }
}
