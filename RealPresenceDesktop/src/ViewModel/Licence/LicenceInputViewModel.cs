/*
 * Backs the licence entry panel, where a user either picks a licence file or types a licence
 * number in four parts and an activation key in five. The nine typed parts live in one array,
 * which the two command predicates scan to decide whether Reset and Activate are enabled.
 * Activation calls the module's licence manager synchronously. It closes the panel on success and
 * otherwise shows an error message, which any later edit to the path or a part hides again. The
 * selected licence type is held as an enum member's name and compared as a string.
 */
using RealPresenceDesktop.Utilities;
using System;
using System.Windows.Input;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows;
using RealPresenceDesktop.Model.LicenseManage;

namespace RealPresenceDesktop.ViewModel.Licence
{
    /// <summary>
    /// 功能描述：输入授权
    /// </summary>
    public class LicenceInputViewModel : LicenceViewModelBase
    {
        private Visibility mActiveErrorMsgVisibility = Visibility.Hidden;
        /// <summary>
        /// Starts in key mode, so until the type changes, IsCanActive requires all nine key parts.
        /// </summary>
        private string mLicenceType = RealPresenceDesktop.Model.Preference.LicenceType.KEY.ToString();
        
        private string[] helpArray = new string[5] ;
        /// <summary>
        /// Slots 0 to 3 hold the licence number parts and slots 4 to 8 the activation key parts.
        /// Each slot is read and written only through its matching property.
        /// </summary>
        private string[] licenceKey = new string[9];
        private int mFontSize = 18;
        private int mTextBoxWidth = 70;
        private int mTextBoxHeigth = 30;

        #region  Create Command
        /// <summary>
        /// Each read builds a new RelayCommand whose can-execute test is IsCanReset.
        /// </summary>
        public ICommand Reset_Command
        {
            get
            {
                return new RelayCommand(
                    param => doReset(),
                    param => IsCanReset
                );
            }
        }

        public ICommand DoActive_Command
        {
            get
            {
                return new RelayCommand(
                    param => doActive(),
                    param => IsCanActive
                );
            }
        }

        /// <summary>
        /// Has no can-execute test, so browsing stays available in either mode.
        /// </summary>
        public ICommand SearchLicence_Command
        {
            get
            {
                return new RelayCommand(
                    param => searchLicence()
                );
            }
        }
        #endregion

        #region Private Command
        /// <summary>
        /// Clears through the properties rather than the array, so each field raises its own change
        /// notification and hides the error message. All nine parts end up as empty strings.
        /// </summary>
        private void doReset()
        {
            this.LicenceFilePath = "";

            string empty = string.Empty;
            this.LicenceNumber4 = empty = empty;
            this.LicenceNumber3 = empty = empty;
            this.LicenceNumber2 = empty = empty;
            this.LicenceNumber1 = empty;

            this.ActivationKey5 = empty = string.Empty;
            this.ActivationKey4 = empty = empty;
            this.ActivationKey3 = empty = empty;
            this.ActivationKey2 = empty = empty;
            this.ActivationKey1 = empty;

            
        }

