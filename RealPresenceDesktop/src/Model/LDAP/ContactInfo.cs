/*
 * Holds one directory contact as plain strings (the Gab* and LDAP* fields), an optional device
 * list and three local flags, and turns it into other objects. ToDirectoryContact maps it onto the
 * XML schema contact. Clone and Copy copy every string and flag and build a new device array from
 * DeviceInfo.Clone results. Equal compares two contacts field by field. The constructor fills
 * every string with the text "(null)", which keeps Equal from calling Equals on a null string
 * unless a setter later stores one. None of these methods carries LocalDialCount.
 */
using System;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.Model.LDAP
{
	public class ContactInfo
	{
		private string _gabSystemName;
		private string _gabIPAddress;
		private string _gabE164Ext;
		private string _ldapUserName;
		private string _ldapTitle;
		private string _ldapLocation;
		private string _ldapPhoneNum;
		private string _ldapEmail;
		private string _ldapAccount;
		private string _ldapDomain;
		private string _ldapFirstName;
		private string _ldapLastName;
		private string _ldapDept;
		private string _ldapGuid;
		private string _ldapXmppJid;
		private string _ldapIsGroup;
		private string _ldapGroupName;
		private string _ldapGroupID;
		private string _ldapDeviceURI;
		/// <summary>
		/// May be null. Equal treats a null list and a zero-length array as different, so a contact
		/// with no list never equals one with an empty list.
		/// </summary>
		private DeviceInfo[] _devices;

		/// <summary>
		/// Starts at 0 and changes only through LocalDialCount. Clone, Copy, Equal and
		/// ToDirectoryContact all leave it out, so a clone starts again at 0.
		/// </summary>
		private int _localDialCount;

		private bool _isCustom;

		/// <summary>
		/// IsCustom takes part in Equal; IsFrequent and IsEditable are copied by Clone and Copy but
		/// never compared.
		/// </summary>
		private bool _isFrequent;

		private bool _isEditable;

		public string GabSystemName
		{
			get { return _gabSystemName; }
			set { _gabSystemName = value; }
		}

		public string GabIPAddress
		{
			get { return _gabIPAddress; }
			set { _gabIPAddress = value; }
		}
		
		public string GabE164Ext
		{
			get { return _gabE164Ext; }
			set { _gabE164Ext = value; }
		}
		
		public string LDAPUserName
		{
			get { return _ldapUserName; }
			set { _ldapUserName = value; }
		}
		
		public string LDAPTitle
		{
			get { return _ldapTitle; }
			set { _ldapTitle = value; }
		}
		
		public string LDAPLocation
		{
			get { return _ldapLocation; }
			set { _ldapLocation = value; }
		}
		
		public string LDAPPhoneNumber
		{
			get { return _ldapPhoneNum; }
			set { _ldapPhoneNum = value; }
		}
		
		public string LDAPEmail
		{
			get { return _ldapEmail; }
			set { _ldapEmail = value; }
		}

		public string LDAPAccount
		{
			get { return _ldapAccount; }
			set { _ldapAccount = value; }
        }

		public string LDAPDomain
		{
			get { return _ldapDomain; }
			set { _ldapDomain = value; }
        }

		public string LDAPFirstName
		{
			get { return _ldapFirstName; }
			set { _ldapFirstName = value; }
        }

		public string LDAPLastName
		{
			get { return _ldapLastName; }
			set { _ldapLastName = value; }
        }

		public string LDAPDepartment
		{
			get { return _ldapDept; }
			set { _ldapDept = value; }
        }

		public string LDAPGuid
		{
			get { return _ldapGuid; }
			set { _ldapGuid = value; }
        }

		public string LDAPXmppJid
		{
			get { return _ldapXmppJid; }
			set { _ldapXmppJid = value; }
		}

		public string LDAPIsGroup
		{
			get { return _ldapIsGroup; }
			set { _ldapIsGroup = value; }
		}

		public string LDAPGroupName
		{
			get { return _ldapGroupName; }
			set { _ldapGroupName = value; }
		}

		public string LDAPGroupID
		{
			get { return _ldapGroupID; }
			set { _ldapGroupID = value; }
		}

		public string LDAPDeviceURI
		{
			get { return _ldapDeviceURI; }
			set { _ldapDeviceURI = value; }
		}
		
		/// <summary>
		/// The setter keeps the caller's array reference itself, so later changes to that array
		/// show through here. Only Clone and Copy copy the elements.
		/// </summary>
		public DeviceInfo[] Devices
		{
			get { return _devices; }
			set { _devices = value; }
        }

		public int LocalDialCount
		{
			get { return _localDialCount; }
			set { _localDialCount = value; }
        }

		public bool IsCustom 
		{
			get { return _isCustom; }
			set { _isCustom = value; }
        }

		public bool IsFrequent
		{
			get { return _isFrequent; }
			set { _isFrequent = value; }
		}

		public bool IsEditable
		{
			get { return _isEditable; }
			set { _isEditable = value; }
        }

		/// <summary>
		/// Strings start as the text "(null)" rather than a null reference, so two fresh contacts
		/// compare Equal without a null string to call Equals on. The flags start false and
		/// LocalDialCount keeps its default 0.
		/// </summary>
		public ContactInfo()
		{
			GabSystemName = "(null)";
			GabIPAddress = "(null)";
			GabE164Ext = "(null)";
			LDAPUserName = "(null)";
			LDAPTitle = "(null)";
			LDAPLocation = "(null)";
			LDAPPhoneNumber = "(null)";
			LDAPEmail = "(null)";
			LDAPAccount = "(null)";
			LDAPDomain = "(null)";
			LDAPFirstName = "(null)";
            LDAPLastName = "(null)";
            LDAPDepartment = "(null)";
            LDAPGuid = "(null)";
            LDAPXmppJid = "(null)";
            LDAPIsGroup = "(null)";
            LDAPGroupName = "(null)";
            LDAPGroupID = "(null)";
            LDAPDeviceURI = "(null)";
			
			IsCustom = false;
			IsFrequent = false;

			IsEditable = false;
		}

		/// <summary>
		/// Copies every string field across one by one. The three flags and LocalDialCount have no
		/// counterpart in the schema contact and are dropped.
		/// </summary>
		public DirectoryContact ToDirectoryContact()
		{
			DirectoryContact contact = new DirectoryContact();

			contact.gabSystemName = GabSystemName;
			contact.gabipAddr = GabIPAddress;
			contact.gabe164Ext = GabE164Ext;
			contact.ldapUserName = LDAPUserName;
			contact.ldapTitle = LDAPTitle;
			contact.ldapLocation = LDAPLocation;
			contact.ldapPhoneNum = LDAPPhoneNumber;
			contact.ldapEmail = LDAPEmail;
			contact.ldapAccount = LDAPAccount;
			contact.ldapDomain = LDAPDomain;
			contact.ldapFirstName = LDAPFirstName;
			contact.ldapLastName = LDAPLastName;
			contact.ldapDept = LDAPDepartment;
			contact.ldapGuid = LDAPGuid;
			contact.ldapXmppJid = LDAPXmppJid;
			contact.ldapIsGroup = LDAPIsGroup;
			contact.ldapGroupName = LDAPGroupName;
			contact.ldapGroupID = LDAPGroupID;
			contact.ldapDeviceURI = LDAPDeviceURI;

			// With no device list, LdapDevice is left unassigned. Otherwise each DeviceInfo is
			// converted at the same index, so 3 devices give an LdapDevice array of length 3. A
			// null element would throw.
			if (Devices != null)
			{
				contact.LdapDevice = new LdapDevice[Devices.Length];
				for (int i = 0; i < Devices.Length; i++)
				{
					contact.LdapDevice[i] = Devices[i].ToLdapDevice();
				}
			}

			return contact;
		}

		/// <summary>
		/// The device list is a new array of DeviceInfo.Clone results, so editing the clone's
		/// devices leaves this contact's devices as they were. A null list stays null.
		/// </summary>
		public ContactInfo Clone()
		{
			ContactInfo newContact = new ContactInfo();
			newContact.GabSystemName = GabSystemName;
			newContact.GabIPAddress = GabIPAddress;
			newContact.GabE164Ext = GabE164Ext;
			newContact.LDAPUserName = LDAPUserName;
			newContact.LDAPTitle = LDAPTitle;
			newContact.LDAPLocation = LDAPLocation;
			newContact.LDAPPhoneNumber = LDAPPhoneNumber;
			newContact.LDAPEmail = LDAPEmail;
			newContact.LDAPAccount = LDAPAccount;
			newContact.LDAPDomain = LDAPDomain;
			newContact.LDAPFirstName = LDAPFirstName;
			newContact.LDAPLastName = LDAPLastName;
			newContact.LDAPDepartment = LDAPDepartment;
			newContact.LDAPGuid = LDAPGuid;
			newContact.LDAPXmppJid = LDAPXmppJid;
			newContact.LDAPIsGroup = LDAPIsGroup;
			newContact.LDAPGroupName = LDAPGroupName;
			newContact.LDAPGroupID = LDAPGroupID;
			newContact.LDAPDeviceURI = LDAPDeviceURI;
			newContact.IsCustom = IsCustom;
			newContact.IsFrequent = IsFrequent;
			newContact.IsEditable = IsEditable;

			if (Devices != null)
			{
				newContact.Devices = new DeviceInfo[Devices.Length];
				for (int i = 0; i < newContact.Devices.Length; i++)
				{
					newContact.Devices[i] = Devices[i].Clone();
				}
			}

			return newContact;
		}

		/// <summary>
		/// Overwrites this contact in place from newContact, which must not be null. LocalDialCount
		/// keeps this instance's own value.
		/// </summary>
		public void Copy(ContactInfo newContact)
		{
			GabSystemName = newContact.GabSystemName;
			GabIPAddress = newContact.GabIPAddress;
			GabE164Ext = newContact.GabE164Ext;
			LDAPUserName = newContact.LDAPUserName;
			LDAPTitle = newContact.LDAPTitle;
			LDAPLocation = newContact.LDAPLocation;
			LDAPPhoneNumber = newContact.LDAPPhoneNumber;
			LDAPEmail = newContact.LDAPEmail;
			LDAPAccount = newContact.LDAPAccount;
			LDAPDomain = newContact.LDAPDomain;
			LDAPFirstName = newContact.LDAPFirstName;
			LDAPLastName = newContact.LDAPLastName;
			LDAPDepartment = newContact.LDAPDepartment;
			LDAPGuid = newContact.LDAPGuid;
			LDAPXmppJid = newContact.LDAPXmppJid;
			LDAPIsGroup = newContact.LDAPIsGroup;
			LDAPGroupName = newContact.LDAPGroupName;
			LDAPGroupID = newContact.LDAPGroupID;
			LDAPDeviceURI = newContact.LDAPDeviceURI;
			IsCustom = newContact.IsCustom;
			IsFrequent = newContact.IsFrequent;
			IsEditable = newContact.IsEditable;

			// Devices are replaced by a new array of clones of the source's devices, or set to
			// null when the source has none.
			if (newContact.Devices != null)
			{
				Devices = new DeviceInfo[newContact.Devices.Length];
				for (int i = 0; i < newContact.Devices.Length; i++)
				{
					Devices[i] = newContact.Devices[i].Clone();
				}
			}
			else
			{
				Devices = null;
			}
		}

		/// <summary>
		/// Returns true when every string, IsCustom and the devices match; IsFrequent, IsEditable
		/// and LocalDialCount are not compared. contact must be non-null, and so must this
		/// contact's strings, since Equals is called on them.
		/// </summary>
		public bool Equal(ContactInfo contact)
		{
			if (GabSystemName.Equals(contact.GabSystemName) &&
			    GabIPAddress.Equals(contact.GabIPAddress) && 
			    GabE164Ext.Equals(contact.GabE164Ext) &&
			    LDAPUserName.Equals(contact.LDAPUserName) &&
			    LDAPTitle.Equals(contact.LDAPTitle) &&	
			    LDAPLocation.Equals(contact.LDAPLocation) &&
			    LDAPPhoneNumber.Equals(contact.LDAPPhoneNumber) &&
			    LDAPEmail.Equals(contact.LDAPEmail) &&
			    LDAPAccount.Equals(contact.LDAPAccount) &&
			    LDAPDomain.Equals(contact.LDAPDomain) &&
			    LDAPFirstName.Equals(contact.LDAPFirstName) &&
			    LDAPLastName.Equals(contact.LDAPLastName) &&
			    LDAPDepartment.Equals(contact.LDAPDepartment) &&
			    LDAPGuid.Equals(contact.LDAPGuid) &&
			    LDAPXmppJid.Equals(contact.LDAPXmppJid) && 
				LDAPIsGroup.Equals(contact.LDAPIsGroup) &&
				LDAPGroupName.Equals(contact.LDAPGroupName) &&
				LDAPGroupID.Equals(contact.LDAPGroupID) &&
			    LDAPDeviceURI.Equals(contact.LDAPDeviceURI) &&
			    IsCustom.Equals(contact.IsCustom))
			{
				// Lists match when both are null, or when both have the same length and each pair
				// at the same index is Equal. Order matters: devices A,B against B,A gives false.
				if (Devices == null && contact.Devices == null)
				{
					return true;
				}
				else if (Devices == null || contact.Devices == null || Devices.Length != contact.Devices.Length)
				{
					return false;
				}

				if (Devices != null && contact.Devices != null)
				{
					for (int i=0; i<contact.Devices.Length; i++)
					{
						if (!Devices[i].Equal(contact.Devices[i]))
							return false;
					}
				}

				return true;
			}

			return false;
		}
	}
}
