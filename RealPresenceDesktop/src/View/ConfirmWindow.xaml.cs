using System.Windows;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.ViewModel;

namespace RealPresenceDesktop.View
{
    /// <summary>
    /// Asks whether to install a newer version. ShowDialog returns true when the user accepts;
    /// the cancel button and closing the window return false.
    /// </summary>
    public partial class ConfirmWindow : Window
    {
        public ConfirmWindow(WPFWindowViewModel viewModel, string newVersion)
        {
            InitializeComponent();
            DataContext = viewModel;
            promptText.Text = string.Format(StringUtils.GetString("CALLENIA_UPDATE_CONFIRMPROMPT"), newVersion);
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
