/*
 * Provides the view model for the camera settings panel. It shows a device list whose first entry
 * is a synthetic "auto" item built from the first real camera, followed by the real devices. It
 * keeps the chosen entry in VideoInput and persists it under the VIDEO_INPUT preference as a
 * serialized device, where the auto item is stored as AUTO. Device-change events and the
 * constructor run UpdateVideoIODisplay, which rebuilds the auto item, notifies the list and
 * reselects from the preference. Devices are matched by name, with Base64 names decoded, and
 * IsDirty is a static flag shared by every instance.
 */
using System;
using System.Text;
using RealPresenceDesktop.Model.Preference;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.XMLAPI.schema;
using RealPresenceDesktop.Model.MediaControl;
using System.Windows.Threading;

namespace RealPresenceDesktop.ViewModel.Setting
{
    public class CameraSettingsViewModel : SettingPanelBaseViewModel
    {
        /// <summary>
        /// Preference store that getVideoInputFromDB and GetVideoDeviceFromDB read and SaveChanges
        /// writes through.
        /// </summary>
        private ISettingRetriever _preferenceManager;
        
        /// <summary>
        /// Supplies the current real video inputs and the AvailableIOSourceChanged event, and is
        /// taken from ModuleContext in the constructor.
        /// </summary>
        private IAvailableAvInputOutputRetriever avRetriever;
        /// <summary>
        /// Backing field for VideoInput, which holds an element of a VideoInputDevices array rather
        /// than the object passed to the setter.
        /// </summary>
        private VideoInputDevice _videoInput;

        /// <summary>
        /// Display prefix of the auto item; PreDealWithDeviceName and ChangeVideoInputDevice
        /// recognise the auto item by a name starting with it.
        /// </summary>
        public static string AUTO_IN_UI = StringUtils.GetString("CALLENIA_SETTING_AUTOSELECT");
        /// <summary>
        /// Name and id written to the preference in place of the auto item, so the stored value
        /// does not depend on which camera is currently first.
        /// </summary>
        public static String AUTO_IN_DB = "AUTO";

        /// <summary>
        /// Auto item rebuilt by UpdateVideoIODisplay; it keeps its previous value when no devices
        /// are present.
        /// </summary>
        private VideoInputDevice _autoVideoInput;

        /// <summary>
        /// avRetriever must be assigned first, because registerEvents and UpdateVideoIODisplay both
        /// dereference it.
        /// </summary>
        public CameraSettingsViewModel(ISettingRetriever preferenceManager)
        {
            avRetriever = ModuleContext.Instance.AvailableAvInputOutputRetriever;
            _preferenceManager = preferenceManager;
            registerEvents();
            UpdateVideoIODisplay();
        }

        #region 事件处理
        /// <summary>
        /// Runs for every source type, so any I/O change rebuilds the list and reapplies the stored
        /// camera choice.
        /// </summary>
        void OnIOSourceChanged(object sender, AvailableIOSourceChangedEventArgs args)
        {
            LogManager.Debug("CameraSettingsViewModel::OnIOSourceChanged start");
            UpdateVideoIODisplay();

            if (IOSourceType.VideoInputs == args.SourceType
                && ViewUtils.WPFWindow().InPreviewMode)
            {
                if (ModuleContext.Instance.AvailableAvInputOutputRetriever.VideoInputs != null
                   && ModuleContext.Instance.AvailableAvInputOutputRetriever.VideoInputs.Length > 0)
                {
                    DispatcherTimer timer = new DispatcherTimer(TimeSpan.FromSeconds(1), DispatcherPriority.Normal,
                       delegate(object senderObj, EventArgs ee)
                       {
                           DispatcherTimer times = senderObj as DispatcherTimer;
                           times.Stop();

                       }, System.Windows.Application.Current.Dispatcher);
                }
            }
            LogManager.Debug("CameraSettingsViewModel::OnIOSourceChanged end");
        }

        /// <summary>
        /// The auto item must be rebuilt before the change notification, because the
        /// VideoInputDevices getter places _autoVideoInput at index 0; the preference is then
        /// reapplied so VideoInput points at an entry of the fresh list.
        /// </summary>
        private void UpdateVideoIODisplay()
        {
            if (avRetriever != null && avRetriever.VideoInputs != null && avRetriever.VideoInputs.Length > 0)
            {
                _autoVideoInput = new VideoInputDevice();
                _autoVideoInput.id = avRetriever.VideoInputs[0].id;
                // Example: if the first camera is named "Cam A", the auto item takes Cam A's id
                // and the name AUTO_IN_UI + "--Cam A".
                _autoVideoInput.name = AUTO_IN_UI + "--" + avRetriever.VideoInputs[0].name;
            }

            OnPropertyChanged("VideoInputDevices");
            getVideoInputFromDB();
        }

