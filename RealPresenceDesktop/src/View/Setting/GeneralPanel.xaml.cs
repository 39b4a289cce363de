/*
 * Settings view for general options; it only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;


namespace RealPresenceDesktop.View.Setting
{
    /// <summary>
    /// Interaction logic for GeneralPanel.xaml
    /// </summary>
    public partial class GeneralPanel : UserControl
    {
        public GeneralPanel()
        {
            InitializeComponent();
        }
    }
}
