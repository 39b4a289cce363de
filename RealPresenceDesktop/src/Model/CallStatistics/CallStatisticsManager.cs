/*
 * Builds the statistics view for a call by asking the media engine for statistics on each channel
 * and turning each item into a ChannelInfo. GetMediaStatistics fills a single StatisticsInfo owned
 * by this manager, so each call clears and refills that same object. Callers therefore see the
 * latest contents through any reference they kept. Each channel is classified by substrings of its
 * name, given a readable name and a participant label, and logged. The list is then sorted by a
 * chain of comparers: direction, then CSRC group, then media type, then content versus people,
 * then rate.
 */
using System;
using System.Text;
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.ServiceEngine;

namespace RealPresenceDesktop.Model.CallStatistics
{
    class CallStatisticsManager : ICallStatisticsManager
    {
        public CallStatisticsManager(IMediaEngine engine)
        {
            mediaEngine = engine;
            report = new StatisticsInfo();
        }

        public StatisticsInfo GetMediaStatistics(ICallSession callSession)
        {
            // The call-start message goes to the provisioning server only when the session differs
            // by reference from the one seen on the previous call, so repeated polling of the same
            // call sends it once.
            if (!object.ReferenceEquals(callSession, _callSession))
            {
                _callSession = callSession;
                mediaEngine.SendCallStartMessageToProvisionServer(callSession.callId);
            }

            report.Clear();

            // Call types other than H323 and SIP leave CallType at the Unknown value set by Clear.
            switch (callSession.callType)
            {
                case XMLAPI.schema.CallType.H323:
                    report.CallType = "H323";
                    break;
                case XMLAPI.schema.CallType.SIP:
                    report.CallType = "SIP";
                    break;
            }
            report.CallRate = callSession.callRate.ToString();            

            var stats=mediaEngine.GetSVCMediaStatistics(callSession.callId);
            // A null result leaves Channels empty, since Clear already emptied it.
            if (stats != null)
            {
                foreach (var stat in stats)
                {
                    ParseMediaStatisticItem(stat);
                }

                report.Channels.Sort(CompareChannelInfos);
            }

            return report;
        }

        /// <summary>
        /// Turns one media statistics item into a ChannelInfo appended to the report, logging all
        /// raw fields along the way; its only return value is true.
        /// </summary>
        private bool ParseMediaStatisticItem(XMLAPI.schema.MediaStatistics stat)
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("----------The returned media statstics from MP:-------------");

            ChannelInfo info = new ChannelInfo();           
            // Classification is by substring: ARX is receive and audio, CVTX is content and send,
            // and PVRX is receive only. Any name that contains an A is treated as audio.
            info.IsRecvChannel = (stat.channelName.IndexOf("RX") != -1) ? true : false;
            info.IsAudioChannel = (stat.channelName.IndexOf("A") != -1) ? true : false;
            info.IsContentChannel = (stat.channelName.IndexOf("CV") != -1) ? true : false;

            builder.AppendLine(string.Format("Channel name is:{0}", stat.channelName));

            if (info.IsRecvChannel)
            {
                // A CSRC text that contains null is treated as absent. The group clears the low
                // six bits, so a CSRC of 0x12345 falls into group 0x12340; receive channels whose
                // CSRCs differ only in those bits sort and are labelled together.
                if (stat.strCSRC != null && stat.strCSRC.IndexOf("null") == -1)
                {
                    info.CSRC = uint.Parse(stat.strCSRC);
                    info.CSRCGroup = info.CSRC & 0xFFFFFFC0;
                }

                builder.AppendLine(string.Format("Channel CSRC is:{0}", stat.strCSRC));
            }

            if(info.IsAudioChannel)
            {
                info.Participant = stat.strParticipantName;
                info.ChannelName = ReadableChannelName(stat.channelName);
                info.Protocol = stat.audioProtocol;
                info.Rate = stat.audioRate;
                // Audio channels have no used rate, frame rate, format or error concealment, so
                // those fields show N/A.
                info.RateUsed = "N/A";
                info.FrameRate = "N/A";
                info.PacketsLost = stat.audioPacketsLost;
                info.PacketLossRate = stat.packetLoss + "%";
                info.Jitter = stat.audioJitter;
                info.Format = "N/A";
                info.ErrorConcealment = "N/A";
                info.Encrypted = stat.audioEncrypt;

                uint ssrc = uint.MaxValue;
                // An SSRC that does not parse as an unsigned integer is stored as uint.MaxValue.
                if (!uint.TryParse(stat.strSSRC, out ssrc))
                {
                    ssrc = uint.MaxValue;
                }
                info.SSRC = ssrc;
            }
            else
            {
                info.Participant = stat.strParticipantName;
                info.ChannelName = ReadableChannelName(stat.channelName);
                info.Protocol = stat.videoProtocol;
                info.Rate = stat.videoRate;
                info.RateUsed = stat.videoRateUsed;
                info.FrameRate = stat.videoFrameRate;
                info.PacketsLost = stat.videoPacketsLost;
                info.PacketLossRate = stat.packetLoss + "%";
                info.Jitter = stat.videoJitter;
                info.Format = stat.videoFormat;
                info.ErrorConcealment = stat.errorConcealment;
                info.Encrypted = stat.videoEncrypt;

                uint ssrc=uint.MaxValue;
                if (!uint.TryParse(stat.strSSRC, out ssrc))
                {
                    ssrc = uint.MaxValue;
                }
                info.SSRC=ssrc;
            }

