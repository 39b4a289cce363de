/*
 * Starts or stops content sharing on the first call session. It is enabled only while that session
 * is connected and its media session does not report peer-to-peer content as unavailable. The
 * parameter dictionary supplies the send flag, a monitor name and application window ids, which go
 * straight to the media session.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.Model.MediaControl;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.ViewCommands
{
    public class CALLENIACommandSendContent : ICommand
    {      
        #region ICommand Members
        public bool CanExecute(object parameter)
        {
            var okay = (ModuleContext.Instance.CallManager.callSessions.Count > 0 &&
                         ModuleContext.Instance.CallManager.callSessions[0].callStatus == CallStatus.connected &&
                         ModuleContext.Instance.CallManager.callSessions[0].mediaSession.CurrentContentStatus != XMLAPI.schema.ContentStatus.p2PCONTENTUNAVAILABLE);

            return okay;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            // The parameter must be a Dictionary<string, object> holding all three keys. A missing
            // key throws KeyNotFoundException, and a value of the wrong type throws
            // InvalidCastException.
            var parmDictionary = (Dictionary<string, object>)parameter;

            var bStartContentSend = (bool)parmDictionary["BCONTENTSEND"];
            var monitorName = (string)parmDictionary["MONITORNAME"];
            var appWindowIDs = (string)parmDictionary["APPLICATIONWINDOWIDS"];

            var mediaSession = ModuleContext.Instance.CallManager.callSessions[0].mediaSession;
            // The flag is negated before SendContent, matching the log below: BCONTENTSEND false
            // passes true and logs "start", while true passes false and logs "stop".
            mediaSession.SendContent(!bStartContentSend, monitorName, appWindowIDs);

            LogManager.Debug("CALLENIACommandSendContent::Execute - {0} content from {1}", (!bStartContentSend ? "start" : "stop"), monitorName);
        }
        #endregion
    }
}
