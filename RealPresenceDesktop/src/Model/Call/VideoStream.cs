/*
 * Holds one call's video stream data (name, display name, call ID, type and resolution) for UI
 * binding. Setting Resolution raises ResolutionChanged when the size differs and NeedRefresh when
 * it is the same. Equals treats two streams as the same when their call ID and name match.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;


namespace RealPresenceDesktop.Model.Call
{
    /**
     * \brief The class of stream
     * 
     * Since this class will be used in WPF model binding, customize ResolutionChanged 
     * event will be more flexible in some occasion.
    */
    public class VideoStream
    {
        public event EventHandler ResolutionChanged;
        public event EventHandler NeedRefresh;

        ~VideoStream()
        {
        }

        private string _streamName;
        public string name
        {
            set { _streamName = value; }
            get { return _streamName; }
        }

        private string _displayName;
        public string displayName
        {
            set { _displayName = value; }
            get { return _displayName; }
        }

        private string _callID;
        public string callID
        {
            set { _callID = value; }
            get { return _callID; }
        }

        private VideoType _type;
        public VideoType type
        {
            set { _type = value; }
            get { return _type; }
        }
        
        private Size _resolution;
        public Size Resolution
        {
            get
            {
                return _resolution;
            }
            set
            {
                // Size compares width and height, so setting 1280x720 on a stream already at
                // 1280x720 goes to the else branch. The value is left as it is and NeedRefresh
                // fires instead of ResolutionChanged, so listeners hear about every assignment.
                if (_resolution != value)
                {
                    _resolution = value;

                    if (ResolutionChanged != null)
                    {
                        // Both events pass null args, so listeners must read Resolution from the
                        // sender.
                        ResolutionChanged(this, null);
                    }
                }
                else
                {
                    if (NeedRefresh != null)
                    {
                        NeedRefresh(this, null);
                    }
                }
            }
        }

        public bool Equals(VideoStream rvalue)
        {
            if (null == rvalue)
            {
                return false;
            }

            if (ReferenceEquals(this, rvalue))
            {
                return true;
            }

            // Separate objects match when their call IDs and names are equal strings. Display
            // name, type and resolution are ignored, and two streams whose call ID and name are
            // both null also match.
            if (this.callID == rvalue.callID 
                    && this.name == rvalue.name)
            {
                return true;
            }

            return false;
        }

    }// End of Class VideoStream
}
