/*
 * Holds a remote party's display name and its addresses keyed by address type; the map starts
 * empty.
 */
using RealPresenceDesktop.XMLAPI.schema;
using System.Collections.Generic;
namespace RealPresenceDesktop.Model.Call
{
	public class RemoteAddressInfo
	{
		public string displayName;

		public Dictionary<AddressType, string> addressMap;

		public RemoteAddressInfo()
		{
			this.addressMap = new Dictionary<AddressType, string>();
		}
	}
}
