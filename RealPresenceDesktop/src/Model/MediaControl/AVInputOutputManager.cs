/*
 * Keeps the camera, microphone and speaker lists reported by the media engine, matches the stored
 * device preferences against them, and applies the chosen devices to the engine. Initialize runs
 * in this order: load and decode the device lists, subscribe to mute and AEC events, rewrite each
 * stored device preference to a still-present device or the "AUTO" marker, apply each preference
 * to the engine, then subscribe to preference changes and device-list changes. After that, a
 * device-list event replaces the cached array, matches the preference again, and applies it again
 * if it holds "AUTO". A preference change applies that preference again directly. Mute and AEC
 * notifications from the dispatcher are raised again as this manager's own events, and a static
 * DeviceUtils event decides whether Initialize starts the camera.
 */
using System;
using System.Linq;
using RealPresenceDesktop.ServiceEngine;
using RealPresenceDesktop.XMLAPI.schema;
using RealPresenceDesktop.Model.Preference;
using RealPresenceDesktop.Utilities;
using System.Diagnostics;

namespace RealPresenceDesktop.Model.MediaControl
{
    public class AVInputOutputManager : IAvailableAvInputOutputRetriever
    {
        public event EventHandler<AvailableIOSourceChangedEventArgs> AvailableIOSourceChanged;
        public event EventHandler<AVMuteStatusChangedEventArgs> AVMuteStatusChanged;
        public event EventHandler<AVAecStatusChangedEventArgs> AVAecStatusChanged;

        private IMediaEngine _mediaEngine;
        private IMediaEventDispatcher _mediaEventDispatcher;
        private ISettingRetriever _settingRetriever;
        private IPreferenceStoreManager _preferenceStoreManager;

        private VideoInputDevice[] _videoInputs;
        private AudioInputDevice[] _audioInputs;
        private AudioOutputDevice[] _audioOutputs;

        /// <summary>
        /// Marker written into both id and name when video is muted, or when an "AUTO" preference
        /// finds no device. The engine receives this object as the device to set.
        /// </summary>
        private readonly string _noSource = "none";
        /// <summary>
        /// A stored device whose name equals this marker is resolved at apply time to the first
        /// entry of the matching cached device array.
        /// </summary>
        private readonly string _autoSelectSource = "AUTO";

        /// <summary>
        /// Mirrors the last system mute notification for the input. The setter only stores the
        /// value and raises nothing, so listeners rely on AVMuteStatusChanged.
        /// </summary>
        private bool _audioInputMuted = false;
        private bool _audioOutputMuted = false;
        /// <summary>
        /// Set only by the static DeviceUtils event and read once at the end of Initialize. The
        /// default NoNeedToStart means the camera is not started unless an event arrives before
        /// Initialize finishes.
        /// </summary>
        private DeviceUtils.CameraStartupCondition cameraStartupCondition = DeviceUtils.CameraStartupCondition.NoNeedToStart;

        public AVInputOutputManager(IMediaEngine mediaEngine, IMediaEventDispatcher mediaEventDispatcher,
            ISettingRetriever settingRetriever, IPreferenceStoreManager storeManager)
        {
            _mediaEngine = mediaEngine;
            _mediaEventDispatcher = mediaEventDispatcher;
            _settingRetriever = settingRetriever;
            _preferenceStoreManager = storeManager;

            // Removing before adding keeps this instance's handler subscribed at most once to the
            // static event. The static event then holds a reference to this instance.
            DeviceUtils.CameraStartupConditionChanged -= DeviceUtils_CameraStartupConditionChanged;
            DeviceUtils.CameraStartupConditionChanged += DeviceUtils_CameraStartupConditionChanged;
        }

        void DeviceUtils_CameraStartupConditionChanged(object sender, DeviceUtils.CameraStartupConditionEventArgs e)
        {
            cameraStartupCondition = e.StartupCondition;
        }

        /// <summary>
        /// The arrays hold names already Base64-decoded by DecodeAvIoName. They stay null until
        /// GetAvailableAvInputs or a change event assigns them, and stay null if the engine returns
        /// null.
        /// </summary>
        public VideoInputDevice[] VideoInputs
        {
            get
            {
                return _videoInputs;
            }
        }

