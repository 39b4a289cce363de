using System;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.Model.CallHistory;
using RealPresenceDesktop.Model.CallStatistics;
using RealPresenceDesktop.Model.CMAIntegration;
using RealPresenceDesktop.Model.ErrorManager;
using RealPresenceDesktop.Model.LDAP;
using RealPresenceDesktop.Model.LicenseManage;
using RealPresenceDesktop.Model.MediaControl;
using RealPresenceDesktop.Model.Network;
using RealPresenceDesktop.Model.PlaceCallHelper;
using RealPresenceDesktop.Model.Preference;
using RealPresenceDesktop.Model.ServerConnectionManage;
using RealPresenceDesktop.Model.SoftwareUpdate;
using RealPresenceDesktop.Model.Startup;
using RealPresenceDesktop.ServiceEngine;

namespace RealPresenceDesktop.Tests
{
    /// <summary>
    /// The program's Model, built once per test run the way ModuleContext.Initialize builds it and
    /// started with the startup steps that need no WPF. Under Mono neither Initialize nor
    /// SQLiteDBProvider.Initialize can run (both go through Application.Current for the user's data
    /// folder), so a fresh temporary folder takes the place of that folder.
    /// Needs the engine stand-in of EngineFixture to be connected first.
    /// </summary>
    static class ProgramModel
    {
        private static readonly Lazy<string> _userPath = new Lazy<string>(Build);

        /// <summary>
        /// Builds and starts the Model on first use; returns the folder standing in for the user's
        /// data folder.
        /// </summary>
        public static string EnsureStarted()
        {
            return _userPath.Value;
        }

