using System.ComponentModel;
using System.Windows;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.View
{
    /// <summary>
    /// Small window shown by the app toolbar while content is shared from the monitor the main
    /// window is on. Closing it by hand only hides it; the toolbar sets WantClose before it closes
    /// the window for good.
    /// </summary>
    public partial class SendContentPreviewWindow : Window
    {
        public SendContentPreviewWindow()
        {
            InitializeComponent();
            // Alt+F4 on the preview stops the sharing, as it does on the toolbar itself.
            if (App.ToolBar != null)
            {
                this.PreviewKeyDown += App.ToolBar.SendContentPreviewWindow_PreviewKeyDown;
                this.PreviewKeyUp += App.ToolBar.SendContentPreviewWindow_PreviewKeyUp;
            }
        }

        /// <summary>
        /// True once the owner really wants the window closed.
        /// </summary>
        public bool WantClose { get; set; }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (!WantClose)
            {
                LogManager.Debug("SendContentPreviewWindow::OnClosing -- hide instead of close");
                e.Cancel = true;
                Hide();
            }
            base.OnClosing(e);
        }
    }
}