        public AudioInputDevice[] AudioInputs
        {
            get
            {
                return _audioInputs;
            }
        }

        public AudioOutputDevice[] AudioOutputs
        {
            get
            {
                return _audioOutputs;
            }
        }

        public Boolean AudioInputMuted
        {
            get
            {
                return _audioInputMuted;
            }
            set
            {
                if (value != _audioInputMuted)
                {
                    _audioInputMuted = value;
                }
            }
        }

        public Boolean AudioOutputMuted
        {
            get
            {
                return _audioOutputMuted;
            }
            set
            {
                if (value != _audioOutputMuted)
                {
                    _audioOutputMuted = value;
                }
            }
        }

        /// <summary>
        /// Order matters here. The device lists must be loaded before the Adjust calls, which check
        /// stored preferences against them. The Adjust calls must run before the Set...ByPreference
        /// calls, so those read the matched values. The preference handlers are attached only
        /// afterwards, so they are not yet attached when the Adjust calls change values. Every path
        /// that finishes returns true.
        /// </summary>
        public Boolean Initialize()
        {            
            this.GetAvailableAvInputs();
            ObserveAVMuteStatusChange();

            this.AdjustIoSettingByAvailableSource(PreferenceKey.AUDIO_INPUT, _audioInputs);
            this.AdjustIoSettingByAvailableSource(PreferenceKey.AUDIO_OUTPUT, _audioOutputs);
            this.AdjustIoSettingByAvailableSource(PreferenceKey.VIDEO_INPUT, _videoInputs);
            // The alert output preference is checked against the same output list as the main
            // output.
            this.AdjustIoSettingByAvailableSource(PreferenceKey.ALERT_AUDIO_OUTPUT, _audioOutputs);
            // Makes sure a VIDEO_MUTE item exists before SetVideoInputByPreference calls
            // bool.Parse on its value.
            this.AdjustVideoMuteSetting();

            this.SetAudioInputByPreference();
            this.SetAudioOutputByPreference();
            this.SetVideoInputByPreference();
            this.SetAlertAudioOutputByPreference();
            
            this.ObserveSettings();
            this.ObserveIOSourceChange();

            // The camera starts, and the preview refreshes, only for conditions other than
            // LocalVideoHided and NoNeedToStart.
            if (cameraStartupCondition != DeviceUtils.CameraStartupCondition.LocalVideoHided && cameraStartupCondition != DeviceUtils.CameraStartupCondition.NoNeedToStart)
            {
                DeviceUtils.StartCamera();
                MediaController.Instance().RefreshLocalPreviewByCachedWindowInfo();
            }
            return true;
        }

        /// <summary>
        /// The items are dereferenced without a null check. In Initialize, the Adjust calls and
        /// AdjustVideoMuteSetting first add any of these five items that are missing. VIDEO_INPUT
        /// and VIDEO_MUTE share one handler because both feed SetVideoInputByPreference.
        /// </summary>
        private void ObserveSettings()
        {
            PreferenceItem item = _settingRetriever.GetPreferenceItem(PreferenceKey.VIDEO_INPUT);
            item.PreferenceItemChanged += OnVideoInputSettingChanged;
            item = _settingRetriever.GetPreferenceItem(PreferenceKey.VIDEO_MUTE);
            item.PreferenceItemChanged += OnVideoInputSettingChanged;
            item = _settingRetriever.GetPreferenceItem(PreferenceKey.AUDIO_INPUT);
            item.PreferenceItemChanged += OnAudioInputSettingChanged;
            item = _settingRetriever.GetPreferenceItem(PreferenceKey.AUDIO_OUTPUT);
            item.PreferenceItemChanged += OnAudioOutputSettingChanged;
            item = _settingRetriever.GetPreferenceItem(PreferenceKey.ALERT_AUDIO_OUTPUT);
            item.PreferenceItemChanged += OnAlertAudioOutputSettingChanged;
        }