        /// <summary>
        /// The cover image is shown before the licence call and collapsed after it whatever the
        /// result, since neither branch returns early.
        /// </summary>
        private void doActive()
        {
            wpfWindow.licencePanel.coverImage.Visibility = Visibility.Visible;

            // The licence manager comes from the shared module context rather than being held by
            // this view model.
            ILicenseManager licenseManager = ModuleContext.Instance.LicenseManager;
            ActiveSoftwareResult result;
            // File mode imports the chosen path. Every other type value takes the key path with
            // the joined number and key strings.
            if (SelectedLicenceType == RealPresenceDesktop.Model.Preference.LicenceType.FILE.ToString())
            {
                result = licenseManager.ImportLicenseFile(LicenceFilePath);
            }
            else 
            {
                result = licenseManager.DoActive(LicenceNumber, ActivationKey);
            }

            wpfWindow.licencePanel.coverImage.Visibility = Visibility.Collapsed;

            // The joined licence number is stored in ViewUtils whichever path ran. After a file
            // import it holds whatever the number fields contain, for example --- when they are
            // empty.
            if (result == ActiveSoftwareResult.Success)
            {
                ViewUtils.LicenseNumber = this.LicenceNumber;
                ViewUtils.WPFWindow().licencePanel.ClosePanel(true);
            }
            else
            {
                // The message stays visible until one of the input setters hides it.
                ActiveErrorMsgVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Only a confirmed dialog (ShowDialog returning true) replaces the path. Cancelling or
        /// closing leaves the previous path unchanged.
        /// </summary>
        private void searchLicence()
        {
            OpenFileDialog dialogCopyLogPath = new OpenFileDialog();
            dialogCopyLogPath.DefaultExt = ".txt";
            dialogCopyLogPath.Filter = "All Files (*.*)|*.*"; // Filter files by extension
            Nullable<bool> Result = dialogCopyLogPath.ShowDialog();

            string filename;
            if (Result == true)
            {
                filename = dialogCopyLogPath.FileName;
                this.LicenceFilePath = filename;
            }
        }
        #endregion

        #region Command Available

        /// <summary>
        /// Reset is offered as soon as there is anything to clear, a file path or any non-empty
        /// part, whichever mode is selected.
        /// </summary>
        private bool IsCanReset
        {
            get
            {
                if (!string.IsNullOrEmpty(this.LicenceFilePath))
                    return true;

                for (int i = 0; i < licenceKey.Length; i++)
                {
                    if (!string.IsNullOrEmpty(licenceKey[i]))
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// File mode needs only a path. Key mode needs all nine parts non-empty, so eight filled
        /// and one blank returns false. Any other type string disables activation.
        /// </summary>
        private bool IsCanActive
        {
            get
            {
                if (SelectedLicenceType == RealPresenceDesktop.Model.Preference.LicenceType.FILE.ToString())
                {
                    if (!string.IsNullOrEmpty(this.LicenceFilePath))
                        return true;
                    else
                        return false;
                }
                else if (SelectedLicenceType == RealPresenceDesktop.Model.Preference.LicenceType.KEY.ToString())
                {
                    for (int i = 0; i < licenceKey.Length; i++)
                    {
                        if (string.IsNullOrEmpty(licenceKey[i]))
                            return false;
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        #endregion

        #region Binding Property

        /// <summary>
        /// Compared against LicenceType enum member names, so a bound value that differs from those
        /// names leaves activation disabled.
        /// </summary>
        public string SelectedLicenceType { 
            get{ return mLicenceType;}
            set
            {
                if (value != mLicenceType)
                {
                    mLicenceType = value;
                    OnPropertyChanged("SelectedLicenceType");
                }
            }
        }

        public Visibility ActiveErrorMsgVisibility
        {
            get { return mActiveErrorMsgVisibility; }
            set
            {
                if (mActiveErrorMsgVisibility != value)
                {
                    mActiveErrorMsgVisibility = value;
                    OnPropertyChanged("ActiveErrorMsgVisibility");
                }
            }
        }

        /// <summary>
        /// Layout values for the key text boxes; the setters only raise change notification.
        /// </summary>
        public int MFontSize
        {
            get { return mFontSize; }
            set
            {
                if (mFontSize != value)
                {
                    mFontSize = value;
                    OnPropertyChanged("MFontSize");
                }
            }
        }

        public int MTextBoxWidth
        {
            get { return mTextBoxWidth; }
            set
            {
                if (mTextBoxWidth != value)
                {
                    mTextBoxWidth = value;
                    OnPropertyChanged("MTextBoxWidth");
                }
            }
        }

        public int MTextBoxHeigth
        {
            get { return mTextBoxHeigth; }
            set
            {
                if (mTextBoxHeigth != value)
                {
                    mTextBoxHeigth = value;
                    OnPropertyChanged("MTextBoxHeigth");
                }
            }
        }

        #endregion


        #region NumberGetSetMethods

        private string mLicenceFilePath;
        /// <summary>
        /// Changing the path hides the activation error, as every part setter below does, so a
        /// failure message from an earlier attempt disappears once the input changes.
        /// </summary>
        public string LicenceFilePath
        {
            get { return mLicenceFilePath; }
            set
            {
                if (mLicenceFilePath != value)
                {
                    mLicenceFilePath = value;
                    OnPropertyChanged("LicenceFilePath");
                    ActiveErrorMsgVisibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Joins the four parts with hyphens, so AB, CD, EF, GH gives AB-CD-EF-GH. Null parts
        /// concatenate as empty, so untouched fields give ---.
        /// </summary>
        public string LicenceNumber
        {
            get { return LicenceNumber1 + "-" + LicenceNumber2 + "-" + LicenceNumber3 + "-" + LicenceNumber4; }
        }
        /// <summary>
        /// Because of the change check against the slot, re-entering the same text raises no
        /// notification and leaves the error message as it is.
        /// </summary>
        public string LicenceNumber1
        {
            get { return licenceKey[0]; }
            set
            {
                if (licenceKey[0] != value)
                {
                    licenceKey[0] = value;
                    OnPropertyChanged("LicenceNumber1");
                    ActiveErrorMsgVisibility = Visibility.Hidden;
                }
            }
        }
        public string LicenceNumber2
        {
            get { return licenceKey[1]; }
            set
            {
                if (licenceKey[1] != value)
                {
                    licenceKey[1] = value;
                    OnPropertyChanged("LicenceNumber2");
                    ActiveErrorMsgVisibility = Visibility.Hidden;
                }
            }
        }
        public string LicenceNumber3
        {
            get { return licenceKey[2]; }
            set
            {
                if (licenceKey[2] != value)
                {
                    licenceKey[2] = value;
                    OnPropertyChanged("LicenceNumber3");
                    ActiveErrorMsgVisibility = Visibility.Hidden;
                }
            }
        }
        public string LicenceNumber4
        {
            get { return licenceKey[3]; }
            set
            {
                if (licenceKey[3] != value)
                {
                    licenceKey[3] = value;
                    OnPropertyChanged("LicenceNumber4");
                    ActiveErrorMsgVisibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Joins slots 4 to 8 into five hyphen-separated groups, so A, B, C, D, E gives A-B-C-D-E.
        /// </summary>
        public string ActivationKey
        {
            get { return ActivationKey1 + "-" + ActivationKey2 + "-" + ActivationKey3 + "-" + ActivationKey4 + "-" + ActivationKey5; }
        }
        public string ActivationKey1
        {
            get { return licenceKey[4]; }
            set
            {
                if (licenceKey[4] != value)
                {
                    licenceKey[4] = value;
                    OnPropertyChanged("ActivationKey1");
                    ActiveErrorMsgVisibility = Visibility.Hidden;
                }
            }
        }
        public string ActivationKey2
        {
            get { return licenceKey[5]; }
            set
            {
                if (licenceKey[5] != value)
                {
                    licenceKey[5] = value;
                    OnPropertyChanged("ActivationKey2");
                    ActiveErrorMsgVisibility = Visibility.Hidden;
                }
            }
        }
        public string ActivationKey3
        {
            get { return licenceKey[6]; }
            set
            {
                if (licenceKey[6] != value)
                {
                    licenceKey[6] = value;
                    OnPropertyChanged("ActivationKey3");
                    ActiveErrorMsgVisibility = Visibility.Hidden;
                }
            }
        }
        public string ActivationKey4
        {
            get { return licenceKey[7]; }
            set
            {
                if (licenceKey[7] != value)
                {
                    licenceKey[7] = value;
                    OnPropertyChanged("ActivationKey4");
                    ActiveErrorMsgVisibility = Visibility.Hidden;
                }
            }
        }
        /// <summary>
        /// Last activation slot. In key mode, IsCanActive needs this one and the other eight
        /// filled.
        /// </summary>
        public string ActivationKey5
        {
            get { return licenceKey[8]; }
            set
            {
                if (licenceKey[8] != value)
                {
                    licenceKey[8] = value;
                    OnPropertyChanged("ActivationKey5");
                    ActiveErrorMsgVisibility = Visibility.Hidden;
                }
            }
        }
        #endregion

    }
}
