/*
 * Reads Wi-Fi state through the Native Wifi API. The constructor opens a client handle that the
 * finalizer closes. Each get of Interfaces asks the API for a fresh interface list, copies every
 * entry into a managed WlanInterface and frees the native list. Each get of CurrentConnection then
 * queries that interface through the owning client's handle and copies the result out before
 * freeing it. Every nonzero API result is turned into a Win32Exception.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace RealPresenceDesktop.Utilities
{
    /// <summary>
    /// A client of the Native Wifi API (wlanapi.dll): lists the wireless interfaces and reads the
    /// current connection of each. The constructor throws when the API or its service is missing.
    /// </summary>
    class WlanClient
    {
        #region native declarations
        /// <summary>
        /// Requested client version; the version the API actually negotiates is read into a local
        /// and then ignored.
        /// </summary>
        private const uint WLAN_CLIENT_VERSION_XP_SP2 = 1;
        private const int WLAN_INTF_OPCODE_CURRENT_CONNECTION = 7;

        [DllImport("wlanapi.dll")]
        private static extern int WlanOpenHandle(uint clientVersion, IntPtr pReserved, out uint negotiatedVersion, out IntPtr clientHandle);

        [DllImport("wlanapi.dll")]
        private static extern int WlanCloseHandle(IntPtr clientHandle, IntPtr pReserved);

        [DllImport("wlanapi.dll")]
        private static extern int WlanEnumInterfaces(IntPtr clientHandle, IntPtr pReserved, out IntPtr ppInterfaceList);

        /// <summary>
        /// LPStruct marshalling passes the Guid by pointer, which is how the API takes the
        /// interface GUID.
        /// </summary>
        [DllImport("wlanapi.dll")]
        private static extern int WlanQueryInterface(IntPtr clientHandle, [In, MarshalAs(UnmanagedType.LPStruct)] Guid interfaceGuid, int opCode, IntPtr pReserved, out int dataSize, out IntPtr ppData, IntPtr pWlanOpcodeValueType);

        /// <summary>
        /// Releases buffers the API allocated; both property getters call it in a finally block
        /// after copying the data out.
        /// </summary>
        [DllImport("wlanapi.dll")]
        private static extern void WlanFreeMemory(IntPtr pMemory);

        /// <summary>WLAN_INTERFACE_INFO</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct WlanInterfaceInfo
        {
            public Guid interfaceGuid;
            /// <summary>
            /// With CharSet.Unicode this becomes an inline buffer of 256 UTF-16 characters, so the
            /// struct has a fixed size: 16 + 512 + 4 = 532 bytes, the itemSize that Interfaces
            /// steps by.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string interfaceDescription;
            public int isState;
        }

        /// <summary>DOT11_SSID</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct Dot11Ssid
        {
            /// <summary>
            /// Only the first SSIDLength bytes of SSID hold the network name; the rest of the 32
            /// are padding.
            /// </summary>
            public uint SSIDLength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] SSID;
        }

        /// <summary>WLAN_ASSOCIATION_ATTRIBUTES; wlanSignalQuality runs from 0 to 100.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct WlanAssociationAttributes
        {
            public Dot11Ssid dot11Ssid;
            public int dot11BssType;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] dot11Bssid;
            public int dot11PhyType;
            public uint dot11PhyIndex;
            public uint wlanSignalQuality;
            public uint rxRate;
            public uint txRate;
        }

        /// <summary>WLAN_SECURITY_ATTRIBUTES</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct WlanSecurityAttributes
        {
            /// <summary>
            /// Marshalled as a 4-byte Win32 BOOL, not a 1-byte bool, so the following fields sit at
            /// the right offsets.
            /// </summary>
            [MarshalAs(UnmanagedType.Bool)]
            public bool securityEnabled;
            [MarshalAs(UnmanagedType.Bool)]
            public bool oneXEnabled;
            public int dot11AuthAlgorithm;
            public int dot11CipherAlgorithm;
        }

        /// <summary>WLAN_CONNECTION_ATTRIBUTES</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WlanConnectionAttributes
        {
            public int isState;
            public int wlanConnectionMode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string profileName;
            public WlanAssociationAttributes wlanAssociationAttributes;
            public WlanSecurityAttributes wlanSecurityAttributes;
        }

        /// <summary>
        /// The API functions return 0 on success and a Win32 error code otherwise; that code
        /// becomes the exception's NativeErrorCode.
        /// </summary>
        private static void ThrowIfError(int win32ErrorCode)
        {
            if (win32ErrorCode != 0)
            {
                throw new Win32Exception(win32ErrorCode);
            }
        }
        #endregion

        /// <summary>
        /// One wireless interface of this machine.
        /// </summary>
        public class WlanInterface
        {
            /// <summary>
            /// This reference keeps the client, and so its open handle, from being finalized while
            /// the interface is still in use.
            /// </summary>
            private WlanClient _client;
            private WlanInterfaceInfo _info;

            internal WlanInterface(WlanClient client, WlanInterfaceInfo info)
            {
                _client = client;
                _info = info;
            }

            public Guid InterfaceGuid
            {
                get { return _info.interfaceGuid; }
            }

            /// <summary>
            /// Read from the API on each get; throws when the interface is not connected.
            /// </summary>
            public WlanConnectionAttributes CurrentConnection
            {
                get
                {
                    int dataSize;
                    IntPtr data;
                    // A failed query throws here, before the try, so WlanFreeMemory runs only
                    // after a successful call.
                    ThrowIfError(WlanQueryInterface(_client._clientHandle, _info.interfaceGuid, WLAN_INTF_OPCODE_CURRENT_CONNECTION, IntPtr.Zero, out dataSize, out data, IntPtr.Zero));
                    try
                    {
                        // PtrToStructure copies everything into the managed struct, which is why
                        // the native buffer can be freed right after.
                        return (WlanConnectionAttributes)Marshal.PtrToStructure(data, typeof(WlanConnectionAttributes));
                    }
                    finally
                    {
                        WlanFreeMemory(data);
                    }
                }
            }
        }

        private IntPtr _clientHandle;

        public WlanClient()
        {
            uint negotiatedVersion;
            ThrowIfError(WlanOpenHandle(WLAN_CLIENT_VERSION_XP_SP2, IntPtr.Zero, out negotiatedVersion, out _clientHandle));
        }

        /// <summary>
        /// There is no Dispose, so the handle stays open until the garbage collector finalizes the
        /// client.
        /// </summary>
        ~WlanClient()
        {
            if (_clientHandle != IntPtr.Zero)
            {
                WlanCloseHandle(_clientHandle, IntPtr.Zero);
            }
        }

        /// <summary>
        /// The wireless interfaces present now.
        /// </summary>
        public WlanInterface[] Interfaces
        {
            get
            {
                IntPtr list;
                ThrowIfError(WlanEnumInterfaces(_clientHandle, IntPtr.Zero, out list));
                try
                {
                    // WLAN_INTERFACE_INFO_LIST: DWORD dwNumberOfItems, DWORD dwIndex, then the items.
                    int count = Marshal.ReadInt32(list, 0);
                    int itemSize = Marshal.SizeOf(typeof(WlanInterfaceInfo));
                    WlanInterface[] interfaces = new WlanInterface[count];
                    for (int i = 0; i < count; i++)
                    {
                        // Items start after the two header DWORDs at offset 8; for example, item 2
                        // is at list + 8 + 2 × 532 = list + 1072.
                        IntPtr item = new IntPtr(list.ToInt64() + 8 + i * itemSize);
                        WlanInterfaceInfo info = (WlanInterfaceInfo)Marshal.PtrToStructure(item, typeof(WlanInterfaceInfo));
                        interfaces[i] = new WlanInterface(this, info);
                    }
                    return interfaces;
                }
                finally
                {
                    // The whole list is freed at once; the WlanInterface objects keep only their
                    // own copies of the items.
                    WlanFreeMemory(list);
                }
            }
        }
    }
}
