using System;
using System.Collections.ObjectModel;
using System.Linq;
using RealPresenceDesktop.ServiceEngine;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.ViewModel
{
    /// <summary>
    /// State of content sharing straight to a room system (PPCIP), which the service engine
    /// reaches: whether the PPCIP panel is the active mode, the room systems detected, the
    /// connection and playing status, the last error and the addresses used before, newest first.
    /// </summary>
    public class PPCIPViewModel : ViewModelBase
    {
        /// <summary>
        /// Created on first read without locking, like the other view model singletons.
        /// </summary>
        private static PPCIPViewModel _instance;

        public static PPCIPViewModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PPCIPViewModel();
                }
                return _instance;
            }
        }

        public event PPCIPStatusCallback PPCIPStatusChanged;

        private bool _isInPPCIPMode = false;
        private PPCIPStatus _currentPPCIPStatus = PPCIPStatus.PPCIP_STAT_IDLE;
        private string _errorMessage = string.Empty;
        private bool _ppcipSettingEnable = false;
        private bool _autoDetectSettingEnable = false;
        private bool _isDetectingRoomDevice = false;
        private ObservableCollection<string> _histories = new ObservableCollection<string>();
        private ObservableCollection<SmartPairingItem> _smartPairingItems = new ObservableCollection<SmartPairingItem>();

        private PPCIPViewModel()
        {
            ServiceEngineFactory.Instance().GetMediaEventDispatcher().RoomDeviceArrayUpdateReceived += onRoomDeviceArrayUpdate;
        }

        /// <summary>
        /// Runs each time the PPCIP panel is shown: clears the last error and reloads the
        /// address history.
        /// </summary>
        public void InitPPCIP()
        {
            LogManager.Debug("PPCIPViewModel::InitPPCIP enter");
            ErrorMessage = string.Empty;
            loadHistories();
            LogManager.Debug("PPCIPViewModel::InitPPCIP exit");
        }

        /// <summary>
        /// Records the address in the history and connects to the room system there through the
        /// engine; a refusal ends idle with its reason and an error message.
        /// </summary>
        public void Connect(string name, string password, string ip)
        {
            LogManager.Debug("PPCIPViewModel::Connected {0} to {1}", name, ip);
            if (CurrentPPCIPStatus != PPCIPStatus.PPCIP_STAT_IDLE)
            {
                return;
            }
            ErrorMessage = string.Empty;
            addHistory(ip);
            changeStatus(PPCIPStatus.PPCIP_STAT_CONNECTING, PPCIPStatusChangeReason.PPCIP_OK);

            RoomDeviceResult result = ServiceEngineFactory.Instance().GetMediaEngine().RoomDeviceConnect(name, password, ip);
            changeStatus(result, PPCIPStatus.PPCIP_STAT_CONNECTED, PPCIPStatus.PPCIP_STAT_IDLE);
        }

        public void Disconnect()
        {
            LogManager.Debug("PPCIPViewModel::Disconnected");
            if (CurrentPPCIPStatus != PPCIPStatus.PPCIP_STAT_IDLE)
            {
                ServiceEngineFactory.Instance().GetMediaEngine().RoomDeviceDisconnect();
                changeStatus(PPCIPStatus.PPCIP_STAT_IDLE, PPCIPStatusChangeReason.PPCIP_OK);
            }
        }

        /// <summary>
        /// Plays a monitor (its index) or an application window (its handle) on the connected
        /// room system; a refused play falls back to connected with its reason.
        /// </summary>
        public void PlayContent(string id, ContentType type)
        {
            LogManager.Debug("PPCIPViewModel::PlayContent {0} {1}", type, id);
            if (!IsPPCIPConnected)
            {
                return;
            }
            changeStatus(PPCIPStatus.PPCIP_STAT_TRYPLAY, PPCIPStatusChangeReason.PPCIP_OK);

            RoomDeviceResult result = ServiceEngineFactory.Instance().GetMediaEngine().RoomDevicePlayContent(id, type.ToString());
            changeStatus(result, PPCIPStatus.PPCIP_STAT_PLAYING, PPCIPStatus.PPCIP_STAT_CONNECTED);
        }

        public void StopPlayContent()
        {
            LogManager.Debug("PPCIPViewModel::StopPlayContent");
            if (IsPPCIPPlaying)
            {
                RoomDeviceResult result = ServiceEngineFactory.Instance().GetMediaEngine().RoomDeviceStopContent();
                changeStatus(result, PPCIPStatus.PPCIP_STAT_CONNECTED, PPCIPStatus.PPCIP_STAT_IDLE);
            }
        }

        /// <summary>
        /// The room systems the engine reports replace those listed.
        /// </summary>
        private void onRoomDeviceArrayUpdate(object sender, RoomDeviceArrayUpdateEventArgs args)
        {
            _smartPairingItems.Clear();
            foreach (RoomDevice device in args.RoomDevices ?? new RoomDevice[0])
            {
                _smartPairingItems.Add(new SmartPairingItem() { Name = device.name, Address = device.address, Signal = device.signal });
            }
        }

        /// <summary>
        /// The engine looks for room systems while the PPCIP panel is the active mode and
        /// auto-detection is enabled; the request is sent only when that changes.
        /// </summary>
        private void updateRoomDeviceDetect()
        {
            bool detect = _isInPPCIPMode && _autoDetectSettingEnable;
            if (detect != _isDetectingRoomDevice)
            {
                _isDetectingRoomDevice = detect;
                LogManager.Debug("PPCIPViewModel::updateRoomDeviceDetect {0}", detect);
                ServiceEngineFactory.Instance().GetMediaEngine().RoomDeviceDetect(detect);
                if (!detect)
                {
                    _smartPairingItems.Clear();
                }
            }
        }

        /// <summary>
        /// Moves on by the engine's result: to the next status when it is done, else to the
        /// fallback status with the refusal's reason and its error message.
        /// </summary>
        private void changeStatus(RoomDeviceResult result, PPCIPStatus done, PPCIPStatus failed)
        {
            if (result == RoomDeviceResult.OK)
            {
                changeStatus(done, PPCIPStatusChangeReason.PPCIP_OK);
                return;
            }
            LogManager.Error("PPCIPViewModel::changeStatus room system answered {0}", result);
            bool invalidPassword = result == RoomDeviceResult.INVALID_PASSWORD;
            ErrorMessage = StringUtils.GetString(invalidPassword ? "CALLENIA_PPCIP_ERROR_INVALIDPASSWORD" : "CALLENIA_PPCIP_ERROR_CONNECTIONFAILED");
            changeStatus(failed, invalidPassword ? PPCIPStatusChangeReason.PPCIP_INVALID_PASSWORD : PPCIPStatusChangeReason.PPCIP_CONNECTION_FAILED);
        }

        /// <summary>
        /// Publishes the status both as a property change and through PPCIPStatusChanged.
        /// </summary>
        private void changeStatus(PPCIPStatus status, PPCIPStatusChangeReason reason)
        {
            CurrentPPCIPStatus = status;
            if (PPCIPStatusChanged != null)
            {
                PPCIPStatusChanged(status, reason);
            }
        }

        private void loadHistories()
        {
            _histories.Clear();
            foreach (PPCIPHistroyItem item in PPCIPHistoryUtil.GetHistories())
            {
                _histories.Add(item.Address);
            }
        }

        /// <summary>
        /// An address used before moves to the front instead of being listed twice.
        /// </summary>
        private void addHistory(string ip)
        {
            PPCIPHistroyItem old = PPCIPHistoryUtil.GetHistories().FirstOrDefault(i => i.Address == ip);
            if (old != null)
            {
                PPCIPHistoryUtil.RemoveHistory(old);
            }
            PPCIPHistoryUtil.AddHistory(new PPCIPHistroyItem() { Address = ip, TimeStamp = DateTime.Now.ToString("s") });
            loadHistories();
        }

        public bool IsInPPCIPMode
        {
            get { return _isInPPCIPMode; }
            set
            {
                if (_isInPPCIPMode != value)
                {
                    _isInPPCIPMode = value;
                    OnPropertyChanged("IsInPPCIPMode");
                    updateRoomDeviceDetect();
                }
            }
        }

        public PPCIPStatus CurrentPPCIPStatus
        {
            get { return _currentPPCIPStatus; }
            private set
            {
                if (_currentPPCIPStatus != value)
                {
                    _currentPPCIPStatus = value;
                    OnPropertyChanged("CurrentPPCIPStatus");
                }
            }
        }

        /// <summary>
        /// Connected covers trying to play and playing as well.
        /// </summary>
        public bool IsPPCIPConnected
        {
            get
            {
                return _currentPPCIPStatus == PPCIPStatus.PPCIP_STAT_CONNECTED
                    || _currentPPCIPStatus == PPCIPStatus.PPCIP_STAT_TRYPLAY
                    || _currentPPCIPStatus == PPCIPStatus.PPCIP_STAT_PLAYING;
            }
        }

        public bool IsPPCIPPlaying
        {
            get
            {
                return _currentPPCIPStatus == PPCIPStatus.PPCIP_STAT_TRYPLAY
                    || _currentPPCIPStatus == PPCIPStatus.PPCIP_STAT_PLAYING;
            }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    OnPropertyChanged("ErrorMessage");
                }
            }
        }

        public bool PPCIPSettingEnable
        {
            get { return _ppcipSettingEnable; }
            set
            {
                if (_ppcipSettingEnable != value)
                {
                    _ppcipSettingEnable = value;
                    OnPropertyChanged("PPCIPSettingEnable");
                }
            }
        }

        public bool AutoDetectSettingEnable
        {
            get { return _autoDetectSettingEnable; }
            set
            {
                if (_autoDetectSettingEnable != value)
                {
                    _autoDetectSettingEnable = value;
                    OnPropertyChanged("AutoDetectSettingEnable");
                    updateRoomDeviceDetect();
                }
            }
        }

        /// <summary>
        /// The room systems detected while detection runs.
        /// </summary>
        public ObservableCollection<SmartPairingItem> SmartPairingItems
        {
            get { return _smartPairingItems; }
        }

        /// <summary>
        /// Addresses connected to before, newest first.
        /// </summary>
        public ObservableCollection<string> Histories
        {
            get { return _histories; }
        }
    }
}
