/*
 * A view model for choosing the camera, microphone and speaker. Each device list is built by
 * putting a synthetic auto-select entry in front of the devices the AV retriever reports. The
 * current selection is restored from the user preference store, and a new choice is written back
 * there as a serialized device. Choosing the auto entry stores a fixed marker instead of a
 * concrete device, so on reload it resolves to whichever device is listed first at that time. When
 * the retriever reports a device change, every list is rebuilt and the selections are read from
 * preferences again.
 */
#region Using Directives

using System;
using System.Text;
using System.Windows;

using RealPresenceDesktop.Model;
using RealPresenceDesktop.Model.MediaControl;
using RealPresenceDesktop.Model.Preference;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.View;
using RealPresenceDesktop.XMLAPI;
using System.Windows.Controls;
using System.Windows.Threading;
using RealPresenceDesktop.XMLAPI.schema;
#endregion

namespace RealPresenceDesktop.ViewModel
{
    /// <summary>
    /// SettingInCallViewModel.
    /// </summary>
    public class SettingInCallViewModel : ViewModelBase
    {
        /// <summary>
        /// The source of the live device arrays and of the change event; the list getters read its
        /// arrays on every access.
        /// </summary>
        private IAvailableAvInputOutputRetriever avRetriever;

        /// <summary>
        /// The localized prefix of each auto entry's name. Auto names are built as this prefix, two
        /// dashes, and the first real device's name.
        /// </summary>
        public static string AUTO_IN_UI = StringUtils.GetString("CALLENIA_SETTING_AUTOSELECT");
        /// <summary>
        /// The marker written in place of both name and id when the auto entry is the selection.
        /// </summary>
        public static string AUTO_IN_DB = "AUTO";
        /// <summary>
        /// The current selections. The setters store only an element found in the matching device
        /// list.
        /// </summary>
        private RealPresenceDesktop.XMLAPI.schema.VideoInputDevice _videoInput;
        private RealPresenceDesktop.XMLAPI.schema.AudioInputDevice _audioInput;
        private RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice _audioOutput;

        /// <summary>
        /// Auto entries, rebuilt from the first device whenever a list is non-empty; they become
        /// element 0 of their lists.
        /// </summary>
        private RealPresenceDesktop.XMLAPI.schema.VideoInputDevice _autoVideoInput;
        private RealPresenceDesktop.XMLAPI.schema.AudioInputDevice _autoAudioInput;
        private RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice _autoAudioOutput;


        /// <summary>   manager to deal with preference settings </summary>
        private ISettingRetriever _preferenceManager = ModuleContext.Instance.UserPreferenceRetriever;

        /// <summary>
        /// The preference manager field is initialized before this body runs, so the update calls
        /// below can already read stored selections.
        /// </summary>
        public SettingInCallViewModel()
        {
            LogManager.Debug("SettingInCallViewModel::start!");

            avRetriever = ModuleContext.Instance.AvailableAvInputOutputRetriever;
            // Removing before adding keeps at most one subscription of this handler for the
            // instance. While subscribed, the retriever's event holds a reference to this view
            // model.
            avRetriever.AvailableIOSourceChanged -= OnIOSourceChanged;
            avRetriever.AvailableIOSourceChanged += OnIOSourceChanged;


            // Each update builds its auto entry before reading preferences, because every fallback
            // path selects element 0 of the list, which is that auto entry.
            UpdateAvIODisplay();
            UpdateVideoIODisplay();


            string fstate = _preferenceManager.GetPreferenceValue(PreferenceKey.CONTENT_IN_SECOND_MONITOR);

        }

        #region public method

        /// <summary>
        /// The argument must be a VideoInputDevice or null, since any other type makes the cast
        /// throw. For null, PreDealWithDeviceName returns null and that null is what gets saved.
        /// </summary>
        public void ChangeVideoInputDevice(object selVideoInput){
            SaveChanges(PreferenceKey.VIDEO_INPUT, PreDealWithDeviceName((RealPresenceDesktop.XMLAPI.schema.VideoInputDevice)selVideoInput));            
        }
        public void ChangeAudioInputDevice(object selAudioInput){
            SaveChanges(PreferenceKey.AUDIO_INPUT, PreDealWithDeviceName((RealPresenceDesktop.XMLAPI.schema.AudioInputDevice)selAudioInput));            
        }
        public void ChangeAudioOutputDevice(object selAudioOutput){
            SaveChanges(PreferenceKey.AUDIO_OUTPUT, PreDealWithDeviceName((RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice)selAudioOutput));            
        }

