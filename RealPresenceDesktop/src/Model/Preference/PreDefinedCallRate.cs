namespace RealPresenceDesktop.Model.Preference
{
    /// <summary>
    /// This are the predefined call rates for network call.
    /// </summary>
    public enum PreDefinedCallRate
    {
        /// <summary>
        /// The numbers are call rates; the audio-only rate of 64 is the lowest of them.
        /// </summary>
        AUDIOONLY = 64,
        CALLRATE128 = 128,
        CALLRATE256 = 256,
        CALLRATE384 = 384,
        CALLRATE512 = 512,
        CALLRATE768 = 768,
        CALLRATE1024 = 1024,
        CALLRATE1472 = 1472,
        CALLRATE1920 = 1920
    }
}
