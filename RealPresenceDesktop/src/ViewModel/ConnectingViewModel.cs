using System.Windows.Input;
using RealPresenceDesktop.ViewCommands;

namespace RealPresenceDesktop.ViewModel
{
    /// <summary>
    /// View model for the connecting view: follows the call sessions' status through the base
    /// class and hands out the shared hang-up and accept commands.
    /// </summary>
    public class ConnectingViewModel : CallSessionViewModelBase
    {
        public ConnectingViewModel()
        {
            registerEvents();
        }

        public ICommand HangUp
        {
            get { return CALLENIACommandManager.Instance.HangUp; }
        }

        public ICommand AcceptIncomingCall
        {
            get { return CALLENIACommandManager.Instance.AcceptIncomingCall; }
        }
    }
}