        /// <summary>
        /// Fetches the preference item for the key and updates it through ChangeValueAndNotify,
        /// passing null as the second argument.
        /// </summary>
        private void SaveChanges(PreferenceKey key, string value)
        {
            PreferenceItem cSetting = _preferenceManager.GetPreferenceItem(key);
            cSetting.ChangeValueAndNotify(value, null);
        }


        #endregion

        #region system events

        /// <summary>
        /// Audio and video lists and selections are refreshed on every change, whatever its source
        /// type. A stored choice is re-resolved against the new lists.
        /// </summary>
        private void OnIOSourceChanged(object sender, AvailableIOSourceChangedEventArgs args)
        {
            LogManager.Debug("SettingInCallViewModel::OnIOSourceChanged start");
            
            UpdateAvIODisplay();
            UpdateVideoIODisplay();

            // Only a video-input change gets more handling, and only while the main window is in
            // preview mode and at least one camera is present.
            switch (args.SourceType)
            {
                case IOSourceType.VideoInputs:

                    if (ViewUtils.WPFWindow().InPreviewMode)
                    {

                        if (ModuleContext.Instance.AvailableAvInputOutputRetriever.VideoInputs != null && ModuleContext.Instance.AvailableAvInputOutputRetriever.VideoInputs.Length > 0)
                        {
                            DispatcherTimer timer = new DispatcherTimer(TimeSpan.FromSeconds(1), DispatcherPriority.Normal, delegate(object o, EventArgs ee)
                            {
                                DispatcherTimer t = o as DispatcherTimer;

                                t.Stop();

                            }, System.Windows.Application.Current.Dispatcher);

                        }

                    }

                    break;

            }



            LogManager.Debug("SettingInCallViewModel::OnIOSourceChanged end");
        }




        #endregion

        #region implement


        /// <summary>
        /// Each auto entry copies the first device's id and is named with the auto prefix plus that
        /// device's name. For inputs [Mic A, Mic B], the entry gets Mic A's id and the name
        /// prefix--Mic A. With no devices, the earlier auto entry is left as it was.
        /// </summary>
        private void UpdateAvIODisplay()
        {

            if (avRetriever != null && avRetriever.AudioInputs != null && avRetriever.AudioInputs.Length>0)
            {
                _autoAudioInput = new RealPresenceDesktop.XMLAPI.schema.AudioInputDevice();
                _autoAudioInput.id=avRetriever.AudioInputs[0].id;
                _autoAudioInput.name = AUTO_IN_UI+"--"+avRetriever.AudioInputs[0].name;
            }
            if (avRetriever != null && avRetriever.AudioOutputs != null && avRetriever.AudioOutputs.Length > 0)
            {
                _autoAudioOutput = new RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice();
                _autoAudioOutput.id=avRetriever.AudioOutputs[0].id;
                _autoAudioOutput.name = AUTO_IN_UI + "--" + avRetriever.AudioOutputs[0].name;
            }

            // The list notifications are raised before the selections are re-read, so listeners
            // see the new lists before the selection changes.
            OnPropertyChanged("AudioInputDevices");
            OnPropertyChanged("AudioOutputDevices");

            getAudioInputFromDB();
            getAudioOutputFromDB();
        }


        private void UpdateVideoIODisplay()
        {
            if (avRetriever != null && avRetriever.VideoInputs != null && avRetriever.VideoInputs.Length > 0)
            {
                _autoVideoInput = new RealPresenceDesktop.XMLAPI.schema.VideoInputDevice();
                _autoVideoInput.id=avRetriever.VideoInputs[0].id;
                _autoVideoInput.name = AUTO_IN_UI + "--" + avRetriever.VideoInputs[0].name;
            }
            OnPropertyChanged("VideoInputDevices");
            
            getVideoInputFromDB();
        }

