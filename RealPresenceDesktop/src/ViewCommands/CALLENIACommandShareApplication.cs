/*
 * Brings the applications the user marked for sending to the foreground. It is enabled only when
 * the first call session is connected and at least one application in the parameter collection has
 * IsSend set.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.ViewModel;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.ViewCommands
{
    public class CALLENIACommandShareApplication : ICommand
    {
        #region ICommand Members
        public bool CanExecute(object parameter)
        {
            var selected = false;

            // Anything other than an ObservableCollection<ApplicationInfo>, including null,
            // disables the command.
            var selectedApps = parameter as ObservableCollection<ApplicationInfo>;
            if (selectedApps == null)
            {
                return false;
            }

            // The loop does not stop at the first marked app; selected only records whether any
            // app is marked.
            foreach (var app in selectedApps)
            {
                if (app.IsSend)
                {
                    selected = true;
                }
            }

            var okay =  (ModuleContext.Instance.CallManager.callSessions.Count > 0 &&
                         ModuleContext.Instance.CallManager.callSessions[0].callStatus == CallStatus.connected) &&
                         (selected);

            return okay;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
        
        public void Execute(object parameter)
        {
            // Execute relies on CanExecute having accepted the collection. A null or differently
            // typed parameter makes the foreach throw NullReferenceException.
            var selectedApps = parameter as ObservableCollection<ApplicationInfo>;

            foreach (var app in selectedApps)
            {
                if (app.IsSend)
                {
                    SharedApplicationViewModel.BringApplicationToFront(app.HWND);
                }
            }
        }
        #endregion
    }
}
