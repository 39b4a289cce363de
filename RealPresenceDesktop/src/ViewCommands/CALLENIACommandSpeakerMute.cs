/*
 * Flips the speaker mute held by MediaController and logs the new value. The command is always
 * enabled, even when there is no call.
 */
using System.Windows.Input;
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.Model.MediaControl;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.ViewCommands
{
    public class CALLENIACommandSpeakerMute : ICommand
    {
        #region ICommand Members
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event System.EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            // The parameter is ignored. The new state is the inverse of the controller's current
            // SpeakerMute, so false becomes true and true becomes false.
            bool isMuted = MediaController.Instance().SpeakerMute;
            MediaController.Instance().SpeakerMute = !isMuted;

            LogManager.Debug("CALLENIACommandSpeakerMute::Execute - Mute({0})", (!isMuted).ToString());
        }
        #endregion
    }
}
