using System.Collections.ObjectModel;
using System.Windows;

using RealPresenceDesktop.Model.LDAP;
using RealPresenceDesktop.Model.PlaceCallHelper;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.ViewModel
{
    /// <summary>
    /// Shows one contact with its devices, calls a device, saves the contact locally or deletes
    /// it. Like EditContactViewModel it keeps a clone of the contact for rollback. The contact may
    /// be null until one is chosen.
    /// </summary>
    class ContactsDetailViewModel : ViewModelBase
    {
        private ContactInfo contact;
        private ContactInfo oldContact;

        private string m_strDeletePromption;
        private Visibility m_DeleteGridVisibility;

        private ILDAPManager ldapManager = ModuleContext.Instance.LDAPManager;

        public ContactsDetailViewModel(ContactInfo ci)
        {
            contact = ci;
            if (ci != null)
            {
                oldContact = ci.Clone();
            }

            this.m_DeleteGridVisibility = Visibility.Hidden;
        }

        public ContactInfo Contact
        {
            get
            {
                return contact;
            }
        }

        /// <summary>
        /// ListBox device; a fresh collection on each read, refreshed by raising "LDAPDevices".
        /// </summary>
        public ObservableCollection<DeviceInfo> LDAPDevices
        {
            get
            {
                ObservableCollection<DeviceInfo> devices = new ObservableCollection<DeviceInfo>();

                if (contact != null && contact.Devices != null)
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
        /// Edit mode is carried by the contact and each of its devices; an editable device offers
        /// no call (see DeviceInfo.IsH323Enabled).
        /// </summary>
        public bool IsEditable
        {
            set
            {
                if (contact.IsEditable != value)
                {
                    contact.IsEditable = value;
                    if (contact.Devices != null)
                    {
                        foreach (DeviceInfo di in contact.Devices)
                        {
                            di.IsEditable = value;
                        }
                    }

                    OnPropertyChanged("IsEditable");
                    OnPropertyChanged("LDAPDevices");
                }
            }
            get
            {
                return contact != null && contact.IsEditable;
            }
        }

        public bool IsCustom
        {
            set
            {
                if (contact.IsCustom != value)
                {
                    contact.IsCustom = value;
                    OnPropertyChanged("IsCustom");
                }
            }
            get
            {
                return contact != null && contact.IsCustom;
            }
        }

        public string DeletePromption
        {
            set
            {
                if (m_strDeletePromption != value)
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

        public Visibility DeleteGridVisibility
        {
            set
            {
                if (this.m_DeleteGridVisibility != value)
                {
                    this.m_DeleteGridVisibility = value;
                    OnPropertyChanged("DeleteGridVisibility");
                }
            }
            get
            {
                return this.m_DeleteGridVisibility;
            }
        }

        /// <summary>
        /// Copies the baseline back into the live contact, discarding unsaved edits.
        /// </summary>
        public void resumeContact()
        {
            LogManager.Debug("ContactsDetailViewModel::resumeContact enter");
            if (oldContact != null)
            {
                contact.Copy(oldContact);
            }
            LogManager.Debug("ContactsDetailViewModel::resumeContact exit");
        }

        /// <summary>
        /// Saves the contact as a local contact.
        /// </summary>
        public bool SetLocalContact(ContactInfo ci)
        {
            LogManager.Debug("ContactsDetailViewModel::SetLocalContact contact name : " + ci.LDAPUserName);
            return ldapManager.SetLocalContact(ci);
        }

        public bool DeGenerationContact()
        {
            return ldapManager.DeGenerationContact(contact);
        }

        public void makeH323Call(DeviceInfo device)
        {
            makeCall(CallType.H323, device);
        }

        public void makeSipCall(DeviceInfo device)
        {
            makeCall(CallType.SIP, device);
        }

        /// <summary>
        /// PlaceCall picks the device's address for the call type; a placed call counts as a dial
        /// of this contact for the frequent contacts.
        /// </summary>
        private void makeCall(CallType callType, DeviceInfo device)
        {
            LogManager.Debug("ContactsDetailViewModel::makeCall enter");
            AddressInfos addresses = new AddressInfos(device.E164Ext, device.H323Alias, device.H323URL, device.SIPURI, device.IPAddress);
            string code = ModuleContext.Instance.PlaceCallAssistant.PlaceCall(callType, addresses);
            // PlaceCall reports success only as the string "OK".
            if (code == "OK")
            {
                ldapManager.IncreaseLocalDialCount(contact);
            }
            else
            {
                LogManager.Error("ContactsDetailViewModel::Place call failed. Error Code: {0}", code);
            }
            LogManager.Debug("ContactsDetailViewModel::makeCall exit");
        }
    }
}
