/*
 * Backs the audio and video settings panel. It lists the audio input and output devices from the
 * shared retriever, each list headed by an auto entry built from the first real device. It keeps a
 * selected input and output, which are loaded from preferences as serialized device objects and
 * saved back the same way. The constructor subscribes to device-list, mute and AEC events, then
 * calls UpdateAvIODisplay, which rebuilds the auto entries, refreshes both lists and reloads the
 * stored selections. Stored data marks the auto choice with AUTO_IN_DB while the UI shows
 * AUTO_IN_UI, and PreDealWithDeviceName and the getXFromDB methods translate between them. Mute
 * and AEC flags only mirror retriever events and are never saved, while the two selections and the
 * second-monitor flag go through SaveAll and CancelSetting.
 */
using System;
using System.Linq;
using System.Text;

using RealPresenceDesktop.XMLAPI.schema;
using RealPresenceDesktop.Model.Preference;
using RealPresenceDesktop.Model.MediaControl;
using RealPresenceDesktop.Utilities;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Forms;


namespace RealPresenceDesktop.ViewModel.Setting
{
    /// <summary>
    /// Matches device selections by name, with no id comparison, against lists rebuilt on every
    /// read of AudioInputDevices or AudioOutputDevices.
    /// </summary>
    public class AVPanelViewModel : SettingPanelBaseViewModel
    {

        /// <summary>
        /// Reads and writes the stored values; the reload inside UpdateAvIODisplay uses it, so it
        /// must be set before that call.
        /// </summary>
        private ISettingRetriever _preferenceManager;

        /// <summary>
        /// Taken from ModuleContext rather than from the constructor argument; supplies the current
        /// device arrays plus the mute and AEC events.
        /// </summary>
        private IAvailableAvInputOutputRetriever avRetriever;

        /// <summary>
        /// Holds only objects taken from a device list, because the AudioInput setter stores the
        /// matching list item rather than the value passed in.
        /// </summary>
        private AudioInputDevice _audioInput;

        /// <summary>
        /// Same rule as _audioInput, applied to the output list.
        /// </summary>
        private AudioOutputDevice _audioOutput;

        private bool _audioInputMuted = false;

        private bool _audioOutputMuted = false;

        /// <summary>
        /// True while the last AEC status event reported anything other than Normal.
        /// </summary>
        private bool _aecBad = false;

        //UI/和数据库相关的属性
        /// <summary>
        /// 用于UI显示的字符
        /// </summary>
        public static string AUTO_IN_UI = StringUtils.GetString("CALLENIA_SETTING_AUTOSELECT");

        /// <summary>
        /// 存在数据库里面的字符
        /// </summary>
        public static string AUTO_IN_DB = "AUTO";

        /// <summary>
        /// 用于存储第一个为Auto项
        /// </summary>
        private AudioInputDevice _autoAudioInput;

        /// <summary>
        /// Null until a non-empty output list has been seen; when the list later becomes empty, the
        /// value from the earlier refresh is kept.
        /// </summary>
        private AudioOutputDevice _autoAudioOutput;
        /// <summary>
        /// Backing field for ShowContentOtherScreen.
        /// </summary>
        private bool bShowContentOtherScreen = false;


