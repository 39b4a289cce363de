/*
 * Wraps the licence engine: it starts the licence module, activates with a licence and key code,
 * and imports both from a tab-separated file. The activation state lives in Status, whose setter
 * raises ActiveStatusChanged only on a real change. StartLicenseModule sets Status from the
 * engine's reply on the UI thread, and a successful DoActive sets it to activated. Trial
 * notifications from the event dispatcher are passed on to this object's own listeners.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.ServiceEngine;
using RealPresenceDesktop.XMLAPI.schema;
using System.Windows;

namespace RealPresenceDesktop.Model.LicenseManage
{
    class LicenseManager : ILicenseManager
    {
        private const string _softwareVersion = "2.0.0";

        private ILicenseManageEngine _engine;
        private ILicenseEventDispatcher _eventDispatcher;

        private ActiveStatus _activeStatus = ActiveStatus.LICENSE_NONE;

        /// <summary>
        /// Matches one line: a licence made of a 4 or 5 character group and three 4 character
        /// groups, then a tab, then a key code of five 4 character groups. Only uppercase letters
        /// and digits pass.
        /// </summary>
        private Regex _licenseFilePattern1 = new Regex(@"^[A-Z0-9]{4,5}\-[A-Z0-9]{4}\-[A-Z0-9]{4}\-[A-Z0-9]{4}\t[A-Z0-9]{4}\-[A-Z0-9]{4}\-[A-Z0-9]{4}\-[A-Z0-9]{4}\-[A-Z0-9]{4}$");
        /// <summary>
        /// Matches three tab-separated fields: a licence, a second value of the same shape, then
        /// the key code. ImportLicenseFile does not use the middle field.
        /// </summary>
        private Regex _licenseFilePattern2 = new Regex(@"^[A-Z0-9]{4,5}\-[A-Z0-9]{4}\-[A-Z0-9]{4}\-[A-Z0-9]{4}\t[A-Z0-9]{4,5}\-[A-Z0-9]{4}\-[A-Z0-9]{4}\-[A-Z0-9]{4}\t[A-Z0-9]{4}\-[A-Z0-9]{4}\-[A-Z0-9]{4}\-[A-Z0-9]{4}\-[A-Z0-9]{4}$");

        public LicenseManager(ILicenseManageEngine engine, ILicenseEventDispatcher eventDispatcher)
        {
            _engine = engine;
            _eventDispatcher = eventDispatcher;
            // From construction on, every trial notification from the dispatcher reaches
            // OnTrialNotification.
            _eventDispatcher.TrialNotificationEvent += OnTrialNotification;
        }

        public event EventHandler<TrialNotificationEventArgs> TrialNotificationEvent;
        public event EventHandler ActiveStatusChanged;

        public ActiveStatus Status
        {
            get
            {
                return _activeStatus;
            }
            set
            {
                if (_activeStatus != value)
                {
                    _activeStatus = value;
                    if (ActiveStatusChanged != null)
                    {
                        ActiveStatusChanged(this, null);
                    }
                }
            }
        }

        public LicenseStatus StartLicenseModule()
        {
            DateTime DT = DateTime.Now;
            LogManager.Debug("Performance detect------StartLicenseModule enter: " + DT.ToString("HH:mm:ss.fff"));
            LicenseStatus ret = _engine.StartLicenseModule();
         
            // The status is set later on the UI thread, so handlers run there and Status may
            // still hold the old value when this method returns.
            ModuleContext.Instance.UIDispatcher.BeginInvoke(new Action(
                () => Status = (ActiveStatus)ret.status
                ));
          
            DT = DateTime.Now;
            LogManager.Debug("Performance detect------StartLicenseModule exit: " + DT.ToString("HH:mm:ss.fff"));

            return ret;
        }

        public ActiveSoftwareResult DoActive(string license, string keycode)
        {
            // The engine's integer is cast straight to the enum, so 0 is Failure and 1 is Success.
            // Only Success changes Status, so a failure leaves the earlier status in place.
            ActiveSoftwareResult result = (ActiveSoftwareResult)_engine.DoActive(license, keycode, _softwareVersion);
            if (result == ActiveSoftwareResult.Success)
            {
                Status = ActiveStatus.LICENSE_ACTIVATED;
            }

            return result;
        }

        public ActiveSoftwareResult ImportLicenseFile(string filePathName)
        {
            // File.ReadAllText throws if the file cannot be read, and the exception is not caught
            // here.
            string text = File.ReadAllText(filePathName);

            int ret = CheckLicenseFilePattern(text);

            // Example: the text AAAAA-BBBB-CCCC-DDDD, a tab, then EEEE-FFFF-GGGG-HHHH-JJJJ matches
            // the first pattern, so part 0 is the licence and part 1 is the key code. For the
            // three-field form, the key code is part 2.
            if (1 == ret)
            {
                string license = text.Split('\t')[0];
                string keyCode = text.Split('\t')[1];

                return DoActive(license, keyCode);
            }
            else if (2 == ret)
            {
                string license = text.Split('\t')[0];
                string keyCode = text.Split('\t')[2];

                return DoActive(license, keyCode);
            }
            else
            {
                // Text that matches neither pattern never reaches the engine, and Status is
                // unchanged.
                return ActiveSoftwareResult.ErrorFormat;
            }
        }

        //Check license file format..
        private int CheckLicenseFilePattern(string fileContent)
        {
            if (_licenseFilePattern1.IsMatch(fileContent))
            {
                return 1;
            }
            else if (_licenseFilePattern2.IsMatch(fileContent))
            {
                return 2;
            }

            return 0;
        }

        private void OnTrialNotification(object sender, TrialNotificationEventArgs args)
        {
            if (TrialNotificationEvent != null)
            {
                TrialNotificationEvent(this, args);
            }
        }
    }
}
