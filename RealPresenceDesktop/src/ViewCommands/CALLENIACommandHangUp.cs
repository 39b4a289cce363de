/*
 * Backs a hang-up button. The command is enabled whenever at least one call session exists.
 * Executing it ends the session whose call id equals the string parameter, or the first session
 * when no string is given. Enablement is re-evaluated whenever WPF's CommandManager suggests a
 * requery.
 */
using System;
using System.Linq;
using System.Windows.Input;
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.Utilities;


namespace RealPresenceDesktop.ViewCommands
{
    public class CALLENIACommandHangUp : ICommand
    {
        #region ICommand Members
        public bool CanExecute(object parameter)
        {
            var okay = ModuleContext.Instance.CallManager.callSessions.Count > 0;

            return okay;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            // The parameter names the call id; without one (or with a non-string parameter) the
            // first session is hung up.
            string sessionID = parameter as string;
            // An id that matches no session leaves session null, so nothing is hung up and no
            // error is raised.
            var session = ModuleContext.Instance.CallManager.callSessions.FirstOrDefault(i => sessionID == null || i.callId == sessionID);
            if (session != null)
            {
                session.hangUp();
            }
        }
        #endregion
    }
}
