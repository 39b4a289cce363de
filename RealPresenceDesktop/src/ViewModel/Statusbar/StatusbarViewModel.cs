namespace RealPresenceDesktop.ViewModel.Statusbar
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Threading;

    using RealPresenceDesktop;
    using RealPresenceDesktop.Model.Preference;
    using RealPresenceDesktop.Utilities;
    using RealPresenceDesktop.ViewModel;
    using System.Threading;
    using System.Net.NetworkInformation;

    /// <summary>
    /// Represents the ViewModel for the statusbar.
    /// </summary>
    public class StatusbarViewModel : CallSessionViewModelBase
    {
        #region PrivateMembers
        /// <summary>
        /// Image indices start at 0; the view is expected to map each index to an image.
        /// </summary>
        private int leftButtonImageIndex = 0;
        private int rightButtonImageIndex = 0;
        private int indicatorImageIndex = 0;
        private Visibility activityIndicatorVisibility = Visibility.Collapsed;
        private DateTime _now = DateTime.Now;
        private PreferenceNotificationMediator _preferenceNotificationMediator = null;
        private string displayTime = string.Empty;
        /// <summary>
        /// The address is read once, when the instance is constructed. It changes afterwards only
        /// if MyNumber is set.
        /// </summary>
        private string _myNumber = RealPresenceDesktop.Utilities.NetworkUtil.GetIPAddress();
        #endregion
  
        /// <summary>
        /// Initializes a new instance of the <see cref="StatusbarViewModel"/> class.
        /// </summary>
        public StatusbarViewModel()
        {
            // Begin monitoring for H323, SIP and CMA preference changes.
            this.registerEvents();

            // The DispatcherTimer raises Tick on the dispatcher of the constructing thread. The
            // property-changed events it triggers therefore reach WPF bindings on that thread. The
            // running timer stays referenced by the dispatcher, so no field is needed to keep it
            // alive.
            DispatcherTimer dispatcherTimer = new DispatcherTimer();
            // Ticks come once a second, so the displayed short time can lag the wall clock by up
            // to one second.
            dispatcherTimer.Interval = TimeSpan.FromMilliseconds(1000);
            dispatcherTimer.Tick += new EventHandler(timer_Tick);
            dispatcherTimer.Start();
        }

        /// <summary>
        /// Wire up events
        /// </summary>
        protected override void registerEvents()
        {
            // These five keys match the preferences read by IsH323Enabled, IsH323GkSpecified,
            // IsSipEnabled, IsSipServerSpecified and IsCmaEnabled. Adding a new status property
            // needs its key added here to be observed.
            List<PreferenceKey> prefKeys = new List<PreferenceKey>();

            prefKeys.Add(PreferenceKey.ENABLE_H323);
            prefKeys.Add(PreferenceKey.GK_SERVER_REGISTRATION);
            prefKeys.Add(PreferenceKey.ENABLE_SIP);
            prefKeys.Add(PreferenceKey.SIP_SERVER_REGISTRATION);
            prefKeys.Add(PreferenceKey.ENABLE_CMA);

            // The mediator is kept in a field so the observation is held by this instance.
            this._preferenceNotificationMediator =
               PreferenceNotificationMediatorManager.Instance.ObserveAmongSettings(prefKeys, ModuleContext.Instance.PreferenceInfluxRetriever);

            // The base wiring runs after this class's preference observation is in place.
            base.registerEvents();
        }

        /// <summary>
        /// Simple timer hook.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
 	        // DateTime.Now includes ticks, so every tick produces a different value. The Now
 	        // setter therefore always refreshes DisplayTime.
 	        this.Now = DateTime.Now;
        }

        #region PublicProperties

        /// <summary>
        /// Gets or sets a value indicating the visibility of an activity indicator.
        /// </summary>
        /// <value>
        /// The indicators visibility.
        /// </value>
        public Visibility ActivityIndicatorVisibility
        {
            get
            {
                return this.activityIndicatorVisibility;
            }
            set
            {
                if (this.activityIndicatorVisibility != value)
                {
                    this.activityIndicatorVisibility = value;
                    this.OnPropertyChanged("ActivityIndicatorVisibility");
                }
            }
        }

        /// <summary>
        /// Gets or sets the index of the active indicator image to
        /// display.
        /// </summary>
        /// <value>
        /// The index of the indicator image.
        /// </value>
        public int IndicatorImageIndex
        {
            get
            {
                return this.indicatorImageIndex;
            }
            set
            {
                if (this.indicatorImageIndex != value)
                {
                    this.indicatorImageIndex = value;
                    this.OnPropertyChanged("IndicatorImageIndex");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the index of the active left button image to
        /// display.
        /// </summary>
        /// <value>
        /// The index of the left button image.
        /// </value>
        public int LeftButtonImageIndex
        {
            get
            {
                return this.leftButtonImageIndex;
            }
            set
            {
                if (this.leftButtonImageIndex != value)
                {
                    this.leftButtonImageIndex = value;
                    this.OnPropertyChanged("LeftButtonImageIndex");
                }
            }
        }

        /// <summary>
        /// Gets or sets the index of the active right button image to
        /// display.
        /// </summary>
        /// <value>
        /// The index of the right button image.
        /// </value>
        public int RightButtonImageIndex
        {
            get
            {
                return this.rightButtonImageIndex;
            }
            set
            {
                if (this.rightButtonImageIndex != value)
                {
                    this.rightButtonImageIndex = value;
                    this.OnPropertyChanged("RightButtonImageIndex");
                }
            }
        }

        /// <summary>
        /// Gets or sets the string that represents the time displayed in the status bar.
        /// </summary>
        /// <value>
        /// The display time.
        /// </value>
        public string DisplayTime
        {
            get
            {
                // Until the first timer tick, nothing has set displayTime. The first read fills it
                // from the current clock so the bar is never blank. Later reads return the stored
                // text.
                if (this.displayTime.Equals(string.Empty))
                {
                    // Date and time follow the current thread's culture. For example, en-US gives
                    // "3/14/2024 9:05 AM".
                    this.displayTime = DateTime.Now.ToString(System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern) +
                                        " " +
                                        DateTime.Now.ToString(System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortTimePattern);
                }

                return this.displayTime;
            }
            // Only Now writes this value. The setter raises the notification even when the text is
            // unchanged.
            private set
            {
                this.displayTime = value;
                OnPropertyChanged("DisplayTime");
            }
        }
        
        public DateTime Now
        {
            get { return this._now; }
            private set
            {
                // Notifications fire only on a real change. Assigning the same instant is a no-op.
                if (this._now != value)
                {
                    this._now = value;

                    // The short date and short time are joined with one space, in the same format
                    // as the initial value in the DisplayTime getter.
                    this.DisplayTime = this._now.ToString(System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern) +
                                        " " +
                                        this._now.ToString(System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortTimePattern);

                    OnPropertyChanged("Now");
                    OnPropertyChanged("DisplayTime");
                }
            }
        }

        public string MyNumber
        {
            get { return this._myNumber; }
            set
            {
                // Setting the same address again raises no notification.
                if (this._myNumber != value)
                {
                    this._myNumber = value;
                    OnPropertyChanged("MyNumber");
                }
            }
        }

        /// <value>The right button caption.</value>
        public string RightButtonCaption
        {
            get
            {
                // The caption is looked up on every read, so it reflects the current string
                // resources.
                return StringUtils.GetString("CALLENIA_SETTING_SETTINGSTITLE");
            }
        }

        /// <summary>
        /// determines if SIP preference is enabled.
        /// true if enabled.
        /// </summary>
        public bool IsSipEnabled
        {
            get
            {
                PreferenceItem prefItem = null;
                bool result = false;

                // A missing preference item reads as false.
                prefItem =
                    ModuleContext.Instance.PreferenceInfluxRetriever.GetPreferenceItem(PreferenceKey.ENABLE_SIP);
                if (prefItem != null)
                {
                    // bool.Parse accepts only "True" or "False", ignoring case and surrounding
                    // whitespace. Any other text throws FormatException, and a null Value throws
                    // ArgumentNullException, out of this getter.
                    result = bool.Parse(prefItem.Value);
                }

                return result;
            }
        }

        /// <summary>
        /// whether or not a SIP server is specified.
        /// true if it is specified.
        /// </summary>
        public bool IsSipServerSpecified
        {
            get
            {
                PreferenceItem prefItem = null;
                bool result = false;

                prefItem =
                    ModuleContext.Instance.PreferenceInfluxRetriever.GetPreferenceItem(PreferenceKey.SIP_SERVER_REGISTRATION);
                
                if (prefItem != null)
                {
                    // As with IsSipEnabled, a missing item gives false, and a value other than
                    // True/False throws.
                    result = bool.Parse(prefItem.Value);
                }

                return result;
            }
        }

        /// <summary>
        /// determines if the H323 preference is enabled.
        /// true if enabled.
        /// </summary>
        public bool IsH323Enabled
        {
            get
            {
                PreferenceItem prefItem = null;
                bool result = false;

                prefItem =
                    ModuleContext.Instance.PreferenceInfluxRetriever.GetPreferenceItem(PreferenceKey.ENABLE_H323);
                if (prefItem != null)
                {
                    // As with IsSipEnabled, a missing item gives false, and a value other than
                    // True/False throws.
                    result = bool.Parse(prefItem.Value);
                }

                return result;
            }
        }

        /// <summary>
        /// whether or not is a GK for H323 server is specified.
        /// true if it is specified.
        /// </summary>
        public bool IsH323GkSpecified
        {
            get
            {
                PreferenceItem prefItem = null;
                bool result = false;

                prefItem =
                    ModuleContext.Instance.PreferenceInfluxRetriever.GetPreferenceItem(PreferenceKey.GK_SERVER_REGISTRATION);
                if (prefItem != null)
                {
                    // As with IsSipEnabled, a missing item gives false, and a value other than
                    // True/False throws.
                    result = bool.Parse(prefItem.Value);
                }

                return result;
            }
        }

        /// <summary>
        /// determines if CMA preference is enabled.
        /// true if enabled.
        /// </summary>
        public bool IsCmaEnabled
        {
            get
            {
                PreferenceItem prefItem = null;
                bool result = false;

                prefItem =
                    ModuleContext.Instance.PreferenceInfluxRetriever.GetPreferenceItem(PreferenceKey.ENABLE_CMA);
                if (prefItem != null)
                {
                    // As with IsSipEnabled, a missing item gives false, and a value other than
                    // True/False throws.
                    result = bool.Parse(prefItem.Value);
                }

                return result;
            }
        }
        #endregion
    }
}
