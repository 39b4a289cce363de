/*
 * Tracks whether the pointer is inside this view. It reports that a background should show only
 * while the main window's root canvas has a drag in progress and the pointer is inside.
 */
namespace RealPresenceDesktop.ViewModel
{
    public class SendDTMFViewModel : ViewModelBase
    {
        bool isMouseEnter = false;
        public bool IsMouseEnter {
            get {
                return isMouseEnter;
            }

            set {
                if (isMouseEnter != value) {
                    isMouseEnter = value;
                    OnPropertyChanged("IsMouseEnter");
                    // IsShowBackground is derived from IsMouseEnter, so it is re-announced
                    // whenever IsMouseEnter changes.
                    OnPropertyChanged("IsShowBackground");
                 
                }
            }
        }

        public bool IsShowBackground {
            get {
                return Utilities.ViewUtils.WPFWindow().rootCanvas.isDragInProgress && IsMouseEnter;
            }
        }

        public void NotifyPropertyChanged(string name) {
            OnPropertyChanged(name);
        }
    }
}
