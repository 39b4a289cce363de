/*
 * Chooses a localized licence error message from the shared licence status once, when the object
 * is built, and exposes it as a bindable property that raises change notification.
 */
using System.Text;

namespace RealPresenceDesktop.ViewModel.Licence
{
    class LicenceErrorViewModel : LicenceViewModelBase
    {
        private string errorReason;

        public LicenceErrorViewModel()
        {
            setErrorReason();
        }

        /// <summary>
        /// Status values 0, 2 and 4 share one message. Any value not listed here leaves ErrorReason
        /// unset, so it stays null.
        /// </summary>
        private void setErrorReason()
        {
            switch (LicenceViewModelBase.STATUS_FIELD)
            {
                case 0:
                case 2:
                case 4:
                    this.ErrorReason = Utilities.StringUtils.GetString("CALLENIA_LICENSE_WITHOUTLICENSE");
                    break;

                case 5:              //授权过期
                    this.ErrorReason = Utilities.StringUtils.GetString("CALLENIA_LICENSE_OUTOFDATE");
                    break;
            }
        }

        public string ErrorReason
        {
            get { return errorReason; }
            set
            {
                if (value != errorReason)
                {
                    errorReason = value;
                    OnPropertyChanged("ErrorReason");
                }
            }
        }

    }
}
