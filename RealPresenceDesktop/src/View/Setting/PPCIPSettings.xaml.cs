/*
 * Code-behind for a user control that only loads its XAML layout, with no added logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace RealPresenceDesktop.View.Setting
{
    /// <summary>
    /// Interaction logic for PPCIPSettings.xaml
    /// </summary>
    public partial class PPCIPSettings : UserControl
    {
        public PPCIPSettings()
        {
            InitializeComponent();
        }
    }
}
