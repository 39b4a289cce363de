using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows;

using RealPresenceDesktop.XMLAPI;

namespace RealPresenceDesktop.Utilities
{
    /// <summary>
    /// The Lib_XmlEngineAPI delegate of SC
    /// </summary>
    /// <param name="pPath">ServerCertificatePath</param>
    /// <param name="pPwd">ServerCertificatePasswd</param>
    /// <returns>Both ServerCertificatePath and ServerCertificatePasswd</returns>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate int Delegate_getSelfCertificatePathAndKeyPWD(StringBuilder pPath, StringBuilder pPwd);

    /// <summary>
    /// WindowStyles
    /// </summary>
    public enum WindowStyles : int
    {
        /// <summary>
        /// The windows has a border
        /// </summary>
        WS_BORDER = 0x00800000,

        /// <summary>
        /// The windows has a caption(title and border)
        /// </summary>
        WS_CAPTION = 0x00C00000, /* WS_BORDER | WS_DLGFRAME  */

        /// <summary>
        /// The child windows
        /// </summary>
        WS_CHILD = 0x40000000,

        /// <summary>
        /// The child windows
        /// </summary>
        WS_CHILDWINDOW = 0x40000000, /* Same as WS_CHILD */

        /// <summary>
        /// Excludes the area occupied by child windows when drawing occurs within the parent window.
        /// This style is used when creating the parent window
        /// </summary>
        WS_CLIPCHILDREN = 0x02000000,

        /// <summary>
        /// Clips child windows relative to each other such that, when a particular child window receives a WM_PAINT message,
        /// the WS_CLIPSIBLINGS style clips all other overlapping child windows out of the region of the child window to be updated.
        /// This style is used when creating the child window.
        /// Unless the child window has.CS_PARENTDC class style, this style is ignored
        /// </summary>
        WS_CLIPSIBLINGS = 0x04000000,

        /// <summary>
        /// The windows is disabled
        /// </summary>
        WS_DISABLED = 0x08000000,

        /// <summary>
        /// The windows has a border of a style type commonly used with dialog boduras.
        /// If the windows has a title bar, this style must also be sepcified.
        /// </summary>
        WS_DLGFRAME = 0x00400000,

        /// <summary>
        /// The windows is the first control of a group of controls
        /// </summary>
        WS_GROUP = 0x00020000,

        /// <summary>
        /// The windows has a horizontal scroll bar.
        /// </summary>
        WS_HSCROLL = 0x00100000,

        /// <summary>
        /// The windows is initially minimized.
        /// </summary>
        WS_ICONIC = 0x20000000,

        /// <summary>
        /// The windows is initially maxmized.
        /// </summary>
        WS_MAXIMIZE = 0x01000000,

        /// <summary>
        /// The windows has a maximize but.
        /// </summary>
        WS_MAXIMIZEBOX = 0x00010000,

        /// <summary>
        /// The windows is initially minised.
        /// </summary>
        WS_MINIMIZE = 0x20000000,

        /// <summary>
        /// The windows has a mnimize button.
        /// </summary>
        WS_MINIMIZEBOX = 0x00020000,

        /// <summary>
        /// The windows is an owelapped window.
        /// An owelapped window has a title bar and border.
        /// </summary>
        WS_OVERLAPPED = 0x00000000,

        /// <summary>
        /// The windows is a owelapped window.
        /// </summary>
        WS_OVERLAPPEDWINDOW = WS_OVERLAPPED | WS_CAPTION | WS_SYSMENU | WS_THICKFRAME | WS_MINIMIZEBOX | WS_MAXIMIZEBOX,

        /// <summary>
        /// The window is a pop-up windows.This style is required to use pop-up style.
        /// </summary>
        WS_POPUP = unchecked((int)0x80000000),

        /// <summary>
        /// The windows is a pop-up  windows.
        /// THis style requires the WS_CAPTION style to be specified.
        /// </summary>
        WS_POPUPWINDOW = WS_POPUP | WS_BORDER | WS_SYSMENU,

        /// <summary>
        /// The windows has a sizing border.
        /// </summary>
        WS_SIZEBOX = 0x00040000,

        /// <summary>
        /// THe windows has a windows mean in its title bar.
        /// </summary>
        WS_SYSMENU = 0x00080000,

        /// <summary>
        /// THe windows is a contril that can receive the kye board focus whne the user presses the TAB key.
        /// </summary>
        WS_TABSTOP = 0x00010000,

        /// <summary>
        /// The windows has a sizing border.Same as the WS_SAZABOX style.
        /// </summary>
        WS_THICKFRAME = 0x00040000,

        /// <summary>
        /// THe windows is an overlapped windows.
        /// </summary>
        WS_TILED = 0x00000000,

        /// <summary>
        /// THe windows is an overlapped windows.Same as the WS_OVERLAPPEDWINDOW style.
        /// </summary>
        WS_TILEDWINDOW = WS_OVERLAPPED | WS_CAPTION | WS_SYSMENU | WS_THICKFRAME | WS_MINIMIZEBOX | WS_MAXIMIZEBOX,

        /// <summary>
        /// THe windows is intended to be used as a floating toobar. 
        /// A toobar windows has a title bar that is shorter than a normal title bar, and the windows title text is drawn using a smaller font.
        /// A toobar windows does not apread in the task bar or in the dialog that apprears when the user presses ALT+TAB.
        /// </summary>
        WS_EX_TOOLWINDOW = 0x00000080,

        /// <summary>
        /// The windows is initially visible
        /// </summary>
        WS_VISIBLE = 0x10000000,

        /// <summary>
        /// The windows has a scroll bar.
        /// </summary>
        WS_VSCROLL = 0x00200000,

        /// <summary>
        /// Sets a new window style.
        /// </summary>
        GWL_STYLE = -16,

        /// <summary>
        /// Sets a new extended window style.
        /// </summary>
        GWL_EXSTYLE = -20
    }

    /// <summary>
    /// WindowFrameSizeIndex
    /// </summary>
    public enum WindowFrameSizeIndex
    {
        /// <summary>
        /// LeftBorder
        /// </summary>
        LeftBorder,

        /// <summary>
        /// TopBorder
        /// </summary>
        TopBorder,

        /// <summary>
        /// RightBorder
        /// </summary>
        RightBorder,

        /// <summary>
        /// BottomBorder
        /// </summary>
        BottomBorder,

        /// <summary>
        /// CaptionBar
        /// </summary>
        CaptionBar,
    }

    /// <summary>
    /// public delegate void XMLAPIEventHandler
    /// </summary>
    /// <param name="sender">Object</param>
    /// <param name="e">EventArgs</param>
    public delegate void XMLAPIEventHandler(object sender, EventArgs e);
}
