/*
 * Runs the application's start-up in two phases, each built as a pipeline of named stages. Startup
 * first checks the user data folder. It then runs two sequential chains in parallel: one loads the
 * port map and starts logging and the service engine, the other sets up the database, preferences
 * and provision data. PostStartup connects to the CMA and call servers, starts the call history
 * recorder and monitors, and brings up the license module and AV devices. Stage messages are
 * logged and re-raised as ProgressChanged, and start-up errors land in LastError, while ShutDown
 * undoes the post-startup pipeline before the startup one.
 */
using System;
using System.Text;
using RealPresenceDesktop.Model.PipelineAction;
using RealPresenceDesktop.ServiceEngine;
using RealPresenceDesktop.Model.Preference;
using System.Windows;
using System.Security.Principal;
using System.IO;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.Model.CMAIntegration;
using RealPresenceDesktop.Model.MediaControl;
using RealPresenceDesktop.Model.CallHistory;
using RealPresenceDesktop.Model.ServerConnectionManage;
using System.ComponentModel;

namespace RealPresenceDesktop.Model.Startup
{
	/// <summary>To monitor startup process
	/// </summary>
	public class StartupManager
	{
		#region Member Variables

		/// <summary>
		/// Created when the type is first used; Instance() hands out this one object, so status and
		/// pipelines are shared by every caller.
		/// </summary>
		private static readonly StartupManager _instance = new StartupManager();
		/// <summary>
		/// Startup writes this field directly rather than through Status, so running Startup does
		/// not raise StartupStatusChanged; only assignments through the Status property do.
		/// </summary>
		private StartupStatus _status = StartupStatus.Unstart;  
        private StartupStatus _postStartupStatus = StartupStatus.Unstart;

        /// <summary>
        /// Kept so ShutDown can undo the stages; each stays null until Startup or PostStartup
        /// builds it, which is why ShutDown checks for null.
        /// </summary>
        private IPipelineStage _startupPipeline;
        private IPipelineStage _postStartupPipeline;

		#endregion //Member Variables

        #region public Method
        /// <summary>
        /// Startup Status changed event
        /// </summary>
        public EventHandler StartupStatusChanged;

        /// <summary>
        /// Startup progress changed
        /// </summary>
        public EventHandler<ProgressChangedEventArgs> ProgressChanged;
        
		public StartupStatus Status
		{
			get
			{
				return _status;
			}
			set
			{
				// Assigning the current value again is ignored, so listeners hear only real
				// changes; they receive null event args.
				if ( _status != value )
				{
					_status = value;
					// notify delegate
					if ( StartupStatusChanged != null )
					{
						StartupStatusChanged( this, null );
					}
				}
			}
		}

        public event EventHandler OnStartupStatusChanged;


        public StartupStatus PostStartupStatus
        {
            get
            {
                return _postStartupStatus;
            }
            set
            {
                if (_postStartupStatus != value)
                {
                    _postStartupStatus = value;
                    // Every change is mirrored into ModuleContext.PostStartupStatus, so other
                    // modules can read the post-startup state without going through this class.
                    ModuleContext.Instance.PostStartupStatus = value;
                    // OnStartupStatusChanged fires only when the new value is Success, never for
                    // Startuping or Fail.
                    if (value == StartupStatus.Success)
                    {
                        if (OnStartupStatusChanged != null)
                        {
                            OnStartupStatusChanged(this, null);
                        }
                    }
                }
            }
        }
		private string mLastError;
		/// <summary>
		/// Set from the startup pipeline's error notifications only; the post-startup pipeline has
		/// no error handler attached, and neither phase clears it, so a message from an earlier run
		/// stays.
		/// </summary>
		public string LastError
		{
			get { return mLastError; }
			set { mLastError = value; }
		}

        public static StartupManager Instance()
        {
            return _instance;
        }

