using System.Runtime.InteropServices;
using System.Windows;

namespace RealPresenceDesktop.Utilities
{
#region KRYPTRUN 
    /// <summary>
    /// Authentication callback delegate.
    /// </summary>
    /// <param name="cert_der">The certificate.</param>
    /// <param name="length">The length.</param>
    /// <returns>Async result</returns>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Delegate_system_verify_certificate(byte* cert_der, int length, int isShowCertAlert, int sslVerificationFrom);
#endregion

    /// <summary>
    /// Names a screen edge; None stands for no edge.
    /// </summary>
    public enum ABEdge
    {
        Left,
        Top,
        Right,
        Bottom,
        None
    }
}
