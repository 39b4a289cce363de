/*
 * Turns video mute on or off for the first call session, and is enabled while that session is
 * connected or ringing. After each change it raises PreferenceItemChanged, passing itself as both
 * sender and event argument source.
 */
using System;
using System.Windows;
using System.Windows.Input;
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.Model.MediaControl;
using RealPresenceDesktop.Model.Preference;
using RealPresenceDesktop.Utilities;


namespace RealPresenceDesktop.ViewCommands
{
    public class CALLENIACommandVideoMute : ICommand
    {
        /// <summary>
        /// Raised when the VIDEO_MUTE preference changes through this command or through a view
        /// that forwards it, so toolbars can refresh their video mute state.
        /// </summary>
        public event EventHandler<PreferenceValueChangedEventArgs> PreferenceItemChanged;

        /// <summary>
        /// With no subscribers the event field is null, so the check keeps the call from throwing
        /// NullReferenceException.
        /// </summary>
        public void TriggerPreferenceItemChangedEvent(object sender, PreferenceValueChangedEventArgs e)
        {
            if (PreferenceItemChanged != null)
            {
                PreferenceItemChanged(sender, e);
            }
        }

        #region ICommand Members
        public bool CanExecute(object parameter)
        {
            var callSessions = ModuleContext.Instance.CallManager.callSessions;
            return callSessions.Count > 0 &&
                ((callSessions[0].callStatus == CallStatus.connected ||
                callSessions[0].callStatus == CallStatus.ringing));
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            // The parameter must be a bool. MuteVideo receives its negation, so false leads to
            // MuteVideo(true) and true leads to MuteVideo(false).
            var videoMute = (bool)parameter;
            var callSessions = ModuleContext.Instance.CallManager.callSessions;

            // Unlike MicMute, Execute checks Count itself. Running it with no session does nothing
            // and raises no event.
            if ( callSessions.Count > 0 )
            {                
                callSessions[0].mediaSession.MuteVideo(!videoMute);                
                TriggerPreferenceItemChangedEvent(this, new PreferenceValueChangedEventArgs(this));
                LogManager.Debug("CALLENIACommandVideoMute:Execute - MuteVideo({0})", (!videoMute).ToString());
            }
        }
        #endregion
    }
}
