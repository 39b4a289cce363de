/*
 * Backs the add-contact page. It edits a ContactInfo in place through string properties and builds
 * new devices in a separate scratch DeviceInfo. Each contact field setter writes straight into the
 * contact and re-evaluates ContentChanged. Each device field setter writes into the scratch device
 * and re-evaluates DeviceChanged, so those two visibilities track whether there is something worth
 * saving or adding. addDevice and deleteDevice rebuild the contact's device array and publish it
 * as a new LDAPDevices collection, and addLocalContact saves the contact through the LDAP manager
 * and then swaps in an empty contact for the next entry.
 */
namespace RealPresenceDesktop.ViewModel
{
    using Microsoft.Win32;
    using RealPresenceDesktop.Model.LDAP;
    using RealPresenceDesktop.Utilities;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    class AddContactViewModel : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// Edited in place: every LDAP property reads or writes this instance, so the ContactInfo
        /// handed to the constructor is the object that gets changed.
        /// </summary>
        private ContactInfo contact;
        /// <summary>
        /// Scratch device being typed in; it joins the contact only when addDevice succeeds, and is
        /// then replaced by a blank one.
        /// </summary>
        private DeviceInfo device;
        /// <summary>
        /// Visible only while the contact has a first or last name, as enforced by the
        /// ContentChanged setter.
        /// </summary>
        private Visibility contentChanged;
        /// <summary>
        /// Visible only while the scratch device has a resource name and at least one address, as
        /// enforced by the DeviceChanged setter.
        /// </summary>
        private Visibility deviceChanged;
        /// <summary>
        /// Bindable copy of contact.Devices; whenever the device list changes, a new collection is
        /// built rather than this one being edited.
        /// </summary>
        private ObservableCollection<DeviceInfo> devices;
        private Visibility m_AddContactGridVisibility;
        private string m_strAddPromption;

        #endregion

        #region Constructor
        /// <summary>
        /// ci and its last name must be non-null here, because the name properties dereference
        /// contact and call Equals on the names before the null check below runs. The first name
        /// must also be non-null unless the last name is "(null)".
        /// </summary>
        public AddContactViewModel(ContactInfo ci)
        {
            contact = ci;
            device = new DeviceInfo();
            // Builds the display name: last "B" and first "A" give "B, A". A last name of the
            // literal "(null)" gives just the first name, and a first name of "(null)" gives just
            // the last name. Going through the LDAPUserName setter may also run the ContentChanged
            // setter, whose result is overwritten just below.
            if (LDAPLastName.Equals("(null)"))
            {
                LDAPUserName = LDAPFirstName;
            }
            else if (LDAPFirstName.Equals("(null)"))
            {
                LDAPUserName = LDAPLastName;
            }
            else
            {
                LDAPUserName = String.Format("{0}, {1}", LDAPLastName, LDAPFirstName);
            }

            #region contentChanged
            // Starts Visible when the passed contact already has a last or first name that is
            // neither empty nor "(null)". Unlike the ContentChanged setter, nothing is trimmed
            // here.
            if ((ci.LDAPLastName != null && !string.IsNullOrEmpty(ci.LDAPLastName) && !"(null)".Equals(ci.LDAPLastName))
                || (ci.LDAPFirstName != null && !string.IsNullOrEmpty(ci.LDAPFirstName) && !"(null)".Equals(ci.LDAPFirstName)))
            {
                contentChanged = Visibility.Visible;
            }
            else
            {
                contentChanged = Visibility.Collapsed;
            }
            #endregion

            #region devicesChanged
            // A brand-new scratch device has nothing to add yet.
            deviceChanged = Visibility.Collapsed;
            #endregion

            if (contact == null) contact = new ContactInfo();

            // Copied element by element, so LDAPDevices is a separate collection from the
            // contact's array. Later changes go through addDevice and deleteDevice, which write
            // both.
            devices = new ObservableCollection<DeviceInfo>();
            if (contact.Devices != null)
            {
                foreach (DeviceInfo d in contact.Devices)
                {
                    devices.Add(d);
                }
            }

            #region AddFeedback
            m_AddContactGridVisibility = Visibility.Hidden;
            #endregion
        }
        #endregion

