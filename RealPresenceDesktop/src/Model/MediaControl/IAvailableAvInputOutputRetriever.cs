/*
 * Exposes the current video input, audio input and audio output device lists and the input and
 * output mute states, with events for source changes, mute status changes and AEC status changes.
 */
using System;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.Model.MediaControl
{
    public interface IAvailableAvInputOutputRetriever
    {
        event EventHandler<AvailableIOSourceChangedEventArgs> AvailableIOSourceChanged;

        event EventHandler<AVMuteStatusChangedEventArgs> AVMuteStatusChanged;

        event EventHandler<AVAecStatusChangedEventArgs> AVAecStatusChanged;

        VideoInputDevice[] VideoInputs { get; }

        AudioInputDevice[] AudioInputs { get; }

        AudioOutputDevice[] AudioOutputs { get; }

        /// <summary>
        /// Only a getter is declared, so callers can read the mute state through this interface but
        /// not set it.
        /// </summary>
        Boolean AudioInputMuted { get; }

        Boolean AudioOutputMuted { get; }
    }
}