        /// <summary>
        /// The order matters: the handlers are attached and the mute state copied, then
        /// _preferenceManager is set, then the lists and selections are built, and finally the
        /// second-monitor flag is read.
        /// </summary>
        public AVPanelViewModel(ISettingRetriever preferenceManager)
        {
            LogManager.Debug("AVPanelViewModel::start!");

            avRetriever = ModuleContext.Instance.AvailableAvInputOutputRetriever;
            // Removal only matches a handler bound to this same instance, so for a new instance it
            // does nothing and the += below subscribes exactly once.
            avRetriever.AvailableIOSourceChanged -= OnIOSourceChanged;

            avRetriever.AvailableIOSourceChanged += OnIOSourceChanged;

            // Copies the current mute state before subscribing; the setters raise PropertyChanged
            // only when the value differs from the false default.
            AudioInputMuted = avRetriever.AudioInputMuted;
            AudioOutputMuted = avRetriever.AudioOutputMuted;

            avRetriever.AVMuteStatusChanged -= OnAVMuteStatusChanged;
            avRetriever.AVMuteStatusChanged += OnAVMuteStatusChanged;

            avRetriever.AVAecStatusChanged -= OnAVAecStatusChanged;
            avRetriever.AVAecStatusChanged += OnAVAecStatusChanged;


            // Must come before UpdateAvIODisplay, whose reload calls GetPreferenceValue on this
            // field.
            _preferenceManager = preferenceManager;

            UpdateAvIODisplay();

            string curShow = _preferenceManager.GetPreferenceValue(PreferenceKey.CONTENT_IN_SECOND_MONITOR);
            // bool.Parse throws ArgumentNullException on null and FormatException on any text
            // other than True or False (case-insensitive, surrounding white space allowed).
            ShowContentOtherScreen = bool.Parse(curShow);
        }

        /// <summary>
        /// Save all value to database.
        /// </summary>
        public override void SaveAll()
        {
            // Each selection is serialized with its auto label swapped for AUTO_IN_DB; a null
            // selection stores null.
            SaveChanges(PreferenceKey.AUDIO_INPUT, PreDealWithDeviceName(AudioInput));
            SaveChanges(PreferenceKey.AUDIO_OUTPUT, PreDealWithDeviceName(AudioOutput));
            // bool.ToString writes True or False, which bool.Parse in the constructor and in
            // CancelSetting reads back.
            SaveChanges(PreferenceKey.CONTENT_IN_SECOND_MONITOR, ShowContentOtherScreen.ToString());
        }

        /// <summary>
        /// Don't save the setting changes, restore to previous hold.
        /// </summary>
        public override void CancelSetting()
        {
            // Reloads through the setters, so every value that differs from the edited one raises
            // NotifySettingChanged again.
            getAudioInputFromDB();
            getAudioOutputFromDB();

            string curShow = _preferenceManager.GetPreferenceValue(PreferenceKey.CONTENT_IN_SECOND_MONITOR);
            ShowContentOtherScreen = bool.Parse(curShow);

            LogManager.Debug("AVPanelViewModel::CancelSetting end");
        }

        private void OnIOSourceChanged(object sender, AvailableIOSourceChangedEventArgs args)
        {
            LogManager.Debug("AVPanelViewModel::OnIOSourceChanged start");
            UpdateAvIODisplay();
            LogManager.Debug("AVPanelViewModel::OnIOSourceChanged end");
        }

        private void OnAVMuteStatusChanged(object sender, AVMuteStatusChangedEventArgs e)
        {
            LogManager.Debug("AVPanelViewModel::OnAVMuteStatusChanged start");
            // Any device value other than AudioInput is treated as the output.
            if (e.Device == SystemMuteDevice.AudioInput)
            {
                AudioInputMuted = e.Muted;
                LogManager.Debug("AVPanelViewModel::OnAVMuteStatusChanged AudioInputMuted changed to : {0}", e.Muted);
            }
            else
            {
                AudioOutputMuted = e.Muted;
                LogManager.Debug("AVPanelViewModel::OnAVMuteStatusChanged AudioOutputMuted changed to : {0}", e.Muted);
            }
            LogManager.Debug("AVPanelViewModel::OnAVMuteStatusChanged end");
        }

        private void OnAVAecStatusChanged(object sender, AVAecStatusChangedEventArgs e)
        {
            LogManager.Debug("AVPanelViewModel::OnAVAecStatusChanged start");
            // Every status except Normal counts as bad.
            if (e.Status == AECStatus.Normal)
            {
                AECBad = false;
                LogManager.Debug("AVPanelViewModel::OnAVAecStatusChanged, AECBad set to : {0}", AECBad);
            }
            else
            {
                AECBad = true;
                LogManager.Debug("AVPanelViewModel::OnAVAecStatusChanged, AECBad set to : {0}", AECBad);
            }
            LogManager.Debug("AVPanelViewModel::OnAVAecStatusChanged end");
        }

