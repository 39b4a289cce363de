/*
 * Declares the contract for one call: its state, media session, identifiers, rate, remote party
 * and disconnect cause, plus operations to dial, accept, decline and hang up. dialTerminal takes
 * the same arguments as ICallManager.dialTerminal, and listeners follow callStatus through
 * callStatusChanged.
 */
using System;
using RealPresenceDesktop.Model.ErrorManager;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.Model.Call
{
    /// <summary>
    /// One call; callStatusChanged is raised on each change of callStatus.
    /// </summary>
    public interface ICallSession
    {
        event EventHandler callStatusChanged;

        CallStatus callStatus { get; }

        IMediaSession mediaSession { get; }

        string callId { get; }

        string terminalId { get; }

        CallType callType { get; }

        int callRate { get; }

        RemoteAddressInfo remoteAddressInfo { get; }

        bool isEarlyMedia { get; }

        RealPresenceDesktop.XMLAPI.schema.Call callInfo { get; }

        ErrorMessage DisconnectCause { get; }

        string dialTerminal(CallType callType, AddressType adressType, string address, int rate);

        void acceptCall();

        void declineCall();

        void hangUp();
    }
}