        /// <summary>
        /// Removing the handler before adding it keeps this instance subscribed only once, even if
        /// this runs again.
        /// </summary>
        private void registerEvents()
        {
            avRetriever.AvailableIOSourceChanged -= new EventHandler<AvailableIOSourceChangedEventArgs>(OnIOSourceChanged);
            avRetriever.AvailableIOSourceChanged += new EventHandler<AvailableIOSourceChangedEventArgs>(OnIOSourceChanged);
        }

        /// <summary>
        /// Picks index 0 (the auto item) when the preference is empty, holds AUTO, cannot be
        /// deserialized, or names a device not in the current list; otherwise it picks the stored
        /// device.
        /// </summary>
        private void getVideoInputFromDB()
        {
            LogManager.Debug("CameraSettingsViewModel---------::getVideoInputFromDB start" + VideoInput);
            var serializedDevice = _preferenceManager.GetPreferenceValue(PreferenceKey.VIDEO_INPUT);
            
            if (string.IsNullOrEmpty(serializedDevice))
            {
                // Index 0 always exists, because addAutoItem returns at least two entries.
                VideoInput = VideoInputDevices[0];
            }
            else
            {
                Object cachedDevice = null;
                VideoInputDevice dev = null;
                
                bool flag = Util.DeserializeStrToObj(serializedDevice, out cachedDevice);
                if (flag)
                {
                    dev = (VideoInputDevice)cachedDevice;
                    // If the setter finds no entry with this name, VideoInput keeps its earlier
                    // device, so the check below tests that one.
                    VideoInput = dev.name.Equals(AUTO_IN_DB) ? VideoInputDevices[0] : dev;
                   
                    if (IsDeviceNotInSets(VideoInput, VideoInputDevices)) VideoInput = VideoInputDevices[0];
                }
                else
                {
                    VideoInput = VideoInputDevices[0];
                    LogManager.Debug("CameraSettingsViewModel---------Deserialized video input device failed. Using Auto selection");
                }
                LogManager.Debug("CameraSettingsViewModel---------::getVideoInputFromDB end" + VideoInput);
            }
        }

        /// <summary>
        /// Builds the list bound to the UI. For two cameras it returns three entries: the auto item
        /// followed by both cameras in order. For a null or empty input it returns two
        /// placeholders, named AUTO_IN_UI + "--Null" and "Null".
        /// </summary>
        private VideoInputDevice[] addAutoItem(VideoInputDevice[] arr)
        {
            if (arr == null || arr.Length == 0)
            {
                VideoInputDevice[] sets = new VideoInputDevice[2];
                sets[0] = new VideoInputDevice();
                sets[0].id = AUTO_IN_UI + "--Null";
                sets[0].name = AUTO_IN_UI + "--Null";
                sets[1] = new VideoInputDevice();
                sets[1].id = "Null";
                sets[1].name = "Null";

                return sets;
            }
            else
            {
                VideoInputDevice[] sets = new VideoInputDevice[arr.Length + 1];
                sets[0] = _autoVideoInput;
                for (int i = 1; i <= arr.Length; i++)
                {
                    sets[i] = new VideoInputDevice();
                    sets[i] = arr[i - 1];
                }
                return sets;
            }
        }

        /// <summary>
        /// Compares by name, decoding either side when Util.IsBase64String accepts it, so an
        /// encoded name matches its plain form. A null device counts as not in the set.
        /// </summary>
        private bool IsDeviceNotInSets(VideoInputDevice device, VideoInputDevice[] sets)
        {
            if (device != null)
            {
                string devName = device.name;
                if (Util.IsBase64String(devName)) devName = Base64Encoder.Decode(devName);
                foreach (VideoInputDevice dev in sets)
                {
                    string tmp = dev.name;
                    if (Util.IsBase64String(tmp)) tmp = Base64Encoder.Decode(tmp);
                    if (devName.Equals(tmp)) return false;
                }
            }
            return true;
        }

        public override void SaveAll()
        {
            // Stores the current selection in its serialized form.
            SaveChanges(PreferenceKey.VIDEO_INPUT, PreDealWithDeviceName(VideoInput));
        }

        /// <summary>
        /// Goes through the preference item so that ChangeValueAndNotify is used to update the
        /// value.
        /// </summary>
        private void SaveChanges(PreferenceKey key, string value)
        {
            PreferenceItem item = _preferenceManager.GetPreferenceItem(key);
            item.ChangeValueAndNotify(value, null);
        }
 
