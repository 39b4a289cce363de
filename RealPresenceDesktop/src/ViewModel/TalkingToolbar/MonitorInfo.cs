namespace RealPresenceDesktop.ViewModel.TalkingToolbar
{
    /// <summary>
    /// A plain holder for one monitor choice. It raises no change notifications.
    /// </summary>
    public class MonitorInfo
    {
        /// <summary>
        /// store the selected monitor's name
        /// </summary>
        private string monitorname;

        public string MonitorName
        {
            get { return monitorname; }
            set
            {
                if (monitorname != value)
                {
                    monitorname = value;
                }
            }
        }

        /// <summary>
        /// store the selected monitor's index
        /// </summary>
        private int index;

        public int Index
        {
            // Reads are one higher than the stored value. After Index = 0, Index returns 1, and
            // writing that back stores 1, so the next read returns 2.
            get { return index + 1; }
            set
            {
                if (index != value)
                {
                    index = value;
                }
            }
        }
    }
}
