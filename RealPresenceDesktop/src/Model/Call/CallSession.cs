/*
 * Tracks one call through its states and drives the call engine for it. Changes come from caller
 * actions (dialTerminal, acceptCall, hangUp) or from engine reports forwarded by the manager
 * (HandleIncomingCallReq, HandleTerminalStatusChanged). Each of these takes _callStatusChangeLock,
 * and each change of callStatus raises callStatusChanged synchronously while that lock is held.
 * Reaching closed through callOver is the signal the owner uses to dispose the session. A
 * MediaSession for the same call id is created with the session, kept told of the terminal id, and
 * disposed with it.
 */
using RealPresenceDesktop.Model.ErrorManager;
using RealPresenceDesktop.ServiceEngine;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.XMLAPI.request;
using RealPresenceDesktop.XMLAPI.schema;
using System;
namespace RealPresenceDesktop.Model.Call
{
	internal class CallSession : ICallSession, IDisposable
	{
		private string _callID;

		private string _terminalId;

		private RemoteAddressInfo _remoteAddressInfo;

		private CallType _callType;

		private int _callRate;

		private RealPresenceDesktop.XMLAPI.schema.Call _callInfo;

		private ICallEngine _callEngine;

		private MediaSession _mediaSession;

		private CallStatus _callStatus = CallStatus.idle;

		private bool _isEarlyMedia = false;

		private object _callStatusChangeLock = new object();

		private ErrorMessage _disconnectCause;

		public event System.EventHandler callStatusChanged;

		public RealPresenceDesktop.XMLAPI.schema.Call callInfo
		{
			get
			{
				return this._callInfo;
			}
		}

		public CallType callType
		{
			get
			{
				return this._callType;
			}
		}

		public int callRate
		{
			get
			{
				return this._callRate;
			}
		}

		public RemoteAddressInfo remoteAddressInfo
		{
			get
			{
				return this._remoteAddressInfo;
			}
		}

		public ErrorMessage DisconnectCause
		{
			get
			{
				return this._disconnectCause;
			}
			private set
			{
				this._disconnectCause = value;
			}
		}

		public CallSession(string id, ICallEngine callEngine, IMediaEventDispatcher mediaEventDispatcher, IMediaEngine mediaEngine)
		{
			// DisconnectCause starts as the ABORTED error, so a session that closes without a
			// disconnect report still carries a cause.
			this.DisconnectCause = ModuleContext.Instance.ErrorManager.CreateErrorMessage(ErrorCatetory.CallDisconnect, "ABORTED");
			this._callID = id;
			this._callEngine = callEngine;
			this._mediaSession = new MediaSession(this._callID, mediaEventDispatcher, mediaEngine);
		}

		public void HandleTerminalStatusChanged(TerminalStatusChangedReq req)
		{
			lock (this._callStatusChangeLock)
			{
				LogManager.Debug("CallSession {0} handle TerminalStatusChanged {1}", new object[2]
				{
					this._callID,
					req.terminalStatus.ToString()
				});
				// Every report reaches the media session before the state switch; statuses other
				// than the three below only refresh call info and terminal id.
				this._mediaSession.handleTerminalStatusChanged(req);
				this._callInfo = req.Call;
				this._terminalId = req.TerminalInfo.terminalId;
				this._mediaSession.TerminalID = this._terminalId;
				switch (req.terminalStatus)
				{
				case TerminalStatus.TS_ALERTING:
					this.callStatus = CallStatus.ringing;
					this.isEarlyMedia = req.TerminalInfo.isEarlyMedia;
					LogManager.Info("HandleTerminalStatusChanged:isEarlyMedia = {0}", new object[1]
					{
						this.isEarlyMedia ? "true" : "false"
					});
					break;
				case TerminalStatus.TS_CONNECTED:
					this._callRate = req.TerminalInfo.callRate;
					this.callStatus = CallStatus.connected;
					break;
				// Goes disconnected then closed in one pass: listeners see both changes in order,
				// and callOver tells the engine the call is finished.
				case TerminalStatus.TS_DISCONNECTED:
				{
					IErrorManager errorManager = ModuleContext.Instance.ErrorManager;
					this.DisconnectCause = errorManager.CreateErrorMessage(ErrorCatetory.CallDisconnect, req.disconnectCause.ToString());
					this.callStatus = CallStatus.disconnected;
					LogManager.Info("Call disconnected");
					if (this.DisconnectCause != null)
					{
						LogManager.Info("{0}", new object[1]
						{
							this.DisconnectCause.Dump()
						});
					}
					this.callOver();
					break;
				}
				}
			}
		}

		public void HandleIncomingCallReq(IncomingCallReq req)
		{
			lock (this._callStatusChangeLock)
			{
				this._callInfo = req.Call;
				this._callType = req.TerminalInfo.callType;
				this._callRate = req.TerminalInfo.callRate;
				this._terminalId = req.TerminalInfo.terminalId;
				this._mediaSession.TerminalID = this._terminalId;
				this.updateRemoteAddressInfo(req.TerminalInfo);
				this.callStatus = CallStatus.incomingCall;
			}
		}

		public string callId
		{
			get
			{
				return this._callID;
			}
		}

