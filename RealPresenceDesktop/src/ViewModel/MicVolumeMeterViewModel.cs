/*
 * Drives a microphone level meter. It picks a capture device from the saved AUDIO_INPUT
 * preference, records it with NAudio's WaveIn at 8 kHz mono 16-bit, and turns each batch of
 * samples into a bar height that the view binds through ProgressBarValue. Start runs doInit
 * (getAudioInputFromDB, then WaveIn and volume-control setup, then a SampleAggregator) before
 * StartRecording, and Stop disposes the WaveIn and drops the aggregator. Recorded buffers flow
 * from waveIn_DataAvailable into the aggregator, whose MaximumCalculated event feeds
 * aggregator_MaximumCalculated. currentWaveInStatus is shared by every path and decides whether
 * Stop acts and whether a data callback restarts recording, while device-list changes during a
 * connected call and process exceptions tear down and restart the recorder on the element's
 * dispatcher thread.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using NAudio.Mixer;
using NAudio.Wave;
using RealPresenceDesktop.Utilities;
using System.Windows.Threading;
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.Model.Preference;
using RealPresenceDesktop.View;
using RealPresenceDesktop.Model.MediaControl;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.ViewModel
{
    /// <summary>
    /// Owned by a MicVolumeMeter view; the constructor only wires events, so the owner has to call
    /// Start to begin metering and Stop to release the device.
    /// </summary>
    public class MicVolumeMeterViewModel : ViewModelBase
    {
        private ISettingRetriever _preferenceManager;
        private IAvailableAvInputOutputRetriever avRetriever;
                               
        private UIElement element;
        private WaveIn waveIn;
        private SampleAggregator aggregator; //generate the sample values for the IN device.
        /// <summary>
        /// Peak of the latest batch, on a 0–100 scale (0–500 on XP without a volume control),
        /// stored between callbacks only as a field.
        /// </summary>
        private float lastPeak;        

        /// <summary>
        /// Bar height shown until the first computed peak; it starts at 70 and is not capped to
        /// maxMicMeterHeight until a value goes through the ProgressBarValue setter.
        /// </summary>
        private int progressBarValue = 70;
        /// <summary>
        /// Mixer volume control of the selected input, found by TryGetVolumeControl; while null,
        /// MicrophoneLevel only stores the value and the XP peak gain becomes 500.
        /// </summary>
        private UnsignedMixerControl volumeControl = null;        
        /// <summary>
        /// Requested input level in percent; TryGetVolumeControl resets it to 20 on Vista and later
        /// or to 80 on XP each time it runs.
        /// </summary>
        private double desiredVolume = 20;        
        /// <summary>
        /// Index into the WaveIn devices, -1 when no capture device matches the preference; doInit
        /// refuses to record while it is negative.
        /// </summary>
        private int currentDeviceNumber = -1;        
        /// <summary>
        /// Full-scale bar height; computed peaks are scaled to it and ProgressBarValue is capped at
        /// it.
        /// </summary>
        private int maxMicMeterHeight = 36;
        /// <summary>
        /// Idle until the first successful StartRecording, then Recording or Stopped; Stop and the
        /// restart paths test this flag, not waveIn alone.
        /// </summary>
        private WaveInStatus currentWaveInStatus;

        /// <summary>
        /// Subscribes to device-list changes and to the process-wide WinForms thread-exception and
        /// AppDomain unhandled-exception events so those handlers can restart recording; the
        /// element's Dispatcher is kept for moving that work onto the UI thread.
        /// </summary>
        public MicVolumeMeterViewModel(MicVolumeMeter element)
        {
            LogManager.DebugMethodEnter();
            _preferenceManager = ModuleContext.Instance.UserPreferenceRetriever;
            avRetriever = ModuleContext.Instance.AvailableAvInputOutputRetriever;
            avRetriever.AvailableIOSourceChanged += OnIOSourceChanged;
            this.element = element;
            currentWaveInStatus = WaveInStatus.Idle;
            System.Windows.Forms.Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            LogManager.DebugMethodExit();
        }

        /// <summary>
        /// Runs for any unhandled exception in the process, not only audio ones. It switches
        /// synchronously to the UI thread, stops an active recording, discards the recorder and
        /// aggregator, and starts again so the meter reattaches to a usable device.
        /// </summary>
        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            LogManager.DebugEx("MicVolumeMeterViewModel - CurrentDomain_UnhandledException#####{0}", e.ExceptionObject.ToString());
            element.Dispatcher.Invoke(new Action(() =>
            {
                if (WaveInStatus.Recording == currentWaveInStatus) Stop();
                waveIn = null; aggregator = null;
                Start();
            }));
        }

        /// <summary>
        /// Restarts the meter after the available audio inputs change, but only while the first
        /// call session is connected; outside a call the running recorder is left as it is.
        /// </summary>
        private void OnIOSourceChanged(object sender, AvailableIOSourceChangedEventArgs args)
        {
            LogManager.DebugMethodEnter();
            if (ModuleContext.Instance.CallManager.callSessions != null &&
                ModuleContext.Instance.CallManager.callSessions.Count > 0 &&
                ModuleContext.Instance.CallManager.callSessions[0].callStatus == CallStatus.connected)
            {
                lock (new object())
                {
                    // Stop runs first so the old WaveIn is disposed before Start creates a new one
                    // for the newly chosen device.
                    if (waveIn != null) Stop();
                    Start();
                }
            }
            LogManager.DebugMethodExit();
        }

        /// <summary>
        /// Returns false as soon as an entry in sets has the same name as device, Base64-decoding
        /// either name first when Util.IsBase64String says so; a null device returns true, as does
        /// a device that matches no entry.
        /// </summary>
        private bool IsDeviceNotInSets(AudioInputDevice device, AudioInputDevice[] sets)
        {
            if (device != null)
            {
                string deviceName = device.name;
                if (Util.IsBase64String(deviceName)) deviceName = Base64Encoder.Decode(deviceName);
                foreach (AudioInputDevice aid in sets)
                {
                    string name = aid.name;
                    if (Util.IsBase64String(name)) name = Base64Encoder.Decode(name);
                    if (deviceName.Equals(name)) return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Resolves the preferred input device into CurrentDeviceNumber. An empty preference, the
        /// AUTO_IN_DB name, a saved device no longer in the list, or a failed deserialization all
        /// select the first listed input. If there are no inputs, the method returns early and
        /// CurrentDeviceNumber keeps its earlier value.
        /// </summary>
        private void getAudioInputFromDB()
        {
            LogManager.DebugMethodEnter();
            AudioInputDevice aid = null;
            string aidStr = _preferenceManager.GetPreferenceValue(PreferenceKey.AUDIO_INPUT);
            if (string.IsNullOrEmpty(aidStr))
            {
                aid = AudioInputDevices[0];
            }
            else
            {
                object o = null;
                AudioInputDevice aid2 = null;
                bool b = Util.DeserializeStrToObj(aidStr, out o);
                if (b)
                {
                    aid2 = (AudioInputDevice)o;
                    if (AudioInputDevices != null && AudioInputDevices.Length > 0)
                    {
                        aid = aid2.name.Equals(ViewModel.Setting.AVPanelViewModel.AUTO_IN_DB) ? AudioInputDevices[0] : aid2;
                        if (IsDeviceNotInSets(aid, AudioInputDevices)) aid = AudioInputDevices[0];
                    }
                    else
                    {
                        LogManager.Debug("MicVolumeMeterViewModel---------no audio input devices");
                        return;
                    }
                }
                else
                {
                    aid = AudioInputDevices != null && AudioInputDevices.Length > 0 ? AudioInputDevices[0] : null;
                    LogManager.Debug("MicVolumeMeterViewModel---------Deserialized audio input device failed. Using Auto selection");
                    if (aid == null)
                    {
                        LogManager.Debug("MicVolumeMeterViewModel---------no audio input devices");
                        return;
                    }
                }
            }

            // Reset before the search so that, when no WaveIn product name matches, the number
            // ends at -1 and doInit skips recording.
            CurrentDeviceNumber = -1;
            for (int i = 0; i < WaveIn.DeviceCount; i++)
            {
                WaveInCapabilities wic = WaveIn.GetCapabilities(i);
                string name = aid.name;
                if (Util.IsBase64String(name)) name = Base64Encoder.Decode(name);
                // Uses containment rather than equality: the WaveIn product name only has to
                // appear inside the decoded preference name, and the first device index that
                // matches wins.
                if (name.Contains(wic.ProductName))
                {
                    CurrentDeviceNumber = i;
                    LogManager.DebugEx("CurrentDeviceNumber = {0}, DeviceName={1}", CurrentDeviceNumber, wic.ProductName);
                    break;
                }
            }
            LogManager.DebugMethodExit();
        }

        /// <summary>
        /// Handles WinForms thread exceptions on the UI thread; only the one exception message
        /// checked below triggers a restart, and every other exception is just logged on entry and
        /// exit.
        /// </summary>
        void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            LogManager.DebugMethodEnter();
            element.Dispatcher.Invoke(new Action(() =>
            {
                lock (new object())
                {
                    if (e.Exception.Message == "NoDriver calling waveInPrepareHeader")//sound device is hot removed
                    {
                        LogManager.DebugEx("USB headset unplugged with exception: {0}", e.Exception.Message);
                        if (WaveInStatus.Recording == currentWaveInStatus) Stop();
                        waveIn = null; aggregator = null;
                        Start();
                    }
                }
            }));
            LogManager.DebugMethodExit();
        }

        /// <summary>
        /// Builds a fresh recorder for CurrentDeviceNumber without starting it: a WaveIn with an 8
        /// kHz mono format, the DataAvailable hookup, the mixer volume control, and a
        /// SampleAggregator with FFT off whose MaximumCalculated event drives the meter. If no
        /// device was resolved, it returns before creating anything.
        /// </summary>
        private void doInit()
        {
            object obj = new object();
            getAudioInputFromDB();
            lock (obj)
            {
                if (CurrentDeviceNumber < 0)
                {
                    LogManager.Info("MicVolumeMeterViewModel init, CurrentDeviceNumber is not set, Don't start!");
                    return;
                }

                int sampleRate = 8000;
                int channels = 1;
                // 8kHz, mono
                waveIn = new WaveIn();
                waveIn.WaveFormat = new WaveFormat(sampleRate, channels);
                // Reads the field directly; getAudioInputFromDB has just written it through the
                // property, which maps out-of-range numbers to -1.
                waveIn.DeviceNumber = currentDeviceNumber;
                LogManager.Debug("@@@###$$$%%%WaveIn.DeviceCount: " + WaveIn.DeviceCount);
                waveIn.DataAvailable += waveIn_DataAvailable;
                // The input level can only be adjusted before recording starts.
                TryGetVolumeControl();
                //param size: The FFT Length/Gain value.
                aggregator = new SampleAggregator(1024);
                //param samplerate:NotificationCount tells us the number of samples we should save before calculating the FFT, 1000 = 8
                //If this value is too large, the VU meter will be less responsive.
                aggregator.NotificationCount = waveIn.WaveFormat.SampleRate / 10;//8000 means 1 seconds... set 1/10 seconds
                aggregator.PerformFFT = false;//default is true... but wastes time if not using fft.
                //we Attach it to our MaximumCalculated event so that whenever the SampleAggregator has got enough samples (FFT_Length),
                //it will raise an event with the maximum value of the samples, which we store.

                aggregator.MaximumCalculated += aggregator_MaximumCalculated;
            }
        }

        /// <summary>
        /// Converts one batch's peak into a bar height: the larger of MaxSample and |MinSample|
        /// (each in -1..1) times 100, square-rooted and times 10, gives 0–100, which is then scaled
        /// to maxMicMeterHeight. Example: a peak of 0.25 gives 25, sqrt 5, scaled 50, and 50/100 ×
        /// 36 = 18. The square root lifts quiet input, so a peak of 0.01 still gives 1 → 10 → 3.
        /// </summary>
        private void aggregator_MaximumCalculated(object sender, MaxSampleEventArgs e)
        {
            double scaledPeak = 0;

            if (WindowsUtil.IsWindowsXP)
            {
                if (volumeControl != null)//can set our microphone level, we can't write it in XP.
                {
                    lastPeak = Math.Max(e.MaxSample, Math.Abs(e.MinSample)) * 100;
                }
                else
                {                        
                    // Uses a gain of 500 instead of 100, so the same 0.25 peak gives 125, about
                    // 111.8 once scaled, and (int)40.2 = 40, which the ProgressBarValue setter
                    // caps at 36.
                    lastPeak = Math.Max(e.MaxSample, Math.Abs(e.MinSample)) * 500;
                }
            }
            else
            {       
                lastPeak = Math.Max(e.MaxSample, Math.Abs(e.MinSample)) * 100;                
            }

            scaledPeak = Math.Sqrt(lastPeak) * 10;

            // The cast truncates toward zero; values above maxMicMeterHeight are capped in the
            // setter.
            ProgressBarValue = (int)((scaledPeak / 100) * maxMicMeterHeight);            
        }

        /// <summary>
        /// Begins metering only when at least one WaveIn device exists, and each call rebuilds the
        /// recorder through doInit first. A failure in StartRecording is logged and leaves
        /// currentWaveInStatus unchanged, so Stop will not act on that recorder.
        /// </summary>
        public void Start()
        {
            LogManager.DebugMethodEnter();

            if (WaveIn.DeviceCount > 0)
            {
                //do init first
                doInit();
                //ready to start recording
                if (null != waveIn)
                {
                    try
                    {
                        waveIn.StartRecording();
                        currentWaveInStatus = WaveInStatus.Recording;
                    }
                    catch (Exception e)
                    {
                        LogManager.Error("WaveIn exception: " + e.Message);
                    }
                }
            }
            else
            {                
                LogManager.Info("MicVolumeMeterViewModel Start, No Audio device found, Don't start!");
            }

            LogManager.DebugMethodExit();
        }

        //Called when DataAvailable.
        private void waveIn_DataAvailable(object sender, WaveInEventArgs e)
        {
            // Runs on the recorder's callback; the synchronous hop to the UI thread calls Start
            // whenever the status is not Recording, for example after Stop or after a failed
            // start.
            element.Dispatcher.Invoke(new Action(() =>
            {
                if (WaveInStatus.Recording != currentWaveInStatus) Start();
            }));
            //here we process the 16bit recorded audio
            if (aggregator != null)//even in viewmodel changed, the callback will be called as well.
            {
                // Each sample is two bytes, little-endian, matching the 16-bit format set in
                // doInit. Bytes 0x34 then 0x12 form 0x1234 = 4660, which divided by 32768 is about
                // 0.142, while 0x00 then 0x80 form -32768, which is -1.0.
                for (int index = 0; index < e.BytesRecorded; index += 2)
                {
                    short sample = (short)((e.Buffer[index + 1] << 8) |
                                        e.Buffer[index + 0]);//low bit[index],high bit[index+1]
                    float sample32 = sample / 32768f;
                    aggregator.Add(sample32);
                }
            }
        }

        /// <summary>
        /// Stops and disposes the recorder only when it is marked Recording and still exists. The
        /// finally block disposes it, drops the aggregator and marks Stopped even if StopRecording
        /// throws, so the next Start builds everything anew.
        /// </summary>
        public void Stop()
        {
            LogManager.DebugMethodEnter();
            if (WaveIn.DeviceCount > 0)
            {
                lock (new object())
                {
                    if (WaveInStatus.Recording == currentWaveInStatus && waveIn != null)
                    {
                        try
                        {
                            waveIn.StopRecording();
                        }
                        catch (Exception e)
                        {
                            LogManager.DebugEx("\n\n## = {0}\n\n", e.Message);
                        }
                        finally
                        {
                            if (null != waveIn) { waveIn.Dispose(); waveIn = null; }
                            aggregator = null;
                            currentWaveInStatus = WaveInStatus.Stopped;
                        }
                    }
                }
            }
            else
            {                
                LogManager.Info("MicVolumeMeterViewModel Stop, No Audio device found, Don't Stop!");
            }
            LogManager.DebugMethodExit();
        }

        /// <summary>
        /// Finds the input's Volume mixer control and applies desiredVolume through
        /// MicrophoneLevel; doInit calls it before StartRecording. On OS major version 6 and above
        /// it reads the WaveIn's own mixer line; on earlier versions it walks the device mixer's
        /// wave-in destination down to the microphone source.
        /// </summary>
        private void TryGetVolumeControl()
        {
            LogManager.DebugMethodEnter();                                          
            int waveInDeviceNumber = waveIn.DeviceNumber;
            //in Windows Vista or over, use Controls
            if (Environment.OSVersion.Version.Major >= 6)//6 is Vista. Windows7 is 6.1
            {                
                desiredVolume = 20; //if set this to 100, it will blow me out.                
                MixerLine mixerLine = waveIn.GetMixerLine();

                // The first Volume control found is used; if the line has none, no level is
                // applied here.
                foreach (MixerControl mixerControl in mixerLine.Controls)
                {
                    if (mixerControl.ControlType == MixerControlType.Volume)
                    {
                        volumeControl = mixerControl as UnsignedMixerControl;
                        //if Adjusted will only work before the WaveIn Recording. So we need to put this function into the InitDoJob
                        MicrophoneLevel = desiredVolume;//1-100 gos to the volumeControl's 0-MaximumValue()            
                        
                        LogManager.DebugEx("Windows Vista or Over: volumeControl = {0}", volumeControl);
                        break;                        
                    } // end if
                } // end foreach mc
            }// end if mixeLine

            //in WindowsXP, use Mixer.Destinations
            else
            {
                desiredVolume = 80;
                Mixer mixer = new Mixer(waveInDeviceNumber);

                foreach (MixerLine mixerLine in mixer.Destinations)//get the line our record device in, there's only one
                {
                    // this is "wave in" (vs "wave out")    
                    if (mixerLine.ComponentType == MixerLineComponentType.DestinationWaveIn)
                    {
                        foreach (MixerLine mixerSource in mixerLine.Sources)//all the sources in the record device. SRC_MICROPHONE = 4099 
                        {
                            if (mixerSource.ComponentType == MixerLineComponentType.SourceMicrophone)
                            {
                                foreach (MixerControl mixerControl in mixerSource.Controls)//there are muilt controls in the src_microphone.
                                {
                                    if (mixerControl.ControlType == MixerControlType.Volume)
                                    {
                                        volumeControl = mixerControl as UnsignedMixerControl;

                                        MicrophoneLevel = desiredVolume;//1-100 gos to the volumeControl's 0-MaximumValue()    
                                        
                                        LogManager.DebugEx("WindowsXP: volumeControl = {0}", volumeControl);                                        
                                        // This break leaves only the innermost loop, so the walk
                                        // goes on over the remaining sources and destinations, and
                                        // a later microphone Volume control would replace this
                                        // one.
                                        break;
                                    } // end if
                                } // end foreach mc
                            } // end if SRC_MICROPHONE
                        } // end foreach mixerSource
                    } // end if DST_WAVEIN
                } // end foreach mixerLine         
            }// end if Destinations
            LogManager.DebugMethodExit();
        }

        #region properties
        public AudioInputDevice[] AudioInputDevices
        {
            get
            {
                // Read from the shared retriever on every access, so index 0, the fallback choice
                // in getAudioInputFromDB, follows the current device set.
                return avRetriever.AudioInputs;
            }
        }

        /// <summary>
        /// use this outside to change the microphone level.
        /// if Set, when we start WaveIn Recording microponeIn level changes.
        /// </summary>
        public double MicrophoneLevel
        {
            get
            {
                return desiredVolume;
            }
            set
            {
                // The value is kept even without a volume control; when one exists, it is written
                // as a percentage of that control's range.
                desiredVolume = value;

                if (volumeControl != null)
                {
                    volumeControl.Percent = value;//same as Value, but the Value has more details.                    
                }
            }
        }

        public int CurrentDeviceNumber
        {
            set
            {
                // Numbers at or above WaveIn.DeviceCount become -1; for example, with two devices
                // a value of 3 is stored as -1. Negative values are stored as given, and setting
                // the current value does nothing.
                if (currentDeviceNumber != value)
                {
                    if (value < WaveIn.DeviceCount)
                    {
                        currentDeviceNumber = value;
                    }
                    else
                    {
                        currentDeviceNumber = -1;
                    }
                }
            }

            get
            {
                return currentDeviceNumber;
            }
        }

        public int MaxMicMeterHeight
        {
            set
            {
                if (maxMicMeterHeight != value)
                {
                    maxMicMeterHeight = value;
                }
            }
            get
            {
                return maxMicMeterHeight;
            }
        }

        /// <summary>
        /// change the microphone level after pushing.
        /// </summary>
        public int ProgressBarValue
        {
            set
            {
                if (progressBarValue != value)
                {
                    // Only the upper end is capped, and the comparison with the old value happens
                    // before capping, so an over-range input raises PropertyChanged again even
                    // when the capped value equals the stored one.
                    if (value > maxMicMeterHeight)
                    {
                        value = maxMicMeterHeight;
                    }
                    progressBarValue = value;                   
                    this.OnPropertyChanged("ProgressBarValue");
                }
            }
            get
            {
                return progressBarValue;
            }
        }
        #endregion
    }
}
