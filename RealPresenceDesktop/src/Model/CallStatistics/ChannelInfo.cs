/*
 * Holds display statistics for one media channel of a call: direction and kind flags, RTP source
 * identifiers, and measurements kept as preformatted strings. The constructor fills every string
 * with a placeholder, so a channel with no reported data still shows readable values. The flags
 * and identifiers keep their defaults of false and zero.
 */
namespace RealPresenceDesktop.Model.CallStatistics
{
	public class ChannelInfo
	{
		/// <summary>
		/// Direction and kind flags are independent; nothing here stops a channel from being marked
		/// both audio and content.
		/// </summary>
		private bool _isRecvChannel;

		private bool _isAudioChannel;

		private bool _isContentChannel;

		/// <summary>
		/// Source identifiers stay 0 until whoever fills in the statistics sets them.
		/// </summary>
		private uint _ssrc;

		private uint _csrc;

		private uint _csrcGroup;

		private string _participant;

		private string _channelName;

		private string _protocol;

		/// <summary>
		/// Measurements are strings rather than numbers, so callers store them already formatted
		/// and no arithmetic happens here.
		/// </summary>
		private string _rate;

		private string _rateUsed;

		private string _frameRate;

		private string _packetsLost;

		private string _packetLossRate;

		private string _jitter;

		private string _format;

		private string _errorConcealment;

		private string _encrypted;

		public bool IsRecvChannel
		{
			get
			{
				return this._isRecvChannel;
			}
			set
			{
				this._isRecvChannel = value;
			}
		}

		public bool IsAudioChannel
		{
			get
			{
				return this._isAudioChannel;
			}
			set
			{
				this._isAudioChannel = value;
			}
		}

		public bool IsContentChannel
		{
			get
			{
				return this._isContentChannel;
			}
			set
			{
				this._isContentChannel = value;
			}
		}

		public uint SSRC
		{
			get
			{
				return this._ssrc;
			}
			set
			{
				this._ssrc = value;
			}
		}

		public uint CSRC
		{
			get
			{
				return this._csrc;
			}
			set
			{
				this._csrc = value;
			}
		}

		public uint CSRCGroup
		{
			get
			{
				return this._csrcGroup;
			}
			set
			{
				this._csrcGroup = value;
			}
		}

		public string Participant
		{
			get
			{
				return this._participant;
			}
			set
			{
				this._participant = value;
			}
		}

		public string ChannelName
		{
			get
			{
				return this._channelName;
			}
			set
			{
				this._channelName = value;
			}
		}

		public string Protocol
		{
			get
			{
				return this._protocol;
			}
			set
			{
				this._protocol = value;
			}
		}

		public string Rate
		{
			get
			{
				return this._rate;
			}
			set
			{
				this._rate = value;
			}
		}

		public string RateUsed
		{
			get
			{
				return this._rateUsed;
			}
			set
			{
				this._rateUsed = value;
			}
		}

		public string FrameRate
		{
			get
			{
				return this._frameRate;
			}
			set
			{
				this._frameRate = value;
			}
		}

		public string PacketsLost
		{
			get
			{
				return this._packetsLost;
			}
			set
			{
				this._packetsLost = value;
			}
		}

		public string PacketLossRate
		{
			get
			{
				return this._packetLossRate;
			}
			set
			{
				this._packetLossRate = value;
			}
		}

		public string Jitter
		{
			get
			{
				return this._jitter;
			}
			set
			{
				this._jitter = value;
			}
		}

		public string Format
		{
			get
			{
				return this._format;
			}
			set
			{
				this._format = value;
			}
		}

		public string ErrorConcealment
		{
			get
			{
				return this._errorConcealment;
			}
			set
			{
				this._errorConcealment = value;
			}
		}

		public string Encrypted
		{
			get
			{
				return this._encrypted;
			}
			set
			{
				this._encrypted = value;
			}
		}

		public ChannelInfo()
		{
			this.InitProperties();
		}

		/// <summary>
		/// Placeholders differ by field. Names and protocol default to Unknown, counters and rates
		/// to 0, frame rate and format to N/A, error concealment to none, and encryption to no.
		/// </summary>
		private void InitProperties()
		{
			this.Participant = "Unknown";
			this.ChannelName = "Unknown";
			this.Protocol = "Unknown";
			this.Rate = "0";
			this.RateUsed = "0";
			this.FrameRate = "N/A";
			this.PacketsLost = "0";
			this.PacketLossRate = "0";
			this.Jitter = "0";
			this.Format = "N/A";
			this.ErrorConcealment = "none";
			this.Encrypted = "no";
		}
	}
}
