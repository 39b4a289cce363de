/*
 * Holds one shared instance that creates and wires the application's model managers on top of the
 * service engine factory and exposes them to the rest of the program. Initialize builds them in
 * dependency order: the user preference manager first, then CMA sign-in and provisioning, the
 * license manager, and the preference influx that combines their data. After that come the call,
 * AV, statistics, LDAP, network, monitor and update modules, which take engines and event
 * dispatchers from the factory. Accessors mostly return these objects, and a few Init methods
 * forward to them so start-up pipeline stages can call them.
 */
using System.Linq;
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.ServiceEngine;
using RealPresenceDesktop.Model.Preference;
using RealPresenceDesktop.Model.ServerConnectionManage;
using RealPresenceDesktop.Model.PlaceCallHelper;
using RealPresenceDesktop.Model.MediaControl;
using System.Windows;
using RealPresenceDesktop.Utilities;
using System.IO;
using RealPresenceDesktop.Model.CMAIntegration;
using RealPresenceDesktop.Model.CallStatistics;
using RealPresenceDesktop.Model.ErrorManager;
using RealPresenceDesktop.Model.LDAP;
using System.Windows.Threading;
using RealPresenceDesktop.Model.Startup;
using RealPresenceDesktop.Model.Network;
using RealPresenceDesktop.Model.LicenseManage;
using RealPresenceDesktop.Model.SoftwareUpdate;


namespace RealPresenceDesktop
{
     /// <summary>
    /// To contain all the application model modules, and provide all required dependencies
    /// for the instances, and let the instances to communicate with each other. 
    /// In Model we have two modules: 
    /// 1. ServiceEngine: Handle all XML moving and received from or to Service Engine 
    /// 2. Model: include policy, execuation and include each function
    /// ModuleContext High-Level interface: CreateModelInstance, Initialize Model and ServiceEngine
    ///    Set UIDispatcher, So that ModulContext can initialize correct ServiceEngie
    /// </summary>
    public class ModuleContext
    {
        /// <summary>
        /// Initialized with the type, while the private constructor does nothing, so all wiring
        /// waits for Initialize.
        /// </summary>
        private static readonly ModuleContext _instance = new ModuleContext();

        public static ModuleContext Instance
        {
            get
            {
                return _instance;
            }
        }

        #region Private Member

        private ServiceEngineFactory _serviceEngineFactory;             // serviceengine factory
        private CallManager _callManager;                               // call manager. provide call apis
        private CallServerConnectionMonitor _callServerConnectionMonitor;
        private PlaceCallAssistant _placeCallAssistant;
        private UserPreferenceManager _userPreferenceManager;           // user preference manager, Read & Write the preference data storage
        /// <summary>
        /// Public field backing the AVInputOutputManager and AvailableAvInputOutputRetriever
        /// properties; all three reach the same object.
        /// </summary>
        public AVInputOutputManager _avInputOutputManager;
        private string _userPath;                                       // Save user path for saving user setting about monitor setting
        private string _appName;
        private CMASigninAssistant _cmaSigninAssistant;
        private CMAProvisionManager _cmaConnectionManager;
        public PreferenceInflux _preferenceInflux;
        private ICallStatisticsManager _statisticsManager;
        private LDAPManager _LDAPManager;
        private ErrorManager _errManager;
        private NetworkMonitor _networkMonitor;
        private MonitorInputsManager _monitorInputsManager;
        private LicenseManager _licenseManager;
        private SoftwareUpdateManager _softupdaterManager;

        #endregion

        private Dispatcher _uiDispatcher;
        public Dispatcher UIDispatcher
        {
            get
            {
                return _uiDispatcher;
            }
            set
            {
                // The dispatcher is forwarded to the factory only if it already exists. Initialize
                // does not forward it, so a value set before Initialize stays here and never
                // reaches the factory.
                if ( _uiDispatcher != value )
                {
                    _uiDispatcher = value;
                    if ( _serviceEngineFactory != null ) _serviceEngineFactory.UIDispatcher = _uiDispatcher;
                }
            }
        }

