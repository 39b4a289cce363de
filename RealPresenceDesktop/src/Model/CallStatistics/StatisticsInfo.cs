using System.Collections.Generic;

namespace RealPresenceDesktop.Model.CallStatistics
{
    /// <summary>
    ///     Statistics information of a call and its channels
    /// </summary>
    public class StatisticsInfo
    {
        /// <summary>
        ///     ctor.
        /// </summary>
        public StatisticsInfo()
        {
            Channels = new List<ChannelInfo>();
            InitProperties();
        }

        /// <summary>
        ///     Clear all channel data, and reset all properties.
        /// </summary>
        public void Clear()
        {
            // Also empties Channels, because InitProperties clears the list; the list object
            // itself is kept.
            InitProperties();
        }

        /// <summary>
        ///     Call type: H323 or SIP
        /// </summary>
        public string  CallType
        {
            get { return _callType; }
            set { _callType = value; }
        }

        /// <summary>
        ///     Call rate
        /// </summary>
        public string  CallRate
        {
            get { return _callRate; }
            set { _callRate = value; }
        }

        /// <summary>
        ///     Direct: Incoming or Outgoing.
        /// </summary>
        public string  Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        /// <summary>
        ///     Contact Name: can be empty.
        /// </summary>
        public string  DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        ///     Call duration.
        /// </summary>
        public string  Duration
        {
            get { return _duration; }
            set { _duration = value; }
        }

        /// <summary>
        ///     Encryption information.
        /// </summary>
        public string  AES
        {
            get { return _aes; }
            set { _aes = value; }
        }

        /// <summary>
        ///     Mute of audio.
        /// </summary>
        public string  AudioMute
        {
            get { return _audioMute; }
            set { _audioMute = value; }
        }

        /// <summary>
        ///     Mute of people video
        /// </summary>
        public string  VideoMute
        {
            get { return _videoMute; }
            set { _videoMute = value; }
        }

        /// <summary>
        ///     Properites of media channels.
        /// </summary>
        public List<ChannelInfo> Channels
        {
            get { return _channels; }
            set { _channels = value; }
        }

        /// <summary>
        ///     Init properties, called in "clear" method.
        /// </summary>
        private void InitProperties()
        {
            // Every text field resets to "Unknown"; GetMediaStatistics sets only CallType,
            // CallRate and Channels, so the rest stay "Unknown" there.
            CallType = "Unknown";
            CallRate = "Unknown";
            Direction = "Unknown";
            DisplayName = "Unknown";
            Duration = "Unknown";
            AES = "Unknown";
            AudioMute = "Unknown";
            VideoMute = "Unknown";
            Channels.Clear();
        }

        private string _callRate;
        private string _callType;
        private List<ChannelInfo> _channels;
        private string _audioMute;
        private string _direction;
        private string _displayName;
        private string _duration;
        private string _aes;
        private string _videoMute;
    }
}