        /// <summary>
        /// Hooks the engine's device-list change notifications, one handler per list type.
        /// </summary>
        private void ObserveIOSourceChange()
        {
            _mediaEventDispatcher.AudioInputChanged += OnAudioInputChanged;
            _mediaEventDispatcher.VideoInputChanged += OnVideoInputChanged;
            _mediaEventDispatcher.AudioOutputChanged += OnAudioOutputChanged;
        }

        /// <summary>
        /// Removing before adding keeps a single subscription even if this method runs more than
        /// once.
        /// </summary>
        private void ObserveAVMuteStatusChange()
        {
            LogManager.Debug("AVInputOutputManager::ObserveAVMuteStatusChange start");
            _mediaEventDispatcher.SystemMutedStatusChanged -= this.SystemMutedStatusChanged;
            _mediaEventDispatcher.SystemMutedStatusChanged += this.SystemMutedStatusChanged;
            _mediaEventDispatcher.AECStatusChanged -= this.AECStatusChanged;
            _mediaEventDispatcher.AECStatusChanged += this.AECStatusChanged;
            LogManager.Debug("AVInputOutputManager::ObserveAVMuteStatusChange end");
        }

        /// <summary>
        /// Replaces all three cached lists and decodes them before raising AvailableIOSourceChanged
        /// with AllIOSources, so listeners see decoded names. It does not check the preferences
        /// against the new lists; only Initialize and the change handlers do that.
        /// </summary>
        public void GetAvailableAvInputs()
        {
            _audioInputs = _mediaEngine.GetAudioInputs();
            _videoInputs = _mediaEngine.GetVideoInputs();
            _audioOutputs = _mediaEngine.GetAudioOutputs();

            DecodeAvIoName(_audioInputs);
            DecodeAvIoName(_videoInputs);
            DecodeAvIoName(_audioOutputs);

            if (AvailableIOSourceChanged != null)
            {
                AvailableIOSourceChanged(this, new AvailableIOSourceChangedEventArgs(IOSourceType.AllIOSources));
            }
        }

        /// <summary>
        /// Decodes each element in place. Video devices have both name and id decoded, while the
        /// audio overloads below decode only the name. A null array is skipped; an empty array
        /// loops zero times.
        /// </summary>
        private void DecodeAvIoName(VideoInputDevice[] ios)
        {
            if (ios == null)
                return;

            for (int i = 0; i < ios.Count(); i++)
            {
                ios[i].name = Base64Encoder.Decode(ios[i].name);
                ios[i].id = Base64Encoder.Decode(ios[i].id);
            }
        }

        private void DecodeAvIoName(AudioInputDevice[] ios)
        {
            if (ios == null)
                return;

            for (int i = 0; i < ios.Count(); i++)
            {
                ios[i].name = Base64Encoder.Decode(ios[i].name);
            }
        }

        private void DecodeAvIoName(AudioOutputDevice[] ios)
        {
            if (ios == null)
                return;

            for (int i = 0; i < ios.Count(); i++)
            {
                ios[i].name = Base64Encoder.Decode(ios[i].name);
            }
        }

        /// <summary>
        /// Applies the VIDEO_INPUT preference, taking VIDEO_MUTE into account. Example: if mute is
        /// "True", the engine gets id and name "none". If mute is "False", the name is "AUTO" and
        /// the cameras are [A, B], the engine gets A. With no cameras it gets "none". Any other
        /// stored device is passed unchanged. bool.Parse accepts only true/false text, ignoring
        /// case.
        /// </summary>
        public void SetVideoInputByPreference()
        {
            String srlVideoIn = _settingRetriever.GetPreferenceValue(PreferenceKey.VIDEO_INPUT);
            String mute = _settingRetriever.GetPreferenceValue(PreferenceKey.VIDEO_MUTE);
            Object oVideoIn = null;
            Util.DeserializeStrToObj(srlVideoIn, out oVideoIn);
            // A failed deserialization leaves the object null, so the cast yields null and the
            // method returns without calling the engine.
            VideoInputDevice device = (VideoInputDevice)oVideoIn;

            if (device == null)
            {
                LogManager.Debug("De-serialize string to VideoInputDevice object failed!");
                return;
            }

            if (bool.Parse(mute))
            {
                device.id = _noSource;
                device.name = _noSource;
            }
            else
            {
                if (device.name.Equals(_autoSelectSource))
                {
                    if (_videoInputs != null && _videoInputs.Length > 0)
                    {
                        // Swaps in the whole cached object, so the engine receives that device's
                        // decoded id as well as its name.
                        device = _videoInputs[0];
                    }
                    else
                    {
                        device.id = _noSource;
                        device.name = _noSource;
                    }
                }
            }

            _mediaEngine.SetVideoInput(device);
        }

