/*
 * Describes directory contacts and the event data for a directory bind status change. DeviceInfo
 * stores a device's addresses as strings, with the literal text "(null)" treated like an empty
 * string by the protocol checks. From those strings, the H.323 and SIP preference switches and its
 * editable flag, it works out whether each protocol can be used for the contact and which icon to
 * show. It also converts itself to the LdapDevice schema type and supports cloning, copying into
 * an existing instance and field-by-field comparison.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using RealPresenceDesktop.Model.Preference;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.ViewModel;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.Model.LDAP
{
    /// <summary>
    /// Event data for a bind status change: whether a register step triggered it, and the resulting
    /// directory error code. ErrorCode can only be set through the constructor, while
    /// TriggerByRegister stays publicly writable.
    /// </summary>
    public class LDAPBindStatusChangeEventArgs : EventArgs
    {
        private bool _triggerByRegister;

        private DirectoryServiceErrorCode _errorCode;
        /// <summary>
        /// constructor,initialize arguments
        /// </summary>
        /// <param name="triggerByRegister">whther triggered by register</param>
        /// <param name="errorCode">error code</param>
        public LDAPBindStatusChangeEventArgs(bool triggerByRegister, DirectoryServiceErrorCode errorCode)
        {
            // The constructor assigns through the properties, which is the only use of the private
            // ErrorCode setter.
            this.TriggerByRegister = triggerByRegister;
            this.ErrorCode = errorCode;
        }

        /// <summary>
        /// indicates whether was triggered by register
        /// </summary>
        public bool TriggerByRegister
        {
            get { return _triggerByRegister; }
            set { _triggerByRegister = value; }
        }

        /// <summary>
        /// indicates the register result if any error
        /// </summary>
        public DirectoryServiceErrorCode ErrorCode
        {
            get { return _errorCode; }
            private set { _errorCode = value; }
        }
    }

    /// <summary>
    /// One device record of a directory contact; the protocol flags and icon names are computed on
    /// every read rather than stored, and this class raises no change notification when they
    /// change.
    /// </summary>
    public class DeviceInfo
    {
        /// <summary>
        /// Callers must not assign null to the string properties, since the protocol and icon
        /// getters call Trim on them.
        /// </summary>
        private string _resourceName;
        private string _commonUniqueID;
        private string _ipAddress;
        private string _e164Ext;
        private string _h323Alias;
        private string _h323URL;
        private string _sipURI;
        /// <summary>
        /// When true, both protocol checks report false, so both icons use the disable variants.
        /// </summary>
        private bool _isEditable;

        public string ResourceName
        {
            get { return _resourceName; }
            set { _resourceName = value; }
        }

        public string CommonUniqueID
        {
            get { return _commonUniqueID; }
            set { _commonUniqueID = value; }
        }

        public string IPAddress
        {
            get { return _ipAddress; }
            set { _ipAddress = value; }
        }

        public string E164Ext
        {
            get { return _e164Ext; }
            set { _e164Ext = value; }
        }

        public string H323Alias
        {
            get { return _h323Alias; }
            set { _h323Alias = value; }
        }

        public string H323URL
        {
            get { return _h323URL; }
            set { _h323URL = value; }
        }

        public string SIPURI
        {
            get { return _sipURI; }
            set { _sipURI = value; }
        }
        public bool IsEditable
        {
            get { return _isEditable; }
            set { _isEditable = value; }
        }

        /// <summary>
        /// H.323 is usable only when the ENABLE_H323 preference is on, at least one of IPAddress,
        /// E164Ext or H323Alias holds real text, and the entry is not editable.
        /// </summary>
        public bool IsH323Enabled
        {
            get
            {
                bool ret = false;
                // The preference value goes through bool.Parse, so it must read True or False in
                // any case; any other text throws FormatException.
                PreferenceItem H323Switch = ModuleContext.Instance.PreferenceInfluxRetriever.GetPreferenceItem(PreferenceKey.ENABLE_H323);
                ret = bool.Parse(H323Switch.Value);
                // Example: with IPAddress "(null)", E164Ext "1234" and H323Alias "", one field has
                // a value, so the contact counts as H.323-capable; H323URL is never checked.
                if (ret)
                {
                    // Check whether this contact does have H323 connection infomation
                	if ( (this.IPAddress.Trim() == "" || "(null)".Equals(this.IPAddress.Trim())) && (this.E164Ext.Trim() == "" || "(null)".Equals(this.E164Ext.Trim())) && (this.H323Alias.Trim() == "" || "(null)".Equals(this.H323Alias.Trim())) )          		
                		ret = false;
                	else
                	{
                		ret = true;
                	}
                }                
                // An editable entry is reported as unavailable even when the preference and the
                // addresses allow it.
                return ret && !_isEditable;
            }
        }

        /// <summary>
        /// SIP is usable only when ENABLE_SIP is on, IPAddress or SIPURI holds real text, and the
        /// entry is not editable.
        /// </summary>
        public bool IsSipEnabled
        {
            get
            {
                bool ret = false;
                // This uses the same parsing rule as the H.323 switch: only True or False text is
                // accepted.
                PreferenceItem SIPSwitch = ModuleContext.Instance.PreferenceInfluxRetriever.GetPreferenceItem(PreferenceKey.ENABLE_SIP);
                ret = bool.Parse(SIPSwitch.Value);
                // Either field with real text is enough, so an empty SIPURI with any IPAddress
                // other than "" or "(null)" still gives true. The string != operator compares
                // content, not references.
                if (ret)
                {
                    // Check whether this contact does have SIP connection infomation
                    if (("" != this.IPAddress.Trim() && "(null)" !=this.IPAddress.Trim()) || ("" != this.SIPURI.Trim() && "(null)" != this.SIPURI.Trim()))
                        ret = true;
                    else
                        ret = false;
                }

                return ret && !_isEditable;
            }
        }
        /// <summary>
        /// Indicates what image name should be use when the condition changed. This value will be used to Bind the h323 image.
        /// </summary>
        public string H323ImageName
        {
            // The icon is chosen by the first keyword found in ResourceName, case-insensitive and
            // checked in a fixed order: cmad, callenia, mobile, hdx, group, vvx, and unknown otherwise.
            // A name containing two keywords gets the earlier one, so reordering changes results.
            // An unavailable protocol uses the shared disable icon.
            get
            {
                // Availability is recomputed on each read. Example: ResourceName "Group HDX" with
                // H.323 available contains both hdx and group; hdx is tested first, so the HDX323
                // icon is returned.
                if (IsH323Enabled)
                {
                    if (this.ResourceName.Trim().ToLower().Contains("cmad"))
                        return "pack://application:,,,/Resources/Icons/Contact/desktop323_360x54.png";
                    else
                        if(this.ResourceName.Trim().ToLower().Contains("callenia"))
                            return "pack://application:,,,/Resources/Icons/Contact/CALLENIA323_360x54.png"; 
                        else
                            if (this.ResourceName.Trim().ToLower().Contains("mobile"))
                                return "pack://application:,,,/Resources/Icons/Contact/mobile323_360x54.png";
                            else
                                if (this.ResourceName.Trim().ToLower().Contains("hdx"))
                                    return "pack://application:,,,/Resources/Icons/Contact/HDX323_360x54.png";
                                else
                                    if (this.ResourceName.Trim().ToLower().Contains("group"))
                                        return "pack://application:,,,/Resources/Icons/Contact/GroupSeries323_360x54.png";
                                    else
                                        if (this.ResourceName.Trim().ToLower().Contains("vvx"))
                                            return "pack://application:,,,/Resources/Icons/Contact/VVX323_360x54.png";
                                        else
                                            return "pack://application:,,,/Resources/Icons/Contact/unknown323_360x54.png";
                }
                else
                {
                    // This disable branch matches the one in SipImageName, so an icon change here
                    // needs the same change there to keep both protocol icons in step.
                    if (this.ResourceName.Trim().ToLower().Contains("cmad"))
                        return "pack://application:,,,/Resources/Icons/Contact/desktopdisable_360x54.png";
                    else
                        if (this.ResourceName.Trim().ToLower().Contains("callenia"))
                            return "pack://application:,,,/Resources/Icons/Contact/RPDdisable_360x54.png";
                        else
                            if (this.ResourceName.Trim().ToLower().Contains("mobile"))
                                return "pack://application:,,,/Resources/Icons/Contact/mobiledisable_360x54.png";
                            else
                                if (this.ResourceName.Trim().ToLower().Contains("hdx"))
                                    return "pack://application:,,,/Resources/Icons/Contact/HDXdisable_360x54.png";
                                else
                                    if (this.ResourceName.Trim().ToLower().Contains("group"))
                                        return "pack://application:,,,/Resources/Icons/Contact/GroupSeriesdisable_360x54.png";
                                    else
                                        if (this.ResourceName.Trim().ToLower().Contains("vvx"))
                                            return "pack://application:,,,/Resources/Icons/Contact/VVXdisable_360x54.png";
                                        else
                                            return "pack://application:,,,/Resources/Icons/Contact/unknowndisable_360x54.png";
                }
            }
        }
        /// <summary>
        /// Indicates what image name should be use when the condition changed. This value will be used to bind the sip image
        /// </summary>
        public string SipImageName
        {
            get
            {
                // This uses the same keyword order as H323ImageName; for example, ResourceName
                // "VVX Mobile" matches mobile before vvx and gets the mobilesip icon.
                if (IsSipEnabled)
                {
                    if (this.ResourceName.Trim().ToLower().Contains("cmad"))
                        return "pack://application:,,,/Resources/Icons/Contact/desktopsip_360x54.png";
                    else
                        if (this.ResourceName.Trim().ToLower().Contains("callenia"))
                            return "pack://application:,,,/Resources/Icons/Contact/RPDsip_360x54.png";
                        else
                            if (this.ResourceName.Trim().ToLower().Contains("mobile"))
                                return "pack://application:,,,/Resources/Icons/Contact/mobilesip_360x54.png";
                            else
                                if (this.ResourceName.Trim().ToLower().Contains("hdx"))
                                    return "pack://application:,,,/Resources/Icons/Contact/HDXsip_360x54.png";
                                else
                                    if (this.ResourceName.Trim().ToLower().Contains("group"))
                                        return "pack://application:,,,/Resources/Icons/Contact/GroupSeriessip_360x54.png";
                                    else
                                        if (this.ResourceName.Trim().ToLower().Contains("vvx"))
                                            return "pack://application:,,,/Resources/Icons/Contact/VVXsip_360x54.png";
                                        else
                                            return "pack://application:,,,/Resources/Icons/Contact/unknownsip_360x54.png";
                }
                else
                {
                    // This is identical to the disable branch in H323ImageName, so a contact with
                    // both protocols unavailable shows the same icon in both bindings.
                    if (this.ResourceName.Trim().ToLower().Contains("cmad"))
                        return "pack://application:,,,/Resources/Icons/Contact/desktopdisable_360x54.png";
                    else
                        if (this.ResourceName.Trim().ToLower().Contains("callenia"))
                            return "pack://application:,,,/Resources/Icons/Contact/RPDdisable_360x54.png";
                        else
                            if (this.ResourceName.Trim().ToLower().Contains("mobile"))
                                return "pack://application:,,,/Resources/Icons/Contact/mobiledisable_360x54.png";
                            else
                                if (this.ResourceName.Trim().ToLower().Contains("hdx"))
                                    return "pack://application:,,,/Resources/Icons/Contact/HDXdisable_360x54.png";
                                else
                                    if (this.ResourceName.Trim().ToLower().Contains("group"))
                                        return "pack://application:,,,/Resources/Icons/Contact/GroupSeriesdisable_360x54.png";
                                    else
                                        if (this.ResourceName.Trim().ToLower().Contains("vvx"))
                                            return "pack://application:,,,/Resources/Icons/Contact/VVXdisable_360x54.png";
                                        else
                                            return "pack://application:,,,/Resources/Icons/Contact/unknowndisable_360x54.png";
                }
            }
        }

        public DeviceInfo()
        {
            // Every string starts as the text "(null)", which the protocol checks treat like an
            // empty string, so a new instance with no fields set reports neither protocol as
            // usable.
            ResourceName = "(null)";
            CommonUniqueID = "(null)";
            IPAddress = "(null)";
            E164Ext = "(null)";
            H323Alias = "(null)";
            H323URL = "(null)";
            SIPURI = "(null)";
            IsEditable = false;
        }

        /// <summary>
        /// return new LdapDevice instance by the corresponding mebers 
        /// </summary>
        /// <returns> new LdapDevice instance by the corresponding member variables </returns>
        public LdapDevice ToLdapDevice()
        {
            // IsEditable has no counterpart here and is dropped; SIPURI goes to sipURL and
            // IPAddress to ipAddr.
            return new LdapDevice()
                       {
                           resourceName = this.ResourceName,
                           commonUniqueId = this.CommonUniqueID,
                           ipAddr = this.IPAddress,
                           e164Ext = this.E164Ext,
                           h323Alias = this.H323Alias,
                           h323URL = this.H323URL,
                           sipURL = this.SIPURI
                       };
            
        }

        /// <summary>
        /// returns a clone instance of this instance
        /// </summary>
        /// <returns> a clone instance of this instance</returns>
        public DeviceInfo Clone()
        {
            // Strings are immutable, so copying the references gives an independent instance;
            // unlike ToLdapDevice, this keeps IsEditable.
            return new DeviceInfo()
                   {
                       ResourceName = this.ResourceName,
                       CommonUniqueID = this.CommonUniqueID,
                       IPAddress = this.IPAddress,
                       E164Ext = this.E164Ext,
                       H323Alias = this.H323Alias,
                       H323URL = this.H323URL,
                       SIPURI = this.SIPURI,
                       IsEditable = this.IsEditable
                   };
        }

        /// <summary>
        /// Indicates copy one device's propertier to this instance
        /// </summary>
        public void Copy(DeviceInfo device)
        {
            // This overwrites every field, including IsEditable; device must not be null.
            this.ResourceName = device.ResourceName;
            this.CommonUniqueID = device.CommonUniqueID;
            this.IPAddress = device.IPAddress;
            this.E164Ext = device.E164Ext;
            this.H323Alias = device.H323Alias;
            this.H323URL = device.H323URL;
            this.SIPURI = device.SIPURI;
            this.IsEditable = device.IsEditable;
        }

        /// <summary>
        /// make a comparison of two instances
        /// </summary>
        /// <param name="device">object to make a comparison</param>
        /// <returns>whether the two instances are the same</returns>
        public bool Equal(DeviceInfo device)
        {
            // The comparison is ordinal and case-sensitive over the seven strings. IsEditable is
            // left out, so an editable copy equals its source. This method does not override
            // Object.Equals, so collections and == do not use it; device must not be null.
            if ( this.ResourceName.Equals(device.ResourceName) &&
                 this.CommonUniqueID.Equals(device.CommonUniqueID) &&
                 this.IPAddress.Equals(device.IPAddress) &&
                 this.E164Ext.Equals(device.E164Ext) &&
                 this.H323Alias.Equals(device.H323Alias) &&
                 this.H323URL.Equals(device.H323URL) &&
                 this.SIPURI.Equals(device.SIPURI) )
                return true;
            else
                return false;
        }
    }

}