		public string terminalId
		{
			get
			{
				return this._terminalId;
			}
		}

		public IMediaSession mediaSession
		{
			get
			{
				return this._mediaSession;
			}
		}

		/// <summary>
		/// Returns OK and moves to dialPending when the engine accepts the dial. The engine signals
		/// failure through the returned terminal id. If that id contains exception in any letter
		/// case, the text after its first ten characters becomes the disconnect-cause name, the
		/// call closes at once, and the raw id is returned instead of OK.
		/// </summary>
		public string dialTerminal(CallType callType, AddressType adressType, string address, int rate)
		{
			lock (this._callStatusChangeLock)
			{
				RemoteAddressInfo remoteAddressInfo = new RemoteAddressInfo();
				remoteAddressInfo.addressMap[adressType] = address;
				this._remoteAddressInfo = remoteAddressInfo;
				this._callRate = rate;
				this._callType = callType;
				this._terminalId = this._callEngine.dialTerminal(this._callID, adressType, address, callType, rate);
				this._mediaSession.TerminalID = this._terminalId;
				if (this._terminalId.ToLower().Contains("exception"))
				{
					IErrorManager errorManager = ModuleContext.Instance.ErrorManager;
					string errorName = this._terminalId.Substring(10);
					this.DisconnectCause = errorManager.CreateErrorMessage(ErrorCatetory.CallDisconnect, errorName);
					LogManager.Info("Call exception");
					if (this.DisconnectCause != null)
					{
						LogManager.Info("{0}", new object[1]
						{
							this.DisconnectCause.Dump()
						});
					}
					this.callOver();
					return this._terminalId;
				}
				this.callStatus = CallStatus.dialPending;
				return DialTerminalResult.OK.ToString();
			}
		}

		public void acceptCall()
		{
			lock (this._callStatusChangeLock)
			{
				// Ignored in any state but incomingCall, so repeated accepts send the engine a
				// single request.
				if (this.callStatus == CallStatus.incomingCall)
				{
					this._callEngine.acceptCall(this._callID, this._terminalId);
					this.callStatus = CallStatus.acceptPending;
				}
			}
		}

		public void declineCall()
		{
			this.hangUp();
		}

		public CallStatus callStatus
		{
			get
			{
				return this._callStatus;
			}
			set
			{
				// Setting the same value does nothing and raises nothing; the event passes null as
				// its EventArgs.
				if (this._callStatus != value)
				{
					this._callStatus = value;
					LogManager.Debug("CallSession {0} status changed to {1}", new object[2]
					{
						this._callID,
						this._callStatus.ToString()
					});
					if (this.callStatusChanged != null)
					{
						LogManager.Debug("CallSession notify status changed");
						this.callStatusChanged(this, null);
					}
				}
			}
		}

		public bool isEarlyMedia
		{
			get
			{
				return this._isEarlyMedia;
			}
			set
			{
				if (this._isEarlyMedia != value)
				{
					this._isEarlyMedia = value;
				}
			}
		}

		public void hangUp()
		{
			// TryEnter is used instead of lock: if another thread is mid status change, the
			// hang-up is logged and dropped rather than waiting. Because the monitor is reentrant,
			// a thread already holding the lock still proceeds.
			if (System.Threading.Monitor.TryEnter(this._callStatusChangeLock))
			{
				try
				{
					// Only these four states can be hung up. Status becomes hangupPending before
					// the engine call, so listeners see it first.
					if (this.callStatus == CallStatus.connected || this.callStatus == CallStatus.incomingCall || this.callStatus == CallStatus.ringing || this.callStatus == CallStatus.dialPending)
					{
						this.callStatus = CallStatus.hangupPending;
						this._callEngine.hangUpTerminal(this.callId, this._terminalId);
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(this._callStatusChangeLock);
				}
			}
			else
			{
				LogManager.Info("CallSession: Skip hangup operation during call status changing");
			}
		}

		/// <summary>
		/// Reached with the lock held from both the dial-failure and disconnect paths; setting
		/// closed is what makes the manager dispose and remove the session.
		/// </summary>
		private void callOver()
		{
			this._callEngine.callOver(this.callId);
			this.callStatus = CallStatus.closed;
		}

		private void updateRemoteAddressInfo(TerminalInfo terminalInfo)
		{
			RemoteAddressInfo remoteAddressInfo = new RemoteAddressInfo();
			remoteAddressInfo.displayName = terminalInfo.srcDisplayName;
			// Add on a fresh dictionary with four distinct keys never hits a duplicate; addresses
			// from the terminal info are stored as given, empty or not.
			remoteAddressInfo.addressMap.Add(AddressType.E164, terminalInfo.e164Number);
			remoteAddressInfo.addressMap.Add(AddressType.H323_ID, terminalInfo.h323Alias);
			remoteAddressInfo.addressMap.Add(AddressType.IPV4, terminalInfo.ipAddress);
			remoteAddressInfo.addressMap.Add(AddressType.SIP, terminalInfo.sipAddress);
			this._remoteAddressInfo = remoteAddressInfo;
		}

		/// <summary>
		/// Disposes only the media session; the call itself ends through hangUp or callOver.
		/// </summary>
		public void Dispose()
		{
			this._mediaSession.Dispose();
		}
	}
}
