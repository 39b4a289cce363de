/*
 * Holds the pointer and button-press state for a panel of four direction buttons and two zoom
 * buttons. Each button flag raises its own change notification when it flips and also drives one
 * shared IsButtonDown flag. IsShowBackground is computed on read from the main window's
 * root-canvas drag state and IsMouseEnter. NotifyPropertyChanged lets outside code announce
 * properties whose changes this class does not announce itself.
 */
namespace RealPresenceDesktop.ViewModel
{
    public class SendFECCViewModel : ViewModelBase
    {
        /// <summary>
        /// The setter stores the new value without raising any change notification, so bindings see
        /// it only when something else causes a re-read, such as a call to NotifyPropertyChanged.
        /// </summary>
        bool _isMouseEnter = false;
        public bool IsMouseEnter
        {
            get
            {
                return _isMouseEnter;
            }

            set
            {
                if (_isMouseEnter != value)
                {
                    _isMouseEnter = value;
                }
            }
        }

        /// <summary>
        /// This property has no backing field and is evaluated on every read; nothing in this class
        /// raises a change event for it.
        /// </summary>
        public bool IsShowBackground
        {
            get
            {
                return Utilities.ViewUtils.WPFWindow().rootCanvas.isDragInProgress && IsMouseEnter;
            }
        }

        bool _isLeftButtonDown = false;
        public bool IsLeftButtonDown
        {
            get
            {
                return _isLeftButtonDown;
            }

            set
            {
                if (_isLeftButtonDown != value)
                {
                    _isLeftButtonDown = value;
                    OnPropertyChanged("IsLeftButtonDown");
                    // IsButtonDown follows the most recent change of any single button. Pressing
                    // this one sets it true, and releasing this one sets it false even if another
                    // button is still held.
                    IsButtonDown = value;
                }
            }
        }

        bool _isRightButtonDown = false;
        public bool IsRightButtonDown
        {
            get
            {
                return _isRightButtonDown;
            }

            set
            {
                if (_isRightButtonDown != value)
                {
                    _isRightButtonDown = value;
                    OnPropertyChanged("IsRightButtonDown");
                    IsButtonDown = value;
                }
            }
        }

        bool _isTopButtonDown = false;
        public bool IsTopButtonDown
        {
            get
            {
                return _isTopButtonDown;
            }

            set
            {
                if (_isTopButtonDown != value)
                {
                    _isTopButtonDown = value;
                    OnPropertyChanged("IsTopButtonDown");
                    IsButtonDown = value;
                }
            }
        }


        bool _isBottomButtonDown = false;
        public bool IsBottomButtonDown
        {
            get
            {
                return _isBottomButtonDown;
            }

            set
            {
                if (_isBottomButtonDown != value)
                {
                    _isBottomButtonDown = value;
                    OnPropertyChanged("IsBottomButtonDown");
                    IsButtonDown = value;
                }
            }
        }

        bool _isZoomOutButtonDown = false;
        public bool IsZoomOutButtonDown
        {
            get
            {
                return _isZoomOutButtonDown;
            }

            set
            {
                if (_isZoomOutButtonDown != value)
                {
                    _isZoomOutButtonDown = value;
                    OnPropertyChanged("IsZoomOutButtonDown");
                    IsButtonDown = value;
                }
            }
        }


        bool _isZoomInButtonDown = false;
        public bool IsZoomInButtonDown
        {
            get
            {
                return _isZoomInButtonDown;
            }

            set
            {
                if (_isZoomInButtonDown != value)
                {
                    _isZoomInButtonDown = value;
                    OnPropertyChanged("IsZoomInButtonDown");
                    IsButtonDown = value;
                }
            }
        }

        bool _isButtonDown = false;
        /// <summary>
        /// This aggregate flag is written only by the six button setters above. It notifies only
        /// when its value actually flips, so pressing two buttons in a row produces one
        /// notification.
        /// </summary>
        public bool IsButtonDown
        {
            get
            {
                return _isButtonDown;
            }

            set
            {
                if (_isButtonDown != value)
                {
                    _isButtonDown = value;
                    OnPropertyChanged("IsButtonDown");
                }
            }
        }

        /// <summary>
        /// Lets callers raise change events by name, for example for IsMouseEnter or
        /// IsShowBackground, which are not announced when their inputs change.
        /// </summary>
        public void NotifyPropertyChanged(string name)
        {
            OnPropertyChanged(name);
        }



    }
}
