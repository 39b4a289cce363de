using System;
using System.Windows.Input;
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.DrataviaService;
using RealPresenceDesktop.Utilities;


namespace RealPresenceDesktop.ViewCommands
{
    public class CALLENIACommandHangUp : ICommand
    {
        #region ICommand Members
        public bool CanExecute(object parameter)
        {
            // Enabled whenever any session exists, whatever its status, so ringing or connecting
            // calls can also be ended.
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
            // A non-string parameter becomes null and is passed to EndCall as-is.
            string sessionID = parameter as string;
            ModuleContext.Instance.HostApp.CallManager.EndCall(sessionID);
        }
        #endregion
    }
}