        /// <summary>
        /// Rebuilds the auto entries from the first real device of each list. For example, a first
        /// input named Mic gives an auto entry with Mic's id and the name AUTO_IN_UI + "--Mic". It
        /// then tells bindings to reread both lists and re-resolves the stored selections against
        /// the new lists.
        /// </summary>
        private void UpdateAvIODisplay()
        {
            if (avRetriever != null && avRetriever.AudioInputs != null && avRetriever.AudioInputs.Length > 0)
            {
                // A new object is made on each refresh, so the previous selection is never
                // reference-equal to the new auto entry and the setter's inequality check lets the
                // reload through.
                _autoAudioInput = new AudioInputDevice();
                _autoAudioInput.id = avRetriever.AudioInputs[0].id;
                _autoAudioInput.name = AUTO_IN_UI + "--" + avRetriever.AudioInputs[0].name;
            }

            // When a list is empty the old auto entry stays, but addAutoItem then returns the
            // placeholder list and does not use it.
            if (avRetriever != null && avRetriever.AudioOutputs != null && avRetriever.AudioOutputs.Length > 0)
            {
                _autoAudioOutput = new AudioOutputDevice();
                _autoAudioOutput.id = avRetriever.AudioOutputs[0].id;
                _autoAudioOutput.name = AUTO_IN_UI + "--" + avRetriever.AudioOutputs[0].name;
            }

            OnPropertyChanged("AudioInputDevices");
            OnPropertyChanged("AudioOutputDevices");

            getAudioInputFromDB();
            getAudioOutputFromDB();
        }

        /// <summary>
        /// Writes through the preference item rather than the manager, using ChangeValueAndNotify
        /// with a null second argument.
        /// </summary>
        private void SaveChanges(PreferenceKey key, string value)
        {
            PreferenceItem item = _preferenceManager.GetPreferenceItem(key);
            item.ChangeValueAndNotify(value, null);
        }

        /// <summary>
        /// An empty value, a failed deserialization, a stored name equal to AUTO_IN_DB, or a name
        /// absent from the current list all select AudioInputDevices[0]. That is the auto entry, or
        /// the "--Null" placeholder when no inputs exist.
        /// </summary>
        private void getAudioInputFromDB()
        {
            LogManager.Debug("AVPanelViewModel---------::getAudioInputFromDB start" + AudioInput); ;
            string strObj = _preferenceManager.GetPreferenceValue(PreferenceKey.AUDIO_INPUT);
            if (string.IsNullOrEmpty(strObj))
            {
                AudioInput = AudioInputDevices[0];
            }
            else
            {
                object o = null;
                AudioInputDevice device = null;
                bool success = Util.DeserializeStrToObj(strObj, out o);
                if (success)
                {
                    device = (AudioInputDevice)o;
                    // The deserialized object is not kept as is: the setter replaces it with the
                    // list entry of the same name.
                    AudioInput = device.name.Equals(AUTO_IN_DB) ? AudioInputDevices[0] : device;
                    // This tests the current AudioInput. After an unmatched name that is still the
                    // earlier selection, so the fallback to entry 0 happens only when the earlier
                    // selection is also missing from the list.
                    if (IsDeviceNotInSets(AudioInput, AudioInputDevices))
                        AudioInput = AudioInputDevices[0];
                }
                else
                {
                    AudioInput = AudioInputDevices[0];
                    LogManager.Debug("AVPanelViewModel---------Deserialized audio input device failed. Using Auto selection");
                }
                LogManager.Debug("AVPanelViewModel---------::getAudioInputFromDB end" + AudioInput); ;
            }
        }

