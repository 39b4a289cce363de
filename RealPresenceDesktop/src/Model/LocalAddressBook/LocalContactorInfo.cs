using RealPresenceDesktop.ServiceEngine;

namespace RealPresenceDesktop.Model.LocalAddressBook
{
    /// <summary>
    /// These information is provided to WPF as local AddressBook contactor.
    /// </summary>
    struct LocalContactorInfo
    {
        string _displayName;

        #region Property
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }
        #endregion

    }
}
