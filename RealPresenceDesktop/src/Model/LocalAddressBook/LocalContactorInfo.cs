using RealPresenceDesktop.ServiceEngine;

namespace RealPresenceDesktop.Model.LocalAddressBook
{
    /// <summary>
    /// These information is provided to WPF as local AddressBook contactor.
    /// </summary>
    struct LocalContactorInfo
    {
        /// <summary>
        /// Both the field and the property are private, so code outside this struct cannot read or
        /// set the name.
        /// </summary>
        string _displayName;

        #region Property
        private string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }
        #endregion

    }
}