        /// <summary>
        /// A new pipeline is built on each call and replaces the stored one, so ShutDown only
        /// undoes the most recent run.
        /// </summary>
        public void Startup()
		{
			_status = StartupStatus.Startuping;

            // create start up pipeline
            _startupPipeline = CreateStartupPipeline();

            // The bool from Do only chooses between Success and Fail; any error text comes
            // separately through OnStartPipelineErrorNotification.
            if (_startupPipeline.Do())
			{
                _status = StartupStatus.Success;
			}
			else
			{
                _status = StartupStatus.Fail;
			}
		}

        /// <summary>
        /// Unlike Startup, this goes through the PostStartupStatus property, so each step is
        /// mirrored into ModuleContext and reaching Success raises OnStartupStatusChanged.
        /// </summary>
        public void PostStartup()
        {
            PostStartupStatus = StartupStatus.Startuping;

            // create post start up pipeline
            _postStartupPipeline = CreatePostStartupPipeline();

            if (_postStartupPipeline.Do())
            {
                PostStartupStatus = StartupStatus.Success;
            }
            else
            {
                PostStartupStatus = StartupStatus.Fail;
            }
        }


		/// <summary>
		/// Undoes in reverse of the run order, post-startup first. The stages registered with an
		/// undo action are the log server, the service engine, the CMA connection and the call
		/// server connection.
		/// </summary>
		public void ShutDown()
		{
            if (_postStartupPipeline != null)
            {
                _postStartupPipeline.Undo();
            }
            if (_startupPipeline != null)
            {
                _startupPipeline.Undo();
            }
		}
        #endregion //public Method
        #region private Method
        /// <summary>
        /// Always returns true, so this stage cannot fail through its result.
        /// </summary>
        private bool TempStartCallHistoryRecorder()
        {
            //Start Call History Recorder, Hack, Temporary
            CallHistoryManager.Instance.StartCallHistoryRecorder();
            return true;
        }

        private bool StartLogServer()
        {
            LogManager.Start();
            // The threshold is set right after Start, so DEBUG is in effect for the
            // LogManager.Debug progress lines written by later stages.
            LogManager.SetThreshold(LogManager.LEVEL.DEBUG);
            return true;
        }
        private void StopLogServer()
        {
            LogManager.Stop();
        }
        /// <summary>
        /// Loads the port map ahead of the log server and service engine in the same chain, and
        /// always reports success.
        /// </summary>
        private bool PortProbe()
        {
            NetworkUtil.LoadPortMap();
            return true;
        }
       
