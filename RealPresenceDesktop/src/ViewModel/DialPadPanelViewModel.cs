/*
 * Keeps the dial pad's protocol choice in line with the H.323 and SIP preferences. The constructor
 * subscribes to changes of both preference keys. Each such change reruns doCallTypeSettingChanged,
 * and so does initializeUI. That method reads both flags, sets CallType and raises
 * BothH323AndSipEnabled. CallAddress and CallType feed the CallInfo dictionary, and a change to
 * either one also raises a change notification for CallInfo. MakeCall exposes the shared make-call
 * command for the view to bind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RealPresenceDesktop.ViewCommands;
using RealPresenceDesktop.Model.Preference;
using RealPresenceDesktop.XMLAPI.schema;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.ViewModel
{
    /// <summary>
    /// info of both sip and h323 enabled
    /// </summary>
    public class H323AndSipEnabledEventArgs : EventArgs
    {
        /// <summary>
        /// Both-enabled flag carried by each BothH323AndSipEnabled raise; it stays false unless
        /// both protocols are on.
        /// </summary>
        private bool bothEnabled = false;

        public bool BothEnabled
        {
            get
            {
                return bothEnabled;
            }
            set
            {
                if (this.bothEnabled != value)
                {
                    this.bothEnabled = value;
                }
            }
        }
    }

    /// <summary>
    /// View model for dial pad panel
    /// </summary>
    public class DialPadPanelViewModel : CallSessionViewModelBase
    {

        public delegate void bothH323AndSipEnabledEventHandler(object sender, H323AndSipEnabledEventArgs e);

        /// <summary>
        /// Handler list behind the custom event; add and remove replace it with compare-and-swap
        /// loops rather than a lock.
        /// </summary>
        private bothH323AndSipEnabledEventHandler bothH323AndSipEnabledHandlers;

        public event bothH323AndSipEnabledEventHandler BothH323AndSipEnabled
        {
            add
            {
                // Combine against a snapshot, then store only if the field still holds that
                // snapshot. If another thread changed it in between, CompareExchange returns the
                // newer list and the loop retries with it.
                bothH323AndSipEnabledEventHandler startEventHadler = bothH323AndSipEnabledHandlers;
                bothH323AndSipEnabledEventHandler temp;
                do
                {
                    temp = startEventHadler;
                    bothH323AndSipEnabledEventHandler changed = (bothH323AndSipEnabledEventHandler)System.Delegate.Combine(temp, value);
                    startEventHadler = System.Threading.Interlocked.CompareExchange(ref bothH323AndSipEnabledHandlers, changed, temp);
                } while (!ReferenceEquals(startEventHadler, temp));
            }
            remove
            {
                bothH323AndSipEnabledEventHandler startEventHadler = bothH323AndSipEnabledHandlers;
                bothH323AndSipEnabledEventHandler temp;
                do
                {
                    temp = startEventHadler;
                    // Same retry loop as add; removing a handler that is not subscribed leaves the
                    // list unchanged.
                    bothH323AndSipEnabledEventHandler changed = (bothH323AndSipEnabledEventHandler)System.Delegate.Remove(temp, value);
                    startEventHadler = System.Threading.Interlocked.CompareExchange(ref bothH323AndSipEnabledHandlers, changed, temp);
                } while (!ReferenceEquals(startEventHadler, temp));
            }
        }
        private string callAddress = "";
        private CallType callType;

        /// <summary>
        /// Cached dictionary reused by every CallInfo read; see that getter.
        /// </summary>
        private Dictionary<string, object> callInfo;

        /// <summary>
        /// Subscribing here only hooks the preference mediator. CallType stays at its default until
        /// initializeUI or a preference change runs doCallTypeSettingChanged.
        /// </summary>
        public DialPadPanelViewModel()
        {
            registerEvents();
        }

        protected override void registerEvents()
        {
            MonitorSipH323PrefChange();
            base.registerEvents();
        }

        /// <summary>
        /// Subscribe to BothH323AndSipEnabled before calling this, since it raises the event for
        /// the initial state.
        /// </summary>
        public void initializeUI()
        {
            RealPresenceDesktop.Utilities.LogManager.Debug("DialPadPanelViewModel::initializeUI enter.");
            doCallTypeSettingChanged();
            RealPresenceDesktop.Utilities.LogManager.Debug("DialPadPanelViewModel::initializeUI exit.");
        }

        private void MonitorSipH323PrefChange()
        {
            RealPresenceDesktop.Utilities.LogManager.Debug("DialPadPanelViewModel::MonitorSipH323PrefChange enter.");
            List<PreferenceKey> callTypeObserveKeys = new List<PreferenceKey>();
            callTypeObserveKeys.Add(PreferenceKey.ENABLE_H323);
            callTypeObserveKeys.Add(PreferenceKey.ENABLE_SIP);
            // One mediator watches both keys, so a change to either ENABLE_H323 or ENABLE_SIP
            // triggers a full recompute.
            PreferenceNotificationMediator callTypeMediator = PreferenceNotificationMediatorManager.Instance.ObserveAmongSettings(callTypeObserveKeys,
                ModuleContext.Instance.PreferenceInfluxRetriever);
            callTypeMediator.SomePreferenceItemChanged += OnCallTypeSettingChanged;
            RealPresenceDesktop.Utilities.LogManager.Debug("DialPadPanelViewModel::MonitorSipH323PrefChange exit.");
        }

        private void OnCallTypeSettingChanged(object sender, EventArgs args)
        {
            doCallTypeSettingChanged();
        }

        /// <summary>
        /// Selects the call type from the enabled protocols:
        /// 1) if only H323 is enabled, the call type is H323;
        /// 2) if only SIP is enabled, the call type is SIP;
        /// 3) if SIP/H323 are both enabled, the last used call type is taken (H323 when it is missing or invalid).
        /// </summary>
        private void doCallTypeSettingChanged()
        {
            RealPresenceDesktop.Utilities.LogManager.Debug("DialPadPanelViewModel::doCallTypeSettingChanged enter.");
            PreferenceItem h323Item = ModuleContext.Instance.PreferenceInfluxRetriever.GetPreferenceItem(PreferenceKey.ENABLE_H323);
            PreferenceItem sipItem = ModuleContext.Instance.PreferenceInfluxRetriever.GetPreferenceItem(PreferenceKey.ENABLE_SIP);
            // bool.Parse accepts "True" or "False", ignoring case. Any other stored text throws
            // FormatException, and the update stops before the event is raised.
            bool isEnableH323 = bool.Parse(h323Item.Value);
            bool isEnableSip = bool.Parse(sipItem.Value);

            H323AndSipEnabledEventArgs args = new H323AndSipEnabledEventArgs();
            if (isEnableH323 && isEnableSip)
            {
                RealPresenceDesktop.Utilities.LogManager.Debug("Both H323 and SIP protocol type are enabled !");
                args.BothEnabled = true;
                PreferenceItem prefItem = ModuleContext.Instance.UserPreferenceRetriever.GetPreferenceItem(PreferenceKey.LAST_USED_CALL_TYPE);
                // H323 is set first as the fallback, so a missing or unparsable last-used value
                // leaves it in place; e.g. a stored "SIP" then overrides it with SIP.
                this.CallType = CallType.H323;
                if (prefItem == null)
                {
                    RealPresenceDesktop.Utilities.LogManager.Warn("LAST_USED_CALL_TYPE is null.");
                }
                else
                {
                    CallType callType;
                    // Enum.TryParse also accepts numeric text, so a number matching no named
                    // member still parses and is applied.
                    if (Enum.TryParse<CallType>(prefItem.Value, out callType))
                    {
                        this.CallType = callType;
                    }
                }
                RealPresenceDesktop.Utilities.LogManager.Debug("Set {0}  as the default call type.", this.CallType.ToString());
            }
            else if (isEnableH323)
            {
                RealPresenceDesktop.Utilities.LogManager.Debug("Set calltype to H323.");
                this.CallType = CallType.H323;
            }
            else if (isEnableSip)
            {
                RealPresenceDesktop.Utilities.LogManager.Debug("Set calltype to SIP.");
                this.CallType = CallType.SIP;
            }
            else
            {
                // Neither protocol enabled: CallType keeps its previous value, and the event below
                // still reports BothEnabled false.
                RealPresenceDesktop.Utilities.LogManager.Debug("Both H323 and SIP protocol type are disabled !");
            }

            {
                // The event fires on every recompute, whichever branch ran, so subscribers also
                // learn when the both-enabled state turns off.
                if (bothH323AndSipEnabledHandlers!=null)
                bothH323AndSipEnabledHandlers(this, args);
            }
            RealPresenceDesktop.Utilities.LogManager.Debug("DialPadPanelViewModel::doCallTypeSettingChanged exit.");
        }

        public String CallAddress
        {
            get
            {
                return this.callAddress;
            }
            set
            {
                if (callAddress != value)
                {
                    callAddress = value;
                    // CallInfo is derived from this value, so its binding is told to re-read as
                    // well.
                    OnPropertyChanged("CallAddress");
                    OnPropertyChanged("CallInfo");
                }
            }
        }

        public CallType CallType
        {
            get
            {
                return this.callType;
            }
            set
            {
                if (this.callType != value)
                {
                    this.callType = value;
                    OnPropertyChanged("CallType");
                    OnPropertyChanged("CallInfo");
                }
            }
        }

        /// <summary>
        /// Each read clears and refills the same dictionary instance with the keys "calltype" and
        /// "calladdress". A dictionary obtained earlier therefore changes with the next read; copy
        /// it if a stable snapshot is needed.
        /// </summary>
        public Dictionary<string, object> CallInfo
        {
            get
            {
                if (callInfo == null)
                {
                    callInfo = new Dictionary<string, object>();
                }
                else
                {
                    callInfo.Clear();
                }
                callInfo.Add("calltype", CallType);
                callInfo.Add("calladdress", CallAddress);
                return callInfo;
            }

        }

        /// <summary>
        /// Returns the application-wide command from CALLENIACommandManager rather than one owned
        /// by this view model.
        /// </summary>
        public ICommand MakeCall
        {
            get
            {
                return CALLENIACommandManager.Instance.MakeCall;
            }
        }
    }
}
