/*
 * Builds the trial panel's day text from the shared licence status and property, and hides the
 * activate button when the status is not 1.
 */
using RealPresenceDesktop.Utilities;
using System;
using System.Text;
using System.Windows;

namespace RealPresenceDesktop.ViewModel.Licence
{
    class LicenceTrialViewModel : LicenceViewModelBase
    {
        private Visibility activateBtnVisibility = Visibility.Visible;

        public Visibility ActivateBtnVisibility
        {
            get { return activateBtnVisibility; }
            set
            {
                if (value != this.activateBtnVisibility)
                {
                    activateBtnVisibility = value;
                    OnPropertyChanged("ActivateBtnVisibility");
                }
            }
        }

        public string RemainDays
        {
            get
            {
                if (LicenceViewModelBase.STATUS_FIELD == 1)
                {
                    return string.Format(StringUtils.GetString("CALLENIA_LICENSE_REMAINDAYS"), LicenceViewModelBase.PROPERTY_FIELD);
                }
                else
                {
                    // Setting visibility inside a getter means each read outside status 1 hides
                    // the button.
                    ActivateBtnVisibility = Visibility.Collapsed;

                    // Takes the text after the first '|', so x|30 gives 30. With no '|', IndexOf
                    // returns -1 and the whole string is parsed. A failed parse leaves day at 0.
                    string value = PROPERTY_FIELD.Substring(PROPERTY_FIELD.IndexOf('|') + 1);
                    int day;
                    Int32.TryParse(value, out day);
                    return string.Format(StringUtils.GetString("CALLENIA_LICENSE_EXPIREDAYS"), day);
                }
            }

        }

    }
}