        /// <summary>
		/// Create a pipeline for startup.
		/// </summary>
		/// <returns></returns>
		private IPipelineStage CreateStartupPipeline()
		{
		    // Note! If pipeline is canceled and canceling transaction has started, if user closes application then
		    // we need to wait until pipeline completes undo.

			// create startup pipeline
			SequentialPipelineStage startupProgramPipeline = new SequentialPipelineStage(StringUtils.GetString("CALLENIA_STARTUP_LAUNCHRPD"));
     

            // Step3: validate preferece folders
            IPipelineStage stepCheckFolder = new RelayPipelineStage(StringUtils.GetString("CALLENIA_STARTUP_CHECKFOLDER"), new RelayPipelineStage.DoAction(TemporaryCheckFolderExist), null); 
            // This stage is added before the parallel block inside a sequential outer stage, so
            // the user folder and ProvisionData.xml are in place before either parallel chain
            // starts.
            startupProgramPipeline.AddSubStage(stepCheckFolder);

		    // Initialize all parellel task		
            ParallelPipelineStage parallelProgramPipeline = new ParallelPipelineStage(StringUtils.GetString("CALLENIA_STARTUP_PARALLELSP"));

            //Step1: port probe and start server
            SequentialPipelineStage sequentialProgramPipeline1 = new SequentialPipelineStage(StringUtils.GetString("CALLENIA_STARTUP_STARTUPP1"));

            // Chain 1 runs in order: port probe, then log server, then service engine.
            IPipelineStage stepPortProbe = new RelayPipelineStage(StringUtils.GetString("CALLENIA_STARTUP_PROBING"), new RelayPipelineStage.DoAction(PortProbe), null);
            sequentialProgramPipeline1.AddSubStage(stepPortProbe);
            
            // Start Log server            
            IPipelineStage startLogServerStep = new RelayPipelineStage(StringUtils.GetString("CALLENIA_STARTUP_LAUNCHLS"), new RelayPipelineStage.DoAction(StartLogServer), new RelayPipelineStage.UndoAction(StopLogServer));
            sequentialProgramPipeline1.AddSubStage(startLogServerStep);

            // Step2: boot up Service Engine
            IPipelineStage launchServiceEngineStep = new RelayPipelineStage(StringUtils.GetString("CALLENIA_STARTUP_LAUNCHSE"), new RelayPipelineStage.DoAction(ServiceEngineConnector.Instance.SyncStart), new RelayPipelineStage.UndoAction(ServiceEngineConnector.Instance.Stop));
            // The service engine's Stop is registered as the undo, which ShutDown reaches through
            // the pipeline's Undo.
            sequentialProgramPipeline1.AddSubStage(launchServiceEngineStep);



            //Step2: Sequence program pippline
            SequentialPipelineStage sequentialProgramPipeline2 = new SequentialPipelineStage(StringUtils.GetString("CALLENIA_STARTUP_STARTUPP2"));
            
            //Initialize database
            IPipelineStage stepInitializeDatabase = new RelayPipelineStage(StringUtils.GetString("CALLENIA_STARTUP_INITDBS"), new RelayPipelineStage.DoAction(DBManager.Instance.Initialize), null);
            // Chain 2 order matters: the database comes up before preferences are read from it,
            // preferences are loaded before they are validated, and provision defaults and the
            // preference influx follow.
            sequentialProgramPipeline2.AddSubStage(stepInitializeDatabase);

            //Initial userpreference
            IPipelineStage stepInitialPreferenceFromDB = new RelayPipelineStage(StringUtils.GetString("CALLENIA_STARTUP_INITPFD"), new RelayPipelineStage.DoAction(ModuleContext.Instance.InitPreferenceFromDB), null);
            sequentialProgramPipeline2.AddSubStage(stepInitialPreferenceFromDB);

            // Validate user preference
            IPipelineStage stepValidatePreference = new RelayPipelineStage(StringUtils.GetString("CALLENIA_STARTUP_VALIDUP"), new RelayPipelineStage.DoAction(ValidateUserPreference), null);
            sequentialProgramPipeline2.AddSubStage(stepValidatePreference);

            // Delegate targets such as CMAConnectionManager and PreferenceInflux are read when
            // this line runs, not when the stage runs, so ModuleContext.Initialize must already
            // have created them.
            IPipelineStage stepInitializeProvisionData = new RelayPipelineStage(StringUtils.GetString("CALLENIA_STARTUP_INITIALIZEDPD"), new RelayPipelineStage.DoAction(ModuleContext.Instance.CMAConnectionManager.InitialDefaultProvisionData), null);
            sequentialProgramPipeline2.AddSubStage(stepInitializeProvisionData);

            //Initialize Influx
            IPipelineStage stepInitializeInflux = new RelayPipelineStage(StringUtils.GetString("CALLENIA_STARTUP_INITIALIZEDPD"), new RelayPipelineStage.DoAction(ModuleContext.Instance.PreferenceInflux.Init), null);
            sequentialProgramPipeline2.AddSubStage(stepInitializeInflux);
            
            // Start these two sub stage parallel 
            parallelProgramPipeline.AddSubStage(sequentialProgramPipeline1);
            // The two chains are siblings in the parallel stage; nothing here orders chain 2's
            // database work against chain 1's service engine start.
            parallelProgramPipeline.AddSubStage(sequentialProgramPipeline2);

            // add carved pipeline to the outter one
            startupProgramPipeline.AddSubStage(parallelProgramPipeline);
            
            // Progress and error handlers are attached to the outer stage; error messages end up
            // in LastError.
            startupProgramPipeline.ActionNotification += new EventHandler<PipelineActionNotificationEventArgs>(OnStartPipelineNotification);
            startupProgramPipeline.ErrorNotification += new EventHandler<PipelineActionNotificationEventArgs>(OnStartPipelineErrorNotification);

			return startupProgramPipeline;
		}
        /// <summary>
        /// Builds a parallel stage of two sequential chains without an outer wrapper, so there is
        /// no folder check or other step before the chains.
        /// </summary>
        private IPipelineStage CreatePostStartupPipeline()
        {
            // Note! If pipeline is canceled and canceling transaction has started, if user closes application then
            // we need to wait until pipeline completes undo.

            // Initialize all parellel task		
            ParallelPipelineStage parallelProgramPipeline = new ParallelPipelineStage(StringUtils.GetString("CALLENIA_STARTUP_POSTSRPD"));


            //Step1: Sequence program pippline
            SequentialPipelineStage sequentialProgramPipeline1 = new SequentialPipelineStage(StringUtils.GetString("CALLENIA_STARTUP_INITIALIZESC"));

            // Chain 1 connects to the CMA first, then the call server, then runs the miscellaneous
            // actions; the first two carry the undo actions ShutDown relies on.
            IPipelineStage cmaLoginStep = new RelayPipelineStage(StringUtils.GetString("CALLENIA_STARTUP_LOGINCMAS"), new RelayPipelineStage.DoAction(ModuleContext.Instance.InitCMAConnection), new RelayPipelineStage.UndoAction(ModuleContext.Instance.CMAConnectionManager.Stop));
            sequentialProgramPipeline1.AddSubStage(cmaLoginStep);

            // Init call manager
            IPipelineStage initializeCallServerConnectionStep = new RelayPipelineStage(StringUtils.GetString("CALLENIA_STARTUP_CONNECTINGCS"), new RelayPipelineStage.DoAction(ModuleContext.Instance.CallServerConnectionMonitor.InitCallServerConnection), new RelayPipelineStage.UndoAction(ModuleContext.Instance.CallServerConnectionMonitor.FiniCallServerConnection));
            sequentialProgramPipeline1.AddSubStage(initializeCallServerConnectionStep);

            // Start Call History Recorder and monitors, here includes these steps: 
            // 1. Start Call History Recorder
            // 2. Initialize Network monitor
            // 3. Initialize Monitor Inputs
            // 4. Check auto start state
            IPipelineStage stepCallHistoryRecorderStarts = new RelayPipelineStage(StringUtils.GetString("CALLENIA_STARTUP_STARTINGCR"), new RelayPipelineStage.DoAction(MiscellaneousStartupActions), null);
			sequentialProgramPipeline1.AddSubStage(stepCallHistoryRecorderStarts);
			

			//Step2: license and init avinputoutput
			SequentialPipelineStage sequentialProgramPipeline2 = new SequentialPipelineStage(StringUtils.GetString("CALLENIA_STARTUP_CHECKINGLICENSE"));
			// Chain 2 starts the license module and then initialises AV input and output,
			// alongside chain 1.
			IPipelineStage waitLicenseInitFinishStep = new RelayPipelineStage(StringUtils.GetString("CALLENIA_STARTUP_CHECKINGLICENSE"), new RelayPipelineStage.DoAction(ViewUtils.StartLicenseModule), null);
			sequentialProgramPipeline2.AddSubStage(waitLicenseInitFinishStep);

			IPipelineStage initAvinputoutputStep = new RelayPipelineStage(StringUtils.GetString("CALLENIA_STARTUP_INITAVO"), new RelayPipelineStage.DoAction(ModuleContext.Instance.AVInputOutputManager.Initialize), null);
			sequentialProgramPipeline2.AddSubStage(initAvinputoutputStep);

            // add carved pipeline to the outter one
			parallelProgramPipeline.AddSubStage(sequentialProgramPipeline1);			
            parallelProgramPipeline.AddSubStage(sequentialProgramPipeline2);
           
            // Notification pipeline
            parallelProgramPipeline.ActionNotification += new EventHandler<PipelineActionNotificationEventArgs>(OnStartPipelineNotification);

            return parallelProgramPipeline;
        }
        /// <summary>
        /// notify start up progress
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnStartPipelineNotification(object sender, PipelineActionNotificationEventArgs args)
        {
			// Each stage message is logged at debug level and re-raised as progress with
			// percentage 0 and the message as user state, so listeners get text but no numeric
			// progress.
			LogManager.Debug(args.Message);
            if (ProgressChanged != null)
            {   

                ProgressChanged(this, new ProgressChangedEventArgs(0, args.Message));
            }
        }
        private void OnStartPipelineErrorNotification(object sender, PipelineActionNotificationEventArgs args)
        {
            LastError = args.Message;
        }