        /// <summary>
        /// Returns null for no selection. A name starting with AUTO_IN_UI is saved as name and id
        /// AUTO. The object is changed only while serializing, and its name and id are then
        /// restored so the list entry keeps its label.
        /// </summary>
        private string PreDealWithDeviceName(VideoInputDevice selectedDevice)
        {
            if (selectedDevice == null) return null;
            string name = selectedDevice.name, id = selectedDevice.id;
            if (selectedDevice.name.StartsWith(AUTO_IN_UI))
            {
                selectedDevice.name = AUTO_IN_DB;
                selectedDevice.id = AUTO_IN_DB;
            }
            String serializedText = null;
            Util.SerializeObjToStr(selectedDevice, out serializedText);
            selectedDevice.name = name;
            selectedDevice.id = id;
            return serializedText;

        }

        public override void CancelSetting()
        {
            // Discards an unsaved selection by rereading the preference.
            getVideoInputFromDB();
        }

        /// <summary>
        /// Sends the picked device to the AV manager at once, even when it is not dirty. IsDirty is
        /// false when the name equals the stored one, or when AUTO is stored and the auto item is
        /// picked. For example, stored AUTO and picked AUTO_IN_UI + "--Cam A" gives false.
        /// Arguments that are not a VideoInputDevice are ignored.
        /// </summary>
        public void ChangeVideoInputDevice(object selVideoInput)
        {
            if (selVideoInput != null && selVideoInput is VideoInputDevice)
            {
                VideoInputDevice dev = GetVideoDeviceFromDB();
                if (dev == null || !((VideoInputDevice)selVideoInput).name.Equals(dev.name))
                {
                    if (dev == null || !dev.name.Equals(AUTO_IN_DB) || !((VideoInputDevice)selVideoInput).name.StartsWith(AUTO_IN_UI))
                    {
                        IsDirty = true;
                    }
                    else
                    {
                        IsDirty = false;
                    }
                }
                else
                {
                    IsDirty = false;
                }
                ModuleContext.Instance.AVInputOutputManager.SetVideoInputByDevice((VideoInputDevice)selVideoInput);
            }
        }

        /// <summary>
        /// Returns the raw stored device, or null when the preference is empty or fails to
        /// deserialize; unlike getVideoInputFromDB, it does not map AUTO.
        /// </summary>
        private VideoInputDevice GetVideoDeviceFromDB()
        {
            string serializedDevice = _preferenceManager.GetPreferenceValue(PreferenceKey.VIDEO_INPUT);
            VideoInputDevice dev = null;
            if (string.IsNullOrEmpty(serializedDevice))
            {
                return dev;
            }
            else
            {
                Object cachedDevice = null;
                bool flag = Util.DeserializeStrToObj(serializedDevice, out cachedDevice);
                if (flag)
                {
                    dev = (VideoInputDevice)cachedDevice;
                }
                return dev;
            }
        }
        #endregion

        #region 通知客户端的属性变更接口
        /// <summary>
        /// Ignores null and the current reference. Otherwise it stores the list entry whose decoded
        /// name matches and raises both notifications, even when nothing matched.
        /// </summary>
        public VideoInputDevice VideoInput
        {
            get
            {
                return _videoInput;
            }
            set
            {
                if (value != null && value != _videoInput)
                {
                    string valName = value.name;
                    if (Util.IsBase64String(valName)) valName = Base64Encoder.Decode(valName);
                    foreach (VideoInputDevice dev in VideoInputDevices)
                    {
                        string tmp = dev.name;
                        if (Util.IsBase64String(tmp)) tmp = Base64Encoder.Decode(tmp);
                        if (valName.Equals(tmp))
                        {
                            _videoInput = dev;
                            break;
                        }
                    }
                    OnPropertyChanged("VideoInput");
                    NotifySettingChanged();
                }
            }
        }

        /// <summary>
        /// Each read builds a new array through addAutoItem, using the current auto item.
        /// </summary>
        public VideoInputDevice[] VideoInputDevices
        {
            get
            {
                return addAutoItem(avRetriever.VideoInputs);
            }
        }

        /// <summary>
        /// Static, so ChangeVideoInputDevice's result is visible through every instance of this
        /// class.
        /// </summary>
        private static bool _isDirty = false;
        public static bool IsDirty
        {
            get { return CameraSettingsViewModel._isDirty; }
            set { CameraSettingsViewModel._isDirty = value; }
        }

        #endregion
    }
}