        #region Properties
        /// <summary>
        /// AddContactPage view check if data has been change
        /// </summary>
        public ContactInfo Contact
        {
            get { return contact; }
            set
            {
                // Swapping the contact resets the derived state. A null value becomes an empty
                // ContactInfo, the bindable device list is rebuilt from the new contact, the
                // scratch device is cleared, and each LDAP property is announced because they all
                // read from contact.
                if (contact != value)
                {
                    contact = value;
                    if (contact == null) contact = new ContactInfo();
                    // Assigned to the field directly, so the LDAPDevices notification is raised by
                    // hand below.
                    devices = new ObservableCollection<DeviceInfo>();
                    if (contact.Devices != null)
                    {
                        foreach (DeviceInfo d in contact.Devices)
                        {
                            devices.Add(d);
                        }

                    }
                    Device = new DeviceInfo();
                    OnPropertyChanged("LDAPLastName");
                    OnPropertyChanged("LDAPFirstName");
                    OnPropertyChanged("LDAPUserName");
                    OnPropertyChanged("LDAPTitle");
                    OnPropertyChanged("LDAPLocation");
                    OnPropertyChanged("LDAPPhoneNumber");
                    OnPropertyChanged("LDAPEmail");
                    OnPropertyChanged("LDAPDepartment");
                    OnPropertyChanged("LDAPEmail");
                    OnPropertyChanged("LDAPDevices");
                }
            }
        }

        public DeviceInfo Device
        {
            get { return device; }
            set
            {
                // The five device properties read through this field, so replacing it announces
                // all of them.
                if (device != value)
                {
                    device = value;
                    OnPropertyChanged("ResourceName");
                    OnPropertyChanged("IPAddress");
                    OnPropertyChanged("E164Ext");
                    OnPropertyChanged("H323Alias");
                    OnPropertyChanged("SIPURI");
                }
            }
        }

        /// <summary>
        /// AddContactPage view check if data has been changed 
        /// </summary>
        public Visibility ContentChanged
        {
            get { return contentChanged; }
            // The requested value is kept only when the trimmed last name or the first name is
            // non-empty and not "(null)"; otherwise Collapsed is forced. Field setters always pass
            // Visible, so editing the title while both names are "(null)" still yields Collapsed.
            // The notification is raised in both branches, even when nothing changed.
            set
            {
                if (LDAPLastName != null && !string.IsNullOrEmpty(LDAPLastName.Trim()) && !"(null)".Equals(LDAPLastName.Trim())
                    || (LDAPFirstName != null && !string.IsNullOrEmpty(LDAPFirstName) && !"(null)".Equals(LDAPFirstName.Trim())))
                {
                    contentChanged = value;
                    OnPropertyChanged("ContentChanged");
                }
                else
                {
                    contentChanged = Visibility.Collapsed;
                    OnPropertyChanged("ContentChanged");
                }
            }
        }

        public Visibility DeviceChanged
        {
            get { return deviceChanged; }
            // Accepts the value only when the trimmed resource name is non-empty and not "(null)",
            // and at least one of IPAddress, E164Ext, H323Alias or SIPURI is filled in the same
            // way; otherwise Collapsed is forced. Example: resource name "Room" with only a SIP
            // URI gives Visible, while the same name with all four addresses blank gives
            // Collapsed.
            set
            {
                if (ResourceName != null && !string.IsNullOrEmpty(ResourceName.Trim()) && !"(null)".Equals(ResourceName.Trim())
                    && !((IPAddress == null || string.IsNullOrEmpty(IPAddress.Trim()) || "(null)".Equals(IPAddress.Trim()))
                    && (E164Ext == null || string.IsNullOrEmpty(E164Ext.Trim()) || "(null)".Equals(E164Ext.Trim()))
                    && (H323Alias == null || string.IsNullOrEmpty(H323Alias.Trim()) || "(null)".Equals(H323Alias.Trim()))
                    && (SIPURI == null || string.IsNullOrEmpty(SIPURI.Trim()) || "(null)".Equals(SIPURI.Trim()))))
                {
                    deviceChanged = value;
                    OnPropertyChanged("DeviceChanged");
                }
                else
                {
                    deviceChanged = Visibility.Collapsed;
                    OnPropertyChanged("DeviceChanged");
                }
            }
        }