        private static string Build()
        {
            string userPath = Path.Combine(Path.GetTempPath(), "rpd-model-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(userPath);
            // xunit runs the tests in their own application domain, which is unloaded at the end.
            AppDomain.CurrentDomain.DomainUnload += (sender, args) => DeleteFolder(userPath);
            AppDomain.CurrentDomain.ProcessExit += (sender, args) => DeleteFolder(userPath);
            Initialize(userPath);
            Startup(userPath);
            PostStartup();
            return userPath;
        }

        /// <summary>
        /// ModuleContext.Initialize: the same constructors with the same arguments in the same order,
        /// each stored in the field Initialize stores it in. Only the lines that read
        /// Application.Current take the stand-in folder and the program's assembly name instead.
        /// </summary>
        private static void Initialize(string userPath)
        {
            MediaController.Instance();

            UserPreferenceManager userPreferenceManager = new UserPreferenceManager(DBManager.Instance.PreferenceDbAccessor);
            Set("_userPreferenceManager", userPreferenceManager);
            ServiceEngineFactory serviceEngineFactory = ServiceEngineFactory.Instance();
            Set("_serviceEngineFactory", serviceEngineFactory);

            Set("_cmaSigninAssistant", new CMASigninAssistant(userPreferenceManager.PreferenceRetriever));
            CMAProvisionManager cmaConnectionManager = new CMAProvisionManager(serviceEngineFactory.GetCMAProvisionEngine(), serviceEngineFactory.GetCMAProvisionEventDispatcher(), userPreferenceManager.PreferenceRetriever);
            Set("_cmaConnectionManager", cmaConnectionManager);

            LicenseManager licenseManager = new LicenseManager(serviceEngineFactory.GetLicenseManageEngine(), serviceEngineFactory.GetLicenseEventDispatcher());
            Set("_licenseManager", licenseManager);

            PreferenceInflux preferenceInflux = new PreferenceInflux(cmaConnectionManager.ProvisionDataRetriever, userPreferenceManager.PreferenceRetriever, cmaConnectionManager.CMAServerConnectionStatus, licenseManager);
            Set("_preferenceInflux", preferenceInflux);

            Set("_callManager", new CallManager(serviceEngineFactory.GetCallEventDispatcher(), serviceEngineFactory.GetMediaEventDispatcher(), serviceEngineFactory.GetCallEngine(), serviceEngineFactory.GetMediaEngine()));
            // SpecialFolderExtention.GetUserAppDataPath / GetApplicationName( Application.Current )
            Set("_userPath", userPath);
            Set("_appName", typeof(ModuleContext).Assembly.GetName().Name);
            Set("_callServerConnectionMonitor", new CallServerConnectionMonitor(Path.Combine(userPath, "ProvisionData.xml"), preferenceInflux.PreferenceInfluxRetriever));

            Set("_avInputOutputManager", new AVInputOutputManager(serviceEngineFactory.GetMediaEngine(), serviceEngineFactory.GetMediaEventDispatcher(), userPreferenceManager.PreferenceRetriever, userPreferenceManager.PreferenceStoreManager));
            Set("_placeCallAssistant", new PlaceCallAssistant(preferenceInflux.PreferenceInfluxRetriever));

            Set("_statisticsManager", new CallStatisticsManager(serviceEngineFactory.GetMediaEngine()));

            Set("_LDAPManager", new LDAPManager(serviceEngineFactory.GetLDAPEngine(), serviceEngineFactory.GetLDAPEventDispatcher(), serviceEngineFactory.GetCMAProvisionEventDispatcher()));
            Set("_errManager", new ErrorManager());

            Set("_networkMonitor", new NetworkMonitor(serviceEngineFactory.GetCallControlManagerEventDispatcher()));
            Set("_monitorInputsManager", new MonitorInputsManager(serviceEngineFactory.GetMediaEngine(), serviceEngineFactory.GetMediaEventDispatcher()));

            Set("_softupdaterManager", new SoftwareUpdateManager(serviceEngineFactory.GetCMAProvisionEngine(), serviceEngineFactory.GetCMAProvisionEventDispatcher()));
        }

        /// <summary>
        /// The database branch of StartupManager's startup pipeline (the engine branch is
        /// EngineFixture's): database, preferences from it, their validation, the default provision
        /// data and the influx, in that order.
        /// </summary>
        private static void Startup(string userPath)
        {
            // The startup folder step (TemporaryCheckFolderExist) copies the shipped
            // ProvisionData.xml into the user's folder.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProvisionData.xml"), Path.Combine(userPath, "ProvisionData.xml"), true);

            InitializeDatabase(Path.Combine(userPath, "CALLENIA.s3db"), 2);
            Check(ModuleContext.Instance.InitPreferenceFromDB(), "InitPreferenceFromDB");
            Check((bool)typeof(StartupManager).GetMethod("ValidateUserPreference", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(StartupManager.Instance(), null), "ValidateUserPreference");
            Check(ModuleContext.Instance.CMAConnectionManager.InitialDefaultProvisionData(), "InitialDefaultProvisionData");
            Check(ModuleContext.Instance.PreferenceInflux.Init(), "PreferenceInflux.Init");
        }

        /// <summary>
        /// DBManager.Initialize with SQLiteDBProvider.Initialize's file set-up for a new database
        /// (EnsureDBFileExists: create the file stamped with the version; then the lock) at the
        /// given path instead of the one GetDatabaseFullPath takes from Application.Current.
        /// </summary>
        private static void InitializeDatabase(string dbFilePath, long dbVersion)
        {
            SetProviderProperty("DBFilePath", dbFilePath);
            SetProviderProperty("DBBackupFilePath", string.Format("{0}.bak", dbFilePath));
            SQLiteConnection.CreateFile(dbFilePath);
            typeof(SQLiteDBProvider).GetMethod("SetDBVersion", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { dbVersion });
            SetProviderProperty("Lock", new SqliteLock(SQLiteDBProvider.DBFilePath));

            ((DbAccessorForPreference)DBManager.Instance.PreferenceDbAccessor).Initialize();
            ((SQLiteCallHistoryTable)DBManager.Instance.CallHistoryTable).Initialize();
            ((SQLiteContactsTable)DBManager.Instance.ContactsTable).Initialize();
            SQLiteDBProvider.BackupOrRestoreDb();
        }

        /// <summary>
        /// StartupManager's post-startup pipeline as far as it runs here: sign-in at start (nothing
        /// is signed in before a user does), the call servers, the call history recorder, the
        /// network monitor and monitor inputs of the miscellaneous step, and the AV devices; then
        /// post-startup is marked done as StartupManager marks it. Left out: the licence step
        /// (ViewUtils, a view; without it the licence stays LICENSE_NONE, which is also what the
        /// stand-in reports) and the auto-start check (the registry).
        /// </summary>
        private static void PostStartup()
        {
            Check(ModuleContext.Instance.InitCMAConnection(), "InitCMAConnection");
            Check(ModuleContext.Instance.CallServerConnectionMonitor.InitCallServerConnection(), "InitCallServerConnection");
            CallHistoryManager.Instance.StartCallHistoryRecorder();
            Check(ModuleContext.Instance.InitNetworkMonitor(), "InitNetworkMonitor");
            Check(ModuleContext.Instance.InitMonitorInputs(), "InitMonitorInputs");
            Check(ModuleContext.Instance.AVInputOutputManager.Initialize(), "AVInputOutputManager.Initialize");
            StartupManager.Instance().PostStartupStatus = StartupStatus.Success;
        }

        private static void DeleteFolder(string path)
        {
            try
            {
                Directory.Delete(path, true);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        private static void Set(string field, object value)
        {
            FieldInfo info = typeof(ModuleContext).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (info == null)
            {
                throw new MissingFieldException("ModuleContext", field);
            }
            info.SetValue(ModuleContext.Instance, value);
        }

        private static void SetProviderProperty(string name, object value)
        {
            typeof(SQLiteDBProvider).GetProperty(name, BindingFlags.Static | BindingFlags.Public).SetValue(null, value);
        }

        private static void Check(bool result, string step)
        {
            if (!result)
            {
                throw new InvalidOperationException("Startup step failed: " + step);
            }
        }
    }
}
