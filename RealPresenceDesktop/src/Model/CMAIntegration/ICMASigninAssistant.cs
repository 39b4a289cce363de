namespace RealPresenceDesktop.Model.CMAIntegration
{
    /// <summary>
    /// Signs in to and out of the management server with the user's saved details.
    /// </summary>
    public interface ICMASigninAssistant
    {
        void Login(SigninInfo info);

        void Logout();

        void SkipLogin();

        bool IsSigninInfoCompleted(SigninInfo info);

        bool ResolveCMAAddressByEmail(string emailAddress, out string resolvedAddress, out int port);

        SigninInfo CurrentSavedSigninInfo { get; }
    }
}
