/*
 * Toggles the microphone mute of the first call session, and is enabled only while that session is
 * connected or ringing.
 */
using System;
using System.Windows;
using System.Windows.Input;
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.Model.MediaControl;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.ViewCommands
{
    public class CALLENIACommandMicMute : ICommand
    {
        #region ICommand Members
        public bool CanExecute(object parameter)
        {
            var callSessions = ModuleContext.Instance.CallManager.callSessions;
            // Only callSessions[0] is checked, so a second session's state never enables the
            // command. With no sessions, the Count test short-circuits before any indexing.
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
            // The parameter must be a bool, or the cast throws. MuteCall receives its negation, so
            // false leads to MuteCall(true) and true leads to MuteCall(false).
            var micMute = (bool)parameter;

            ModuleContext.Instance.CallManager.callSessions[0].mediaSession.MuteCall(!micMute);

            LogManager.Debug("CALLENIACommandMute::Execute - MuteCall({0})", (!micMute).ToString());
        }
        #endregion
    }
}
