/*
 * Code-behind for a user control that only loads its XAML layout and adds no behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace RealPresenceDesktop.View.Setting
{
    /// <summary>
    /// Interaction logic for DeviceChangePopupPanel.xaml
    /// </summary>
    public partial class DeviceChangePopupPanel : UserControl
    {
        public DeviceChangePopupPanel()
        {
            InitializeComponent();
        }
    }
}
