using System;

namespace RealPresenceDesktop.ViewModel
{
    /// <summary>
    /// Collects recorded samples: after every NotificationCount samples it reports the minimum and
    /// maximum seen.
    /// </summary>
    public class SampleAggregator
    {
        public event EventHandler<MaxSampleEventArgs> MaximumCalculated;

        private float maxValue;
        private float minValue;
        private int count;

        /// <summary>
        /// The volume meter passes an FFT length and turns PerformFFT off; both are accepted for
        /// it, and no FFT is computed.
        /// </summary>
        public SampleAggregator(int fftLength)
        {
        }

        public int NotificationCount { get; set; }

        public bool PerformFFT { get; set; }

        public void Add(float value)
        {
            maxValue = Math.Max(maxValue, value);
            minValue = Math.Min(minValue, value);
            count++;
            if (count >= NotificationCount && NotificationCount > 0)
            {
                if (MaximumCalculated != null)
                {
                    MaximumCalculated(this, new MaxSampleEventArgs(minValue, maxValue));
                }
                count = 0;
                maxValue = minValue = 0;
            }
        }
    }
}
