/*
 * Keeps a five-row connection summary (network address, own number, CMA, H.323 gatekeeper, SIP)
 * and the main window's status bar up to date with the current network, server and preference
 * state. The constructor first fills the rows and then subscribes to server status, network
 * status, the dial pad's call type and five preference flags. Every one of those events ends in
 * the same refresh, which rewrites each row by its fixed position and then recomputes the status
 * bar indicator, the connector image and the server image. The protocol flags are reread from the
 * preference retriever on every access, so each refresh sees the current settings.
 */
using System;
using System.Collections.Generic;
using RealPresenceDesktop.Model.Preference;
using RealPresenceDesktop.Model.ServerConnectionManage;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.View;
using RealPresenceDesktop.XMLAPI.schema;
using RealPresenceDesktop.ViewModel.ServerConnectionInformation;

namespace RealPresenceDesktop.ViewModel
{

    /// <summary>
    /// The rows in infoList and the image indexes are its only own state; the status bar and dial
    /// pad are reached through the main window on every use.
    /// </summary>
    public class ServerConnectionInformationPanelViewModel : CallSessionViewModelBase
    {
        /// <summary>
        /// The image index of local computer in PC2VC screen.
        /// </summary>
        private int localComputerImageIndex = 0;

        /// <summary>
        /// The name of the local computer displayed in PC2VC screen.
        /// </summary>
        private string localComputerName = "RealPresence Desktop";

        /// <summary>
        /// Set by updateConnectorImage: 1 when there is no network connection info, 0 otherwise.
        /// </summary>
        private int connectLineImageIndex = 0;

        /// <summary>
        /// The image index of the server in PC2VC screen.
        /// </summary>
        private int serverImageIndex = 0;

        /// <summary>
        /// The name of the server displayed in PC2VC screen.
        /// </summary>
        private string serverName = StringUtils.GetString("CALLENIA_CONN_SERVICE");

        /// <summary>
        /// A list providing data from application 
        /// to display in PC2VC screen.
        /// </summary>
        private List<ServerConnectionInformationListItem> infoList
            = new List<ServerConnectionInformationListItem>();

        /// <summary>
        /// Created in registerEvents for the five watched preference keys; its change event drives
        /// a full refresh.
        /// </summary>
        private PreferenceNotificationMediator _preferenceNotificationMediator = null;

        /// <summary>
        /// The list must be filled before anything else, because initInfoList ends with a refresh
        /// that indexes rows 0 to 4; handlers are attached only afterwards.
        /// </summary>
        public ServerConnectionInformationPanelViewModel()
        {
            initInfoList();
            registerEvents();
        }

        /// <summary>
        /// All sources route to the same refresh, so a change in any one of them recomputes every
        /// row and image. The dial pad view model is found through the main window, so that window
        /// and its panels must already exist when this runs. The base registration runs last.
        /// </summary>
        protected override void registerEvents()
        {
            ModuleContext.Instance.CallServerConnectionMonitor.
                SipServerConnectionStatus.ConnectionStatusChanged
                += new EventHandler(onServerConnectionStatusChanged);
            ModuleContext.Instance.CallServerConnectionMonitor.
                GkServerConnectionStatus.ConnectionStatusChanged
                += new EventHandler(onServerConnectionStatusChanged);
            ModuleContext.Instance.CMAConnectionManager.CMAServerConnectionStatus.ConnectionStatusChanged
                += new EventHandler(onServerConnectionStatusChanged);

            ModuleContext.Instance.NetworkMonitor.NetworkStatusChanged
                += new EventHandler(onServerConnectionStatusChanged);

            ViewUtils.WPFWindow().siderBar.MainPanel.dialpadPanel.ViewModel.PropertyChanged += DialPadPanelViewModel_PropertyChanged;


            // the preferenceItem we concerned
            List<PreferenceKey> preferenceKeys = new List<PreferenceKey>
            {
                PreferenceKey.ENABLE_H323, 
                PreferenceKey.GK_SERVER_REGISTRATION,

                PreferenceKey.ENABLE_SIP, 
                PreferenceKey.SIP_SERVER_REGISTRATION,

                PreferenceKey.ENABLE_CMA, 
            };

            // Only the enable and registration flags are watched; number, alias and SIP user name
            // preferences are read during a refresh but do not trigger one.
            _preferenceNotificationMediator = PreferenceNotificationMediatorManager.Instance.ObserveAmongSettings(
                preferenceKeys, ModuleContext.Instance.PreferenceInfluxRetriever);
            _preferenceNotificationMediator.SomePreferenceItemChanged += new EventHandler(OnServerSettingChanged);

            base.registerEvents();
        }