        /// <summary>
        /// Sets the engine directly and leaves the stored VIDEO_INPUT preference untouched, so a
        /// later preference change or device event can override this choice.
        /// </summary>
        public void SetVideoInputByDevice(VideoInputDevice device)
        {
            _mediaEngine.SetVideoInput(device);
        }

        /// <summary>
        /// Same resolution as video input, without a mute step: "AUTO" becomes the first
        /// microphone, or "none" when the list is null or empty.
        /// </summary>
        private void SetAudioInputByPreference()
        {
            String srlAudioIn = _settingRetriever.GetPreferenceValue(PreferenceKey.AUDIO_INPUT);
            Object oAudioIn = null;
            Util.DeserializeStrToObj(srlAudioIn, out oAudioIn);
            AudioInputDevice device = (AudioInputDevice)oAudioIn;

            if (device == null)
            {
                LogManager.Debug("De-serialize string to AudioInputDevice object failed!");
                return;
            }

            if (device.name.Equals(_autoSelectSource))
            {
                if (_audioInputs != null && _audioInputs.Length > 0)
                {
                    device = _audioInputs[0];
                }
                else
                {
                    device.id = _noSource;
                    device.name = _noSource;
                }
            }

            _mediaEngine.SetAudioInput(device);
        }

        private void SetAudioOutputByPreference()
        {
            String srlAudioOut = _settingRetriever.GetPreferenceValue(PreferenceKey.AUDIO_OUTPUT);
            Object oAudioOut = null;
            Util.DeserializeStrToObj(srlAudioOut, out oAudioOut);
            AudioOutputDevice device = (AudioOutputDevice)oAudioOut;

            if (device == null)
            {
                LogManager.Debug("De-serialize string to AudioOutputDevice object failed!");
                return;
            }

            if (device.name.Equals(_autoSelectSource))
            {
                if (_audioOutputs != null && _audioOutputs.Length > 0)
                {
                    device = _audioOutputs[0];
                }
                else
                {
                    device.id = _noSource;
                    device.name = _noSource;
                }
            }

            _mediaEngine.SetAudioOutput(device);
        }

        /// <summary>
        /// Resolves "AUTO" against the same output list as the main output, so both can resolve to
        /// the first speaker. The result goes to SetAlertAudioOutput.
        /// </summary>
        private void SetAlertAudioOutputByPreference()
        {
            String srlAlertAudioOut = _settingRetriever.GetPreferenceValue(PreferenceKey.ALERT_AUDIO_OUTPUT);
            Object oAlertAudioOut = null;
            Util.DeserializeStrToObj(srlAlertAudioOut, out oAlertAudioOut);
            AudioOutputDevice device = (AudioOutputDevice)oAlertAudioOut;

            if (device == null)
            {
                LogManager.Debug("De-serialize string to alert AudioOutputDevice object failed!");
                return;
            }

            if (device.name.Equals(_autoSelectSource))
            {
                if (_audioOutputs != null && _audioOutputs.Length > 0)
                {
                    device = _audioOutputs[0];
                }
                else
                {
                    device.id = _noSource;
                    device.name = _noSource;
                }
            }

            _mediaEngine.SetAlertAudioOutput(device);
        }

        /// <summary>
        /// Creates VIDEO_MUTE with "False" only when it is missing; an existing value is left as it
        /// is.
        /// </summary>
        private void AdjustVideoMuteSetting()
        {
            PreferenceItem muteSetting = _settingRetriever.GetPreferenceItem(PreferenceKey.VIDEO_MUTE);

            if (muteSetting == null)
            {
                muteSetting = new PreferenceItem(PreferenceKey.VIDEO_MUTE, Boolean.FalseString);
                _preferenceStoreManager.AddPreferenceItem(muteSetting);
            }
        }