        #region LDAPField
        public string LDAPLastName
        {
            get
            {
                return contact.LDAPLastName;
            }
            set
            {
                // After storing, the display name is recomposed with the constructor's rule and
                // ContentChanged is re-evaluated. The new last name must be non-null, and so must
                // the first name unless the last name is "(null)", since Equals is called on them.
                if (contact.LDAPLastName != value)
                {
                    contact.LDAPLastName = value;
                    OnPropertyChanged("LDAPLastName");
                    #region updateChange
                    // Display full name as "last name, first name"
                    if (LDAPLastName.Equals("(null)"))
                    {
                        LDAPUserName = LDAPFirstName;
                    }
                    else if (LDAPFirstName.Equals("(null)"))
                    {
                        LDAPUserName = LDAPLastName;

                    }
                    else
                    {
                        LDAPUserName = String.Format("{0}, {1}", LDAPLastName, LDAPFirstName);
                    }
                    ContentChanged = Visibility.Visible;
                    #endregion
                }


            }
        }

        public string LDAPFirstName
        {
            get
            {
                return contact.LDAPFirstName;
            }
            set
            {
                // Mirrors the last-name setter, so either edit keeps LDAPUserName in step; the
                // same non-null requirements apply.
                if (contact.LDAPFirstName != value)
                {
                    contact.LDAPFirstName = value;
                    OnPropertyChanged("LDAPFirstName");
                    #region updateChange
                    // Display full name as "last name, first name", falling back to one part if the other is "(null)"
                    if (LDAPLastName.Equals("(null)"))
                    {
                        LDAPUserName = LDAPFirstName;
                    }
                    else if (LDAPFirstName.Equals("(null)"))
                    {
                        LDAPUserName = LDAPLastName;

                    }
                    else
                    {
                        LDAPUserName = String.Format("{0}, {1}", LDAPLastName, LDAPFirstName);
                    }

                    ContentChanged = Visibility.Visible;
                    #endregion
                }

            }
        }

        public string LDAPUserName
        {
            get
            {
                return contact.LDAPUserName;
            }
            set
            {
                // The two name setters also set this, so a name edit that changes the display name
                // re-evaluates ContentChanged twice.
                if (contact.LDAPUserName != value)
                {
                    contact.LDAPUserName = value;
                    OnPropertyChanged("LDAPUserName");
                    #region updateChange
                    ContentChanged = Visibility.Visible;
                    #endregion
                }

            }
        }

        public string LDAPTitle
        {
            get
            {
                return contact.LDAPTitle;
            }
            set
            {
                // Like the remaining contact fields, a real change writes into contact, notifies,
                // and re-evaluates ContentChanged; assigning the current value does nothing.
                if (contact.LDAPTitle != value)
                {
                    contact.LDAPTitle = value;
                    OnPropertyChanged("LDAPTitle");
                    #region updateChange
                    ContentChanged = Visibility.Visible;
                    #endregion
                }

            }
        }

