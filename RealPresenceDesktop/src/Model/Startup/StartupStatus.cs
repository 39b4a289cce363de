namespace RealPresenceDesktop.Model.Startup
{

    /// <summary>
    /// The status of initializing of all wizards.
    /// </summary>
    public enum StartupStatus
    {
        /// <summary>
        /// The initializing is not started.
        /// </summary>
        Unstart,

        /// <summary>
        /// The initializing is doing now.
        /// </summary>
        Startuping,

        /// <summary>
        /// The initializing is success, the application is ready for use, the command's execute function 
        /// can be planned to execute.
        /// </summary>
        Success,

        /// <summary>
        /// The initializing is failed, the application will be closed.
        /// </summary>
        Fail
    }

}
