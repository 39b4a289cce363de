/*
 * Derives a stable provisioning serial number from the machine's network hardware. The chosen MAC
 * address is cached in the NETWORK_INTERFACE_PHYSICAL_ADDRESS_FOR_SN preference on first use, so
 * later calls keep the same value even if the adapters change. GetSerialNumber hashes a fixed
 * model prefix plus that address with MD5 and lays out the hex digits in GUID form.
 */
using RealPresenceDesktop.Model.Preference;
using System;
using System.Security.Cryptography;
using System.Text;

using System.Net.NetworkInformation;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.Model.CMAIntegration
{
    class ProvisionGuidGenerator
    {
        /// <summary>
        /// Prefers the last wireless adapter in enumeration order; without one, it takes the last
        /// adapter that is not Unknown, Loopback or Tunnel. Returns "" when none qualifies;
        /// PhysicalAddress.ToString gives hex digits without separators.
        /// </summary>
        private static string GetPreferMacAddress()
        {
            string physicalAddress = "";

            NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();  //get all network interface

            NetworkInterface wifiInterface = null;
            foreach (NetworkInterface item in interfaces)
            {
                if (item.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                {
                    wifiInterface = item;
                }
            }

            if (wifiInterface == null)
            {
                foreach (NetworkInterface item in interfaces)
                {
                    if (item.NetworkInterfaceType != NetworkInterfaceType.Unknown
                        && item.NetworkInterfaceType != NetworkInterfaceType.Loopback
                        && item.NetworkInterfaceType != NetworkInterfaceType.Tunnel)
                    {
                        wifiInterface = item;
                    }
                }
            }
           if(wifiInterface !=null)
            physicalAddress += wifiInterface.GetPhysicalAddress().ToString();

            return physicalAddress;
        }
        private static string GetMACAddress()
        {
            // A non-empty cached value is used as is. An empty value triggers a fresh pick that is
            // written back. A missing preference item is created and added to the store.
            PreferenceItem provisionSNItem = ModuleContext.Instance.UserPreferenceRetriever.GetPreferenceItem(PreferenceKey.NETWORK_INTERFACE_PHYSICAL_ADDRESS_FOR_SN);
            string physicalAddress = "";
            if (provisionSNItem != null)
            {
                if (!string.IsNullOrEmpty(provisionSNItem.Value))
                {
                    physicalAddress = provisionSNItem.Value;
                }
                else
                {
                    physicalAddress = GetPreferMacAddress();
                    provisionSNItem.ChangeValueAndNotify(physicalAddress);
                }
                return physicalAddress;
            }
            else
            {
                physicalAddress = GetPreferMacAddress();
                PreferenceItem addressItem = new PreferenceItem(PreferenceKey.NETWORK_INTERFACE_PHYSICAL_ADDRESS_FOR_SN, physicalAddress);
                ModuleContext.Instance.UserPrefereneStoreManager.AddPreferenceItem(addressItem);
                return physicalAddress;
            }
        }

        /// <summary>
        /// Example of the layout: the 16 MD5 bytes become 47 characters in "XX-XX-…" form, and
        /// removing the dashes leaves 32 hex digits. Inserting at 20, 16, 12 and then 8 (highest
        /// first, so the earlier positions do not shift) gives the 8-4-4-4-12 layout.
        /// </summary>
        public static string GetSerialNumber(string userName)
        {
            string macAddress = GetMACAddress();
            LogManager.Info("mac address is " + macAddress);
            string snString = "";

            //Model + MAC Address
            snString += "RP_DESKTOP_PC";
            snString += macAddress;

            string sn = MD5Encode(snString);

            sn = sn.Replace("-", "");
            sn = sn.Insert(20, "-");
            sn = sn.Insert(16, "-");
            sn = sn.Insert(12, "-");
            sn = sn.Insert(8, "-");
            LogManager.Info("provision serial number is " + sn);
            return sn;
        }
        /// <summary>
        /// Returns uppercase hex byte pairs joined by dashes. Encoding.Default follows the system
        /// code page on .NET Framework; the ASCII prefix and hex MAC encode the same under any such
        /// page.
        /// </summary>
        public static string MD5Encode(string original)
        {
            var md5 = new MD5CryptoServiceProvider();

            var data = Encoding.Default.GetBytes(original);
            var result = md5.ComputeHash(data);

            return BitConverter.ToString(result);
        }
    }
}
