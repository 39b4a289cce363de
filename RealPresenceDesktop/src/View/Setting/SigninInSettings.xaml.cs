/*
 * Code-behind for the sign-in section inside settings, which switches between a sign-in view and a
 * signed-in view of account details as the CMA server connection status changes. Both buttons
 * collapse the settings panel and hand off to the main window's sign-in panel, found by name, and
 * sign-out also logs out through the sign-in assistant.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.Model.ServerConnectionManage;
using RealPresenceDesktop.Model.Preference;
using RealPresenceDesktop.Model.CMAIntegration;

namespace RealPresenceDesktop.View.Setting
{
    public partial class SigninInSettings : UserControl
    {

        /// <summary>
        /// Kept so that a later update with a short email can detach the tooltip created for a long
        /// one.
        /// </summary>
        private ToolTip tooltipEmail = null;

        public SigninInSettings()
        {
            LogManager.Debug("SigninInSettings start!");
            InitializeComponent();            
            registerEvents();
        }

        private void registerEvents()
        {
            LogManager.Debug("SigninInSettings::registerEvents start!");
            // The two views switch only when this event fires.
            ModuleContext.Instance.CMAConnectionManager.CMAServerConnectionStatus.ConnectionStatusChanged += OnCmaServerConnectionStatusChanged;
        }

        private void OnCmaServerConnectionStatusChanged(object sender, EventArgs e)
        {
            LogManager.Debug("SigninInSettings::OnCmaServerConnectionStatusChanged start!");            
            OnConnectionStatusChanged();
        }

        private void OnConnectionStatusChanged()
        {
            LogManager.Debug("SigninInSettings::OnConnectionStatusChanged start!");
            IServerConnectionStatusIndicator serverConnectionStatus = ModuleContext.Instance.CMAConnectionManager.CMAServerConnectionStatus;
            // Connected shows the signed-in view and fills its labels from stored preferences; any
            // other status shows the sign-in view.
            if (serverConnectionStatus.Status == ServerConnectionStatus.Connected)
            {
                signInViewInSettings.Visibility = Visibility.Hidden;
                signOutViewInSettings.Visibility = Visibility.Visible;
                ShowSignInfo();
            }
            else
            {
                signInViewInSettings.Visibility = Visibility.Visible;
                signOutViewInSettings.Visibility = Visibility.Hidden;
            } 
        }

        private void SignInBtnClick(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("SigninInSettings::SignInBtnClick start!");
            ShowSignInView();
        }

        private void SignOutBtnClick(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("SigninInSettings::SignOutBtnClick start!");

            ShowSignInView();

            // Logout runs after the switch to the sign-in panel, which is then set back to its
            // first step again.
            ICMASigninAssistant assistant = ModuleContext.Instance.CmaSigninAssistant;            
            assistant.Logout();

            SignInPanel signInPanel = (SignInPanel) ViewUtils.WPFWindow().FindName("signInView");
            signInPanel.showSignInDetailsView(false);
        }

        private void ShowSignInView()
        {
            // Collapsing only sets Visibility; the central slot still holds the settings panel
            // until showSignInViewAndDeactiveDialpad assigns the sign-in panel to it.
            SettingPanel settingPanel = (SettingPanel)ViewUtils.WPFWindow().FindName("settingPanel");
            settingPanel.Visibility = Visibility.Collapsed;

            SignInPanel signInPanel = (SignInPanel)ViewUtils.WPFWindow().FindName("signInView");
            signInPanel.showSignInDetailsView(false);
            signInPanel.showSignInViewAndDeactiveDialpad();
        }

        private void ShowSignInfo()
        {
            ISettingRetriever preferenceRetriever = ModuleContext.Instance.UserPreferenceRetriever;

            // Emails longer than 45 characters are cut to their first 42 plus "...", 45 in all; a
            // 50-character address shows 42 of its characters, with the full text in a styled
            // tooltip.
            String emailvalue = preferenceRetriever.GetPreferenceValue(PreferenceKey.CMA_EMAIL);
            if (emailvalue != null && emailvalue.Length > 45)
            {
                String subStr = emailvalue.Substring(0, 42) + "...";

                tooltipEmail = new System.Windows.Controls.ToolTip();
                tooltipEmail.PlacementTarget = email;
                tooltipEmail.Style = FindResource("EmailToolTipStyle") as Style;
                tooltipEmail.HasDropShadow = true;                
                tooltipEmail.Content = emailvalue;
                email.ToolTip = tooltipEmail;

                email.Text = subStr;
            }
            else
            {
                // Short or null emails are shown as they are, and any tooltip left from an earlier
                // long email is detached.
                email.Text = emailvalue;
                if (tooltipEmail != null)
                {
                    tooltipEmail.PlacementTarget = null;
                    email.ToolTip = null;
                }
                tooltipEmail = null;
                email.TextDecorations = null;
            }

            server.Content = preferenceRetriever.GetPreferenceValue(PreferenceKey.CMA_SERVER_ADDRESS);
            username.Content = preferenceRetriever.GetPreferenceValue(PreferenceKey.CMA_USER_NAME);
        }
    }
}
