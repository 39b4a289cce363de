/*
 * Supplies the incoming-call popup. It reads the main window's current call session once, at
 * construction, to get the remote party's name. It also exposes the shared accept and hang-up
 * commands and the localized button captions.
 */
using System.Windows;
using System.Windows.Input;
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.ViewCommands;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.ViewModel
{
    class IncomingCallPopupWindowModel : ViewModelBase
    {
        private string incomingCallPrompt;
        private string incomingCallInfo;

        public IncomingCallPopupWindowModel()
        {
            // The main window and its view model must exist when the popup is created. The caller
            // name is captured once here and is not updated if the session changes.
            ICallSession callSession = ViewUtils.WPFWindow().ViewModel.CurrentCallSession;

            string remoteName = ViewUtils.RemoteNameFromCallSession(callSession);

            incomingCallPrompt = StringUtils.GetString("CALLENIA_INCOMING_POPUPWIN_PROMPT");
            incomingCallInfo = remoteName;
        }

        /// <summary>
        /// These setters raise no change notification, so assigning after the view binds does not
        /// update the popup.
        /// </summary>
        public string IncomingCallPrompt 
        {
            get
            {
                return incomingCallPrompt;
            } 
            set 
            {
                incomingCallPrompt = value;
            }
        }

        public string IncomingCallInfo
        {
            get
            {
                return incomingCallInfo;
            }
            set
            {
                incomingCallInfo = value;
            }
        }



        /// <summary>
        /// Hands out the command manager singleton's shared command instances, so accepting or
        /// hanging up acts on whatever those commands target globally.
        /// </summary>
        public ICommand AcceptIncomingCall
        {
            get { return CALLENIACommandManager.Instance.AcceptIncomingCall; }
        }

        public ICommand HangUp
        {
            get { return CALLENIACommandManager.Instance.HangUp; }
        }

        /// <summary>
        /// Looked up from the string resources on every read.
        /// </summary>
        public string AnswerString
        {
            get 
            { 
                return StringUtils.GetString("CALLENIA_CONN_ANSWER"); 
            }
        }

        public string IgnoreString
        {
            get 
            { 
                return StringUtils.GetString("CALLENIA_CONN_IGNORE"); 
            }
        }
    }
}
