namespace RealPresenceDesktop.ViewModel.Licence
{
    /// <summary>
    /// Licence status codes that end the application (compared with
    /// LicenceViewModelBase.STATUS_FIELD).
    /// </summary>
    public static class LicenseSTATUS
    {
        public const int SYSTEM_USE_OUT = 0;
        public const int SYSTEM_VALIDATION_FAILURE = 2;
        public const int SYSTEM_OVER_THREE_DAYS_NO_SYNCHRONIZATION = 4;
        public const int SYSTEM_USE_OUT_BUT_HAS_VALIDATION_FAILURE = 5;
    }
}