            builder.AppendLine(string.Format("Participant is:{0}", stat.strParticipantName));
            builder.AppendLine(string.Format("audioProtocol is:{0}", stat.audioProtocol));
            builder.AppendLine(string.Format("audioRate is:{0}", stat.audioRate));
            builder.AppendLine(string.Format("audio Packets Lost is:{0}", stat.audioPacketsLost));
            builder.AppendLine(string.Format("audio Packets Lost rate is:{0}%", stat.packetLoss));
            builder.AppendLine(string.Format("Jitter is:{0}", stat.audioJitter));
            builder.AppendLine(string.Format("Audio Encrypted is:{0}", stat.audioEncrypt));
            builder.AppendLine(string.Format("SSRC is:{0}", stat.strSSRC));
            builder.AppendLine(string.Format("Video Protocol is:{0}", stat.videoProtocol));
            builder.AppendLine(string.Format("Video Rate is:{0}", stat.videoRate));
            builder.AppendLine(string.Format("video Rate used is:{0}", stat.videoRateUsed));
            builder.AppendLine(string.Format("Video Frame rate is:{0}", stat.videoFrameRate));
            builder.AppendLine(string.Format("video Packets Lost is:{0}", stat.videoPacketsLost));
            builder.AppendLine(string.Format("video Packets Lost rate is:{0}%", stat.packetLoss));
            builder.AppendLine(string.Format("Jitter is:{0}", stat.videoJitter));
            builder.AppendLine(string.Format("video format is:{0}", stat.videoFormat));
            builder.AppendLine(string.Format("Error concealment is:{0}", stat.errorConcealment));
            builder.AppendLine(string.Format("Video Encrypted is:{0}", stat.videoEncrypt));
            
            
            // A missing participant name (null, empty, or containing null) is replaced. A receive
            // channel becomes Remote, or Remote followed by its CSRC group in hex, such as Remote
            // - 12340, when its CSRC is nonzero. A send channel becomes Local.
            if(info.Participant==null || info.Participant.Equals(string.Empty) || info.Participant.IndexOf("null")!=-1)
            {
                if(info.IsRecvChannel)
                {
                    if(info.CSRC==0)
                    {
                        info.Participant="Remote";
                    }
                    else
                    {
                        info.Participant=string.Format("Remote - {0:X}",info.CSRCGroup);
                    }
                }
                else
                {
                    info.Participant="Local";
                }                
            }

            report.Channels.Add(info);

            LogManager.Info(builder.ToString());

            return true;
        }

        /// <summary>
        /// Each comparer in the chain decides only when the one before it ties. Send channels come
        /// first, then ascending CSRC group, audio before video, people video before content, and
        /// finally ascending rate. For example, a send audio channel precedes a send people video
        /// channel, which precedes every receive channel.
        /// </summary>
        private int CompareChannelInfos(ChannelInfo x, ChannelInfo y)
        {
            return CompareChannelsWithDirection(x, y);
        }

        private int CompareChannelsWithDirection(ChannelInfo x, ChannelInfo y)
        {
            if (x.IsRecvChannel && !y.IsRecvChannel)
            {
                return 1;
            }
            if (!x.IsRecvChannel && y.IsRecvChannel)
            {
                return -1;
            }

            return CompareChannelsWithCSRCGroup(x, y);
        }

        private int CompareChannelsWithCSRCGroup(ChannelInfo x, ChannelInfo y)
        {
            if (x.CSRCGroup < y.CSRCGroup)
            {
                return -1;
            }
            if (x.CSRCGroup > y.CSRCGroup)
            {
                return 1;
            }

            return CompareChannelsWithMediaType(x, y);
        }

        /// <summary>
        /// Two audio channels compare equal, and List.Sort is not stable, so their relative order
        /// is not fixed.
        /// </summary>
        private int CompareChannelsWithMediaType(ChannelInfo x, ChannelInfo y)
        {
            if (x.IsAudioChannel && y.IsAudioChannel)
            {
                return 0;
            }
            if (x.IsAudioChannel)
            {
                return -1;
            }
            if (y.IsAudioChannel)
            {
                return 1;
            }

            return CompareChannelsWithVideoType(x, y);
        }

        private int CompareChannelsWithVideoType(ChannelInfo x, ChannelInfo y)
        {
            if (x.IsContentChannel && y.IsContentChannel)
            {
                return 0;
            }
            if (x.IsContentChannel)
            {
                return 1;
            }
            if (y.IsContentChannel)
            {
                return -1;
            }

            return CompareVideoChannelsWithRate(x, y);
        }

        private int CompareVideoChannelsWithRate(ChannelInfo x, ChannelInfo y)
        {
            // Rate is parsed as an unsigned integer. This comparer is only reached when neither
            // channel is audio or content, and uint.Parse throws if either Rate text is not a
            // plain number.
            uint xRate = uint.Parse(x.Rate);
            uint yRate = uint.Parse(y.Rate);
            if (xRate > yRate)
            {
                return 1;
            }
            if (xRate < yRate)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Maps the six known channel codes to display names; any other code yields null.
        /// </summary>
        private string ReadableChannelName(string channelName)
        {
            string readableName = null;
            switch (channelName)
            {
                case "PVRX":
                    readableName = "People Rx";
                    break;
                case "PVTX":
                    readableName = "People Tx";
                    break;
                case "CVRX":
                    readableName = "Content Rx";
                    break;
                case "CVTX":
                    readableName = "Content Tx";
                    break;
                case "ARX":
                    readableName = "Audio Rx";
                    break;
                case "ATX":
                    readableName = "Audio Tx";
                    break;
            }
            return readableName;
        }

        /// <summary>
        /// The last session passed to GetMediaStatistics, kept only to detect when a new call
        /// starts being polled.
        /// </summary>
        ICallSession _callSession = null;
        private IMediaEngine mediaEngine;
        private StatisticsInfo report;
    }
}
