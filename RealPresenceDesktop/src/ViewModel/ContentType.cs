namespace RealPresenceDesktop.ViewModel
{
    /// <summary>
    /// This is currently only to codec support H239 content.
    /// </summary>
    public enum ContentType
    {
        /// <summary>
        /// Content is shared either from a whole monitor or from one application window.
        /// </summary>
        CONTENT_TYPE_MONITOR,
        CONTENT_TYPE_APPLICATION
    }
}
