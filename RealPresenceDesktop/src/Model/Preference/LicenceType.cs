/*
 * Lists the two licence kinds, FILE and KEY.
 */
namespace RealPresenceDesktop.Model.Preference
{
    public enum LicenceType
    {
        FILE,
        KEY
    }
}
