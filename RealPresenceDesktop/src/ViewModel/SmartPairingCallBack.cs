using System;

namespace RealPresenceDesktop.ViewModel
{
    /// <summary>
    /// This delegate is callback delegate for SmartPairing
    /// </summary>
    /// <param name="list">Result mac list</param>
    /// <param name="len">The length of result</param>
    public delegate void SmartPairingCallBack(IntPtr list, int len);
}