        /// <summary>
        /// Keeps the stored device only when its name contains the name of some available device,
        /// or already equals "AUTO". Otherwise it writes an "AUTO" device. Example: stored "USB Mic
        /// (2)" with available ["USB Mic"] is kept because of the substring test. Stored "Headset"
        /// with available ["USB Mic"] becomes "AUTO". A missing item is created with the result; an
        /// existing one is rewritten through ChangeValueAndNotify even when the value is unchanged.
        /// </summary>
        private void AdjustIoSettingByAvailableSource(PreferenceKey key, AudioInputDevice[] ios)
        {
            PreferenceItem item = _settingRetriever.GetPreferenceItem(key);
            Object item_obj = null;
            if (item != null)
                Util.DeserializeStrToObj(item.Value, out item_obj);
            AudioInputDevice io = (AudioInputDevice)item_obj;
            AudioInputDevice autoSelect = null;
            bool match = false;

            if (io != null && ios != null)
            {
                foreach (AudioInputDevice def in ios)
                {
                    // The test is whether the stored name contains the available name, not whether
                    // the two are equal.
                    if (io.name.Contains(def.name))
                    {
                        match = true;
                        break;
                    }
                }
            }

            // A null device array, a missing item or a value that cannot be deserialized all fall
            // back to "AUTO", whatever was stored.
            if (item != null && ios != null && io != null && (match || io.name.Equals(_autoSelectSource)))
            {
                autoSelect = io;
            }
            else
            {
                autoSelect = new AudioInputDevice();
                autoSelect.id = _autoSelectSource;
                autoSelect.name = _autoSelectSource;
            }

            String autoSelectStr = null;
            // This serialized string is what the Set...ByPreference methods later deserialize and
            // resolve.
            Util.SerializeObjToStr(autoSelect, out autoSelectStr);

            if (item == null)
            {
                item = new PreferenceItem(key, autoSelectStr);
                _preferenceStoreManager.AddPreferenceItem(item);
            }
            else
            {
                item.ChangeValueAndNotify(autoSelectStr);
            }
        }

        /// <summary>
        /// Same matching as the audio input overload; the main and alert output keys are each
        /// matched separately against one shared list.
        /// </summary>
        private void AdjustIoSettingByAvailableSource(PreferenceKey key, AudioOutputDevice[] ios)
        {
            PreferenceItem item = _settingRetriever.GetPreferenceItem(key);
            Object item_obj = null;
            if (item != null)
                Util.DeserializeStrToObj(item.Value, out item_obj);
            AudioOutputDevice io = (AudioOutputDevice)item_obj;
            AudioOutputDevice autoSelect = null;
            bool match = false;

            if (io != null && ios != null)
            {
                foreach (AudioOutputDevice def in ios)
                {
                    if (io.name.Contains(def.name))
                    {
                        match = true;
                        break;
                    }
                }
            }

            if (item != null && ios != null && io != null && (match || io.name.Equals(_autoSelectSource)))
            {
                autoSelect = io;
            }
            else
            {
                autoSelect = new AudioOutputDevice();
                autoSelect.id = _autoSelectSource;
                autoSelect.name = _autoSelectSource;
            }

            String autoSelectStr = null;
            Util.SerializeObjToStr(autoSelect, out autoSelectStr);

            if (item == null)
            {
                item = new PreferenceItem(key, autoSelectStr);
                _preferenceStoreManager.AddPreferenceItem(item);
            }
            else
            {
                item.ChangeValueAndNotify(autoSelectStr);
            }
        }

