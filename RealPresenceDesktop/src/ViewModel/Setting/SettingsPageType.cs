/*
 * One value for each settings page, from H323 and SIP through Camera and PPCIP.
 */
namespace RealPresenceDesktop.ViewModel.Setting
{
    public enum SettingsPageType
    {
        H323,
        SIP,
        CMA,
        Network,
        Preference,
        AV,
        General,
        CloudSetting,
        Camera,
        PPCIP
    }
}
