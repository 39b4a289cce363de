using System;
using NAudio.Dsp;

namespace RealPresenceDesktop.ViewModel
{
    /// <summary>
    /// Collects recorded samples: after every NotificationCount samples it reports the minimum and
    /// maximum seen, and with PerformFFT on it reports the FFT of every fftLength samples.
    /// </summary>
    public class SampleAggregator
    {
        public event EventHandler<MaxSampleEventArgs> MaximumCalculated;
        public event EventHandler<FftEventArgs> FftCalculated;

        private float maxValue;
        private float minValue;
        private int count;

        private readonly Complex[] fftBuffer;
        private readonly FftEventArgs fftArgs;
        private readonly int fftLength;
        private readonly int m;
        private int fftPos;

        /// <summary>
        /// fftLength must be a power of two, e.g. 1024.
        /// </summary>
        public SampleAggregator(int fftLength)
        {
            this.m = (int)Math.Log(fftLength, 2.0);
            this.fftLength = fftLength;
            this.fftBuffer = new Complex[fftLength];
            this.fftArgs = new FftEventArgs(fftBuffer);
            PerformFFT = true;
        }

        public int NotificationCount { get; set; }

        public bool PerformFFT { get; set; }

        public void Add(float value)
        {
            if (PerformFFT && FftCalculated != null)
            {
                // Hamming-windowed real samples; the buffer is transformed in place once full.
                fftBuffer[fftPos].X = (float)(value * FastFourierTransform.HammingWindow(fftPos, fftLength));
                fftBuffer[fftPos].Y = 0;
                fftPos++;
                if (fftPos >= fftLength)
                {
                    fftPos = 0;
                    FastFourierTransform.FFT(true, m, fftBuffer);
                    FftCalculated(this, fftArgs);
                }
            }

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
