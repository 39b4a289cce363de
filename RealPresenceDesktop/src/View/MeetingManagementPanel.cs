/*
 * Shows the user's cloud meeting list in an embedded browser and lets script on that page call
 * back into the app. When the panel loads, it subscribes to changes of the stored cloud account
 * name and password, and each change runs LoadPage again. LoadPage either opens the server's login
 * URL with both values escaped into the query, or shows a local page with a link to the settings
 * when either value is empty. Script calls reach the app through JavascriptBridge, which is
 * installed as the browser's scripting object and forwards to the panel. CloudUtil separately
 * checks an account against the same server and reports the result through a callback.
 */
namespace RealPresenceDesktop.View
{
    using RealPresenceDesktop.View.Setting;
    using System;

    using RealPresenceDesktop.ViewModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Controls.Primitives;
    using System.Threading;
    using System.Windows.Threading;
    using RealPresenceDesktop.Model.Preference;

    using RealPresenceDesktop.Utilities;
    using RealPresenceDesktop.Utilities.Animation.Double;
    using System.Windows.Navigation;


    using System.IO;


    using System.Net;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;

    public static class CloudUtil
    {
        [DataContract]
        private class CheckPasswordResult
        {
            [DataMember]
            public bool result { get; set; }
        }

        public static bool IsMeetingListPage(string uri)
        {
            Uri u = new Uri(uri);
            return u.LocalPath == @"/u";
        }

