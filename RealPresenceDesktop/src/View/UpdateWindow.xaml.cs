/*
 * Runs an application update in a window that shows download progress. When the window loads, it
 * builds the updater from a URI given to the constructor, or, if none was given, from the app
 * version and the DescriptionFile app setting. It then starts a background worker that downloads
 * the package and runs it only if the download succeeded. Progress events from the updater are
 * marshalled onto the UI thread. On success the window closes, and on failure it resets the
 * progress and shows an error. Cancelling or closing the window asks the updater to stop the
 * download.
 */
using RealPresenceDesktop.Utilities;
using System.Windows;
using System.Configuration;
using System.ComponentModel;
using System.Windows.Controls;
using RealPresenceDesktop.UpdateModule;

namespace RealPresenceDesktop.View
{
    /// <summary>
    /// Interaction logic for UpdateWindow.xaml
    /// </summary>
    public partial class UpdateWindow : Window
    {
        /// <summary>
        /// An empty string means no URI was supplied, and Loaded then falls back to the configured
        /// description file.
        /// </summary>
        private string _uri = "";
        public UpdateWindow()
        {
            InitializeComponent();

            // The updater is built in Loaded rather than here because the URI constructor assigns
            // _uri only after this constructor returns.
            Loaded += UpdateWindow_Loaded;

            InitializeBackgroundwork();
        }

        public UpdateWindow(string uri): this(){
            _uri = uri;
        }

        void UpdateWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (_uri != "")
            {
                updaterHelper = new CALLENIAUpdater(_uri);
            }
            else
            {
               // AppSettings returns null when the key is missing, and that null is passed
               // straight to the updater.
               string descriptionFile =ConfigurationManager.AppSettings["DescriptionFile"];
               updaterHelper = new CALLENIAUpdater(App.AppVersion, descriptionFile);
            }
            
            
            updaterHelper.PercentChanged += new CALLENIAUpdater.percentChange(updaterHelper_PercentChanged);
            
            backgroundWorker.RunWorkerAsync();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // IsBusy can only be true after Loaded has run, so updaterHelper is never null inside
            // this branch.
            if (backgroundWorker.IsBusy)
            {
                // CancelAsync only sets CancellationPending, and DoWork never checks it; its
                // visible effect is to stop the progress handler from updating the controls.
                if (updaterHelper.CancelDownload())
                    backgroundWorker.CancelAsync();
            }

            base.OnClosing(e);
        }

        #region 后台更新

        //后台更新
        BackgroundWorker backgroundWorker;
        CALLENIAUpdater updaterHelper;
        private void InitializeBackgroundwork()
        {
            backgroundWorker = new BackgroundWorker();
            backgroundWorker.WorkerReportsProgress = true; //是否报告进度更新
            backgroundWorker.WorkerSupportsCancellation = true; //是否支持异步取消

            backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);


        }
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            LogManager.Debug("start to download new package");
            
            //下载新的package
           if( updaterHelper.DownloadPackage()){
               LogManager.Debug("finished downloading new package");
               //执行download下来的升级包覆盖程序
               updaterHelper.ExecNewPackage();
               e.Result = true;
           }
           else
               e.Result = false;
        }
        void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The order of the checks matters: reading e.Result when e.Error is set throws, so the
            // error check has to short-circuit first.
            if(e.Error == null && (bool)e.Result)
            {
                Close();
            }
            else
            {
                LogManager.Debug("update work is abort by some reason");
                
                // Formatting 0 with "{0:0%}" shows "0%".
                percentageLabel.Content = string.Format("{0:0%}", 0);
                updateProgressBar.Value = 0;
                errorLabel.Content = FindResource("CALLENIA_UPDATE_UPDATEFAILED").ToString();

            }
            
        }
        #endregion

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // When the worker is not busy, nothing is running or it has already finished, so no
            // cancel is needed.
            if (!backgroundWorker.IsBusy)
            {
                Close();
                return;
            }

            if (updaterHelper.CancelDownload())
                backgroundWorker.CancelAsync();
            // Close raises OnClosing, which checks IsBusy again and may call CancelDownload a
            // second time.
            Close();
        }

        /// <summary>
        /// 委托
        /// </summary>
        public delegate void WorkerDelegate();

        /// <summary>
        /// Called on the updater's thread. Dispatcher.Invoke blocks that thread until the UI is
        /// updated. For example, percent 42 gives value 0.42, so the label shows "42%" and the bar
        /// is set to 42.
        /// </summary>
        void updaterHelper_PercentChanged(int percent)
        {
            Dispatcher.Invoke(new WorkerDelegate(
                       delegate()
                       {
                           // Once cancellation is requested, late progress events are dropped so
                           // the display stops moving.
                           if (backgroundWorker.CancellationPending)
                           {
                               return;
                           }

                           double value = (double)(percent) / 100;
                           percentageLabel.Content = string.Format("{0:0%}", value);
                           updateProgressBar.Value = percent;
                       }
                 ));
        }
    }
}