		/// <summary>
		/// Written by StartupManager's PostStartupStatus setter on each change, so it tracks the
		/// post-startup phase.
		/// </summary>
		private RealPresenceDesktop.Model.Startup.StartupStatus mPostStartupStatus = RealPresenceDesktop.Model.Startup.StartupStatus.Unstart;
		public RealPresenceDesktop.Model.Startup.StartupStatus PostStartupStatus
		{
			get { return mPostStartupStatus; }
			set { mPostStartupStatus = value; }
		}

        private int mInstanceID;

        public int InstanceID
        {
            get { return mInstanceID; }
            set { mInstanceID = value; }
        }

        private bool mIsCGInstance;

        public bool IsCGInstance
        {
            get { return mIsCGInstance; }
            set { mIsCGInstance = value; }
        }

        

        /// <summary>
        /// Must run before StartupManager builds its pipelines, whose stages bind to these members.
        /// Calling it again replaces every manager with new instances, while references already
        /// handed out keep the old ones.
        /// </summary>
        public void Initialize()
        {
            // Create Instance for all dependency instances
            MediaController.Instance();
            
            // Only the DB accessor is taken here; the startup pipeline later initialises the
            // database and then calls InitPreferenceFromDB to load through this manager.
            _userPreferenceManager = new UserPreferenceManager(DBManager.Instance.PreferenceDbAccessor);
            _serviceEngineFactory = ServiceEngineFactory.Instance();

            _cmaSigninAssistant = new CMASigninAssistant( _userPreferenceManager.PreferenceRetriever );
            _cmaConnectionManager = new CMAProvisionManager( _serviceEngineFactory.GetCMAProvisionEngine(), _serviceEngineFactory.GetCMAProvisionEventDispatcher(), _userPreferenceManager.PreferenceRetriever );
            
            _licenseManager = new LicenseManager( _serviceEngineFactory.GetLicenseManageEngine(), _serviceEngineFactory.GetLicenseEventDispatcher() );

            // Depends on the provision manager, the preference retriever and the license manager,
            // so those three must be built above it.
            _preferenceInflux = new PreferenceInflux( _cmaConnectionManager.ProvisionDataRetriever, _userPreferenceManager.PreferenceRetriever, _cmaConnectionManager.CMAServerConnectionStatus, _licenseManager );
            
            _callManager = new CallManager(_serviceEngineFactory.GetCallEventDispatcher(), _serviceEngineFactory.GetMediaEventDispatcher(), _serviceEngineFactory.GetCallEngine(), _serviceEngineFactory.GetMediaEngine());
            _userPath = SpecialFolderExtention.GetUserAppDataPath( Application.Current );
            _appName = SpecialFolderExtention.GetApplicationName( Application.Current );
            // Points at the same ProvisionData.xml that StartupManager copies into the user
            // folder, and reads settings through the influx retriever built just above.
            _callServerConnectionMonitor = new CallServerConnectionMonitor( Path.Combine( SpecialFolderExtention.GetUserAppDataPath( Application.Current ), "ProvisionData.xml" ), _preferenceInflux.PreferenceInfluxRetriever );
            
            _avInputOutputManager = new AVInputOutputManager(_serviceEngineFactory.GetMediaEngine(), _serviceEngineFactory.GetMediaEventDispatcher(), _userPreferenceManager.PreferenceRetriever, _userPreferenceManager.PreferenceStoreManager);
            _placeCallAssistant = new PlaceCallAssistant( _preferenceInflux.PreferenceInfluxRetriever );
            
            _statisticsManager = new CallStatisticsManager( _serviceEngineFactory.GetMediaEngine() );
            
            _LDAPManager = new LDAPManager( _serviceEngineFactory.GetLDAPEngine(), _serviceEngineFactory.GetLDAPEventDispatcher(), _serviceEngineFactory.GetCMAProvisionEventDispatcher() );
            _errManager = new ErrorManager();
			
			_networkMonitor = new NetworkMonitor( _serviceEngineFactory.GetCallControlManagerEventDispatcher() );
			_monitorInputsManager = new MonitorInputsManager( _serviceEngineFactory.GetMediaEngine(), _serviceEngineFactory.GetMediaEventDispatcher() );

            _softupdaterManager = new SoftwareUpdateManager( _serviceEngineFactory.GetCMAProvisionEngine(), _serviceEngineFactory.GetCMAProvisionEventDispatcher() );
        }
		#region private Method

