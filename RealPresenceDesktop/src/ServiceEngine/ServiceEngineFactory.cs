using System.Windows.Threading;

using RealPresenceDesktop.ServiceEngine.CMAIntergrationEngine;

namespace RealPresenceDesktop.ServiceEngine
{
    /// <summary>
    /// Hands out the engines over the one ServiceEngine, and the event dispatcher behind every
    /// dispatcher interface; the dispatcher is started when the factory is created.
    /// </summary>
    class ServiceEngineFactory
    {
        /// <summary>
        /// Created once by Instance and kept for the life of the process; nothing here resets it.
        /// </summary>
        private static ServiceEngineFactory _instance;
        private static readonly object _instanceLock = new object();

        private CallControlManager _callControlManager;
        private CallEngine _callEngine;
        private MediaEngine _mediaEngine;
        private LDAPEngine _ldapEngine;
        private LicenseManageEngine _licenseManageEngine;
        private CMAProvisionEngine _cmaProvisionEngine;

        /// <summary>
        /// Private, so the only way in is Instance. All six engines wrap the same
        /// ServiceEngine.Instance, so state set through one is seen by the others.
        /// </summary>
        private ServiceEngineFactory()
        {
            ServiceEngine engine = ServiceEngine.Instance;
            _callControlManager = new CallControlManager(engine);
            _callEngine = new CallEngine(engine);
            _mediaEngine = new MediaEngine(engine);
            _ldapEngine = new LDAPEngine(engine);
            _licenseManageEngine = new LicenseManageEngine(engine);
            _cmaProvisionEngine = new CMAProvisionEngine(engine);

            // Starting here, after the engines exist, means the dispatcher is already running when
            // any engine is first handed out. It starts once, because the constructor runs once.
            ServiceEngineEventDispatcher.Instance.Start();
        }

        /// <summary>
        /// The null check and the construction share one lock, so two threads racing on the first
        /// call still get one factory. Every call takes the lock, even after creation.
        /// </summary>
        public static ServiceEngineFactory Instance()
        {
            lock (_instanceLock)
            {
                if (_instance == null)
                {
                    _instance = new ServiceEngineFactory();
                }
            }
            return _instance;
        }

        /// <summary>
        /// Notifications and status changes are raised on this dispatcher's thread.
        /// </summary>
        public Dispatcher UIDispatcher
        {
            // Write-only, and forwarded to the shared dispatcher, so it applies to all six
            // dispatcher interfaces at once.
            set { ServiceEngineEventDispatcher.Instance.UIDispatcher = value; }
        }

        public ICallControlManager GetCallControlManager()
        {
            return _callControlManager;
        }

        /// <summary>
        /// Each Get…EventDispatcher returns the same ServiceEngineEventDispatcher.Instance under a
        /// different interface, so subscriptions made through any of them land on that one object.
        /// </summary>
        public ICallControlManagerEventDispatcher GetCallControlManagerEventDispatcher()
        {
            return ServiceEngineEventDispatcher.Instance;
        }

        public ICallEngine GetCallEngine()
        {
            return _callEngine;
        }

        public ICallEventDispatcher GetCallEventDispatcher()
        {
            return ServiceEngineEventDispatcher.Instance;
        }

        public IMediaEngine GetMediaEngine()
        {
            return _mediaEngine;
        }

        public IMediaEventDispatcher GetMediaEventDispatcher()
        {
            return ServiceEngineEventDispatcher.Instance;
        }

        public ILDAPEngine GetLDAPEngine()
        {
            return _ldapEngine;
        }

        public ILDAPEventDispatcher GetLDAPEventDispatcher()
        {
            return ServiceEngineEventDispatcher.Instance;
        }

        public ILicenseManageEngine GetLicenseManageEngine()
        {
            return _licenseManageEngine;
        }

        public ILicenseEventDispatcher GetLicenseEventDispatcher()
        {
            return ServiceEngineEventDispatcher.Instance;
        }

        public ICMAProvisionEngine GetCMAProvisionEngine()
        {
            return _cmaProvisionEngine;
        }

        public ICMAProvisionEventDispatcher GetCMAProvisionEventDispatcher()
        {
            return ServiceEngineEventDispatcher.Instance;
        }
    }
}
