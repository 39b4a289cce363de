/*
 * Gives the views one shared place to get the call-control commands. A lazily created singleton
 * exposes each command as a property that builds the command on first read and returns that same
 * instance afterwards. Each command hooks CanExecuteChanged to CommandManager.RequerySuggested, so
 * this class never raises enablement changes itself. Sharing one instance per command means, for
 * example, that every subscriber to VideoMute's PreferenceItemChanged hears each video mute made
 * through any binding of that command.
 */
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.Model.MediaControl;
using RealPresenceDesktop.ViewModel;

namespace RealPresenceDesktop.ViewCommands
{
    public class CALLENIACommandManager
    {
        #region Singleton Implementation
        private static CALLENIACommandManager instance = null;
        private CALLENIACommandManager()
        {
        }
        /// <summary>
        /// The constructor is private, so this getter is the only way to obtain the manager; the
        /// instance is created on the first read.
        /// </summary>
        public static CALLENIACommandManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CALLENIACommandManager();
                }
                return instance;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Every command property follows the same lazy pattern. The backing field is null until
        /// the first get, which creates and caches the command, so later bindings receive the
        /// identical object.
        /// </summary>
        public CALLENIACommandHangUp HangUp
        {
            get
            {
                if (hangup == null)
                {
                    hangup = new CALLENIACommandHangUp();
                }
                return hangup;
            }
        }

        /// <summary>
        /// AcceptIncomingCall is enabled by any session in the incoming-call state. The other
        /// session-based commands here look at the first session, or at a session chosen by id.
        /// </summary>
        public CALLENIACommandAcceptIncomingCall AcceptIncomingCall
        {
            get
            {
                if (acceptIncomingCall == null)
                {
                    acceptIncomingCall = new CALLENIACommandAcceptIncomingCall();
                }
                return acceptIncomingCall;
            }
        }

        public CALLENIACommandMakeCall MakeCall
        {
            get
            {
                if (makeCall == null)
                {
                    makeCall = new CALLENIACommandMakeCall();
                }
                return makeCall;
            }
        }

        public CALLENIACommandSendContent SendContent
        {
            get
            {
                if (sendContent == null)
                {
                    sendContent = new CALLENIACommandSendContent();
                }
                return sendContent;
            }
        }

        public CALLENIACommandVideoMute VideoMute
        {
            get
            {
                if (videoMute == null)
                {
                    videoMute = new CALLENIACommandVideoMute();
                }
                return videoMute;
            }
        }

        public CALLENIACommandMicMute MicMute
        {
            get
            {
                if (micMute == null)
                {
                    micMute = new CALLENIACommandMicMute();
                }
                return micMute;
            }
        }

        public CALLENIACommandSpeakerMute SpeakerMute
        {
            get
            {
                if (speakerMute == null)
                {
                    speakerMute = new CALLENIACommandSpeakerMute();
                }
                return speakerMute;
            }
        }

        public CALLENIACommandShowPip ShowPIP
        {
            get
            {
                if (showPip == null)
                {
                    showPip = new CALLENIACommandShowPip();
                }
                return showPip;
            }
        }

        public CALLENIACommandShareApplication ShareApplication
        {
            get
            {
                if (shareApplication == null)
                {
                    shareApplication = new CALLENIACommandShareApplication();
                }
                return shareApplication;
            }
        }

        /// <summary>
        /// FakeSendContent is a separate command with its own instance. It shares SendContent's
        /// enable rule, but it only stops content that is already being sent.
        /// </summary>
        public CALLENIAFakeCommandSendContent FakeSendContent
        {
            get
            {
                if (fakeSendContent == null)
                {
                    fakeSendContent = new CALLENIAFakeCommandSendContent();
                }
                return fakeSendContent;
            }
        }

        public CALLENIACommandSendFECC SendFecc
        {
            get
            {
                if (sendFecc == null)
                {
                    sendFecc = new CALLENIACommandSendFECC();
                }
                return sendFecc;
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// Backing fields for the lazily built commands. Each stays null until its property is
        /// first read and is not reset afterwards.
        /// </summary>
        private CALLENIACommandHangUp hangup;
        private CALLENIACommandAcceptIncomingCall acceptIncomingCall;
        private CALLENIACommandMakeCall makeCall;
        private CALLENIACommandSendContent sendContent;
        private CALLENIACommandVideoMute videoMute;
        private CALLENIACommandMicMute micMute;
        private CALLENIACommandSpeakerMute speakerMute;
        private CALLENIACommandShowPip showPip;
        private CALLENIACommandShareApplication shareApplication;
        private CALLENIAFakeCommandSendContent fakeSendContent;
        private CALLENIACommandSendFECC sendFecc;
        #endregion
    }
}
