/*
 * Keeps the list of call sessions and routes call-engine events to them. Incoming-call events
 * create and register a CallSession, status events are matched to a session by call id, and
 * dialTerminal creates outgoing sessions up to _maxSessionNumber. Each session the manager creates
 * is subscribed to callStatusChanged. When one reports closed, the manager unsubscribes, disposes
 * it and removes it from the observable collection.
 */
using RealPresenceDesktop.ServiceEngine;
using RealPresenceDesktop.Utilities;
using System.Collections.ObjectModel;
namespace RealPresenceDesktop.Model.Call
{
	internal class CallManager : ICallManager
	{
		private ObservableCollection<ICallSession> _callSessions;

		private ICallEventDispatcher _callEventDispatcher;

		private ICallEngine _callEngine;

		private IMediaEventDispatcher _mediaEventDispatcher;

		private IMediaEngine _mediaEngine;

		/// <summary>
		/// Cap checked only by dialTerminal: with 1, dialing while any session is held returns
		/// FAILED without contacting the engine.
		/// </summary>
		private readonly int _maxSessionNumber = 1;

		private object _callSessionCollectionChangeLock = new object();

		public CallManager(ICallEventDispatcher callEventDispatcher, IMediaEventDispatcher mediaEventDispatcher, ICallEngine callEngine, IMediaEngine mediaEngine)
		{
			this._callSessions = new ObservableCollection<ICallSession>();
			this._callEventDispatcher = callEventDispatcher;
			this._callEngine = callEngine;
			this._mediaEventDispatcher = mediaEventDispatcher;
			this._mediaEngine = mediaEngine;
			this._callEventDispatcher.terminalStatusChanged += new System.EventHandler<TerminalStatusChangedEventArgs>(this.onTerminalStatusChanged);
			this._callEventDispatcher.incomingCallEvent += new System.EventHandler<IncomingCallEventArgs>(this.onIncomingCallEvent);
		}

		/// <summary>
		/// Linear scan by call id under the collection lock. Returns null when no session matches,
		/// so the caller ignores status events for unknown calls.
		/// </summary>
		private CallSession FindReqTargetSession(string id)
		{
			CallSession callSession = null;
			lock (this._callSessionCollectionChangeLock)
			{
				foreach (CallSession item in this._callSessions)
				{
					if (item.callId.Equals(id))
					{
						callSession = item;
						break;
					}
				}
			}
			return callSession;
		}

		private void onTerminalStatusChanged(object sender, TerminalStatusChangedEventArgs args)
		{
			XMLAPI.request.TerminalStatusChangedReq terminalStatus = args.TerminalStatus;
			LogManager.Debug("CallManager handle TerminalStatusChanged {0}", new object[1]
			{
				terminalStatus.terminalStatus.ToString()
			});
			CallSession callSession = this.FindReqTargetSession(terminalStatus.Call.callId);
			if (callSession != null)
			{
				callSession.HandleTerminalStatusChanged(terminalStatus);
			}
		}

		private void onIncomingCallEvent(object sender, IncomingCallEventArgs args)
		{
			XMLAPI.request.IncomingCallReq incomingCall = args.IncomingCall;
			CallSession callSession = new CallSession(incomingCall.Call.callId, this._callEngine, this._mediaEventDispatcher, this._mediaEngine);
			if (callSession != null)
			{
				callSession.callStatusChanged += new System.EventHandler(this.onCallStatusChanged);
				callSession.HandleIncomingCallReq(incomingCall);
				// In PPCIP mode with a non-idle PPCIP status, the new call is rejected. The
				// session is already in incomingCall, so hangUp moves it to hangupPending and asks
				// the engine to hang up, and it is never added to the collection. No session-count
				// limit is applied to incoming calls.
				if (ViewModel.PPCIPViewModel.Instance.IsInPPCIPMode && ViewModel.PPCIPViewModel.Instance.CurrentPPCIPStatus != ViewModel.PPCIPStatus.PPCIP_STAT_IDLE)
				{
					callSession.hangUp();
				}
				else
				{
					lock (this._callSessionCollectionChangeLock)
					{
						this._callSessions.Add(callSession);
					}
				}
			}
		}

		public string dialTerminal(XMLAPI.schema.CallType callType, XMLAPI.schema.AddressType adressType, string address, int rate)
		{
			string failedResult = DialTerminalResult.FAILED.ToString();
			if (this._callSessions.Count < this._maxSessionNumber)
			{
				string callId = this._callEngine.createCall();
				CallSession callSession = new CallSession(callId, this._callEngine, this._mediaEventDispatcher, this._mediaEngine);
				if (callSession != null)
				{
					// Subscribing and adding before dialing matters. If the dial fails, the
					// session closes inside its dialTerminal, and onCallStatusChanged then removes
					// it, leaving the collection empty again. The string returned is OK or the
					// engine's error text.
					callSession.callStatusChanged += new System.EventHandler(this.onCallStatusChanged);
					this._callSessions.Add(callSession);
					return callSession.dialTerminal(callType, adressType, address, rate);
				}
				return failedResult;
			}
			return failedResult;
		}

		/// <summary>
		/// Accepts the first session that is in incomingCall state; does nothing when none is.
		/// </summary>
		public void AcceptCall()
		{
			foreach (ICallSession item in this._callSessions)
			{
				if (item.callStatus == CallStatus.incomingCall)
				{
					item.acceptCall();
					break;
				}
			}
		}

		public ObservableCollection<ICallSession> callSessions
		{
			get
			{
				return this._callSessions;
			}
		}

		private void onCallStatusChanged(object sender, System.EventArgs args)
		{
			CallSession callSession = sender as CallSession;
			// Only closed ends a session; disconnected and other states are left alone. This runs
			// synchronously from the session's callStatus setter, on the thread that changed the
			// status.
			if (callSession.callStatus == CallStatus.closed)
			{
				callSession.callStatusChanged -= new System.EventHandler(this.onCallStatusChanged);
				callSession.Dispose();
				this._callSessions.Remove(callSession);
			}
		}
	}
}