        /// <summary>
        /// Only CallType matters, because the selected call type decides which protocol row is
        /// marked active, which number is shown and which server drives the status bar indicator.
        /// </summary>
        private void DialPadPanelViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CallType":
                    this.OnConnectionStatusChanged();
                    break;
                default:
                    break;
            }
        }

        private void onServerConnectionStatusChanged(object sender, EventArgs e)
        {
            OnConnectionStatusChanged();
        }

        private void OnServerSettingChanged(object sender, EventArgs args)
        {
            OnConnectionStatusChanged();
        }

        /// <summary>
        /// Rows are addressed by the order set in initInfoList: 0 network address, 1 own number, 2
        /// CMA, 3 H.323, 4 SIP.
        /// </summary>
        private void OnConnectionStatusChanged()
        {
            // The address row is refreshed first in every case, including when there is no
            // network.
            UpdateMyIP(infoList[0]);

            // With no network connection info, rows 1 to 4 all show disabled and the status bar
            // number is cleared, but the images are still refreshed so they show the offline
            // state.
            if (ModuleContext.Instance.NetworkMonitor.NetworkConnectionInfo == null)
            {
                DisableInfoListItem(infoList[1]);
                DisableInfoListItem(infoList[2]);
                DisableInfoListItem(infoList[3]);
                DisableInfoListItem(infoList[4]);

                UpdateIndicatorImage();
                updateLocalComputerImage();
                updateConnectorImage();
                updateServerImage();

                ViewUtils.WPFWindow().statusbar.MyNumber = "";
                return;
            }

            var preferenceRetriever = ModuleContext.Instance.PreferenceInfluxRetriever;

            // The CMA row follows the CMA indicator only while CMA is enabled; otherwise it shows
            // disabled.
            if (this.IsCmaEnabled)
            {
                IServerConnectionStatusIndicator cmaIndicator = ModuleContext.Instance.CMAConnectionManager.CMAServerConnectionStatus;
                UpdateConnectionInfoListItem(infoList[2], cmaIndicator);
            }
            else
            {
                DisableInfoListItem(infoList[2]);
            }

            // Three outcomes: H.323 off gives disabled; on but without gatekeeper registration
            // gives unregistered with image 2, the same image as disabled; on with registration
            // mirrors the gatekeeper indicator.
            if (this.IsH323Enabled)
            {
                if (this.IsH323GkSpecified)
                {
                    IServerConnectionStatusIndicator gkIndicator = ModuleContext.Instance.CallServerConnectionMonitor.GkServerConnectionStatus;
                    UpdateConnectionInfoListItem(infoList[3], gkIndicator);
                }
                else
                {
                    UnregisterInfoListItem(infoList[3], true);
                }
            }
            else
            {
                DisableInfoListItem(infoList[3]);
            }
            // Same three outcomes as the H.323 row, driven by the SIP flags and the SIP server
            // indicator.
            if (this.IsSipEnabled)
            {
                if (this.IsSipServerSpecified)
                {
                    IServerConnectionStatusIndicator sipIndicator = ModuleContext.Instance.CallServerConnectionMonitor.SipServerConnectionStatus;
                    UpdateConnectionInfoListItem(infoList[4], sipIndicator);
                }
                else
                {
                    UnregisterInfoListItem(infoList[4], true);
                }
            }
            else
            {
                DisableInfoListItem(infoList[4]);
            }

            // Runs after the protocol rows because it also edits the titles of rows 3 and 4 and
            // reads the same flags and server states.
            UpdateMyNumber(infoList[1]);

            // Images are recomputed last so they read the statuses and flags just applied to the
            // rows.
            UpdateIndicatorImage();
            updateLocalComputerImage();
            updateConnectorImage();
            updateServerImage();
        }

        /// <summary>
        /// Connected shows image 0 and the server address; Connecting shows image 1 and the
        /// connecting text; Disconnected shows image 1 with the indicator's brief and detail error
        /// text, or, when it has no error message, the unexpected unregistered state. Any other
        /// status leaves the row as it was.
        /// </summary>
        private void UpdateConnectionInfoListItem(ServerConnectionInformationListItem item, IServerConnectionStatusIndicator indicator)
        {
            switch (indicator.Status)
            {
                case ServerConnectionStatus.Connected:
                    item.IndicatorImageIndex = 0;
                    item.Body = indicator.ServerAddress;
                    item.Description = null;
                    break;
                case ServerConnectionStatus.Connecting:
                    item.IndicatorImageIndex = 1;
                    item.Body = StringUtils.GetString("CALLENIA_CONN_CONNECTING");
                    item.Description = null;
                    break;
                case ServerConnectionStatus.Disconnected:
                    item.IndicatorImageIndex = 1;
                    if (indicator.ErrorMessage != null)
                    {
                        item.Body = indicator.ErrorMessage.BreifMessage;
                        item.Description = indicator.ErrorMessage.DetailMessage;
                    }
                    else
                    {
                        UnregisterInfoListItem(item, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// isExpected is true when registration is not configured, giving image 2 as for a disabled
        /// row; false marks an unregistered state that came from a disconnect, giving image 1 like
        /// other failures. The body text is the same either way.
        /// </summary>
        private void UnregisterInfoListItem(ServerConnectionInformationListItem item, bool isExpected)
        {
            if (isExpected)
            {
                item.IndicatorImageIndex = 2;
            }
            else
            {
                item.IndicatorImageIndex = 1;
            }
            item.Body = StringUtils.GetString("CALLENIA_CONN_UNREGISTERED");
            item.Description = null;
        }

        /// <summary>
        /// Disabled rows always use image 2 and clear any description left from an earlier error.
        /// </summary>
        private void DisableInfoListItem(ServerConnectionInformationListItem item)
        {
            item.IndicatorImageIndex = 2;
            item.Body = StringUtils.GetString("CALLENIA_CONN_DISABLED");
            item.Description = null;
        }

        /// <summary>
        /// Picks the number for the selected call type and marks that protocol's row as active. For
        /// an H.323 call with the gatekeeper connected, a non-empty E.164 number wins, then a
        /// non-empty alias, then the IP address; for a SIP call with the SIP server connected, a
        /// non-empty user name wins, else the IP address.
        /// </summary>
        private void UpdateMyNumber(ServerConnectionInformationListItem item)
        {
            var preferenceRetriever = ModuleContext.Instance.PreferenceInfluxRetriever;

            // When both protocols are off the row is disabled here, and the later blocks guarded
            // by the same flags leave it that way.
            if (!IsH323Enabled && !IsSipEnabled)
            {
                DisableInfoListItem(item);
            }

            // Default used whenever the selected protocol is off or its server is not connected.
            string myNumber = NetworkUtil.GetIPAddress();

            CallType callType = ViewUtils.WPFWindow().siderBar.MainPanel.dialpadPanel.ViewModel.CallType;

            // Any call type other than H323 falls through to the SIP branch. Without a connected
            // server of the selected type, the number stays as the computer's IP address.
            if (callType == CallType.H323)
            {
                IServerConnectionStatusIndicator h323ServerIndicator = ModuleContext.Instance.CallServerConnectionMonitor.GkServerConnectionStatus;
                if (this.IsH323Enabled
                    && h323ServerIndicator.Status == ServerConnectionStatus.Connected)
                {
                    PreferenceItem h323e164Item = preferenceRetriever.GetPreferenceItem(PreferenceKey.H323_E164_NUMBER);
                    PreferenceItem h323AliasItem = preferenceRetriever.GetPreferenceItem(PreferenceKey.H323_ALIAS);

                    if (h323e164Item != null && !string.IsNullOrEmpty(h323e164Item.Value))
                    {
                        myNumber = h323e164Item.Value;
                    }
                    else if (h323AliasItem != null && !string.IsNullOrEmpty(h323AliasItem.Value))
                    {
                        myNumber = h323AliasItem.Value;
                    }
                    else
                    {
                        myNumber = NetworkUtil.GetIPAddress();
                    }
                }
            }
            else
            {
                IServerConnectionStatusIndicator sipServerIndicator = ModuleContext.Instance.CallServerConnectionMonitor.SipServerConnectionStatus;
                if (this.IsSipEnabled
                    && sipServerIndicator.Status == ServerConnectionStatus.Connected)
                {
                    PreferenceItem userItem = preferenceRetriever.GetPreferenceItem(PreferenceKey.SIP_USERNAME);
                    if (userItem != null && !string.IsNullOrEmpty(userItem.Value))
                    {
                        myNumber = userItem.Value;
                    }
                    else
                    {
                        myNumber = NetworkUtil.GetIPAddress();
                    }
                }
            }

            // With both protocols disabled the row keeps the disabled state set above.
            if (IsH323Enabled || IsSipEnabled)
            {
                item.IndicatorImageIndex = 0;
                item.Body = myNumber;
                item.Description = null;
            }

            // The suffix is localized text; each title is stripped of it before it is appended, so
            // repeated refreshes leave at most one copy on one row.
            string activeInfo = " (" + StringUtils.GetString("CALLENIA_CONN_ACTIVE") + ")";
            ServerConnectionInformationListItem tmpItem;
            if (IsH323Enabled || IsSipEnabled)
            {
                // An H.323 call marks row 3 and unmarks row 4; any other call type marks row 4 and
                // unmarks row 3, even when that protocol itself is disabled.
                if (callType == CallType.H323)
                {
                    tmpItem = infoList[3];
                    if (tmpItem.Title.Contains(activeInfo))
                    {
                        tmpItem.Title = tmpItem.Title.Replace(activeInfo, "");
                    }
                    tmpItem.Title = tmpItem.Title + activeInfo;

                    tmpItem = infoList[4];
                    if (tmpItem.Title.Contains(activeInfo))
                    {
                        tmpItem.Title = tmpItem.Title.Replace(activeInfo, "");
                    }
                }
                else
                {
                    tmpItem = infoList[4];
                    if (tmpItem.Title.Contains(activeInfo))
                    {
                        tmpItem.Title = tmpItem.Title.Replace(activeInfo, "");
                    }
                    tmpItem.Title = tmpItem.Title + activeInfo;
                    tmpItem = infoList[3];
                    if (tmpItem.Title.Contains(activeInfo))
                    {
                        tmpItem.Title = tmpItem.Title.Replace(activeInfo, "");
                    }
                }

                // The tooltip is set only for a non-null number; the status bar number itself is
                // always assigned.
                ViewUtils.WPFWindow().statusbar.ViewModel.MyNumber = myNumber;
                if (myNumber != null)
                {
                    ViewUtils.WPFWindow().statusbar.leftButton.ToolTip = myNumber;
                }
            }
            else
            {
                // With neither protocol enabled, no row is marked active and the status bar number
                // and tooltip are cleared.
                tmpItem = infoList[3];
                if (tmpItem.Title.Contains(activeInfo))
                {
                    tmpItem.Title = tmpItem.Title.Replace(activeInfo, "");
                }
                tmpItem = infoList[4];
                if (tmpItem.Title.Contains(activeInfo))
                {
                    tmpItem.Title = tmpItem.Title.Replace(activeInfo, "");
                }

                ViewUtils.WPFWindow().statusbar.MyNumber = "";
                ViewUtils.WPFWindow().statusbar.leftButton.ToolTip = null;
            }
        }

        /// <summary>
        /// The status bar image is 3 with no network, 2 with both H.323 and SIP off, otherwise 0 or
        /// 1 for whether the server of the selected call type is usable. Call types other than SIP
        /// take the H.323 branch. A protocol with no server registration counts as ready, so it
        /// yields 0. CMA does not affect this image.
        /// </summary>
        private void UpdateIndicatorImage()
        {
            if (ModuleContext.Instance.NetworkMonitor.NetworkConnectionInfo == null)
            {
                ViewUtils.WPFWindow().statusbar.ViewModel.IndicatorImageIndex = 3;
                return;
            }

            if (!this.IsH323Enabled && !this.IsSipEnabled)
            {
                ViewUtils.WPFWindow().statusbar.ViewModel.IndicatorImageIndex = 2;
                return;
            }

            var callType = ViewUtils.WPFWindow().siderBar.MainPanel.dialpadPanel.ViewModel.CallType;

            bool isReady = false;
            if (callType == CallType.SIP)
            {
                if (!this.IsSipServerSpecified)
                {
                    isReady = true;
                }
                else
                {
                    isReady = (ServerConnectionStatus.Connected == ModuleContext.Instance.CallServerConnectionMonitor.SipServerConnectionStatus.Status);
                    // The activity indicator is shown only while the server is Connecting. It is
                    // set only in the registered branches; the other paths leave it unchanged.
                    if (ServerConnectionStatus.Connecting == ModuleContext.Instance.CallServerConnectionMonitor.SipServerConnectionStatus.Status)
                    {
                        ViewUtils.WPFWindow().statusbar.ViewModel.ActivityIndicatorVisibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        ViewUtils.WPFWindow().statusbar.ViewModel.ActivityIndicatorVisibility = System.Windows.Visibility.Collapsed;
                    }
                }
            }
            else
            {
                if (!this.IsH323GkSpecified)
                {
                    isReady = true;
                }
                else
                {
                    isReady = (ServerConnectionStatus.Connected == ModuleContext.Instance.CallServerConnectionMonitor.GkServerConnectionStatus.Status);
                    if (ServerConnectionStatus.Connecting == ModuleContext.Instance.CallServerConnectionMonitor.GkServerConnectionStatus.Status)
                    {
                        ViewUtils.WPFWindow().statusbar.ViewModel.ActivityIndicatorVisibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        ViewUtils.WPFWindow().statusbar.ViewModel.ActivityIndicatorVisibility = System.Windows.Visibility.Collapsed;
                    }
                }
            }
            if (!isReady)
            {
                ViewUtils.WPFWindow().statusbar.ViewModel.IndicatorImageIndex = 1;
            }
            else
            {
                ViewUtils.WPFWindow().statusbar.ViewModel.IndicatorImageIndex = 0;
            }
        }

        private void UpdateMyIP(ServerConnectionInformationListItem item)
        {
            item.Body = NetworkUtil.GetIPAddress();
            if (item.Body.Equals("0.0.0.0"))
            {
                item.IndicatorImageIndex = 2;
            }
            else
            {
                item.IndicatorImageIndex = 0;
            }
            item.Description = null;
        }

        /// <summary>
        /// The insertion order here defines the row positions that every other method indexes, so
        /// adding or reordering rows means updating those indexes. The initial bodies and images
        /// are placeholders that the refresh at the end overwrites at once.
        /// </summary>
        private void initInfoList()
        {
            ServerConnectionInformationListItem myIpItem = new ServerConnectionInformationListItem(
                StringUtils.GetString("CALLENIA_CONN_NETWORK"), 
                0, 
                "0.0.0.0", 
                null);
            infoList.Add(myIpItem);

            ServerConnectionInformationListItem myNumberItem = new ServerConnectionInformationListItem(
                StringUtils.GetString("CALLENIA_CONN_MYNUMBER"), 
                2,
                StringUtils.GetString("CALLENIA_CONN_NOVALIDNUMBER"), null);
            infoList.Add(myNumberItem);

            ServerConnectionInformationListItem cmaItem = new ServerConnectionInformationListItem(
                StringUtils.GetString("CALLENIA_CONN_CMA"), 
                2,
                StringUtils.GetString("CALLENIA_CONN_DISCONNECTED"), null);
            infoList.Add(cmaItem);

            ServerConnectionInformationListItem h323GKItem = new ServerConnectionInformationListItem(
                StringUtils.GetString("CALLENIA_CONN_H323"), 
                2,
                StringUtils.GetString("CALLENIA_CONN_DISCONNECTED"), null);
            infoList.Add(h323GKItem);

            ServerConnectionInformationListItem sipItem = new ServerConnectionInformationListItem(
                StringUtils.GetString("CALLENIA_CONN_SIP"), 
                2,
                StringUtils.GetString("CALLENIA_CONN_DISCONNECTED"), null);
            infoList.Add(sipItem);

            // Gives the rows and images real values before any event handler is attached.
            OnConnectionStatusChanged();
        }

        private void updateLocalComputerImage()
        {
        }

        /// <summary>
        /// Depends only on network presence: 1 with no connection info, 0 otherwise.
        /// </summary>
        private void updateConnectorImage()
        {
            if (ModuleContext.Instance.NetworkMonitor.NetworkConnectionInfo == null)
            {
                ConnectLineImageIndex = 1;
            }
            else
            {
                ConnectLineImageIndex = 0;
            }
        }

        //only if! all the services that configured is ready, then we need see the server is connected.
        private void updateServerImage()
        {
            // Unlike the status bar indicator, this combines every configured service, CMA
            // included, regardless of call type. Example: SIP enabled and registered and
            // connected, H.323 enabled with a gatekeeper still connecting: isReady is true after
            // SIP, becomes false at the H.323 check, and the image is 1.
            if (ModuleContext.Instance.NetworkMonitor.NetworkConnectionInfo == null)
            {
                ServerImageIndex = 2;
                return;
            }

            // Both call protocols off shows the same image as no network, even when CMA is enabled
            // and connected.
            if (!this.IsH323Enabled && !this.IsSipEnabled)
            {
                ServerImageIndex = 2;
                return;
            }
            bool isReady = false;
            ServerConnectionStatus status = ServerConnectionStatus.Disconnected;
            if (this.IsSipEnabled)
            {
                // A protocol enabled without server registration counts as ready, since it has no
                // server to wait for.
                if (!this.IsSipServerSpecified)
                {
                    isReady = true;
                }
                else
                {
                    status = ModuleContext.Instance.CallServerConnectionMonitor.SipServerConnectionStatus.Status;
                    isReady = (ServerConnectionStatus.Connected == status);
                }
            }
            else
            {
                // With SIP off the check starts as ready, so the H.323 and CMA checks alone decide
                // the result.
                isReady = true;
            }
            if (this.IsH323Enabled)
            {
                if (this.IsH323GkSpecified)
                {
                    status = ModuleContext.Instance.CallServerConnectionMonitor.GkServerConnectionStatus.Status;
                    isReady = isReady && (ServerConnectionStatus.Connected == status);
                }
            }
            if (this.IsCmaEnabled)
            {
                status = ModuleContext.Instance.CMAConnectionManager.CMAServerConnectionStatus.Status;
                isReady = isReady && (ServerConnectionStatus.Connected == status);
            }
            if (!isReady)
            {
                ServerImageIndex = 1;
            }
            else
            {
                ServerImageIndex = 0;
            }
        }

        /// <summary>
        /// Like the other properties below, the setter raises a change notification only when the
        /// value actually changes.
        /// </summary>
        public int LocalComputerImageIndex
        {
            get { return localComputerImageIndex; }
            set
            {
                if (localComputerImageIndex != value)
                {
                    localComputerImageIndex = value;
                    OnPropertyChanged("LocalComputerImageIndex");
                }
            }
        }

        public string LocalComputerName
        {
            get { return localComputerName; }
            set
            {
                if (localComputerName != value)
                {
                    localComputerName = value;
                    OnPropertyChanged("LocalComputerName");
                }
            }
        }

        public int ConnectLineImageIndex
        {
            get { return connectLineImageIndex; }
            set
            {
                if (connectLineImageIndex != value)
                {
                    connectLineImageIndex = value;
                    OnPropertyChanged("ConnectLineImageIndex");
                }
            }
        }

        public int ServerImageIndex
        {
            get { return serverImageIndex; }
            set
            {
                if (serverImageIndex != value)
                {
                    serverImageIndex = value;
                    OnPropertyChanged("ServerImageIndex");
                }
            }
        }

        public string ServerName
        {
            get { return serverName; }
            set
            {
                if (serverName != value)
                {
                    serverName = value;
                    OnPropertyChanged("ServerName");
                }
            }
        }

        /// <summary>
        /// The refresh code indexes rows 0 to 4 of whatever list is held, so a replacement list
        /// must keep the same five rows in the same order.
        /// </summary>
        public List<ServerConnectionInformationListItem> InfoList
        {
            get { return infoList; }
            set
            {
                if (infoList != value)
                {
                    infoList = value;
                    OnPropertyChanged("InfoList");
                }
            }
        }

        /// <summary>
        /// The flag is read from preferences on every access and is false when the item is missing.
        /// Boolean.Parse accepts only "true" or "false", ignoring case and surrounding white space;
        /// it throws on any other text or on a null value. The four flag properties below follow
        /// the same rules.
        /// </summary>
        public bool IsSipEnabled
        {
            get
            {
                PreferenceItem isSipEnabled = null;
                bool ret = false;

                isSipEnabled = ModuleContext.Instance.PreferenceInfluxRetriever.GetPreferenceItem(PreferenceKey.ENABLE_SIP);
                if (isSipEnabled != null)
                {
                    ret = Boolean.Parse(isSipEnabled.Value);
                }
                return ret;
            }
        }

        /// <summary>
        /// True when SIP server registration is configured; a refresh then follows the SIP server
        /// indicator instead of treating SIP as unregistered.
        /// </summary>
        public bool IsSipServerSpecified
        {
            get
            {
                PreferenceItem sipServerSpecified = null;
                bool ret = false;

                sipServerSpecified = ModuleContext.Instance.PreferenceInfluxRetriever.GetPreferenceItem(PreferenceKey.SIP_SERVER_REGISTRATION);
                if (sipServerSpecified != null)
                {
                    ret = Boolean.Parse(sipServerSpecified.Value);
                }
                return ret;
            }
        }

        public bool IsH323Enabled
        {
            get
            {
                PreferenceItem isH323Enabled = null;
                bool ret = false;

                isH323Enabled = ModuleContext.Instance.PreferenceInfluxRetriever.GetPreferenceItem(PreferenceKey.ENABLE_H323);
                if (isH323Enabled != null)
                {
                    ret = Boolean.Parse(isH323Enabled.Value);
                }
                return ret;
            }
        }

        /// <summary>
        /// True when gatekeeper registration is configured; a refresh then follows the gatekeeper
        /// indicator instead of treating H.323 as unregistered.
        /// </summary>
        public bool IsH323GkSpecified
        {
            get
            {
                PreferenceItem h323GkSpecified = null;
                bool ret = false;

                h323GkSpecified = ModuleContext.Instance.PreferenceInfluxRetriever.GetPreferenceItem(PreferenceKey.GK_SERVER_REGISTRATION);
                if (h323GkSpecified != null)
                {
                    ret = Boolean.Parse(h323GkSpecified.Value);
                }
                return ret;
            }
        }

        /// <summary>
        /// Affects only the CMA row and the server image, never the own-number row or the status
        /// bar indicator.
        /// </summary>
        public bool IsCmaEnabled
        {
            get
            {
                PreferenceItem isCmaEnabled = null;
                bool ret = false;

                isCmaEnabled = ModuleContext.Instance.PreferenceInfluxRetriever.GetPreferenceItem(PreferenceKey.ENABLE_CMA);
                if (isCmaEnabled != null)
                {
                    ret = Boolean.Parse(isCmaEnabled.Value);
                }
                return ret;
            }
        }
    }
}
