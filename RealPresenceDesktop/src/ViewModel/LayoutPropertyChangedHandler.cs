namespace RealPresenceDesktop.ViewModel
{
    /// <summary>
    /// The delegate for evetn layout property changed.
    /// </summary>
    /// <param name="sender">Who happens this event</param>
    /// <param name="e">Event args</param>
    internal delegate void LayoutPropertyChangedHandler(object sender, LayoutPropertyChangedEventArgs e);
}
