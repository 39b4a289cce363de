using System;
using System.Collections.Generic;
using System.Windows.Input;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.XMLAPI.schema;
namespace RealPresenceDesktop.ViewCommands
{
    public class CALLENIACommandMakeCall : ICommand
    {
        #region IComamnd Members
        public bool CanExecute(object parameter)
        {
            // New calls are blocked while a call exists, as the call manager holds one session at
            // most.
            return ModuleContext.Instance.CallManager.callSessions.Count == 0;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Places the dial pad's call: the parameter carries the call type under "calltype" and
        /// the address under "calladdress".
        /// </summary>
        public void Execute(object parameter)
        {
            // The parameter must be the dial pad's call info dictionary, or the cast throws.
            var details = (Dictionary<string, object>)parameter;

            var callType = (CallType)details["calltype"];
            var callAddress = (string)details["calladdress"];

            var result = ModuleContext.Instance.PlaceCallAssistant.PlaceCall(callType, callAddress);

            LogManager.Debug("CALLENIACommandMakeCall::Execute - PlaceCall({0}, {1}) returns {2}", callType.ToString(), callAddress, result);
        }
        #endregion
    }
}
