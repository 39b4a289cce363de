using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.Model.PlaceCallHelper
{
    /// <summary>
    /// This interface is intended for do validation job in data layer when creating new call
    /// </summary>
    public interface IPlaceCallAssistant
    {
        /// <summary>
        /// To verify if the remote's address is valid for new call,using the velidated rule for various type of address
        /// </summary>
        /// <param name="callType">The call type,like H323</param>
        /// <param name="address">The remote's address</param>
        /// <returns>True means valid</returns>
        bool IsValidInfoToMakeCall(CallType callType, string address);

        /// <summary>
        /// Check if one type of call is enable.
        /// </summary>
        /// <param name="type">Call type</param>
        /// <returns>Enable or disable</returns>
        bool IsCallTypeEnable(CallType type);

        /// <summary>
        /// To place a new call when the remote's address is SIP h323 or biscom, the local settings of sip and h323 are both taken into considered for making call.
        /// </summary>
        /// <param name="callType">The call type,like H323</param>
        /// <param name="address">The remote's address</param>
        /// <returns>The pipeline's id.</returns>
        string PlaceCall(CallType callType, string address);

        /// <summary>
        /// To place a new call when the remote's address is SIP, H323 or biscom.
        /// </summary>
        /// <param name="callType">The call type,like H323</param>
        /// <param name="addresses">The remote's address</param>
        /// <returns>The pipeline's id.</returns>
        string PlaceCall(CallType callType, AddressInfos addresses);

        /// <summary>
        /// To place the call of a callto:, h323: or sip: link.
        /// </summary>
        /// <param name="link">The link, like "sip:alice@example.com"</param>
        /// <returns>PlaceCall's result, or null when the text is no such link.</returns>
        string PlaceCallLink(string link);
    }
}