        private bool TemporaryCheckFolderExist()
        {
            // Check is user app exist
            string fullFolderName = SpecialFolderExtention.GetUserAppDataPath(Application.Current);
            // The folder is created only if a path came back and it does not exist yet.
            if (fullFolderName != String.Empty && !Directory.Exists(fullFolderName))
            {
                Directory.CreateDirectory(fullFolderName);
            }



            // With an empty folder path, Path.Combine yields just ProvisionData.xml, so the copy
            // is written relative to the current working directory.
            string appXml = Path.Combine(fullFolderName, "ProvisionData.xml");

            string appXmlCurrentdir = AppDomain.CurrentDomain.BaseDirectory;
            string appXmlPath = Path.Combine(appXmlCurrentdir, "ProvisionData.xml");
            // Overwrites any existing ProvisionData.xml on every start with the copy shipped in
            // the program's folder (an auto start runs in another working directory); a missing
            // source file throws here.
            File.Copy(appXmlPath, appXml, true);


            // Always true; a copy failure surfaces as an exception, not as a false result.
            return true;
        }
        /// <summary>
        /// Startup don not directly calllying
        /// </summary>
        /// <returns></returns>
        private bool MiscellaneousStartupActions()
        {
			// Any exception is logged and swallowed and the method still returns true, so this
			// stage never fails the post-startup pipeline; the steps after the one that threw are
			// skipped.
			try
			{
				TempStartCallHistoryRecorder();//Start Call History Recorder, Hack, Temporary
	            // The bool results of InitNetworkMonitor and InitMonitorInputs are not checked.
	            ModuleContext.Instance.InitNetworkMonitor();            
	            ModuleContext.Instance.InitMonitorInputs();
                AutoStartManager autostartManager = new AutoStartManager();
                autostartManager.CheckAutoStartState();
			}	
			catch (Exception e)
			{
				LogManager.Exception(e);
			}			
            return true;
        }

