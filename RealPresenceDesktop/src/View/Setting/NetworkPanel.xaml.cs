/*
 * Settings view for network options; it only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace RealPresenceDesktop.View.Setting
{
    /// <summary>
    /// Interaction logic for NetworkPanel.xaml
    /// </summary>
    public partial class NetworkPanel : UserControl
    {
        public NetworkPanel()
        {
            InitializeComponent();
        }
    }
}
