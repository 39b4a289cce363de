/*
 * Settings view for H.323 whose only logic flips the view model's EnableH323Call when its label is
 * clicked.
 */
using System.Windows;
using System.Windows.Controls;
using RealPresenceDesktop.ViewModel.Setting;

namespace RealPresenceDesktop.View.Setting
{
    /// <summary>
    /// Interaction logic for H323Panel.xaml
    /// </summary>
    public partial class H323Panel : UserControl
    {
        public H323Panel()
        {
            InitializeComponent();
        }

        private void EnableH323LabelClicked(object sender, RoutedEventArgs e)
        {
            // A direct cast, so a DataContext that is not an H323PanelViewModel throws
            // InvalidCastException.
            H323PanelViewModel vm = (H323PanelViewModel)this.DataContext;
            vm.EnableH323Call = !vm.EnableH323Call;
        }
    }
}
