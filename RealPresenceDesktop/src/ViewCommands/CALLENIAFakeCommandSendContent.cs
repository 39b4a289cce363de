/*
 * Stops content sending on the first call session when it is active, using the same enable rule as
 * the real send-content command. Evaluations that come out disabled while a session exists log the
 * call status and the content status.
 */
using System;
using System.Windows.Input;
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.Model.MediaControl;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.XMLAPI.schema;


namespace RealPresenceDesktop.ViewCommands
{
    public class CALLENIAFakeCommandSendContent : ICommand
    {      
        #region ICommand Members
        public bool CanExecute(object parameter)
        {
            // Same enable rule as CALLENIACommandSendContent, plus a debug log when disabled while a
            // session exists.
            var okay = (ModuleContext.Instance.CallManager.callSessions.Count > 0 &&
                         ModuleContext.Instance.CallManager.callSessions[0].callStatus == CallStatus.connected &&
                         ModuleContext.Instance.CallManager.callSessions[0].mediaSession.CurrentContentStatus != ContentStatus.p2PCONTENTUNAVAILABLE);

            // Count is rechecked because okay is also false when there is no session, and reading
            // callSessions[0] then would throw.
            if (!okay  &&
                 ModuleContext.Instance.CallManager.callSessions.Count > 0 )
            {
                LogManager.Debug("CALLENIAFakeCommandSendContent::CanExecute DISABLE -- callStatus:{0}, CurrentContentStatus:{1}",
                    ModuleContext.Instance.CallManager.callSessions[0].callStatus.ToString(),
                    ModuleContext.Instance.CallManager.callSessions[0].mediaSession.CurrentContentStatus.ToString());
            }

            return okay;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            // Content is stopped only if it is being sent, by passing false with a null monitor
            // and an empty window id list; otherwise nothing happens. Session 0 is indexed without
            // a Count check, so this relies on CanExecute having passed.
            if (ModuleContext.Instance.CallManager.callSessions[0].mediaSession.IsSendingContent)
            {
                ModuleContext.Instance.CallManager.callSessions[0].mediaSession.SendContent(false, null, "");
            }
        }
        #endregion
    }
}