        /// <summary>
        /// Same matching for cameras. Only names are compared; the stored id plays no part in
        /// keeping or replacing the preference.
        /// </summary>
        private void AdjustIoSettingByAvailableSource(PreferenceKey key, VideoInputDevice[] ios)
        {
            PreferenceItem item = _settingRetriever.GetPreferenceItem(key);
            Object item_obj = null;
            if (item != null)
                Util.DeserializeStrToObj(item.Value, out item_obj);
            VideoInputDevice io = (VideoInputDevice)item_obj;
            VideoInputDevice autoSelect = null;
            bool match = false;

            if (io != null && ios != null)
            {
                foreach (VideoInputDevice def in ios)
                {
                    if (io.name.Contains(def.name))
                    {
                        match = true;
                        break;
                    }
                }
            }

            if (item != null && ios != null && io != null && (match || io.name.Equals(_autoSelectSource)))
            {
                autoSelect = io;
            }
            else
            {
                autoSelect = new VideoInputDevice();
                autoSelect.id = _autoSelectSource;
                autoSelect.name = _autoSelectSource;
            }

            String autoSelectStr = null;
            Util.SerializeObjToStr(autoSelect, out autoSelectStr);

            if (item == null)
            {
                item = new PreferenceItem(key, autoSelectStr);
                _preferenceStoreManager.AddPreferenceItem(item);
            }
            else
            {
                item.ChangeValueAndNotify(autoSelectStr);
            }
        }

        /// <summary>
        /// Called for changes to both VIDEO_INPUT and VIDEO_MUTE. The event arguments are ignored
        /// and the whole video choice is worked out again from the stored values.
        /// </summary>
        private void OnVideoInputSettingChanged(Object sender, PreferenceValueChangedEventArgs args)
        {
            this.SetVideoInputByPreference();
        }

        private void OnAudioInputSettingChanged(Object sender, PreferenceValueChangedEventArgs args)
        {
            this.SetAudioInputByPreference();
        }

        private void OnAudioOutputSettingChanged(Object sender, PreferenceValueChangedEventArgs args)
        {
            this.SetAudioOutputByPreference();
        }

        private void OnAlertAudioOutputSettingChanged(Object sender, PreferenceValueChangedEventArgs args)
        {
            this.SetAlertAudioOutputByPreference();
        }

        /// <summary>
        /// Replaces the camera list, decodes it, notifies listeners and matches VIDEO_INPUT again,
        /// then applies it again only if it now holds "AUTO". Example: stored "Cam B" and a new
        /// list [Cam A] gives no match, so the preference becomes "AUTO" and
        /// SetVideoInputByPreference picks Cam A, unless video is muted. A stored device still in
        /// the list is left alone.
        /// </summary>
        private void OnVideoInputChanged(Object sender, VideoSourceChangedEventArgs args)
        {
            _videoInputs = args.NewSources;
            DecodeAvIoName(_videoInputs);

            if (AvailableIOSourceChanged != null)
            {
                AvailableIOSourceChanged(this, new AvailableIOSourceChangedEventArgs(IOSourceType.VideoInputs));
            }

            this.AdjustIoSettingByAvailableSource(PreferenceKey.VIDEO_INPUT, _videoInputs);

            String srlVideoIn = _settingRetriever.GetPreferenceValue(PreferenceKey.VIDEO_INPUT);
            Object oVideoIn = null;
            Util.DeserializeStrToObj(srlVideoIn, out oVideoIn);
            VideoInputDevice device = (VideoInputDevice)oVideoIn;
            // Dereferenced without a null check, so this relies on the value written by the Adjust
            // call just above being deserializable.
            String name = device.name;
            // The stored name may still be Base64-encoded, so it is decoded before being compared
            // with "AUTO".
            if (Util.IsBase64String(name))
                name = Base64Encoder.Decode(name);

            if (name.Equals(_autoSelectSource))
            {
                this.SetVideoInputByPreference();
            }
        }

        /// <summary>
        /// Same sequence as the camera handler, applied to the microphone list and the AUDIO_INPUT
        /// preference.
        /// </summary>
        private void OnAudioInputChanged(Object sender, AudioInputSourceChangedEventArgs args)
        {
            _audioInputs = args.NewSources;
            DecodeAvIoName(_audioInputs);

            if (AvailableIOSourceChanged != null)
            {
                AvailableIOSourceChanged(this, new AvailableIOSourceChangedEventArgs(IOSourceType.AudioInputs));
            }

            this.AdjustIoSettingByAvailableSource(PreferenceKey.AUDIO_INPUT, _audioInputs);

            String srlAudioIn = _settingRetriever.GetPreferenceValue(PreferenceKey.AUDIO_INPUT);
            Object oAudioIn = null;
            Util.DeserializeStrToObj(srlAudioIn, out oAudioIn);
            AudioInputDevice device = (AudioInputDevice)oAudioIn;
            String name = device.name;
            if (Util.IsBase64String(name))
                name = Base64Encoder.Decode(name);

            if (name.Equals(_autoSelectSource))
            {
                this.SetAudioInputByPreference();
            }
        }

