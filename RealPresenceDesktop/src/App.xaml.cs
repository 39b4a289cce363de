using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using RealPresenceDesktop.Model.Startup;
using RealPresenceDesktop.View;
using RealPresenceDesktop.View.TalkingToolbar;

namespace RealPresenceDesktop
{
    /// <summary>
    /// Program start: the splash runs the startup pipeline; when it succeeds the main window is
    /// shown and the post-startup pipeline runs in the background. On exit both are undone.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The switch AutoStartManager writes into the Run registry value.
        /// </summary>
        private const string AutoStartSwitch = "/startCALLENIA";

        private SplashWindow _splash;
        private Mutex _instanceMutex;

        /// <summary>
        /// The argument other than the auto-start switch: a callto:, h323: or sip: link when the
        /// program is started as their handler (RegEditUtils), or null.
        /// </summary>
        private string _callLink;

        /// <summary>
        /// True when Windows started the program at sign-in: the splash stays invisible and the
        /// main window starts minimized.
        /// </summary>
        public bool IsAutoStartup
        {
            get;
            private set;
        }

        /// <summary>
        /// The application's string resources, e.g. App.Lang["CALLENIA_TOOLBAR_STATISTICS"].
        /// </summary>
        public static ResourceDictionary Lang
        {
            get { return Current.Resources; }
        }

        /// <summary>
        /// The floating toolbar shown while content is shared from the main window's screen.
        /// </summary>
        public static AppToolBar ToolBar
        {
            get;
            set;
        }

        public static string AppVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            _callLink = Array.Find(e.Args, arg => !arg.Equals(AutoStartSwitch, StringComparison.OrdinalIgnoreCase));

            // A second start hands its call link to the running instance and brings that
            // instance's main window forward.
            bool createdNew;
            _instanceMutex = new Mutex(true, NativeMethods.processWindowName, out createdNew);
            if (!createdNew)
            {
                SendCallLink(_callLink);
                NativeMethods.PostMessage((IntPtr)NativeMethods.HWND_BROADCAST, NativeMethods.WM_SHOWME, IntPtr.Zero, IntPtr.Zero);
                Shutdown();
                return;
            }

            IsAutoStartup = Array.Exists(e.Args, arg => arg.Equals(AutoStartSwitch, StringComparison.OrdinalIgnoreCase));

            _splash = new SplashWindow();
            _splash.Loaded += SplashWindow_Loaded;
            _splash.Show();
        }

        /// <summary>
        /// Runs after the splash's own Loaded handler, which creates and starts the startup worker.
        /// </summary>
        private void SplashWindow_Loaded(object sender, RoutedEventArgs e)
        {
            _splash.InitializeWorker.RunWorkerCompleted += InitializeWorker_RunWorkerCompleted;
        }

        /// <summary>
        /// Runs after the splash has recorded the result (and, on failure, shown the error and
        /// closed).
        /// </summary>
        private void InitializeWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_splash.InitializeResult != true)
            {
                Shutdown();
                return;
            }

            WPFWindow window = new WPFWindow();
            MainWindow = window;
            if (IsAutoStartup)
            {
                window.WindowState = WindowState.Minimized;
            }
            window.Show();
            _splash.Close();

            // A call link is placed once post-startup has succeeded, as calls need it.
            if (_callLink != null)
            {
                StartupManager.Instance().OnStartupStatusChanged += delegate
                {
                    Dispatcher.BeginInvoke(new Action(delegate { ModuleContext.Instance.PlaceCallAssistant.PlaceCallLink(_callLink); }));
                };
            }

            // Post-startup waits on servers and the licence module, so it stays off the UI thread.
            Thread postStartup = new Thread(new ThreadStart(StartupManager.Instance().PostStartup));
            postStartup.IsBackground = true;
            postStartup.Start();
        }

        /// <summary>
        /// Sends the link to the running instance's main window as WM_COPYDATA (a UTF-16 string
        /// with its terminating zero); that window places the call.
        /// </summary>
        private static void SendCallLink(string link)
        {
            IntPtr window = NativeMethods.FindWindow(null, NativeMethods.processWindowName);
            if (link == null || window == IntPtr.Zero)
            {
                return;
            }
            NativeMethods.COPYDATASTRUCT data = new NativeMethods.COPYDATASTRUCT();
            data.cbData = (link.Length + 1) * 2;
            data.lpData = Marshal.StringToHGlobalUni(link);
            IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(data));
            Marshal.StructureToPtr(data, lParam, false);
            NativeMethods.SendMessage(window, NativeMethods.WM_COPYDATA, IntPtr.Zero, lParam);
            Marshal.FreeHGlobal(lParam);
            Marshal.FreeHGlobal(data.lpData);
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            StartupManager.Instance().ShutDown();
        }
    }
}