        public string LDAPLocation
        {
            get
            {
                return contact.LDAPLocation;
            }
            set
            {
                if (contact.LDAPLocation != value)
                {
                    contact.LDAPLocation = value;
                    OnPropertyChanged("LDAPLocation");
                    #region updateChange
                    ContentChanged = Visibility.Visible;
                    #endregion
                }

            }
        }
        public string LDAPPhoneNumber
        {
            get
            {
                return contact.LDAPPhoneNumber;
            }
            set
            {
                if (contact.LDAPPhoneNumber != value)
                {
                    contact.LDAPPhoneNumber = value;
                    OnPropertyChanged("LDAPPhoneNumber");
                    #region updateChange
                    ContentChanged = Visibility.Visible;
                    #endregion
                }

            }
        }
        public string LDAPEmail
        {
            get
            {
                return contact.LDAPEmail;
            }
            set
            {
                if (contact.LDAPEmail != value)
                {
                    contact.LDAPEmail = value;
                    OnPropertyChanged("LDAPEmail");
                    #region updateChange
                    ContentChanged = Visibility.Visible;
                    #endregion
                }

            }
        }
        public string LDAPDepartment
        {
            get
            {
                return contact.LDAPDepartment;
            }
            set
            {
                if (contact.LDAPDepartment != value)
                {
                    contact.LDAPDepartment = value;
                    OnPropertyChanged("LDAPDepartment");
                    #region updateChange
                    ContentChanged = Visibility.Visible;
                    #endregion
                }
            }
        }

        public ObservableCollection<DeviceInfo> LDAPDevices
        {
            get { return devices; }
            set
            {
                // Replaces only the collection reference and leaves contact.Devices alone.
                // addDevice and deleteDevice update the contact first and then assign here.
                if (devices != value)
                {
                    devices = value;
                    OnPropertyChanged("LDAPDevices");
                }
            }
        }
        #endregion

        #region DeviceField
        public string ResourceName
        {
            get
            {
                return device.ResourceName;
            }
            set
            {
                // Each device field setter writes into the scratch device and re-evaluates
                // DeviceChanged, so that visibility follows what has been typed.
                if (device.ResourceName != value)
                {
                    device.ResourceName = value;
                    OnPropertyChanged("ResourceName");
                    #region updateChange
                    DeviceChanged = Visibility.Visible;
                    #endregion
                }

            }
        }

        public string IPAddress
        {
            get
            {
                return device.IPAddress;
            }
            set
            {
                if (device.IPAddress != value)
                {
                    device.IPAddress = value;
                    OnPropertyChanged("IPAddress");
                    #region updateChange
                    DeviceChanged = Visibility.Visible;
                    #endregion
                }
            }
        }

        public string E164Ext
        {
            get
            {
                return device.E164Ext;
            }
            set
            {
                if (device.E164Ext != value)
                {
                    device.E164Ext = value;
                    OnPropertyChanged("E164Ext");
                    #region updateChange
                    DeviceChanged = Visibility.Visible;
                    #endregion
                }
            }
        }

        public string H323Alias
        {
            get
            {
                return device.H323Alias;
            }
            set
            {
                if (device.H323Alias != value)
                {
                    device.H323Alias = value;
                    OnPropertyChanged("H323Alias");
                    #region updateChange
                    DeviceChanged = Visibility.Visible;
                    #endregion
                }
            }
        }

        public string SIPURI
        {
            get
            {
                return device.SIPURI;
            }
            set
            {
                if (device.SIPURI != value)
                {
                    device.SIPURI = value;
                    OnPropertyChanged("SIPURI");
                    #region updateChange
                    DeviceChanged = Visibility.Visible;
                    #endregion
                }
            }
        }
        #endregion

        /// <summary>
        /// control the visibility of grid which contains feedback
        /// </summary>
        public Visibility AddContactGridVisibility
        {
            get { return m_AddContactGridVisibility; }
            set
            {
                if (m_AddContactGridVisibility != value)
                {
                    m_AddContactGridVisibility = value;
                    OnPropertyChanged("AddContactGridVisibility");
                }
            }
        }
        public string AddPromption
        {
            get { return m_strAddPromption; }
            set
            {
                if (m_strAddPromption != value)
                {
                    m_strAddPromption = value;
                    OnPropertyChanged("AddPromption");
                }
            }
        }

        #endregion

