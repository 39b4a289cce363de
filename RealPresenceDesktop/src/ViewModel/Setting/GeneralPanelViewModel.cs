/*
 * Backs the general settings panel. The display name, auto start, auto answer with its audio and
 * video mute options, and three link-check flags are read from preferences as strings and edited
 * through properties. SaveAll writes them back and CancelSetting reloads them. Booleans are stored
 * as bool.ToString text and read with Boolean.Parse. EnableCMA is loaded and kept in step with its
 * preference item's change event, but it is never saved here, and changes to any of the three
 * link-check items call RegEditUtils.SetAutoLinksCheck.
 */
using System;
using RealPresenceDesktop.Model.Preference;
using System.Configuration;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.ViewModel.Setting
{
    public class GeneralPanelViewModel : SettingPanelBaseViewModel
    {

        #region private memeber
        /// <summary>
        /// Source of every value read by getPreferenceValueFromDB and of the items that SaveChanges
        /// writes.
        /// </summary>
        private ISettingRetriever _preferenceManager;
        private String _h323DisplayName;
        private bool _enableCMA;
        private bool _autoStartProgram;
        private bool _autoAnswer;
        private bool _autoAnswerAudioMute;
        private bool _autoAnswerVideoMute;

        private bool _autoCheckCalltoLink;
        private bool _autoCheckH323Link;
        private bool _autoCheckSipLink;

        #endregion

        #region constructor
        /// <summary>
        /// Reads the stored values into the properties first, then subscribes to the item events.
        /// </summary>
        public GeneralPanelViewModel(ISettingRetriever preferenceManager)
        {
            LogManager.Debug("GeneralPanelViewModel::start!");
            _preferenceManager = preferenceManager;
            //register event

            getPreferenceValueFromDB();
            registerEvent();
        }

        /// <summary>
        /// ENABLE_CMA changes refresh EnableCMA. The three link-check keys share one handler, so a
        /// change to any of them runs the same registry update.
        /// </summary>
        private void registerEvent()
        {
            PreferenceItem item = _preferenceManager.GetPreferenceItem(PreferenceKey.ENABLE_CMA);
            item.PreferenceItemChanged += OnEnableCMAChanged;

            item = _preferenceManager.GetPreferenceItem(PreferenceKey.AUTO_CHECK_CALLTO_LINK);
            item.PreferenceItemChanged += OnAutoCheckLinkChanged;
            item = _preferenceManager.GetPreferenceItem(PreferenceKey.AUTO_CHECK_H323_LINK);
            item.PreferenceItemChanged += OnAutoCheckLinkChanged;
            item = _preferenceManager.GetPreferenceItem(PreferenceKey.AUTO_CHECK_SIP_LINK);
            item.PreferenceItemChanged += OnAutoCheckLinkChanged;
        }

        /// <summary>
        /// Rereads the stored value rather than using args. Assigning EnableCMA raises
        /// PropertyChanged only, so an outside change does not mark the panel as edited.
        /// </summary>
        private void OnEnableCMAChanged(object sender, PreferenceValueChangedEventArgs args)
        {
            string enableCMAValue = _preferenceManager.GetPreferenceValue(PreferenceKey.ENABLE_CMA);
            EnableCMA = Boolean.Parse(enableCMAValue);
        }

        /// <summary>
        /// Ignores which key changed; one call with no arguments covers all three keys.
        /// </summary>
        private void OnAutoCheckLinkChanged(object sender, PreferenceValueChangedEventArgs args)
        {
            RegEditUtils.SetAutoLinksCheck();
        }

        #endregion constructor

        /// <summary>
        /// Save all value to database.
        /// </summary>
        public override void SaveAll()
        {
            LogManager.Debug("H323PanelViewModel::SaveAll enter!");
            SaveChanges(PreferenceKey.H323_DISPLAYNAME, _h323DisplayName);
            SaveChanges(PreferenceKey.AUTO_START_PROGRAM, _autoStartProgram.ToString());
            SaveChanges(PreferenceKey.AUTOANSWER, _autoAnswer.ToString());
            SaveChanges(PreferenceKey.AUTO_ANSWER_AUDIO_MUTE, _autoAnswerAudioMute.ToString());
            SaveChanges(PreferenceKey.AUTO_ANSWER_VIDEO_MUTE, _autoAnswerVideoMute.ToString());

            SaveChanges(PreferenceKey.AUTO_CHECK_CALLTO_LINK, _autoCheckCalltoLink.ToString());
            SaveChanges(PreferenceKey.AUTO_CHECK_H323_LINK, _autoCheckH323Link.ToString());
            SaveChanges(PreferenceKey.AUTO_CHECK_SIP_LINK, _autoCheckSipLink.ToString());
            LogManager.Debug("H323PanelViewModel::SaveAll exit!");
            
        }

        /// <summary>
        /// Writes through the preference item with ChangeValueAndNotify and a null second argument,
        /// the same as the audio panel.
        /// </summary>
        private void SaveChanges(PreferenceKey key, string value)
        {
            PreferenceItem item = _preferenceManager.GetPreferenceItem(key);
            item.ChangeValueAndNotify(value, null);
        }

        /// <summary>
        /// Don't save the setting changes, restore to previous hold.
        /// </summary>
        public override void CancelSetting()
        {     
            // Reloads through the setters, so each value that differs from the edited one raises
            // NotifySettingChanged.
            getPreferenceValueFromDB();
        }

        /// <summary>
        /// Boolean.Parse throws ArgumentNullException on null and FormatException on text other
        /// than True or False. One bad boolean key stops the load there, and the properties after
        /// it keep their earlier values.
        /// </summary>
        private void getPreferenceValueFromDB()
        {
            H323DisplayName = _preferenceManager.GetPreferenceValue(PreferenceKey.H323_DISPLAYNAME);

            string enableCMAValue = _preferenceManager.GetPreferenceValue(PreferenceKey.ENABLE_CMA);
            EnableCMA = Boolean.Parse(enableCMAValue);

            string autoStartProgram = _preferenceManager.GetPreferenceValue(PreferenceKey.AUTO_START_PROGRAM);
            AutoStartProgram = Boolean.Parse(autoStartProgram);

            string enableAutoAnswer = _preferenceManager.GetPreferenceValue(PreferenceKey.AUTOANSWER);
            AutoAnswer = Boolean.Parse(enableAutoAnswer);

            string autoAnswerAudioMute = _preferenceManager.GetPreferenceValue(PreferenceKey.AUTO_ANSWER_AUDIO_MUTE);
            AutoAnswerAudioMute = Boolean.Parse(autoAnswerAudioMute);

            string autoAnswerVideoMute = _preferenceManager.GetPreferenceValue(PreferenceKey.AUTO_ANSWER_VIDEO_MUTE);
            AutoAnswerVideoMute = Boolean.Parse(autoAnswerVideoMute);

            string autoCheckCalltoLink = _preferenceManager.GetPreferenceValue(PreferenceKey.AUTO_CHECK_CALLTO_LINK);
            AutoCheckCalltoLink = Boolean.Parse(autoCheckCalltoLink);
            string autoCheckH323Link = _preferenceManager.GetPreferenceValue(PreferenceKey.AUTO_CHECK_H323_LINK);
            AutoCheckH323Link = Boolean.Parse(autoCheckH323Link);
            string autoCheckSipLink = _preferenceManager.GetPreferenceValue(PreferenceKey.AUTO_CHECK_SIP_LINK);
            AutoCheckSipLink = Boolean.Parse(autoCheckSipLink);
           
        }

        #region properties

        /// <summary>
        /// Compared with string !=, which compares by value, so null and an empty string count as
        /// different.
        /// </summary>
        public String H323DisplayName
        {
            get { return _h323DisplayName; }
            set
            {

                if (value != _h323DisplayName)
                {
                    _h323DisplayName = value;
                    NotifySettingChanged();
                    OnPropertyChanged("H323DisplayName");
                }
            }
        }

        /// <summary>
        /// The bool properties below all follow the same pattern: assign only on change, then raise
        /// PropertyChanged and NotifySettingChanged, so reloading an identical value marks nothing
        /// as changed.
        /// </summary>
        public bool AutoStartProgram
        {
            get { return _autoStartProgram; }
            set
            {
                if (value != _autoStartProgram)
                {
                    _autoStartProgram = value;
                    OnPropertyChanged("AutoStartProgram");
                    NotifySettingChanged();
                }
            }
        }

        public bool AutoAnswer
        {
            get { return _autoAnswer; }
            set
            {
                if(value != _autoAnswer)
                {
                    _autoAnswer = value;
                    OnPropertyChanged("AutoAnswer");
                    NotifySettingChanged();
                }
            }
        }

        public bool AutoAnswerAudioMute
        {
            get { return _autoAnswerAudioMute; }
            set
            {
                if (value != _autoAnswerAudioMute)
                {
                    _autoAnswerAudioMute = value;
                    OnPropertyChanged("AutoAnswerAudioMute");
                    NotifySettingChanged();
                }
            }
        }

        public bool AutoAnswerVideoMute
        {
            get { return _autoAnswerVideoMute; }
            set
            {
                if (value != _autoAnswerVideoMute)
                {
                    _autoAnswerVideoMute = value;
                    OnPropertyChanged("AutoAnswerVideoMute");
                    NotifySettingChanged();
                }
            }
        }

        public bool AutoCheckCalltoLink
        {
            get { return _autoCheckCalltoLink; }
            set
            {
                if (value != _autoCheckCalltoLink)
                {
                    _autoCheckCalltoLink = value;
                    OnPropertyChanged("AutoCheckCalltoLink");
                    NotifySettingChanged();
                }
            }
        }

        public bool AutoCheckH323Link
        {
            get { return _autoCheckH323Link; }
            set
            {
                if (value != _autoCheckH323Link)
                {
                    _autoCheckH323Link = value;
                    OnPropertyChanged("AutoCheckH323Link");
                    NotifySettingChanged();
                }
            }
        }
        public bool AutoCheckSipLink
        {
            get { return _autoCheckSipLink; }
            set
            {
                if (value != _autoCheckSipLink)
                {
                    _autoCheckSipLink = value;
                    OnPropertyChanged("AutoCheckSipLink");
                    NotifySettingChanged();
                }
            }
        }
        /// <summary>
        /// Raises no NotifySettingChanged, in line with SaveAll never writing it; it changes only
        /// through the ENABLE_CMA event or a reload.
        /// </summary>
        public bool EnableCMA
        {
            get { return _enableCMA; }
            set
            {
                if (value != _enableCMA)
                {
                    _enableCMA = value;
                    OnPropertyChanged("EnableCMA");
                }
            }
        }

        #endregion properties

    }

}