        /// <summary>
        /// Escapes the name and password into the query, turning null into an empty string, and
        /// returns at once. The callback later receives the JSON "result" flag, or null when the
        /// request, the response or the parsing fails. It runs when BeginGetResponse completes,
        /// normally on a thread-pool thread rather than the caller's, so UI work inside it must be
        /// dispatched.
        /// </summary>
        public static void CheckPassword(string name, string password, Action<Boolean?> callback,int timeoutValue)
        {
            Uri u = new Uri("https://" + MeetingManagementPanel.cloudServer + "/api/auth/verifyUserAccount?email=" + Uri.EscapeDataString(name ?? "") + "&pass=" + Uri.EscapeDataString(password ?? ""));
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(u.ToString());
            req.Timeout = timeoutValue;
            req.BeginGetResponse(result =>
            {
                WebResponse rr;
                try
                {
                    rr = req.EndGetResponse(result);
                }
                catch (Exception ex)
                {
                    LogManager.Exception(ex);
                    callback(null);
                    return;
                }
                // A null response is treated the same as a failed request.
                if (rr == null)
                {
                    callback(null);
                    return;
                }

                Stream s = rr.GetResponseStream();
                // Maps the response body onto CheckPasswordResult, so only a boolean "result"
                // member is read.
                DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(CheckPasswordResult));
                try
                {
                    CheckPasswordResult checkResult = (CheckPasswordResult)js.ReadObject(s);
                    callback(checkResult.result);
                }
                catch (Exception ex)
                {
                    LogManager.Exception(ex);
                    callback(null);                    
                    return;
                }
                
            }, null);
        }
    }

    public partial class MeetingManagementPanel : UserControl
    {
        public const string cloudServer = "172.21.105.105";
        /// <summary>
        /// {0} is the escaped email and {1} the escaped password, both filled in by LoadPage.
        /// </summary>
        public const string mainPageUrlFmt = "https://" + cloudServer + "/login?email={0}&pass={1}";
        public const string checkPasswordUrlFmt = "https://" + cloudServer + "/api/auth/verifyUserAccount";
        /// <summary>
        /// Sent as a User-Agent header when LoadPage navigates to the login URL.
        /// </summary>
        public const string userAgent = "RealPresenceDesktop";
        public MeetingManagementPanel()
        {
            InitializeComponent();
            // The first page load and the preference subscriptions wait for Loaded, so they run
            // only once the panel is in the visual tree.
            this.Loaded += MeetingManagementPanel_Loaded;

            browser.LoadCompleted += LoadPageFinished;
        }


        private void MeetingManagementPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LogManager.Debug("DialPadPanel::IsVisibleChanged enter");

            // Runs only when the panel becomes visible; hiding it starts no animation.
            if (this.Visibility != Visibility.Visible)
            {
                LogManager.Debug("no need to update ui as not visible, return directly.");
                return;
            }

            Storyboard sb = new Storyboard();
            double duration = 500;
            // Starts half the panel's width to the left, so it slides in to X = 0 over 500 ms
            // while fading to opacity 1.
            TranslateTransform tt = new TranslateTransform(0 - this.ActualWidth/2, 0);
            this.RenderTransform = tt;
            // translate anim
            DoubleAnimation animX = new DoubleAnimation(0, new Duration(TimeSpan.FromMilliseconds(duration)));
            Storyboard.SetTarget(animX, this);
            Storyboard.SetTargetProperty(animX, new PropertyPath("RenderTransform.(TranslateTransform.X)"));
            animX.DecelerationRatio = 1;
            // Reads the final X, clears the animation on the transform's XProperty and writes the
            // value back, so X is left as a plain local value of 0.
            animX.Completed += (o, e3) =>
            {
                tt = this.RenderTransform as TranslateTransform;
                double x = tt.X;
                tt.BeginAnimation(TranslateTransform.XProperty, null);
                tt.X = x;
                LogManager.Debug("animation completed.");
            };
            sb.Children.Add(animX);

            // opacity anim
            AnimationUtils.ChangeOpacity(this, 1, null, sb, duration, null);
            LogManager.Debug("animation start.");
            sb.Begin(this, true);

            LogManager.Debug("DialPadPanel::IsVisibleChanged exit");
        }


        private void LoadPageFinished(object sender, NavigationEventArgs e)
        {
        }

        private void MeetingManagementPanel_Loaded(object sender, RoutedEventArgs e)
        {
            ModuleContext mc = ModuleContext.Instance;

            ISettingRetriever settingRetriever = mc.UserPreferenceRetriever;
            settingRetriever.GetPreferenceItem(PreferenceKey.CLOUD_ACCOUNT_NAME).PreferenceItemChanged += MeetingManagementPanel_PreferenceItemChanged;
            settingRetriever.GetPreferenceItem(PreferenceKey.CLOUD_ACCOUNT_PASSWORD).PreferenceItemChanged += MeetingManagementPanel_PreferenceItemChanged;

            LoadPage();
        }

        private void MeetingManagementPanel_PreferenceItemChanged(object sender, PreferenceValueChangedEventArgs e)
        {
            LoadPage();
        }

        private void mpwin_hidedEvent()
        {

        }
        /// <summary>
        /// Installs a new bridge on each call so page script always talks to this panel. Any
        /// exception is logged and swallowed, which leaves the browser on whatever it showed
        /// before.
        /// </summary>
        public void LoadPage()
        {

            try
            {
                browser.ObjectForScripting = new JavascriptBridge(this);

                ModuleContext mc = ModuleContext.Instance;
                ISettingRetriever settingRetriever = mc.UserPreferenceRetriever;

                string username = settingRetriever.GetPreferenceValue(PreferenceKey.CLOUD_ACCOUNT_NAME);
                string password = settingRetriever.GetPreferenceValue(PreferenceKey.CLOUD_ACCOUNT_PASSWORD);
                // The URL is built every time but used only when both values are non-empty.
                string url = string.Format(mainPageUrlFmt, Uri.EscapeDataString(username ?? ""), Uri.EscapeDataString(password ?? ""));

                if (!String.IsNullOrEmpty(username) && !String.IsNullOrEmpty(password))
                {
                    browser.Navigate(url, null, null, string.Format("User-Agent: {0}", userAgent));
                }
                else
                {
                    // The link calls window.external.GotoSetAccout, which must match the bridge
                    // method's spelling exactly.
                    browser.NavigateToString("<html><br/><br/><br/><br/><br/><br/><br/><br/><br/>"
                        + @"Click <a href='javascript:void(0)' onclick='javascript:window.external.GotoSetAccout();'>here</a> to set cloud account."
                        + "</html>");
                }
                    
            }catch (Exception e)
            {
                LogManager.Exception(e);
            }
            
        }

        public void JoinMeeting(string ip, string meetingId, string passcode, string meetingTitle)
        {
            LogManager.Error("Join meeting with the ip = {0} or meeting = {1}.", ip, meetingId);
            // Only the ip is checked; with an empty or null ip, no call is placed.
            if( string.IsNullOrEmpty(ip))
            {
                LogManager.Error("The ip or meeting id is empty or null.");
                return;
            }

            // Builds the H.323 dial string as ip##meetingId##passcode, trimming ip and meetingId
            // but not passcode. For example, " host ", "123 " and "456" give "host##123##456".
            ModuleContext.Instance.PlaceCallAssistant.PlaceCall(XMLAPI.schema.CallType.H323, ip.Trim()+"##"+meetingId.Trim()+"##"+passcode);
        }

        public void GotoSetAccount()
        {
            // Expects the main window to contain an element named "settingPanel" of type
            // SettingPanel and opens it.
            WPFWindow window = ViewUtils.WPFWindow();
            SettingPanel setting = (SettingPanel)window.FindName("settingPanel");
            setting.ShowPanel();
        }

    }

    /// <summary>
    /// ComVisible so the browser's script can reach its public methods through window.external.
    /// Each method forwards to the panel it was created for.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class JavascriptBridge
    {
        MeetingManagementPanel win = null;
        public JavascriptBridge(MeetingManagementPanel win)
        {
            this.win = win;
        }

        [System.Runtime.InteropServices.ComVisible(true)]
        public void JoinMeeting(string meetingIp, string meetingId, string meetingPasscode, string meetingTitle)
        {
            win.JoinMeeting(meetingIp, meetingId, meetingPasscode, meetingTitle);
        }

        [System.Runtime.InteropServices.ComVisible(true)]
        public void GotoSetAccout()
        {
            win.GotoSetAccount();
        }
        /// <summary>
        /// LoginSuccessed and LoginFailed accept script calls and have no effect.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public void LoginSuccessed()
        {
        }
        [System.Runtime.InteropServices.ComVisible(true)]
        public void LoginFailed()
        {
        }

    }
}