		private ModuleContext()
        {
            // Constructor
        }
		#endregion
        #region public Method
        /// <summary>
        /// Initialize user preference manager
        /// </summary>
        /// <returns></returns>
        public bool InitPreferenceFromDB()
        {         
            // Used as a startup stage action, so its bool becomes the stage result.
            return _userPreferenceManager.Init();
        }

        public ICallManager CallManager
        {
            get
            {
                return _callManager;
            }
        }

        public CallServerConnectionMonitor CallServerConnectionMonitor
        {
            get
            {
                return _callServerConnectionMonitor;
            }
        }

        public AVInputOutputManager AVInputOutputManager
        {
            get
            {
                return _avInputOutputManager;
            }
        }

        public IPlaceCallAssistant PlaceCallAssistant
        {
            get
            {
                return _placeCallAssistant;
            }
        }

        /// <summary>
        /// Reads through _userPreferenceManager, so before Initialize this throws a
        /// NullReferenceException instead of returning null; UserPrefereneStoreManager and
        /// PreferenceInfluxRetriever behave the same way.
        /// </summary>
        public ISettingRetriever UserPreferenceRetriever
        {
            get
            {
                return _userPreferenceManager.PreferenceRetriever;
            }
        }
        public IPreferenceStoreManager UserPrefereneStoreManager
        {
            get
            {
                return _userPreferenceManager.PreferenceStoreManager;
            }
        }
        public CMAProvisionManager CMAConnectionManager
        {
            get
            {
                return _cmaConnectionManager;
            }
        }
        public PreferenceInflux PreferenceInflux
        {
            get
            {
                return _preferenceInflux;
            }
        }
        public ISettingRetriever PreferenceInfluxRetriever
        {
            get
            {
                return _preferenceInflux.PreferenceInfluxRetriever;
            }
        }

        public string UserPath
        {
            get
            {
                return _userPath;
            }
        }

        public string ApplicationName
        {
            get
            {
                return _appName;
            }
        }

        public ICallStatisticsManager StatisticsManager
        {
            get
            {
                return _statisticsManager;
            }
        }
        
        public ILDAPManager LDAPManager
        {
            get { return _LDAPManager; }
        }

        /// <summary>
        /// Returns the same object as AVInputOutputManager, exposed through the narrower retriever
        /// interface.
        /// </summary>
        public IAvailableAvInputOutputRetriever AvailableAvInputOutputRetriever
        {
            get
            {
                return _avInputOutputManager;
            }
        }

        public IErrorManager ErrorManager
        {
            get
            {
                return _errManager;
            }
        }

        public ICMASigninAssistant CmaSigninAssistant
        {
            get
            {
                return _cmaSigninAssistant;
            }
        }

        /// <summary>
        /// Post-startup stage action; the matching undo is CMAConnectionManager.Stop, not a method
        /// of this class.
        /// </summary>
        public bool InitCMAConnection()
        {
            return _cmaSigninAssistant.InitCMAServerConnection();
        }

		public INetworkMonitor  NetworkMonitor
		{
			get
			{
				return _networkMonitor;
			}
		}

  
		/// <summary>
		/// Called from StartupManager's MiscellaneousStartupActions, which does not check the
		/// returned bool; the same holds for InitMonitorInputs.
		/// </summary>
		public bool InitNetworkMonitor()
		{
			return _networkMonitor.Init();
		}

		public IAvailabeMonitorInputs  MonitorInputsManager 
		{
			get
			{
				return _monitorInputsManager ;
			}
		}
		public bool InitMonitorInputs()
		{
			return _monitorInputsManager.Initialize();
		}

        public ILicenseManager LicenseManager
        {
            get
            {
                return _licenseManager;
            }
        }

        public SoftwareUpdateManager SoftUpdateManager
        {
            get { return _softupdaterManager; }
        }
        #endregion
    }
}