        /// <summary>
        /// One speaker-list change matches and may apply again both the main and the alert output
        /// preferences, each checked for "AUTO" on its own.
        /// </summary>
        private void OnAudioOutputChanged(Object sender, AudioOutputSourceChangedEventArgs args)
        {
            _audioOutputs = args.NewSources;
            DecodeAvIoName(_audioOutputs);

            if (AvailableIOSourceChanged != null)
            {
                AvailableIOSourceChanged(this, new AvailableIOSourceChangedEventArgs(IOSourceType.AudioOutputs));
            }

            this.AdjustIoSettingByAvailableSource(PreferenceKey.AUDIO_OUTPUT, _audioOutputs);
            this.AdjustIoSettingByAvailableSource(PreferenceKey.ALERT_AUDIO_OUTPUT, _audioOutputs);

            String srlAudioOut = _settingRetriever.GetPreferenceValue(PreferenceKey.AUDIO_OUTPUT);
            Object oAudioOut = null;
            Util.DeserializeStrToObj(srlAudioOut, out oAudioOut);
            AudioOutputDevice device = (AudioOutputDevice)oAudioOut;
            String name = device.name;
            if (Util.IsBase64String(name))
                name = Base64Encoder.Decode(name);

            if (name.Equals(_autoSelectSource))
            {
                this.SetAudioOutputByPreference();
            }

            srlAudioOut = _settingRetriever.GetPreferenceValue(PreferenceKey.ALERT_AUDIO_OUTPUT);
            oAudioOut = null;
            Util.DeserializeStrToObj(srlAudioOut, out oAudioOut);
            AudioOutputDevice alertDevice = (AudioOutputDevice)oAudioOut;
            String alertName = alertDevice.name;
            if (Util.IsBase64String(alertName))
                alertName = Base64Encoder.Decode(alertName);

            if (alertName.Equals(_autoSelectSource))
            {
                this.SetAlertAudioOutputByPreference();
            }
        }

        /// <summary>
        /// Any device value other than AudioInput is treated as the output. The matching mirror
        /// property is updated first, then AVMuteStatusChanged is raised with the same device and
        /// flag.
        /// </summary>
        private void SystemMutedStatusChanged(object sender, SystemMuteStatusChangedEventArgs e)
        {
            LogManager.Debug("AVInputOutputManager::SystemMutedStatusChanged start");
            LogManager.Debug("AVInputOutputManager::SystemMutedStatusChanged device : {0} , status changed to : {1}", e.Device, e.Muted);

            if (e.Device == SystemMuteDevice.AudioInput)
            {
                AudioInputMuted = e.Muted;
            }
            else
            {
                AudioOutputMuted = e.Muted;
            }

            if (AVMuteStatusChanged != null)
                AVMuteStatusChanged(this, new AVMuteStatusChangedEventArgs(e.Device, e.Muted));
            LogManager.Debug("AVInputOutputManager::SystemMutedStatusChanged end");
        }

        /// <summary>
        /// Passes the dispatcher's AEC status through unchanged.
        /// </summary>
        private void AECStatusChanged(object sender, AECStatusChangedEventArgs e)
        {
            if (AVAecStatusChanged != null)
                AVAecStatusChanged(this, new AVAecStatusChangedEventArgs(e.Status));
        }
    }

    /// <summary>
    /// Tells listeners which cached list changed: AllIOSources after GetAvailableAvInputs, or a
    /// single list type from a change handler.
    /// </summary>
    public class AvailableIOSourceChangedEventArgs : EventArgs
    {
        private IOSourceType _sourceType;

        public AvailableIOSourceChangedEventArgs(IOSourceType type)
        {
            this.SourceType = type;
        }

        public IOSourceType SourceType
        {
            get { return _sourceType; }
            // The private setter fixes the value at construction.
            private set { _sourceType = value; }
        }
    }
}
