using System;
using System.Windows.Input;
using RealPresenceDesktop.Model.Call;
using System.Linq;
using RealPresenceDesktop.Utilities;


namespace RealPresenceDesktop.ViewCommands
{
    public class CALLENIACommandAcceptIncomingCall : ICommand
    {
        #region ICommand Members
        public bool CanExecute(object parameter)
        {
            // Enabled when any session has an incoming call, not only the first one.
            var okay = ModuleContext.Instance.CallManager.callSessions.FirstOrDefault(i => i.callStatus == CallStatus.incomingCall) != null;

            return okay;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            // No session is passed in, so which incoming call is answered is left to
            // CallManager.AcceptCall.
            ModuleContext.Instance.CallManager.AcceptCall();
        }
        #endregion
    }
}
