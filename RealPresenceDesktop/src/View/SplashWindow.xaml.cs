/*
 * Shows a splash window while application startup runs on a background worker. Window_Loaded
 * initializes ModuleContext, hands it this window's dispatcher and starts the worker.
 * DoInitializeWork shows a first status text, subscribes to StartupManager progress and runs
 * Startup. Each progress report plays the hide storyboard and then shows the new text, both
 * marshaled onto the UI thread. When the worker finishes, InitializeResult becomes true on
 * success; otherwise an error box is shown, it becomes false and the window closes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using RealPresenceDesktop.Model.Startup;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.View
{
    /// <summary>
    /// Interaction logic for SplashWindow.xaml
    /// </summary>
    public partial class SplashWindow : Window
    {
        /// <summary>
        /// Looked up by resource key in the constructor, after InitializeComponent has loaded the
        /// resources.
        /// </summary>
        Storyboard Showboard;
        Storyboard Hideboard;
        private delegate void ShowDelegate(string txt);
        private delegate void HideDelegate();

        ShowDelegate showDelegate;
        HideDelegate hideDelegate;

        BackgroundWorker _initializeWorker;
        /// <summary>
        /// Stays null until the worker completes.
        /// </summary>
        bool? _initializeResult; 

        public SplashWindow()
        {
            LogManager.Debug("SplashWindow::SplashWindow - Construct instance");
            InitializeComponent();

            showDelegate = new ShowDelegate(showText);
            hideDelegate = new HideDelegate(hideText);

            Showboard = this.Resources["showStoryBoard"] as Storyboard;
            Hideboard = this.Resources["HideStoryBoard"] as Storyboard;
            LogManager.Debug("SplashWindow::SplashWindow - Complete construct instance");
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            App app = App.Current as App;
            if(app.IsAutoStartup)
            {
                // On auto startup the splash is fully transparent, but initialization runs the
                // same way.
                this.Opacity = 0;
            }
            ModuleContext.Instance.Initialize();
            ModuleContext.Instance.UIDispatcher = this.Dispatcher;
            _initializeWorker = new BackgroundWorker();
            _initializeWorker.DoWork += new DoWorkEventHandler(DoInitializeWork);
            _initializeWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnInitializeFinished);
            _initializeWorker.RunWorkerAsync(5000);
        }

        public BackgroundWorker InitializeWorker
        {
            get { return _initializeWorker; }
        }

        public bool? InitializeResult
        {
            get { return _initializeResult; }
        }

        /// <summary>
        /// This can run on whichever thread raises ProgressChanged, so both UI calls go through
        /// Dispatcher.Invoke, with the hide storyboard started before the new text is set.
        /// </summary>
        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {

            string Item = e.UserState as string;

            this.Dispatcher.Invoke(hideDelegate);
            this.Dispatcher.Invoke(showDelegate, string.Format("{0}", Item));

        }

        private void OnInitializeFinished(object sender, RunWorkerCompletedEventArgs e)
        {
            // The handler is detached once startup is over, so this window gets no further
            // progress reports.
            StartupManager.Instance().ProgressChanged -= OnProgressChanged;
            if (StartupStatus.Success == StartupManager.Instance().Status)
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    _initializeResult = true;
                }));
                Console.Write ("for debug");
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    string error = StartupManager.Instance().LastError;
                    error = StringUtils.GetString("CALLENIA_STARTUP_FAILED");

                    // display error message
                    string caption = StringUtils.GetString("CALLENIA_STARTUP_ERRORCAPTION");
                    // The box blocks until dismissed; only then is the result recorded and the
                    // window closed.
                    MessageBoxResult result = MessageBox.Show(error, caption, MessageBoxButton.OK);

                    _initializeResult = false;
                    Close();
                }));
            }
        }

        /// <summary>
        /// Runs on the worker thread, so the first text goes through Dispatcher.Invoke. The handler
        /// is attached before Startup so that progress raised during it reaches the window. The
        /// worker completes when Startup returns.
        /// </summary>
        private void DoInitializeWork(object sender, DoWorkEventArgs e)
        {
            LogManager.Debug("SplashWindow::DoInitializeWork - Enter...");
            this.Dispatcher.Invoke(showDelegate, StringUtils.GetString("CALLENIA_STARTUP_LOADCOMPONENT"));
            StartupManager.Instance().ProgressChanged += OnProgressChanged;
            StartupManager.Instance().Startup();
            LogManager.Debug("SplashWindow::DoInitializeWork - Exit...");
        }

        void showText(string txt)
        {
            this.txtLoading.Text = txt;
            this.BeginStoryboard(Showboard);
        }

        void hideText()
        {
            this.BeginStoryboard(this.Hideboard);
        }
    }
}
