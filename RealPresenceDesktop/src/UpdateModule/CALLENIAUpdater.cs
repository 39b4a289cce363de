using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Xml;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.UpdateModule
{
    /// <summary>
    /// Finds, downloads and runs a new installer package. The package address is either given
    /// directly (from the management server) or read from an update description file:
    /// <code>
    /// &lt;UpdateDescription&gt;
    ///   &lt;Version&gt;2.1.0.0&lt;/Version&gt;
    ///   &lt;Package&gt;https://server/path/setup.exe&lt;/Package&gt;
    /// &lt;/UpdateDescription&gt;
    /// </code>
    /// </summary>
    public class CALLENIAUpdater
    {
        public delegate void percentChange(int percent);

        /// <summary>
        /// Download progress from 0 to 100, raised on a worker thread.
        /// </summary>
        public event percentChange PercentChanged;

        /// <summary>
        /// The version offered by the description file; empty until CheckForUpdate finds a newer one.
        /// </summary>
        public string newVersion = "";

        private string _packageUri = "";
        private string _currentVersion = "";
        private string _descriptionFile = "";
        private string _packageFile = "";
        private WebClient _client = null;

        public CALLENIAUpdater(string uri)
        {
            _packageUri = uri;
        }

        public CALLENIAUpdater(string version, string descriptionFile)
        {
            _currentVersion = version;
            _descriptionFile = descriptionFile;
        }

        /// <summary>
        /// Takes the logging server's port; the updater logs to the program log only, so the port is
        /// not used.
        /// </summary>
        public static void SetLoggingPort(int port)
        {
        }

        /// <summary>
        /// Reads the description file and returns the package address when it offers a version
        /// newer than the running one, else an empty string.
        /// </summary>
        public string CheckForUpdate()
        {
            if (string.IsNullOrEmpty(_descriptionFile))
            {
                Log("No update description file is configured");
                return "";
            }
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(_descriptionFile);
                string version = doc.DocumentElement.SelectSingleNode("Version").InnerText.Trim();
                string package = doc.DocumentElement.SelectSingleNode("Package").InnerText.Trim();
                if (new Version(version) > new Version(_currentVersion))
                {
                    newVersion = version;
                    Log(string.Format("Version {0} is offered at {1}", version, package));
                    return package;
                }
                Log(string.Format("No newer version than {0}", _currentVersion));
            }
            catch (Exception e)
            {
                Log("Reading the update description failed: " + e.Message);
            }
            return "";
        }

        /// <summary>
        /// Downloads the package to the temporary folder, reporting progress. Returns false when
        /// there is no package, the download fails or it is cancelled.
        /// </summary>
        public bool DownloadPackage()
        {
            if (string.IsNullOrEmpty(_packageUri))
            {
                _packageUri = CheckForUpdate();
                if (string.IsNullOrEmpty(_packageUri))
                {
                    return false;
                }
            }

            Uri uri = new Uri(_packageUri);
            _packageFile = Path.Combine(Path.GetTempPath(), Path.GetFileName(uri.LocalPath));
            Log(string.Format("Downloading {0} to {1}", _packageUri, _packageFile));
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.DownloadProgressChanged += delegate(object sender, DownloadProgressChangedEventArgs e)
                    {
                        if (PercentChanged != null)
                        {
                            PercentChanged(e.ProgressPercentage);
                        }
                    };
                    _client = client;
                    client.DownloadFileTaskAsync(uri, _packageFile).Wait();
                }
                return true;
            }
            catch (AggregateException e)
            {
                Log("Downloading the package failed: " + e.InnerException.Message);
                return false;
            }
            finally
            {
                _client = null;
            }
        }

        /// <summary>
        /// Runs the downloaded installer.
        /// </summary>
        public void ExecNewPackage()
        {
            Log("Starting " + _packageFile);
            Process.Start(_packageFile);
        }

        /// <summary>
        /// Stops a running download; false when none is running.
        /// </summary>
        public bool CancelDownload()
        {
            WebClient client = _client;
            if (client != null && client.IsBusy)
            {
                client.CancelAsync();
                Log("Download cancelled");
                return true;
            }
            return false;
        }

        private static void Log(string message)
        {
            LogManager.Debug("CALLENIAUpdater: {0}", message);
        }
    }
}
