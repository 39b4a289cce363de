using System.Collections.ObjectModel;

namespace RealPresenceDesktop.Model.Call
{
    /// <summary>
    /// Owns the call sessions; places outgoing calls and answers incoming ones.
    /// </summary>
    public interface ICallManager
    {
        ObservableCollection<ICallSession> callSessions { get; }

        /// <summary>
        /// Returns DialTerminalResult.OK as a string on success, otherwise a failure text.
        /// </summary>
        string dialTerminal(XMLAPI.schema.CallType callType, XMLAPI.schema.AddressType adressType, string address, int rate);

        /// <summary>
        /// Accepts the session that is in incomingCall state.
        /// </summary>
        void AcceptCall();
    }
}