        /// <summary>
        /// Same resolution rules as getAudioInputFromDB, applied to AUDIO_OUTPUT and the output
        /// list.
        /// </summary>
        private void getAudioOutputFromDB()
        {
            LogManager.Debug("AVPanelViewModel---------::getAudioOutputFromDB srart" + AudioOutput); ;
            string strObj = _preferenceManager.GetPreferenceValue(PreferenceKey.AUDIO_OUTPUT);
            if (string.IsNullOrEmpty(strObj))
            {
                AudioOutput = AudioOutputDevices[0];
            }
            else
            {
                object o = null;
                AudioOutputDevice device = null;
                bool success = Util.DeserializeStrToObj(strObj, out o);
                if (success)
                {
                    device = (AudioOutputDevice)o;
                    AudioOutput = device.name.Equals(AUTO_IN_DB) ? AudioOutputDevices[0] : device;

                    if (IsDeviceNotInSets(AudioOutput, AudioOutputDevices))
                        AudioOutput = AudioOutputDevices[0];
                }
                else
                {
                    AudioOutput = AudioOutputDevices[0];
                    LogManager.Debug("AVPanelViewModel---------Deserialized audio output device failed. Using Auto selection");
                }
                LogManager.Debug("AVPanelViewModel---------::getAudioOutputFromDB" + AudioOutput); ;
            }
        }

        /// <summary>
        /// Serializes a selection for storage. An entry whose name starts with AUTO_IN_UI gets
        /// AUTO_IN_DB as both name and id for the serialization only, so the auto entry
        /// "AUTO_IN_UI--Mic" is stored as AUTO. On load, AUTO maps back to entry 0, whatever device
        /// is first at that time.
        /// </summary>
        private string PreDealWithDeviceName(AudioInputDevice selectedDevice)
        {
            if (selectedDevice == null)
                return null;

            string selectDeviceName = selectedDevice.name;
            string selectDeviceID = selectedDevice.id;
            // The "--Null" placeholder also starts with AUTO_IN_UI, so it is stored as AUTO too.
            if (selectedDevice.name.StartsWith(AUTO_IN_UI))
            {
                selectedDevice.name = AUTO_IN_DB;
                selectedDevice.id = AUTO_IN_DB;
            }

            String selectedDeviceStr = null;
            // selectedDevice is the live list entry shown in the UI, so its fields are changed in
            // place and must be put back after serializing.
            Util.SerializeObjToStr(selectedDevice, out selectedDeviceStr);
            selectedDevice.name = selectDeviceName; //需要恢复，不然UI会显示AUTO_AUTO
            selectedDevice.id = selectDeviceID;

            return selectedDeviceStr;
        }

        /// <summary>
        /// Output counterpart of the input overload, with the same change, serialize and restore
        /// sequence.
        /// </summary>
        private string PreDealWithDeviceName(AudioOutputDevice selectedDevice)
        {
            if (selectedDevice == null)
                return null;
       
            string selectDeviceName = selectedDevice.name;
            string selectDeviceID = selectedDevice.id;
            if (selectedDevice.name.StartsWith(AUTO_IN_UI))
            {
                selectedDevice.name = AUTO_IN_DB;
                selectedDevice.id = AUTO_IN_DB;
            }

            String selectedDeviceStr = null;
            Util.SerializeObjToStr(selectedDevice, out selectedDeviceStr);
            selectedDevice.name = selectDeviceName; //需要恢复，不然UI会显示AUTO_AUTO
            selectedDevice.id = selectDeviceID;

            return selectedDeviceStr;
        }