        #region Public Methed
        /// <summary>
        /// Add a device to device list.
        /// </summary>
        public bool addDevice()
        {
            LogManager.Debug("AddContactViewModel::addDevice enter.");

            #region check whether device's resource name conflict with exist devices
            // Rejects the scratch device when an existing device has the same resource name. The
            // comparison is case-sensitive, and existing names that are empty or "(null)" are
            // ignored. For example, an existing "Room" blocks a new "Room" but not "room".
            if (contact.Devices != null && contact.Devices.Length > 0)
            {
                foreach (DeviceInfo d in contact.Devices)
                {
                    if (d.ResourceName != null && !string.IsNullOrEmpty(d.ResourceName) && !"(null)".Equals(d.ResourceName)
                        && d.ResourceName.Equals(device.ResourceName))
                    {
                        LogManager.Debug("AddContactViewModel::addDevice ResourceName conflict.");
                        // On false nothing has changed: the contact, the list and the scratch
                        // device stay as they were.
                        return false;
                    }
                }
            }
            #endregion

            // This local list shadows the field. It is built from the existing array plus the
            // scratch device, written back to contact.Devices as a new array, then published
            // through LDAPDevices so the view receives a new collection.
            ObservableCollection<DeviceInfo> devices = new ObservableCollection<DeviceInfo>();
            if (contact.Devices != null)
            {
                foreach (DeviceInfo d in contact.Devices)
                {
                    devices.Add(d);
                }
            }
            devices.Add(device);
            contact.Devices = devices.ToArray<DeviceInfo>();

            LDAPDevices = devices;
            ContentChanged = Visibility.Visible;

            // A fresh scratch device lets the next one be entered; the old one now belongs to the
            // contact, and the empty one has nothing to add yet.
            Device = new DeviceInfo();
            DeviceChanged = Visibility.Collapsed;

            LogManager.Debug("AddContactViewModel::addDevice exit.");
            return true;
        }

        /// <summary>
        /// Delete a Device from the device list
        /// </summary>
        public void deleteDevice(int selIndex)
        {
            LogManager.Debug("AddContactViewModel::deleteDevice enter.");

            // i tracks the position in contact.Devices, and only the entry at selIndex is skipped:
            // with three devices and selIndex 1, entries 0 and 2 remain. An index of -1 or one
            // past the end removes nothing, yet the array is still rebuilt and ContentChanged
            // re-evaluated.
            int i = -1;
            ObservableCollection<DeviceInfo> devices = new ObservableCollection<DeviceInfo>();
            if (contact.Devices != null)
            {
                foreach (DeviceInfo d in contact.Devices)
                {
                    i++;
                    if (i == selIndex) continue;
                    devices.Add(d);
                }
            }
            contact.Devices = devices.ToArray<DeviceInfo>();

            LDAPDevices = devices;
            ContentChanged = Visibility.Visible;


            LogManager.Debug("AddContactViewModel::deleteDevice exit.");

        }
        /// <summary>
        /// check whether the contact is exist in local contact.
        /// </summary>
        public bool ifContactExist(ContactInfo contact)
        {
            LogManager.Debug("AddContactViewModel::addLocalContact enter.");

            LogManager.Debug("AddContactViewModel::addLocalContact contact name : " + contact.LDAPUserName);

            ILDAPManager ldap = ModuleContext.Instance.LDAPManager;
            // The parameter shadows the field, so the edited contact is checked only when the
            // caller passes it in. The answer comes entirely from the LDAP manager.
            bool ifExist = ldap.IfContactExist(contact);


            LogManager.Debug("AddContactViewModel::addLocalContact exit.");

            return ifExist;
        }

        /// <summary>
        /// Add a local contact.
        /// </summary>
        public ContactInfo addLocalContact()
        {
            LogManager.Debug("AddContactViewModel::addLocalContact enter.");

            LogManager.Debug("AddContactViewModel::addLocalContact contact name : " + contact.LDAPUserName);
            // Holds on to the saved instance, because the Contact assignment below replaces the
            // field with an empty contact before returning.
            ContactInfo ret = contact;


            // Save local contact, flagged as a custom entry.
            ILDAPManager ldap = ModuleContext.Instance.LDAPManager;
            contact.IsCustom = true;
            ldap.SetLocalContact(contact);

            // Prepare for next local contact adding.
            Contact = new ContactInfo();

            LogManager.Debug("AddContactViewModel::addLocalContact exit.");

            return ret;
        }

        #endregion
    }
}
