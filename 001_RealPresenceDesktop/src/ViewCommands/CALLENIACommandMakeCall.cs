using System;
using System.Windows.Input;
using RealPresenceDesktop.Model;
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.Model.MediaControl;
using RealPresenceDesktop.DrataviaService;
using RealPresenceDesktop.ViewModel;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.ViewModel.ContactList;
using RealPresenceDesktop.Model.ModuleBase;
using RealPresenceDesktop.ViewModel.CallHistory;
using RealPresenceDesktop.XMLAPI;
namespace RealPresenceDesktop.ViewCommands
{
    public class CALLENIACommandMakeCall : ICommand
    {
        #region IComamnd Members
        public bool CanExecute(object parameter)
        {
            // This is the number of sessions. New calls are blocked once it reaches MaxCallCount.
            var session = ModuleContext.Instance.CallManager.callSessions.Count;
            var providerId = ModuleContext.Instance.APIImpl.providerInfo.providerId;
            // A null providerId also disables dialing.
            var okay = providerId != null && (session < (int)CALLENIAConstant.CALLENIASetting.MaxCallCount);
            
            return okay;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Routes by callType. Contact and call-history calls go through HostApp's CallManager, and
        /// call links go through the module's own CallManager. Any other type does nothing.
        /// </summary>
        public void Execute(object parameter)
        {
            // The parameter must implement ICall, and for CONTACT and CALLLINK it must also be
            // ContactDetails, or the cast throws.
            var details = (ICall)parameter;

            if (details.callType == CallType.CONTACT)
            {
                var contactDetail = (ContactDetails)details;

                ModuleContext.Instance.HostApp.CallManager.AddCall(null, details as ContactDetails);
            }
            else if (details.callType == CallType.CALLHISTORY)
            {
                var callHistoryDetails = (CallInfo)details;

                ModuleContext.Instance.HostApp.CallManager.AddCall(callHistoryDetails.Call, null);
            }
            else if (details.callType == CallType.CALLLINK)
            {
                var contactDetail = (ContactDetails)details;

                ModuleContext.Instance.CallManager.MakeCallByCallLinkInContactList((ContactDetails) details);
            }
            
        }
        #endregion
    }
}
