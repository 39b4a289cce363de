/*
 * Gathers eight settings panel view models, one per SettingsPageType, all sharing the user
 * preference retriever, and coordinates their save and cancel. A SettingValueChanged event from
 * any panel marks the whole set dirty, which enables the Save command. Save calls SaveAll on every
 * panel, calls the preference notification mediator once, and clears the flag. Cancel calls
 * CancelSetting on every panel and clears the flag.
 */
namespace RealPresenceDesktop.ViewModel.Setting
{
    using System.Collections.Generic;
    using System.Windows.Input;
    using RealPresenceDesktop.Model.Preference;
    using RealPresenceDesktop.Utilities;

    /// <summary>
    /// This class is the view model for overall settings,
    /// containing H.323/SIP/Network/AV/General/CloudSetting settings.
    /// </summary>
    public class SettingsViewModel : CallSessionViewModelBase
    {
        /// <summary>
        /// Created on the first getInstance call and returned by every later call.
        /// </summary>
        private static SettingsViewModel _instance;
        private ISettingRetriever _preferenceManger;
        /// <summary>
        /// Filled once by the constructor; the typed panel accessors and the save and cancel loops
        /// all read from it.
        /// </summary>
        private Dictionary<SettingsPageType, SettingPanelBaseViewModel> _panelViewModels;

        public static SettingsViewModel getInstance()
        {
            if (_instance == null)
            {
                _instance = new SettingsViewModel();
            }
            return _instance;
        }

        SettingsPageType _currentPage = SettingsPageType.H323;
        bool _isSettingDirty = false;

        public SettingsViewModel()
        {
            LogManager.Debug("SettingsViewModel::SettingsViewModel - Construct instance");
            _preferenceManger = ModuleContext.Instance.UserPreferenceRetriever;
            _panelViewModels = new Dictionary<SettingsPageType, SettingPanelBaseViewModel>();
            // Dictionary.Add throws on a duplicate key, so each page type can appear here only
            // once.
            _panelViewModels.Add(SettingsPageType.H323, new H323PanelViewModel(_preferenceManger));
            _panelViewModels.Add(SettingsPageType.SIP, new SipPanelViewModel(_preferenceManger));
            _panelViewModels.Add(SettingsPageType.Network, new NetworkPanelViewModel(_preferenceManger));
            _panelViewModels.Add(SettingsPageType.AV, new AVPanelViewModel(_preferenceManger));
            _panelViewModels.Add(SettingsPageType.General, new GeneralPanelViewModel(_preferenceManger));
            _panelViewModels.Add(SettingsPageType.CloudSetting, new CloudSettingViewModel(_preferenceManger));
            _panelViewModels.Add(SettingsPageType.Camera, new CameraSettingsViewModel(_preferenceManger));
            _panelViewModels.Add(SettingsPageType.PPCIP, new PPCIPSettingsViewModel(_preferenceManger));

            // Subscribing only after all panels are built means that any notifications raised
            // while the panels load their initial values cannot mark the settings dirty.
            foreach(KeyValuePair<SettingsPageType, SettingPanelBaseViewModel>item in _panelViewModels)
            {
                item.Value.SettingValueChanged += OnUserChangedSetting;
            }

            registerEvents();
            LogManager.Debug("SettingsViewModel::SettingsViewModel - Complete construct instance");
        }

        public SettingsPageType CurrentPage
        {
            get
            {
                return _currentPage;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(param => this.Cancel());
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                // Save can execute only while IsSettingsDirty is true. A new RelayCommand is built
                // on each read of this property.
                return new RelayCommand(param => this.Save(), param => IsSettingsDirty);
            }
        }

        public bool IsSettingsDirty
        {
            get
            {
                return _isSettingDirty;
            }
            set
            {
                if (_isSettingDirty == value)
                {
                    return;
                }

                _isSettingDirty = value;
            }
        }

        private void Cancel()
        {
            CancelChanges();
        }

        private void Save()
        {
            SaveChanges();
        }

        /// <summary>
        /// Each typed accessor looks up its page type and casts with as, which yields null if the
        /// stored panel has another type.
        /// </summary>
        public H323PanelViewModel H323PanelVM { get { return _panelViewModels[SettingsPageType.H323] as H323PanelViewModel; } }

        public SipPanelViewModel SipPanelVM { get { return _panelViewModels[SettingsPageType.SIP] as SipPanelViewModel; } }

        public NetworkPanelViewModel NetworkPanelVM{ get { return _panelViewModels[SettingsPageType.Network] as NetworkPanelViewModel; } }

        public AVPanelViewModel AVPanelVM{ get { return _panelViewModels[SettingsPageType.AV] as AVPanelViewModel; } }

        
        public GeneralPanelViewModel GeneralPanelVM { get { return _panelViewModels[SettingsPageType.General] as GeneralPanelViewModel; } }

        public CloudSettingViewModel CloudSettingVM { get { return _panelViewModels[SettingsPageType.CloudSetting] as CloudSettingViewModel; } }

        public CameraSettingsViewModel CameraViewModel { get { return _panelViewModels[SettingsPageType.Camera] as CameraSettingsViewModel; } }

        public PPCIPSettingsViewModel PPCIPSettingsVM { get { return _panelViewModels[SettingsPageType.PPCIP] as PPCIPSettingsViewModel; } }

        private void SaveChanges()
        {
            foreach (KeyValuePair<SettingsPageType, SettingPanelBaseViewModel> item in _panelViewModels)
            {
                item.Value.SaveAll();
            }
            // Called once, after every panel has run its SaveAll.
            PreferenceNotificationMediatorManager.Instance.NotifyChanges();
            IsSettingsDirty = false;
        }

        private void CancelChanges()
        {
            foreach (KeyValuePair<SettingsPageType, SettingPanelBaseViewModel> item in _panelViewModels)
            {
                item.Value.CancelSetting();
            }
            // Cleared after the loop, so change notifications raised while the panels reload their
            // values do not leave the set marked dirty.
            IsSettingsDirty = false;
        }

        private void OnUserChangedSetting(object sender, System.EventArgs args)
        {
            // A change from any panel marks the whole set dirty; the sender is not examined.
            IsSettingsDirty = true;
        }
    }
}
