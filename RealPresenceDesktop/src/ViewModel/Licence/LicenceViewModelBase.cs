using System;
using System.Windows.Input;
using System.Windows;
using RealPresenceDesktop.View;
using RealPresenceDesktop.ViewModel;
using RealPresenceDesktop.ViewCommands;
using RealPresenceDesktop.Model.LicenseManage;
using RealPresenceDesktop.View.Setting;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.ViewModel.Licence
{
    /// <summary>
    /// Base for licence notices. Behaviour depends on the static STATUS_FIELD, which is shared by
    /// every instance.
    /// </summary>
    public class LicenceViewModelBase : ViewModelBase
    {
        /// <summary>
        /// WPFWindow.
        /// </summary>
        public WPFWindow wpfWindow;

        /// <summary>
        /// LicenceManager.
        /// </summary>
        public ILicenseManager licenceMgr;

        public LicenceViewModelBase()
        {
            initParameter();
        }

        /// <summary>
        /// Init the class members.
        /// </summary>
        private void initParameter()
        {
            wpfWindow = Utilities.ViewUtils.WPFWindow();
            licenceMgr = ModuleContext.Instance.LicenseManager;
        }

        /// <summary>
        /// Bind the RelayCommand of the continue trial button. 
        /// </summary>
        public ICommand Continue_Command
        {
            // A new command object is created on each read.
            get
            {
                return new RelayCommand(param => this.doContinue());
            }
        }

        /// <summary>
        /// Bind the RelayCommand of the SignIn button. 
        /// </summary>
        public ICommand SignIn_Command
        {
            get
            {
                return new RelayCommand(param => this.doSignIn());
            }
        }

        /// <summary>
        /// according to the LICENSE STATUS to decide what to do.
        /// continue->Application shut down;continue-trial->waring window closed and trial subview closed.
        /// </summary>
        private void doContinue()
        {
            // These four statuses close the application. Any other status, including the initial
            // -100, only dismisses the notice.
            if (STATUS_FIELD == LicenseSTATUS.SYSTEM_USE_OUT || STATUS_FIELD == LicenseSTATUS.SYSTEM_VALIDATION_FAILURE
                || STATUS_FIELD == LicenseSTATUS.SYSTEM_OVER_THREE_DAYS_NO_SYNCHRONIZATION
                || STATUS_FIELD == LicenseSTATUS.SYSTEM_USE_OUT_BUT_HAS_VALIDATION_FAILURE)
                Application.Current.Shutdown();
            else
            {
                if (null != wpfWindow.licencePanel)
                {
                    wpfWindow.licencePanel.Visibility = Visibility.Hidden;
                }
                // Clearing the central panel removes the trial sub-view.
                wpfWindow.CentralPanel = null;
            }
        }

        /// <summary>
        /// signIn button RelayCommand handler.
        /// </summary>
        private void doSignIn()
        {
            if (null != wpfWindow.licencePanel)
            {
                wpfWindow.licencePanel.Visibility = Visibility.Hidden;
            }


            // Looks up the sign-in panel by its XAML name. A missing or differently typed element
            // throws here.
            SignInPanel signIn = (SignInPanel)ViewUtils.WPFWindow().FindName("signInView");
            signIn.showSignInDetailsView(false);
            signIn.showSignInViewAndDeactiveDialpad();
        }

        /// <summary>
        /// LICENSE-STATUS
        /// 
        /// SYSTEM_USE_OUT = 0
        /// SYSTEM_VALIDATION_FAILURE = 2
        /// SYSTEM_OVER_THREE_DAYS_NO_SYNCHRONIZATION = 4
        /// SYSTEM_USE_OUT_BUT_HAS_VALIDATION_FAILURE = 5
        /// </summary>
        public static int STATUS_FIELD = -100;

        public static String PROPERTY_FIELD = "";
    }
}