        /// <summary>
        /// Compares names only. Each name that Util.IsBase64String accepts is first decoded with
        /// Base64Encoder.Decode, so an encoded form and a plain form of the same name match.
        /// Returns true for a null device and for an empty list.
        /// </summary>
        private bool IsDeviceNotInSets(AudioInputDevice device, AudioInputDevice[] sets)
        {
            if (device != null)
            {
                string deviceName = device.name;
                if (Util.IsBase64String(deviceName))
                    deviceName = Base64Encoder.Decode(deviceName);

                foreach (var item in sets)
                {
                    string itempName = item.name;
                    if (Util.IsBase64String(itempName))
                        itempName = Base64Encoder.Decode(itempName);
                    if (deviceName.Equals(itempName))
                        return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// Output counterpart of the input check, with the same decoding and the same true result
        /// for null or no match.
        /// </summary>
        private bool IsDeviceNotInSets(AudioOutputDevice device, AudioOutputDevice[] sets)
        {
            if (device != null)
            {
                string deviceName = device.name;
                if (Util.IsBase64String(deviceName))
                    deviceName = Base64Encoder.Decode(deviceName);

                foreach (var item in sets)
                {
                    string itempName = item.name;
                    if (Util.IsBase64String(itempName))
                        itempName = Base64Encoder.Decode(itempName);
                    if (deviceName.Equals(itempName))
                        return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// Returns the list shown in the UI: the auto entry at index 0, then the retriever's
        /// devices in order, so 3 devices give 4 items. With no devices it returns a two-item
        /// placeholder list, so index 0 exists for every fallback that reads it.
        /// </summary>
        private AudioOutputDevice[] addAutoItem(AudioOutputDevice[] arr)
        {
            if (arr == null || arr.Length == 0)
            {
                AudioOutputDevice[] devices = new AudioOutputDevice[2];
                devices[0] = new AudioOutputDevice();
                // The placeholder name starts with AUTO_IN_UI, so saving it goes through the
                // AUTO_IN_DB translation.
                devices[0].id = AUTO_IN_UI + "--Null";
                devices[0].name = AUTO_IN_UI + "--Null";
                devices[1] = new AudioOutputDevice();
                devices[1].id = "Null";
                devices[1].name = "Null";
                return devices;
            }
            else
            {
                AudioOutputDevice[] newArr = new AudioOutputDevice[arr.Length + 1];
                //添加第0项为auto-auto
                newArr[0] = _autoAudioOutput;
                // Index i of the result holds arr[i - 1], shifting every device one place to make
                // room for the auto entry.
                for (int i = 1; i <= arr.Length; ++i)
                {
                    newArr[i] = new AudioOutputDevice();
                    newArr[i] = arr[i - 1];
                }
                return newArr;
            }
        }

        /// <summary>
        /// Input counterpart of the output overload: the auto entry goes at index 0, and an empty
        /// or null source gives the same two-item placeholder.
        /// </summary>
        private AudioInputDevice[] addAutoItem(AudioInputDevice[] arr)
        {
            if (arr == null || arr.Length == 0)
            {
                AudioInputDevice[] devices = new AudioInputDevice[2];
                devices[0] = new AudioInputDevice();
                devices[0].id = AUTO_IN_UI + "--Null";
                devices[0].name = AUTO_IN_UI + "--Null";
                devices[1] = new AudioInputDevice();
                devices[1].id = "Null";
                devices[1].name = "Null";
                return devices;
            }
            else
            {
                AudioInputDevice[] newArr = new AudioInputDevice[arr.Length + 1];
                //添加第0项为auto-auto
                newArr[0] = _autoAudioInput;
                for (int i = 1; i <= arr.Length; ++i)
                {
                    newArr[i] = new AudioInputDevice();
                    newArr[i] = arr[i - 1];
                }
                return newArr;
            }
        }

        #region UI Properties

        /// <summary>
        /// Computed on each read, so every read builds a new array; element 0 is whatever
        /// _autoAudioInput holds at that moment.
        /// </summary>
        public AudioInputDevice[] AudioInputDevices { get { return addAutoItem(avRetriever.AudioInputs); } }

        /// <summary>
        /// Like AudioInputDevices, builds a fresh array per read with _autoAudioOutput at index 0.
        /// </summary>
        public AudioOutputDevice[] AudioOutputDevices { get { return addAutoItem(avRetriever.AudioOutputs); } }

        public AudioInputDevice AudioInput
        {
            get
            {
                return _audioInput;
            }
            set
            {
                // Null and the current object are ignored. Otherwise the field takes the list
                // entry whose name (decoded if Base64) equals the value's name. If no entry
                // matches, the field keeps its old value, but both notifications below still fire.
                if (value != null && value != _audioInput)
                {
                    //Find item from collection
                    if (value != null)
                    {
                        string valName = value.name;
                        if (Util.IsBase64String(valName))
                            valName = Base64Encoder.Decode(valName);

                        foreach (var item in AudioInputDevices)
                        {
                            string curName = item.name;
                            if (Util.IsBase64String(curName))
                                curName = Base64Encoder.Decode(curName);
                            if (valName.Equals(curName))
                            {
                                _audioInput = item;
                                break;
                            }
                        }
                    }

                    // Raised after the lookup, so bound controls and the panel's changed flag both
                    // see the resolved entry.
                    OnPropertyChanged("AudioInput");
                    NotifySettingChanged();
                }
            }
        }

        public AudioOutputDevice AudioOutput
        {
            get
            {
                return _audioOutput;
            }
            set
            {
                // Same lookup as AudioInput, against AudioOutputDevices.
                if (value != null && value != _audioOutput)
                {
                    //Find item from collection
                    if (value != null)
                    {
                        string valName = value.name;
                        if (Util.IsBase64String(valName))
                            valName = Base64Encoder.Decode(valName);

                        foreach (var item in AudioOutputDevices)
                        {
                            string curName = item.name;
                            if (Util.IsBase64String(curName))
                                curName = Base64Encoder.Decode(curName);
                            if (valName.Equals(curName))
                            {
                                _audioOutput = item;
                                break;
                            }
                        }
                    }

                    OnPropertyChanged("AudioOutput");
                    NotifySettingChanged();
                }
            }
        }

        /// <summary>
        /// No NotifySettingChanged here: mute state follows retriever events and is not part of
        /// what SaveAll writes.
        /// </summary>
        public bool AudioInputMuted
        {
            get { return _audioInputMuted; }
            set
            {
                if (value != _audioInputMuted)
                {
                    _audioInputMuted = value;
                    OnPropertyChanged("AudioInputMuted");
                }
            }
        }

        /// <summary>
        /// Like the mute flags, this only mirrors events and does not mark the panel as changed.
        /// </summary>
        public bool AECBad
        {
            get { return _aecBad; }
            set
            {
                if (value != _aecBad)
                {
                    _aecBad = value;
                    OnPropertyChanged("AECBad");
                }
            }
        }

        public bool AudioOutputMuted
        {
            get { return _audioOutputMuted; }
            set
            {
                if (value != _audioOutputMuted)
                {
                    _audioOutputMuted = value;
                    OnPropertyChanged("AudioOutputMuted");
                }
            }
        }

        /// <summary>
        /// Marks the panel as changed, so SaveAll will write it as True or False.
        /// </summary>
        public bool ShowContentOtherScreen
        {
            get
            {
                return bShowContentOtherScreen;
            }
            set
            {
                if (value != bShowContentOtherScreen)
                {
                    bShowContentOtherScreen = value;
                    OnPropertyChanged("ShowContentOtherScreen");
                    NotifySettingChanged();

                }
            }
        }

        /// <summary>
        /// Computed on each read and raises no change notification of its own, so bound UI sees a
        /// new value only when it reads again.
        /// </summary>
        public bool EnableContentOtherScreenCheckbox
        {

            get
            {
                // Only the first call session is checked.
                if (ModuleContext.Instance.CallManager.callSessions.Count != 0)
                {
                    return !ModuleContext.Instance.CallManager.callSessions[0].mediaSession.IsSendingContent;//发送内容的时候不可以更改设置
                }
                return true;//无会议启动的时候,设置状态可以更改
            }
        }

        /// <summary>
        /// Returns Visible with two or more screens. Otherwise it returns Hidden, which keeps the
        /// control's layout space, unlike Collapsed.
        /// </summary>
        public Visibility IsContentInOtherScreenVisible
        {
            get
            {
                // Display this widget if user has more than 1 monitor
                Screen[] screens = DeviceUtils.GetScreens();
                if (screens.Length > 1)
                {
                    return Visibility.Visible;
                }

                return Visibility.Hidden;
            }

            // The assigned value is ignored; any assignment just makes bindings re-read the screen
            // count.
            set
            {
                OnPropertyChanged("IsContentInOtherScreenVisible");
            }
        }
        #endregion
    }
}