        /// <summary>
        /// Falls back to element 0 in three cases: no stored value, a value that fails to
        /// deserialize, or a stored device that is not in the current list. Element 0 is the auto
        /// entry, or the auto placeholder when there are no cameras.
        /// </summary>
        private void getVideoInputFromDB()
        {
            LogManager.Debug("CameraSettingsViewModel---------::getVideoInputFromDB start" + VideoInput);
            
            String res = _preferenceManager.GetPreferenceValue(PreferenceKey.VIDEO_INPUT);
            if (String.IsNullOrEmpty(res))
            {
                VideoInput = VideoInputDevices[0];
            }
            else
            {
                object vo = null;
                RealPresenceDesktop.XMLAPI.schema.VideoInputDevice obj = null;
                bool isOk = Util.DeserializeStrToObj(res, out vo);
                if (isOk)
                {
                    // This cast expects the stored object to be a VideoInputDevice; an object of
                    // another type would make it throw InvalidCastException.
                    obj = (RealPresenceDesktop.XMLAPI.schema.VideoInputDevice)vo;
                    // A stored auto marker maps to the current auto entry, so an auto choice
                    // follows whichever camera is listed first now. For a concrete device, the
                    // setter swaps the deserialized copy for the list element with the same name.
                    VideoInput = (obj.name.Equals(AUTO_IN_DB)) ? VideoInputDevices[0] : obj;
                    // This tests the property after the setter has run. At that point it holds
                    // either the matched list element or, when no name matched, the previous
                    // selection. On first load the previous selection is null, which counts as not
                    // present, so auto is chosen.
                    if (IsDeviceNotInSets(VideoInput, VideoInputDevices))
                        VideoInput = VideoInputDevices[0];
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
        /// Follows the same steps as the camera read, using the microphone list and the AUDIO_INPUT
        /// key.
        /// </summary>
        private void getAudioInputFromDB()
        {
            LogManager.Debug("SettingInCallViewModel---------::getAudioInputFromDB start" + AudioInput);
            
            String res = _preferenceManager.GetPreferenceValue(PreferenceKey.AUDIO_INPUT);
            if (String.IsNullOrEmpty(res))
            {
                AudioInput = AudioInputDevices[0];
            }
            else
            {
                object vo = null;
                RealPresenceDesktop.XMLAPI.schema.AudioInputDevice obj = null;
                bool isOk = Util.DeserializeStrToObj(res, out vo);
                if (isOk)
                {
                    obj = (RealPresenceDesktop.XMLAPI.schema.AudioInputDevice)vo;
                    AudioInput = (obj.name.Equals(AUTO_IN_DB)) ? AudioInputDevices[0] : obj;
                    if (IsDeviceNotInSets(AudioInput, AudioInputDevices))
                        AudioInput = AudioInputDevices[0];
                }
                else
                {
                    AudioInput = AudioInputDevices[0];
                    LogManager.Debug("SettingInCallViewModel---------Deserialized audio input device failed. Using Auto selection");
                }

                LogManager.Debug("SettingInCallViewModel---------::getAudioInputFromDB end" + AudioInput.ToString());
            }
 
        }

        /// <summary>
        /// Follows the same steps as the camera read, using the speaker list and the AUDIO_OUTPUT
        /// key.
        /// </summary>
        private void getAudioOutputFromDB()
        {
            LogManager.Debug("SettingInCallViewModel---------::getAudioOutputFromDB srart" + AudioOutput);
            
            String res = _preferenceManager.GetPreferenceValue(PreferenceKey.AUDIO_OUTPUT);
            if (String.IsNullOrEmpty(res))
            {
                AudioOutput = AudioOutputDevices[0];
            }
            else
            {
                object vo = null;
                RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice obj = null;
                bool isOk = Util.DeserializeStrToObj(res, out vo);
                if (isOk)
                {
                    obj = (RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice)vo;
                    AudioOutput = (obj.name.Equals(AUTO_IN_DB)) ? AudioOutputDevices[0] : obj;
                    if (IsDeviceNotInSets(AudioOutput, AudioOutputDevices))
                        AudioOutput = AudioOutputDevices[0];
                }
                else
                {
                    AudioOutput = AudioOutputDevices[0];
                    LogManager.Debug("SettingInCallViewModel---------Deserialized audio output device failed. Using Auto selection");
                }
                LogManager.Debug("SettingInCallViewModel---------::getAudioOutputFromDB" + AudioOutput.ToString());
            }
  
        }

        /// <summary>
        /// Serializes the selection for storage. For the auto entry, name and id are replaced with
        /// the marker only during serialization and then restored, because the same object stays
        /// element 0 of the list and must keep its display name. Example: an auto entry named
        /// prefix--Cam A is stored with both fields set to AUTO, while a real device is stored
        /// unchanged.
        /// </summary>
        private string PreDealWithDeviceName(RealPresenceDesktop.XMLAPI.schema.VideoInputDevice selectedDevice)
        {

            if (selectedDevice == null)
                return null;

            string nname = selectedDevice.name;
            string nid = selectedDevice.id;
            if (selectedDevice.name.StartsWith(AUTO_IN_UI))
            {
                selectedDevice.name = AUTO_IN_DB;
                selectedDevice.id = AUTO_IN_DB;
            }
            string res = null;
            Util.SerializeObjToStr(selectedDevice, out res);

            selectedDevice.name = nname;
            selectedDevice.id = nid;

            return res;
        }

        /// <summary>
        /// Uses the same marker swap and restore as the camera overload, for microphones.
        /// </summary>
        private string PreDealWithDeviceName(RealPresenceDesktop.XMLAPI.schema.AudioInputDevice selectedDevice)
        {

            if (selectedDevice == null)
                return null;

            string nname = selectedDevice.name;
            string nid = selectedDevice.id;
            if (selectedDevice.name.StartsWith(AUTO_IN_UI))
            {
                selectedDevice.name = AUTO_IN_DB;
                selectedDevice.id = AUTO_IN_DB;
            }
            string res = null;
            Util.SerializeObjToStr(selectedDevice, out res);

            selectedDevice.name = nname;
            selectedDevice.id = nid;
            return res;
        }

        /// <summary>
        /// Uses the same marker swap and restore as the camera overload, for speakers.
        /// </summary>
        private string PreDealWithDeviceName(RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice selectedDevice)
        {

            if (selectedDevice == null)
                return null;

            string nname = selectedDevice.name;
            string nid = selectedDevice.id;
            if (selectedDevice.name.StartsWith(AUTO_IN_UI))
            {
                selectedDevice.name = AUTO_IN_DB;
                selectedDevice.id = AUTO_IN_DB;
            }
            string res = null;
            Util.SerializeObjToStr(selectedDevice, out res);

            selectedDevice.name = nname;
            selectedDevice.id = nid;
            return res;
        }



        /// <summary>
        /// Returns false as soon as one list entry has the same name, and true otherwise. Each
        /// side's name is first decoded with Base64Encoder whenever Util.IsBase64String accepts it,
        /// so an encoded name and its plain form match. Ids are never compared, and a null device
        /// counts as not present.
        /// </summary>
        private bool IsDeviceNotInSets(RealPresenceDesktop.XMLAPI.schema.VideoInputDevice device, RealPresenceDesktop.XMLAPI.schema.VideoInputDevice[] sets)
        {
            if (device != null)
            {
                string name = device.name;

                if (Util.IsBase64String(name))
                    name = Base64Encoder.Decode(name);

                foreach (var device_item in sets)
                {
                    string nname = device_item.name;
                    if (Util.IsBase64String(nname))
                        nname = Base64Encoder.Decode(nname);
                    if (name.Equals(nname))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Applies the same name rule as the camera overload.
        /// </summary>
        private bool IsDeviceNotInSets(RealPresenceDesktop.XMLAPI.schema.AudioInputDevice device, RealPresenceDesktop.XMLAPI.schema.AudioInputDevice[] sets)
        {
            if (device != null)
            {
                string name = device.name;

                if (Util.IsBase64String(name))
                    name = Base64Encoder.Decode(name);

                foreach (var device_item in sets)
                {
                    string nname = device_item.name;
                    if (Util.IsBase64String(nname))
                        nname = Base64Encoder.Decode(nname);
                    if (name.Equals(nname))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Applies the same name rule as the camera overload.
        /// </summary>
        private bool IsDeviceNotInSets(RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice device, RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice[] sets)
        {
            if (device != null)
            {
                string name = device.name;

                if (Util.IsBase64String(name))
                    name = Base64Encoder.Decode(name);

                foreach (var device_item in sets)
                {
                    string nname = device_item.name;
                    if (Util.IsBase64String(nname))
                        nname = Base64Encoder.Decode(nname);
                    if (name.Equals(nname))
                        return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Returns a new array with the auto entry first and the reported devices after it in
        /// order; for example, [Cam A, Cam B] becomes [auto, Cam A, Cam B]. For a null or empty
        /// input it returns two placeholders instead: an auto entry ending in --Null and an entry
        /// named Null. Either way, element 0 always exists for the fallback reads.
        /// </summary>
        private RealPresenceDesktop.XMLAPI.schema.VideoInputDevice[] addAutoItem(RealPresenceDesktop.XMLAPI.schema.VideoInputDevice[] arr)
        {
            if (arr == null || arr.Length == 0)
            {
                RealPresenceDesktop.XMLAPI.schema.VideoInputDevice[] p = new RealPresenceDesktop.XMLAPI.schema.VideoInputDevice[2];
                p[0] = new RealPresenceDesktop.XMLAPI.schema.VideoInputDevice();
                p[0].id = AUTO_IN_UI+"--Null";
                p[0].name = AUTO_IN_UI + "--Null";
                p[1] = new RealPresenceDesktop.XMLAPI.schema.VideoInputDevice(); 
                p[1].id = "Null";
                p[1].name = "Null";
                return p;
            }
            RealPresenceDesktop.XMLAPI.schema.VideoInputDevice[] res = new RealPresenceDesktop.XMLAPI.schema.VideoInputDevice[arr.Length + 1];
            // Uses the cached auto entry, which UpdateVideoIODisplay refreshes whenever the camera
            // list is non-empty.
            res[0] = _autoVideoInput;
            for (int i = 1; i <= arr.Length; i++)
            {
                res[i] = new RealPresenceDesktop.XMLAPI.schema.VideoInputDevice(); 
                res[i] = arr[i - 1];
            }
            return res;
        }

        /// <summary>
        /// Builds the same layout as the camera overload, led by the cached speaker auto entry.
        /// </summary>
        private RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice[] addAutoItem(RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice[] arr)
        {
            if (arr == null || arr.Length == 0)
            {
                RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice[] p = new RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice[2];
                p[0] = new RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice(); 
                p[0].id = AUTO_IN_UI + "--Null";
                p[0].name = AUTO_IN_UI + "--Null";
                p[1] = new RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice(); 
                p[1].id = "Null";
                p[1].name = "Null";
                return p;
            }
            RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice[] res = new RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice[arr.Length + 1];
            res[0] = _autoAudioOutput;
            for (int i = 1; i <= arr.Length; i++)
            {
                res[i] = new RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice(); 
                res[i] = arr[i - 1];
            }
            return res;
        }

        /// <summary>
        /// Builds the same layout as the camera overload, led by the cached microphone auto entry.
        /// </summary>
        private RealPresenceDesktop.XMLAPI.schema.AudioInputDevice[] addAutoItem(RealPresenceDesktop.XMLAPI.schema.AudioInputDevice[] arr)
        {
            if (arr == null || arr.Length == 0)
            {
                RealPresenceDesktop.XMLAPI.schema.AudioInputDevice[] p = new RealPresenceDesktop.XMLAPI.schema.AudioInputDevice[2];
                p[0] = new RealPresenceDesktop.XMLAPI.schema.AudioInputDevice(); 
                p[0].id = AUTO_IN_UI + "--Null";
                p[0].name = AUTO_IN_UI + "--Null";
                p[1] = new RealPresenceDesktop.XMLAPI.schema.AudioInputDevice(); 
                p[1].id = "Null";
                p[1].name = "Null";
                return p;
            }
            RealPresenceDesktop.XMLAPI.schema.AudioInputDevice[] res = new RealPresenceDesktop.XMLAPI.schema.AudioInputDevice[arr.Length + 1];
            res[0] = _autoAudioInput;
            for (int i = 1; i <= arr.Length; i++)
            {
                res[i] = new RealPresenceDesktop.XMLAPI.schema.AudioInputDevice(); 
                res[i] = arr[i - 1];
            }
            return res;
        }
        #endregion

        #region public properties


        /// <summary>   Gets the video input devices, led by the auto selection item. </summary>
        /// <value> The video input devices. </value>
        public RealPresenceDesktop.XMLAPI.schema.VideoInputDevice[] VideoInputDevices
        {
            // Builds a new array on every read, so two reads return different arrays that hold the
            // same device objects.
            get
            {
                return addAutoItem(avRetriever.VideoInputs);
            }
        }

        /// <summary>   Gets the audio input devices, led by the auto selection item. </summary>
        /// <value> The audio input devices. </value>
        public RealPresenceDesktop.XMLAPI.schema.AudioInputDevice[] AudioInputDevices
        {
            get
            {
                return addAutoItem(avRetriever.AudioInputs);
            }
        }

        /// <summary>   Gets the audio output devices, led by the auto selection item. </summary>
        /// <value> The audio output devices. </value>
        public RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice[] AudioOutputDevices
        {
            get
            {
                return addAutoItem(avRetriever.AudioOutputs);
            }
        }

        /// <summary>   Gets or sets the selected video input device. </summary>
        /// <value> The selected video input device. </value>
        public RealPresenceDesktop.XMLAPI.schema.VideoInputDevice VideoInput
        {
            get { return _videoInput; }

            set
            {
                // The reference test only skips reassigning the current object; a deserialized
                // copy always passes and is resolved by name below. Null is ignored.
                if (value != null && value != _videoInput)
                {
                    string name = value.name;

                    if (Util.IsBase64String(name))
                        name = Base64Encoder.Decode(name);

                    // Stores the list element whose decoded name matches, not the value passed in.
                    // If nothing matches, the old selection stays, but the change is still
                    // announced.
                    foreach (var device in VideoInputDevices)
                    {
                        string nname = device.name;
                        if (Util.IsBase64String(nname))
                            nname = Base64Encoder.Decode(nname);
                        if (name.Equals(nname))
                        {
                            _videoInput = device;
                            break;
                        }
                    }
                    OnPropertyChanged("VideoInput");
                }
            }
        }

        /// <summary>   Gets or sets the selected audio input device. </summary>
        /// <value> The selected audio input device. </value>
        public RealPresenceDesktop.XMLAPI.schema.AudioInputDevice AudioInput
        {
            get { return _audioInput; }

            set
            {
                // Resolves the value against the microphone list by name, the same way as
                // VideoInput.
                if (value != null && value != _audioInput)
                {
                    if (value != null)
                    {
                        string name = value.name;

                        if (Util.IsBase64String(name))
                            name = Base64Encoder.Decode(name);

                        foreach (var device in AudioInputDevices)
                        {
                            string nname = device.name;
                            if (Util.IsBase64String(nname))
                                nname = Base64Encoder.Decode(nname);
                            if (name.Equals(nname))
                            {
                                _audioInput = device;
                                break;
                            }
                        }
                    }
                    OnPropertyChanged("AudioInput");
                }
            }
        }

        /// <summary>   Gets or sets the selected audio output device. </summary>
        /// <value> The selected audio output device. </value>
        public RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice AudioOutput
        {
            get { return _audioOutput; }

            set
            {
                // Resolves the value against the speaker list by name, the same way as VideoInput.
                if (value != null && value != _audioOutput)
                {
                    string name = value.name;

                    if (Util.IsBase64String(name))
                        name = Base64Encoder.Decode(name);

                    foreach (var device in AudioOutputDevices)
                    {
                        string nname = device.name;
                        if (Util.IsBase64String(nname))
                            nname = Base64Encoder.Decode(nname);
                        if (name.Equals(nname))
                        {
                            _audioOutput = device;
                            break;
                        }
                    }
                    OnPropertyChanged("AudioOutput");

                }
            }
        }

        #endregion

    }
}
