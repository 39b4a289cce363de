/*
 * Wraps an NAudio.Dsp Complex array as event data; the constructor stores the reference as given,
 * without copying it.
 */
using System;
using NAudio.Dsp;

namespace RealPresenceDesktop.ViewModel
{    
    public class FftEventArgs : EventArgs
    {
        [System.Diagnostics.DebuggerStepThrough()]
        public FftEventArgs(Complex[] result)
        {
            Result = result;
        }

        public Complex[] Result { get; private set; }
    }
}
