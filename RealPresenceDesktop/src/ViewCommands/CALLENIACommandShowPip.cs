/*
 * Shows or hides the local video view of the first call session. It is enabled while that session
 * is connected at a call rate above 64.
 */
using System.Windows.Input;
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.Model.MediaControl;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.ViewCommands
{
    public class CALLENIACommandShowPip : ICommand
    {
        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            // The rate must be strictly greater than 64, so a call at exactly 64 keeps the command
            // disabled.
            return ModuleContext.Instance.CallManager.callSessions.Count > 0 &&
                ModuleContext.Instance.CallManager.callSessions[0].callStatus == CallStatus.connected &&
                ModuleContext.Instance.CallManager.callSessions[0].callRate > 64;
        }

        public event System.EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            // A true parameter shows the view, because SetLocalViewHide gets false. A non-bool
            // parameter throws on the cast.
            bool toShow = (bool)parameter;
            ModuleContext.Instance.CallManager.callSessions[0].mediaSession.SetLocalViewHide(!toShow);

            LogManager.Debug("CALLENIACommandShowPip::Execute - {0} the Local View", toShow == false ? "Hide" : "Show");
        }
        #endregion
    }
}
