/*
 * Code-behind for the SIP settings view; it only loads the layout defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace RealPresenceDesktop.View.Setting
{
    /// <summary>
    /// SIPPanel.xaml 的交互逻辑
    /// </summary>
    public partial class SipPanel : UserControl
    {
        public SipPanel()
        {
            InitializeComponent();            
        }
    }
}
