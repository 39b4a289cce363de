namespace RealPresenceDesktop.ViewModel
{
    /// <summary>
    /// Wavein Sound track recorder status.
    /// </summary>
    internal enum WaveInStatus
    {
        /// <summary>
        /// Stopped and Idle are separate states, so a finished recording is not reported as never
        /// started.
        /// </summary>
        Idle,
        Recording,
        Stopped
    }
}
