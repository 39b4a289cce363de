/*
 * Reports whether far-end camera control is available. It is enabled only when a call session
 * exists and the first session's media session has its FECC flag set and is not audio-only. Each
 * evaluation with at least one session logs both flags, tagged ENABLE or DISABLE, so the log
 * traces how enablement changes across requeries.
 */
using System;
using System.Windows.Input;
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.ViewCommands
{
    public class CALLENIACommandSendFECC : ICommand
    {
        #region ICommand Members
        public bool CanExecute(object parameter)
        {
            
            // FECCFlag must be true and AudioOnlyFlag false, so an audio-only call disables the
            // command even when FECC is offered.
            var okay = (ModuleContext.Instance.CallManager.callSessions.Count > 0 &&
                        ModuleContext.Instance.CallManager.callSessions[0].mediaSession.FECCFlag == true &&
                            ModuleContext.Instance.CallManager.callSessions[0].mediaSession.AudioOnlyFlag == false);

            if (!okay)
            {
                // With no session there are no flags to read, so the disabled case logs only when
                // a session exists; indexing callSessions[0] otherwise would throw.
                if (ModuleContext.Instance.CallManager.callSessions.Count > 0)
                {
                    LogManager.Debug("CALLENIACommandSendFECC::CanExecute DISABLE -- FECCFlag:{0}, AudioOnlylag:{1}", 
                                        ModuleContext.Instance.CallManager.callSessions[0].mediaSession.FECCFlag.ToString(),
                                        ModuleContext.Instance.CallManager.callSessions[0].mediaSession.AudioOnlyFlag.ToString());
                }

                return false;
            }
            else
            {
                LogManager.Debug("CALLENIACommandSendFECC::CanExecute ENABLE -- FECCFlag:{0}, AudioOnlylag:{1}",
                                ModuleContext.Instance.CallManager.callSessions[0].mediaSession.FECCFlag.ToString(),
                                ModuleContext.Instance.CallManager.callSessions[0].mediaSession.AudioOnlyFlag.ToString());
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
        }
        #endregion
    }
}