        private bool ValidateUserPreference()
        {
            // Get display name
			PreferenceItem pi = ModuleContext.Instance.UserPreferenceRetriever.GetPreferenceItem( PreferenceKey.H323_DISPLAYNAME );
			// A missing display name item is created empty and stored, so the check below always
			// has an item to fill.
			if ( pi == null )
			{
				pi = new PreferenceItem( PreferenceKey.H323_DISPLAYNAME, "" );
				ModuleContext.Instance.UserPrefereneStoreManager.AddPreferenceItem( pi );
			}

            if ( String.IsNullOrEmpty( pi.Value ) )
            {
                // Set User info        
                string windowsIdentity = WindowsIdentity.GetCurrent().Name;
                Int32 indexOfBackslash = windowsIdentity.IndexOf('\\');
                string user = windowsIdentity.Substring(indexOfBackslash + 1);
                pi.ChangeValueAndNotify( user, null );
            }

            // validate preference
            PreferenceValidator validator = new PreferenceValidator( ModuleContext.Instance.UserPreferenceRetriever, ModuleContext.Instance.UserPrefereneStoreManager, "RealPresenceDesktop.Model.Preference.PreferenceInitialValue.xml" );

            // Runs after the display name has been filled in, checking the preferences against the
            // initial-value definitions named in the constructor.
            validator.Validate();

            return true;
        }
        #endregion
    }
}
