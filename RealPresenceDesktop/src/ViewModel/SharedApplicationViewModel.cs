using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Text;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.ViewModel
{
    /// <summary>
    /// One top-level application window offered for content sharing. IsSend marks the windows
    /// chosen to be shared.
    /// </summary>
    public class ApplicationInfo
    {
        private int _hwnd;
        private string _appName;
        private bool _isSend;

        public int HWND
        {
            get { return _hwnd; }
            set { _hwnd = value; }
        }

        public string AppName
        {
            get { return _appName; }
            set { _appName = value; }
        }

        public bool IsSend
        {
            get { return _isSend; }
            set { _isSend = value; }
        }
    }

    /// <summary>
    /// View model for the content sharing list: the monitors (numbered from 1) and the visible
    /// application windows that can be shared, and whether the first call session is sending
    /// content.
    /// </summary>
    public class SharedApplicationViewModel : ViewModelBase
    {
        private ObservableCollection<int> monitorList = new ObservableCollection<int>();
        private ObservableCollection<ApplicationInfo> appInfos = null;

        public SharedApplicationViewModel()
        {
            UpdateMonitorList();
            ModuleContext.Instance.MonitorInputsManager.MonitorInputsChanged += OnMonitorInputsChanged;
            UpdateApplicationList();
        }

        private void OnMonitorInputsChanged(object sender, EventArgs e)
        {
            UpdateMonitorList();
        }

        /// <summary>
        /// One entry per monitor input, numbered 1..n in the order of the monitor inputs.
        /// </summary>
        private void UpdateMonitorList()
        {
            ObservableCollection<int> monitors = new ObservableCollection<int>();
            XMLAPI.schema.Monitor[] inputs = ModuleContext.Instance.MonitorInputsManager.MonitorInputs;
            if (inputs != null)
            {
                for (int i = 1; i <= inputs.Length; i++)
                {
                    monitors.Add(i);
                }
            }
            MonitorList = monitors;
        }

        /// <summary>
        /// Lists the visible, titled, unowned top-level windows of other processes, in z-order.
        /// </summary>
        public void UpdateApplicationList()
        {
            LogManager.DebugMethodEnter();
            ObservableCollection<ApplicationInfo> apps = new ObservableCollection<ApplicationInfo>();
            int currentProcessId = Process.GetCurrentProcess().Id;
            NativeMethods.EnumWindows(delegate(IntPtr hwnd, IntPtr lParam)
            {
                if (NativeMethods.IsWindowVisible(hwnd) && NativeMethods.GetWindow(hwnd, NativeMethods.GW_OWNER) == IntPtr.Zero)
                {
                    int processId;
                    NativeMethods.GetWindowThreadProcessId(hwnd, out processId);
                    int length = NativeMethods.GetWindowTextLength(hwnd);
                    if (processId != currentProcessId && length > 0)
                    {
                        StringBuilder title = new StringBuilder(length + 1);
                        NativeMethods.GetWindowText(hwnd, title, title.Capacity);
                        apps.Add(new ApplicationInfo() { HWND = hwnd.ToInt32(), AppName = title.ToString() });
                    }
                }
                return true;
            }, IntPtr.Zero);
            AppInfos = apps;
            LogManager.DebugMethodExit();
        }

        /// <summary>
        /// Restores a minimized window first, then brings it to the foreground.
        /// </summary>
        public static void BringApplicationToFront(int hwnd)
        {
            IntPtr handle = new IntPtr(hwnd);
            if (NativeMethods.IsIconic(handle))
            {
                NativeMethods.ShowWindow(handle, NativeMethods.SW_RESTORE);
            }
            NativeMethods.SetForegroundWindow(handle);
        }

        public ObservableCollection<int> MonitorList
        {
            get { return monitorList; }
            set
            {
                monitorList = value;
                OnPropertyChanged("MonitorList");
            }
        }

        public ObservableCollection<ApplicationInfo> AppInfos
        {
            get { return appInfos; }
            set
            {
                if (appInfos != value)
                {
                    appInfos = value;
                    OnPropertyChanged("AppInfos");
                }
            }
        }

        /// <summary>
        /// Whether the first call session is sending content.
        /// </summary>
        public bool IsSendContent
        {
            get
            {
                return ModuleContext.Instance.CallManager.callSessions.Count > 0 &&
                    ModuleContext.Instance.CallManager.callSessions[0].mediaSession.IsSendingContent;
            }
        }

        /// <summary>
        /// A monitor and an application are shared over the same content channel, and both lists
        /// are locked while it is in use, so an application is being shared whenever content is
        /// being sent.
        /// </summary>
        public bool IsApplicationSharing
        {
            get { return IsSendContent; }
        }
    }
}
