/*
 * Event data holding a minimum and a maximum float sample, which handlers can read but not change.
 */
using System;

namespace RealPresenceDesktop.ViewModel
{
    public class MaxSampleEventArgs : EventArgs
    {
        /// <summary>
        /// The constructor takes the minimum first and the maximum second, the reverse of the order
        /// in which the properties are declared.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public MaxSampleEventArgs(float minValue, float maxValue)
        {
            MaxSample = maxValue;
            MinSample = minValue;
        }

        public float MaxSample { get; private set; }

        public float MinSample { get; private set; }
    }
}
