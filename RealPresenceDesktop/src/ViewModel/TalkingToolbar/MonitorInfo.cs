/*
 * Holds a monitor's name and index as a plain data pair; neither setter raises a change
 * notification, so a bound view won't see later updates.
 */
namespace RealPresenceDesktop.ViewModel.TalkingToolbar
{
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

        /// <summary>
        /// Index starts at 0 until set and is not checked against any monitor count.
        /// </summary>
        public int Index
        {
            get { return index; }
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
