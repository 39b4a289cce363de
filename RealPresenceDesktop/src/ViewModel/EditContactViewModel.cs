/*
 * Backs the edit-contact dialog. It wraps one ContactInfo and a selected DeviceInfo, writes every
 * field edit straight into those objects, and keeps a clone from construction to decide the
 * ContentChanged indicator and to restore the contact. DeviceIndex chooses the mode: -1 edits the
 * contact, -2 adds a device, and any other value edits the device at that index. saveEditedContact
 * first appends a pending new device in add mode and then, if asked, persists through the LDAP
 * manager. deleteDevice removes the selected device by name and saves.
 */
using System;
using System.Linq;
using System.Text;

using System.Collections.ObjectModel;
using System.Windows;

using RealPresenceDesktop.Model.LDAP;
using RealPresenceDesktop.ViewCommands;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.ViewModel
{
    class EditContactViewModel : ViewModelBase
    {
        /// <summary>
        /// The live contact object. Edits go into it immediately, so any other holder of the same
        /// instance sees them before a save.
        /// </summary>
        private ContactInfo contact;
        /// <summary>
        /// Baseline snapshot that the setters compare with contact through Equal after each edit;
        /// resumeContact copies it back. It is never refreshed here, so "changed" always means
        /// different from the dialog's opening values.
        /// </summary>
        private ContactInfo oldContact;

        /// <summary>
        /// The device that the five device properties read and write. It is either an element of
        /// contact.Devices, edited in place, or a new DeviceInfo that is not yet in that array.
        /// </summary>
        private DeviceInfo device;
        private int deviceIndex;
        private bool isEditContactInfo;
        private bool isEditDeviceInfo;
        private bool isAddDevice;
        private bool isEditForCallHistory;

        private string m_strDeletePromption;
        /// <summary>
        /// Type suffix that AddNewDevice appends to a new device's name. It is reset to
        /// "CMADDesktop" whenever a negative index selects a blank device.
        /// </summary>
        private string m_strDeviceType;

        private Visibility contentChanged;
        private Visibility m_DeleteContactGridVisibility;
        private Visibility m_DeleteDeviceGridVisibility;

        /// <summary>
        /// ci must not be null, since Clone and Devices are called on it directly.
        /// </summary>
        public EditContactViewModel(ContactInfo ci)
        {
            contact = ci;
            // Cloned before any edit can happen, so the snapshot holds the values the dialog
            // opened with.
            oldContact = ci.Clone();

            contentChanged = Visibility.Hidden;

            if (ci.Devices == null || ci.Devices.Length <= 0)
            {
                device = new DeviceInfo();
            }
            else
            {
                // This is the same object that is stored in the array, so device edits change
                // contact.Devices[0] in place.
                device = contact.Devices[0];
            }

            // default device type
            this.m_strDeviceType = "CMADDesktop";

            this.m_DeleteContactGridVisibility = Visibility.Hidden;
            this.m_DeleteDeviceGridVisibility = Visibility.Hidden;
        }

        /// <summary>
        /// Setting this sets the three mode flags, selects a device, and re-raises Title. The order
        /// matters because setSelectedDevice and Title both read state set here.
        /// </summary>
        public int DeviceIndex 
        {
            set 
            {
                deviceIndex = value;
                if (deviceIndex == -1)
                {
                    // set visible of TabControl as Contact index.
                    IsEditContactInfo = true;
                    IsEditDeviceInfo = false;
                    IsAddDevice = false;
                }
                else if (deviceIndex == -2)
                {
                    // for AddButton
                    IsEditContactInfo = false;
                    IsEditDeviceInfo = true;
                    IsAddDevice = true;
                }
                else
                {
                    // set visible of TabControl as Device index.
                    IsEditContactInfo = false;
                    IsEditDeviceInfo = true;
                    IsAddDevice = false;
                }
                // Any negative value, including -2, swaps in a new blank DeviceInfo. A
                // non-negative value must be a valid index into contact.Devices, or the array
                // lookup throws.
                setSelectedDevice(deviceIndex);

                // Title is derived from IsEditContactInfo and isAddDevice, which were just
                // changed, so it has no notification of its own otherwise.
                OnPropertyChanged("Title");
            }

            get
            {
                return deviceIndex;
            }
        }

        public bool IsEditContactInfo
        {
            set
            {
                if (isEditContactInfo != value)
                {
                    isEditContactInfo = value;
                    OnPropertyChanged("IsEditContactInfo");
                }
            }

            get
            {
                return isEditContactInfo;
            }
        }

        public bool IsEditDeviceInfo
        {
            set
            {
                if (isEditDeviceInfo != value)
                {
                    isEditDeviceInfo = value;
                    OnPropertyChanged("IsEditDeviceInfo");
                }
            }

            get
            {
                return isEditDeviceInfo;
            }
        }

        /// <summary>
        /// Unlike the neighbouring flags, this raises PropertyChanged even when the value is
        /// unchanged.
        /// </summary>
        public bool IsAddDevice
        {
            set 
            { 
                isAddDevice = value;
                OnPropertyChanged("IsAddDevice");
            }

            get 
            { 
                return isAddDevice;
            }
        }

        /// <summary>
        /// Setting true forces IsAddDevice to true, while setting false leaves IsAddDevice as it
        /// was. In call-history mode, Title, ContentChanged and saveEditedContact skip their
        /// add-device branches even though IsAddDevice is true.
        /// </summary>
        public bool IsEditForCallHistory
        {
            set
            {
                isEditForCallHistory = value;
                if (isEditForCallHistory)
                    IsAddDevice = true;
                // When the value is true the IsAddDevice setter already raised this, so the extra
                // raise matters only for the false case.
                OnPropertyChanged("IsAddDevice");
                OnPropertyChanged("IsEditForCallHistory");
            }
            get
            {
                return isEditForCallHistory;
            }
        }

        /// <summary>
        /// Read-only pass-through with no notification, so the view sees the value as it was when
        /// the binding read it.
        /// </summary>
        public bool IsFrequent
        {
            get
            {
                return contact.IsFrequent;
            }
        }

        public string DeletePromption
        {
            set
            {
                if(m_strDeletePromption != value)
                {
                    m_strDeletePromption = value;
                    OnPropertyChanged("DeletePromption");
                }
            }
            get
            {
                return m_strDeletePromption;
            }
        }

        /// <summary>
        /// In contact mode the value is stored as given. In device mode it is validated against the
        /// current device fields, and may be overridden, before it is raised. The setter raises
        /// even when the value is unchanged.
        /// </summary>
        public Visibility ContentChanged
        {
            set
            {
                if (isEditContactInfo)
                {
                    contentChanged = value;
                    OnPropertyChanged("ContentChanged");
                }
                else
                {
                    // A field counts as empty when it is null, blank, whitespace or the literal
                    // "(null)". The result is Collapsed when the resource name is empty or when
                    // all four address fields are empty. For example, name "Office" with only
                    // SIPURI set passes, while "Office" with nothing else collapses.
                    if ((ResourceName == null || string.IsNullOrEmpty(ResourceName.Trim())
                        || ("(null)".Equals(ResourceName.Trim()))) ||
                        ((IPAddress == null || string.IsNullOrEmpty(IPAddress.Trim())
                        || ("(null)".Equals(IPAddress.Trim()))) &&
                        (E164Ext == null || string.IsNullOrEmpty(E164Ext.Trim())
                        || ("(null)".Equals(E164Ext.Trim()))) &&
                        (H323Alias == null || string.IsNullOrEmpty(H323Alias.Trim())
                        || ("(null)".Equals(H323Alias.Trim()))) &&
                        (SIPURI == null || string.IsNullOrEmpty(SIPURI.Trim())
                        || ("(null)".Equals(SIPURI.Trim())))))
                    {
                        contentChanged = Visibility.Collapsed;
                        OnPropertyChanged("ContentChanged");
                    }
                    else
                    {
                        // When adding a device outside call-history mode, any valid entry forces
                        // Visible even if the caller passed Hidden. Edits to the new device leave
                        // contact untouched, so the setters' snapshot comparison would report no
                        // change.
                        if (isAddDevice && !IsEditForCallHistory)
                        {
                            contentChanged = Visibility.Visible;
                            OnPropertyChanged("ContentChanged");
                        }
                        else
                        {
                            contentChanged = value;
                            OnPropertyChanged("ContentChanged");
                        }
                    }
                }
            }
            get
            {
                return contentChanged;
            }
        }

        /// <summary>
        /// Picks the dialog heading from the mode. Contact editing comes first, then adding a
        /// device outside call-history mode, and otherwise editing a device.
        /// </summary>
        public string Title 
        {
            get 
            {
                if (IsEditContactInfo)
                {
                    return StringUtils.GetString("CALLENIA_EDITCONTACT_TITLE");
                }
                else
                {
                    if (isAddDevice && !IsEditForCallHistory)
                    {
                        return StringUtils.GetString("CALLENIA_DEVICE_ADDBUTTONTOOLTIP");
                    }
                    else
                    {
                        return StringUtils.GetString("CALLENIA_EDITDEVICE_TITLE");
                    }
                }
            }
        }

        /// <summary>
        /// encapsulate contact.
        /// </summary>
        public ContactInfo Contact 
        {
            get
            {
                return contact;
            }
        }

        /// <summary>
        /// encapsulate contact's device.
        /// </summary>
        public DeviceInfo Device 
        {
            // Uses a reference comparison, so assigning the same object raises nothing. A new
            // object re-raises the five device fields so bound boxes reload, but LDAPDevices and
            // Title are not raised here.
            set
            {
                if (!object.ReferenceEquals(device, value))
                {
                    device = value;

                    OnPropertyChanged("ResourceName");
                    OnPropertyChanged("IPAddress");
                    OnPropertyChanged("E164Ext");
                    OnPropertyChanged("H323Alias");
                    OnPropertyChanged("SIPURI");
                }
            }
            get
            {
                return device;
            }
        }

        public string LDAPLastName
        {
            set
            {
                
                // Each contact and device setter follows the same pattern: write the value,
                // notify, then compare with the snapshot. Reverting a field to its original value
                // hides the indicator again, subject to the ContentChanged setter's device-mode
                // override.
                if (contact.LDAPLastName != value)
                {
                    contact.LDAPLastName = value;

                    OnPropertyChanged("LDAPLastName");
                    // Rebuilds the user name as "Last, First", so "Smith" and "Ann" give "Smith,
                    // Ann". This goes through the LDAPUserName setter, which updates
                    // ContentChanged itself before this setter does so again.
                    LDAPUserName = string.Format("{0}, {1}", LDAPLastName, LDAPFirstName);
                    if (oldContact.Equal(contact))
                    {
                        ContentChanged = Visibility.Hidden;
                    }
                    else
                    {
                        ContentChanged = Visibility.Visible;
                    }
                }
            }
            get
            {
                return contact.LDAPLastName;
            }
        }

        public string LDAPFirstName
        {
            set
            {
                if (contact.LDAPFirstName != value)
                {
                    contact.LDAPFirstName = value;

                    OnPropertyChanged("LDAPFirstName");
                    LDAPUserName = string.Format("{0}, {1}", LDAPLastName, LDAPFirstName);
                    if (oldContact.Equal(contact))
                    {
                        ContentChanged = Visibility.Hidden;
                    }
                    else
                    {
                        ContentChanged = Visibility.Visible;
                    }
                }
            }
            get
            {
                return contact.LDAPFirstName;
            }
        }

        /// <summary>
        /// Can be set directly, but any later change to the first or last name overwrites it with
        /// the "Last, First" form.
        /// </summary>
        public string LDAPUserName
        {
            set
            {
                if (contact.LDAPUserName != value)
                {
                    contact.LDAPUserName = value;

                    OnPropertyChanged("LDAPUserName");
                    if (oldContact.Equal(contact))
                    {
                        ContentChanged = Visibility.Hidden;
                    }
                    else
                    {
                        ContentChanged = Visibility.Visible;
                    }
                }
            }
            get
            {
                return contact.LDAPUserName;
            }
        }

        public string LDAPTitle
        {
            set
            {
                if (contact.LDAPTitle != value)
                {
                    contact.LDAPTitle = value;

                    OnPropertyChanged("LDAPTitle");
                    if (oldContact.Equal(contact))
                    {
                        ContentChanged = Visibility.Hidden;
                    }
                    else
                    {
                        ContentChanged = Visibility.Visible;
                    }
                }
            }
            get
            {
                return contact.LDAPTitle;
            }
        }

        public string LDAPLocation
        {
            set
            {
                if (contact.LDAPLocation != value)
                {
                    contact.LDAPLocation = value;

                    OnPropertyChanged("LDAPLocation");
                    if (oldContact.Equal(contact))
                    {
                        ContentChanged = Visibility.Hidden;
                    }
                    else
                    {
                        ContentChanged = Visibility.Visible;
                    }
                }
            }
            get
            {
                return contact.LDAPLocation;
            }
        }

        public string LDAPPhoneNumber
        {
            set
            {
                if (contact.LDAPPhoneNumber != value)
                {
                    contact.LDAPPhoneNumber = value;

                    OnPropertyChanged("LDAPPhoneNumber");
                    if (oldContact.Equal(contact))
                    {
                        ContentChanged = Visibility.Hidden;
                    }
                    else
                    {
                        ContentChanged = Visibility.Visible;
                    }
                }
            }
            get
            {
                return contact.LDAPPhoneNumber;
            }
        }

        public string LDAPEmail
        {
            set
            {
                if (contact.LDAPEmail != value)
                {
                    contact.LDAPEmail = value;

                    OnPropertyChanged("LDAPEmail");
                    if (oldContact.Equal(contact))
                    {
                        ContentChanged = Visibility.Hidden;
                    }
                    else
                    {
                        ContentChanged = Visibility.Visible;
                    }
                }
            }
            get
            {
                return contact.LDAPEmail;
            }
        }

        public string LDAPDepartment
        {
            set
            {
                if (contact.LDAPDepartment != value)
                {
                    contact.LDAPDepartment = value;

                    OnPropertyChanged("LDAPDepartment");
                    if (oldContact.Equal(contact))
                    {
                        ContentChanged = Visibility.Hidden;
                    }
                    else
                    {
                        ContentChanged = Visibility.Visible;
                    }
                }
            }
            get
            {
                return contact.LDAPDepartment;
            }
        }

        /// <summary>
        /// ListBox device.
        /// </summary>
        public ObservableCollection<DeviceInfo> LDAPDevices
        {
            // Builds a new collection on every read, so the view holds a snapshot. Setters that
            // change a device or the array raise LDAPDevices so the view re-reads it. It is empty
            // when contact.Devices is null.
            get
            {
                ObservableCollection<DeviceInfo> devices = new ObservableCollection<DeviceInfo>();

                if (contact.Devices != null)
                {
                    foreach (DeviceInfo di in contact.Devices)
                    {
                        devices.Add(di);
                    }
                }

                return devices;
            }
        }

        /// <summary>
        /// Writes into the selected device. When that device is an element of contact.Devices the
        /// list entry changes in place, which is why LDAPDevices is raised as well.
        /// </summary>
        public string ResourceName
        {
            set
            {
                if (device.ResourceName != value)
                {
                    device.ResourceName = value;

                    OnPropertyChanged("ResourceName");
                    OnPropertyChanged("LDAPDevices");
                    if (oldContact.Equal(contact))
                    {
                        ContentChanged = Visibility.Hidden;
                    }
                    else
                    {
                        ContentChanged = Visibility.Visible;
                    }
                }
            }
            get
            {
                return device.ResourceName;
            }
        }

        /// <summary>
        /// No notification and no checks, so any string, including null or empty, becomes the name
        /// suffix in AddNewDevice.
        /// </summary>
        public string ResourceTypeString
        {
            set
            {
                this.m_strDeviceType = value;
            }
            get
            {
                return this.m_strDeviceType;
            }
        }

        public string IPAddress
        {
            set
            {
                if (device.IPAddress != value)
                {
                    device.IPAddress = value;

                    OnPropertyChanged("IPAddress");
                    OnPropertyChanged("LDAPDevices");
                    if (oldContact.Equal(contact))
                    {
                        ContentChanged = Visibility.Hidden;
                    }
                    else
                    {
                        ContentChanged = Visibility.Visible;
                    }
                }
            }
            get
            {
                return device.IPAddress;
            }
        }

        public string E164Ext
        {
            set
            {
                if (device.E164Ext != value)
                {
                    device.E164Ext = value;

                    OnPropertyChanged("E164Ext");
                    OnPropertyChanged("LDAPDevices");
                    if (oldContact.Equal(contact))
                    {
                        ContentChanged = Visibility.Hidden;
                    }
                    else
                    {
                        ContentChanged = Visibility.Visible;
                    }
                }
            }
            get
            {
                return device.E164Ext;
            }
        }

        public string H323Alias
        {
            set
            {
                if (device.H323Alias != value)
                {
                    device.H323Alias = value;

                    OnPropertyChanged("H323Alias");
                    OnPropertyChanged("LDAPDevices");
                    if(oldContact.Equal(contact))
                    {
                        ContentChanged = Visibility.Hidden;
                    }
                    else
                    {
                        ContentChanged = Visibility.Visible;
                    }
                }
            }
            get
            {
                return device.H323Alias;
            }
        }

        public string SIPURI
        {
            set
            {
                if (device.SIPURI != value)
                {
                    device.SIPURI = value;
                    OnPropertyChanged("SIPURI");
                    OnPropertyChanged("LDAPDevices");
                    if (oldContact.Equal(contact))
                    {
                        ContentChanged = Visibility.Hidden;
                    }
                    else
                    {
                        ContentChanged = Visibility.Visible;
                    }
                }
            }
            get
            {
                return device.SIPURI;
            }
        }

        public Visibility DeleteContactGridVisibility
        {
            set
            {
                if (this.m_DeleteContactGridVisibility != value)
                {
                    this.m_DeleteContactGridVisibility = value;
                    OnPropertyChanged("DeleteContactGridVisibility");
                }
            }
            get
            {
                return this.m_DeleteContactGridVisibility;
            }
        }

        public Visibility DeleteDeviceGridVisibility
        {
            set
            {
                if (this.m_DeleteDeviceGridVisibility != value)
                {
                    this.m_DeleteDeviceGridVisibility = value;
                    OnPropertyChanged("DeleteDeviceGridVisibility");
                }
            }
            get
            {
                return this.m_DeleteDeviceGridVisibility;
            }
        }

        /// <summary>
        /// Copies the snapshot back into the same contact object, so every holder of that instance
        /// sees the revert. No property change is raised here.
        /// </summary>
        public void resumeContact()
        {
            LogManager.Debug("EditContactViewModel::resumeContact enter");
            contact.Copy(oldContact);
            LogManager.Debug("EditContactViewModel::resumeContact exit");
        }

        /// <summary>
        /// Fetched once when the object is created. saveEditedContact instead looks the manager up
        /// again on each call.
        /// </summary>
        private ILDAPManager ldapManager = ModuleContext.Instance.LDAPManager;

        public bool DeGenerationContact()
        {
            return ldapManager.DeGenerationContact(contact);
        }

        /// <summary>
        /// Returns false and changes nothing when the suffixed name clashes with an existing
        /// device. Otherwise it appends the selected device to a rebuilt array and returns true.
        /// saveEditedContact calls it in add mode.
        /// </summary>
        public bool AddNewDevice()
        {
            LogManager.Debug("EditContactViewModel::AddNewDevice enter");
            // The stored name gets the type as a suffix, e.g. "Office" with "CMADDesktop" becomes
            // "Office_CMADDesktop". The suffixed name is used for the duplicate check and is stored
            // only when the add succeeds.
            string newResourceName = string.Format("{0}_{1}", ResourceName, ResourceTypeString);

            if (contact.Devices != null && contact.Devices.Length > 0)
            {
                foreach (DeviceInfo di in contact.Devices)
                {
                    // The comparison ignores case and surrounding spaces, so "office_cmaddesktop "
                    // matches an existing "Office_CMADDesktop".
                    if (newResourceName.ToLower().Trim().Equals(di.ResourceName.ToLower().Trim()))
                    {
                        LogManager.Debug("EditContactViewModel::AddNewDevice device name duplicate.");
                        LogManager.Debug("EditContactViewModel::AddNewDevice exit");
                        return false;
                    }
                }
            }

            ObservableCollection<DeviceInfo> devices = new ObservableCollection<DeviceInfo>();

            if (contact.Devices != null)
            {
                foreach (DeviceInfo di in contact.Devices)
                {
                    devices.Add(di);
                }
            }

            // The name and the editable flag are written into the device object itself, which the
            // dialog still holds as Device.
            device.ResourceName = newResourceName;
            device.IsEditable = true;
            devices.Add(device);
            // Replaces the array instead of growing it, so anyone holding the old array does not
            // see the new device.
            contact.Devices = Enumerable.ToArray<DeviceInfo>(devices);


            OnPropertyChanged("LDAPDevices");

            // Forced Visible because the device list changed, which the field-level comparison
            // does not track.
            ContentChanged = Visibility.Visible;

            LogManager.Debug("EditContactViewModel::AddNewDevice exit");

            return true;
        }

        /// <summary>
        /// Removes every device whose name exactly equals the selected one (case-sensitive), so all
        /// devices sharing that name go. It then saves and re-raises the list.
        /// </summary>
        public void deleteDevice(bool needUpdateDb)
        {
            LogManager.Debug("EditContactViewModel::deleteDevice enter.");

            ObservableCollection<DeviceInfo> devices = new ObservableCollection<DeviceInfo>();

            if (contact.Devices != null)
            {
                foreach (DeviceInfo di in contact.Devices)
                {
                    if (!di.ResourceName.Equals(device.ResourceName))
                        devices.Add(di);
                }
            }

            contact.Devices = Enumerable.ToArray<DeviceInfo>(devices);
            
            
            // Runs with the current mode flags, so whether this save also attempts AddNewDevice
            // depends on IsAddDevice and IsEditForCallHistory.
            saveEditedContact(needUpdateDb);

            OnPropertyChanged("LDAPDevices");

            ContentChanged = Visibility.Visible;

            LogManager.Debug("EditContactViewModel::deleteDevice exit.");
        }

        /// <summary>
        /// Goes through the Device setter so the bound device fields refresh. A non-negative index
        /// selects the array element by reference.
        /// </summary>
        public void setSelectedDevice(int selIndex)
        {
            LogManager.Debug("EditContactViewModel::setSelectedDevice enter");
            LogManager.Debug("EditContactViewModel::setSelectedDevice selIndex : " + selIndex.ToString());

            if (selIndex >= 0)
            {
                Device = contact.Devices[selIndex];
            }
            else
            {
                // A blank device for adding. It stays outside contact.Devices until AddNewDevice
                // appends it.
                Device = new DeviceInfo();

                // if add new device, should reset resourceType as default
                this.m_strDeviceType = "CMADDesktop";
            }

            LogManager.Debug("EditContactViewModel::setSelectedDevice exit");
        }

        /// <summary>
        /// Returns false only when add mode hits a duplicate name, before anything is persisted.
        /// With needUpdateDb false, the edits stay only on the in-memory contact. The result of
        /// UpdateLocalContact is not checked, so persistence does not affect the return value.
        /// </summary>
        public bool saveEditedContact(bool needUpdateDb)
        {
            LogManager.Debug("EditContactViewModel::saveEditedContact enter");
            LogManager.Debug("EditContactViewModel::saveEditedContact contact name : " + contact.LDAPUserName);

            if ( (IsAddDevice && !IsEditForCallHistory) && !AddNewDevice())
            {
                LogManager.Debug("EditContactViewModel::saveEditedContact exit");
                return false;
            }

            if (needUpdateDb)
            {
                ILDAPManager module = ModuleContext.Instance.LDAPManager;
                module.UpdateLocalContact(contact);
            }

            LogManager.Debug("EditContactViewModel::saveEditedContact exit");

            return true;
        }
    }
}
