/*
 * Code-behind for the settings dialog: a list box picks which one of several setting views is
 * visible, and the panel takes the main window's central-panel slot while it is open. It binds to
 * the shared SettingsViewModel singleton. On load it sizes itself, selects and shows the first
 * entry, removes the cloud entry, and starts listening for CallStatus changes. Moving to another
 * entry or saving is refused while H323PanelVM or SipPanelVM reports it cannot save. An incoming
 * call closes the panel and records it in the window, and a closed call reopens it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.ViewModel.Setting;
using RealPresenceDesktop.ViewModel;
using RealPresenceDesktop.Model.Preference;
using WinForm = System.Windows.Forms;

using Size = System.Windows.Size;
using ListBoxItem = System.Windows.Controls.ListBoxItem;
using RealPresenceDesktop.Model.Call;

namespace RealPresenceDesktop.View.Setting
{
    /// <summary>
    /// Setting panel.
    /// </summary>
    public partial class SettingPanel : UserControl
    {
        #region Attributes
        /// <summary>
        /// Currently showing setting panel
        /// </summary>
        private int preIndex = 0;

        /// <summary>
        /// Set from DataContext by setListBox_SelectionChanged; SaveBtClick reads it for its
        /// H323/SIP CanSave check.
        /// </summary>
        SettingsViewModel settingsModel = null;
        #endregion

        #region Constructor

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public SettingPanel()
        {
            InitializeComponent();
            // DataContext is set here already, before Loaded assigns the same singleton again, so
            // bindings have a source from construction on.
            doBinding();
            // Sizing, the first selection, hiding the cloud entry and the PropertyChanged
            // subscription are deferred to Loaded.
            this.Loaded += SettingPanel_Loaded;
        }

        /// <summary>
        /// Loaded removes the cloud entry, so it only appears after this call; the Contains check
        /// keeps repeated calls from adding it twice, and it goes in at position 1, right after the
        /// first entry.
        /// </summary>
        public void EnableCloudFeature()
        {
            if(!settingListBox.Items.Contains(cloudItem)) settingListBox.Items.Insert(1, cloudItem);
        }

        #endregion
        #region Event handler

        private void SettingPanel_Loaded(object sender, RoutedEventArgs e)
        {
            setViewLayout();

            Canvas canvasRoot = ViewUtils.WPFWindow().rootCanvas;
            SettingsViewModel model = SettingsViewModel.getInstance();
            this.DataContext = model;

            // Selecting entry 0 can raise setListBox_SelectionChanged, which also assigns
            // settingsModel; preIndex and ShowSelectedPanel are then set explicitly so the first
            // view shows either way.
            settingListBox.SelectedIndex = 0;
            preIndex = settingListBox.SelectedIndex;
            ShowSelectedPanel(0);

            // Removed only after entry 0 is shown, so the cloud entry stays out of the list until
            // EnableCloudFeature reinserts it.
            settingListBox.Items.Remove(cloudItem);

            // Runs after DataContext holds the singleton, because registerEvent reads the view
            // model back from DataContext.
            registerEvent();
        }

        private void doBinding()
        {
            Canvas canvasRoot = ViewUtils.WPFWindow().rootCanvas;

            this.DataContext = SettingsViewModel.getInstance();
        }

        private void registerEvent()
        {
            SettingsViewModel model = this.DataContext as SettingsViewModel;
            model.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ViewModel_PropertyChanged);
        }

        /// <summary>
        /// Only CallStatus is acted on; every other property name is logged and ignored.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            LogManager.Debug("SettingPanel::ViewModel_PropertyChanged enter\n e.PropertyName={0}", e.PropertyName);

            SettingsViewModel model;
            switch (e.PropertyName)
            {
                case "CallStatus":
                    LogManager.Debug("Call updateUIForSessionChangeHandler...");
                    model = this.DataContext as SettingsViewModel;
                    updateUIForSessionChangeHandler(model.CallStatus);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// An incoming call hides the panel and a closed call restores it; every other status
        /// leaves the panel as it is.
        /// </summary>
        private void updateUIForSessionChangeHandler(CallStatus callStatus)
        {
            LogManager.Debug("SettingPanel::updateUIForSessionChangeHandler - Call status changed to {0}", callStatus.ToString());
            switch (callStatus)
            {
                case CallStatus.incomingCall:
                    responseToIncomingCall(Visibility.Hidden);
                    break;
                case CallStatus.closed:
                    responseToIncomingCall(Visibility.Visible);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A hide request while visible records this panel in the window's
        /// NeedsToRestoredCentralPanel and closes it. A show request reopens it only when that slot
        /// holds a SettingPanel, then clears the slot so a later closed call does nothing.
        /// </summary>
        private void responseToIncomingCall(Visibility v)
        {
            if (this.Visibility == Visibility.Visible && v == Visibility.Hidden)
            {
                ViewUtils.WPFWindow().NeedsToRestoredCentralPanel = this;
                ClosePanel();
            }
            else
            {
                if (ViewUtils.WPFWindow().NeedsToRestoredCentralPanel is SettingPanel && v == Visibility.Visible)
                {
                    // ShowPanel only takes effect if no other central panel was opened in the
                    // meantime; the slot is cleared either way.
                    ShowPanel();
                    ViewUtils.WPFWindow().NeedsToRestoredCentralPanel = null;
                }
            }
        }

        /// <summary>
        /// Event handler for SaveButton click. 
        /// When the required registration fields are filled, close setting view
        /// and reset the dial pad.
        /// </summary>        
        private void SaveBtClick(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("CMAPanelViewModel::On Save button click!");

            // The panel closes only when both the H323 and SIP view models accept their fields;
            // otherwise it stays open for correction.
            if (settingsModel.H323PanelVM.CanSave() && settingsModel.SipPanelVM.CanSave())
            {
                ClosePanel();

                DialPadPanel dialpad = ViewUtils.WPFWindow().siderBar.MainPanel.dialpadPanel;
                dialpad.ResetDialPadPanel();
            }

            // Cleared even when the panel stayed open, so a following Cancel no longer re-applies
            // the stored camera preference.
            CameraSettingsViewModel.IsDirty = false;
        }

        /// <summary>
        /// Event handler for cancel button click.
        /// Restore the camera preference if it was changed and close setting view.
        /// </summary>
        private void CancelBtClick(object sender, RoutedEventArgs e)
        {
            LogManager.Debug("CMAPanelViewModel::On cancel button click!");

            //If user changes the preferences for cameras restore the read preference
            if (CameraSettingsViewModel.IsDirty)
            {
                // Re-applies the video input from stored preferences, undoing a camera change made
                // in the panel but not saved.
                ModuleContext.Instance.AVInputOutputManager.SetVideoInputByPreference();
            }

            ClosePanel();

            CameraSettingsViewModel.IsDirty = false;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Show setting panel when no central panel is showing.
        /// </summary>
        public void ShowPanel()
        {
            WPFWindow window = ViewUtils.WPFWindow();

            DialPadPanel dialpad = window.siderBar.MainPanel.dialpadPanel;

            // The panel opens only when no other central panel holds the window's slot; otherwise
            // the call does nothing.
            if (window.CentralPanel == null)
            {
                this.Visibility = Visibility.Visible;
                ViewUtils.WPFWindow().CentralPanel = this;

                // Makes the settings confirm button the Enter-key default and takes that role from
                // the dial pad's call button.
                settingConform.IsDefault = true;

                dialpad.callButton.IsDefault = false;                
            }
        }
        
        /// <summary>
        /// Close setting panel and clear the central panel.
        /// </summary>
        public void ClosePanel()
        {
            LogManager.Debug("SettingPanel::ClosePanel enter");
            WPFWindow window = ViewUtils.WPFWindow();
            // Acts only when a SettingPanel holds the central slot, so it never clears another
            // panel's slot; it also switches off camera preview.
            if (window.CentralPanel != null && window.CentralPanel is SettingPanel)
            {
                /*  when this panel closes, disable camera preview   */
                ViewUtils.WPFWindow().InPreviewMode = false;

                this.Visibility = Visibility.Collapsed;
                ViewUtils.WPFWindow().CentralPanel = null;
            }
        }

        #endregion

        #region Private Methods

        private void setViewLayout()
        {
            WPFWindow window = ViewUtils.WPFWindow();
            // The 800x540 design size is passed through ViewUtils.ConvertCoordinates and the
            // result becomes the panel's Width and Height.
            Size boundary = new Size(800, 540);   //set this boundary size according to the UI;
            Size convertBoundary = new Size();

            ViewUtils.ConvertCoordinates(boundary, ref convertBoundary);
            this.Width = convertBoundary.Width;
            this.Height = convertBoundary.Height;
            
        }


        /// <summary>
        /// Event handler for settingListBox SelectionChange.
        /// Switch on different setting tabs.
        /// Keep the current tab when its required fields are empty.
        /// </summary>        
        private void setListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LogManager.Debug("SettingPanel::setListBox_SelectionChanged enter!");
            
            ListBox lb = sender as ListBox;
            settingsModel = this.DataContext as SettingsViewModel;

            // Also stops re-entry: setting lb.SelectedIndex back to preIndex below raises this
            // handler again, which then sees equal indexes and does nothing.
            if (preIndex != lb.SelectedIndex)
            {
                // Leaving the current entry is allowed only when both H323PanelVM and SipPanelVM
                // can save; preIndex then follows the new selection.
                if (settingsModel.H323PanelVM.CanSave() && settingsModel.SipPanelVM.CanSave())
                {
                    ShowSelectedPanel(lb.SelectedIndex);
                    preIndex = lb.SelectedIndex;
                }
                else
                {
                    string unfinishedMessage;

                    // On refusal the selection is reverted to preIndex, and a localized message
                    // from StringUtils names the view with empty required fields, H323 checked
                    // first.
                    if (!settingsModel.H323PanelVM.CanSave())
                    {
                        LogManager.Error("The required GK registration fields are empty");

                        lb.SelectedIndex = preIndex;
                        unfinishedMessage = StringUtils.GetString("CALLENIA_SETTING_INPUTCHECK_REQUIRED_GKFIELDS");
                        MessageBox.Show(unfinishedMessage);
                    }
                    else if (!settingsModel.SipPanelVM.CanSave())
                    {
                        LogManager.Error("The required SIP server registration fields are empty");

                        lb.SelectedIndex = preIndex;
                        unfinishedMessage = StringUtils.GetString("CALLENIA_SETTING_INPUTCHECK_REQUIRED_SIPFIELDS");
                        MessageBox.Show(unfinishedMessage);
                    }
                    else
                    {
                        LogManager.Error("The required CMA login fields are empty!");

                        lb.SelectedIndex = preIndex;
                        unfinishedMessage = StringUtils.GetString("CALLENIA_SETTING_INPUTCHECK_REQUIRED_CMAFIELDS");
                        MessageBox.Show(unfinishedMessage);
                    }
                
                }
                
            }
        }

        /// <summary>
        /// Shows only the view whose name matches the selected item's Tag and hides the rest; for
        /// example Tag "Sip" makes SipView alone visible. Hidden rather than Collapsed keeps each
        /// view's layout space, and a Tag matching none leaves every view hidden.
        /// </summary>
        private void ShowSelectedPanel(int index)
        {
            ListBoxItem item = settingListBox.Items[index] as ListBoxItem;

            SignInView.Visibility = item.Tag.ToString() == "SignIn" ? Visibility.Visible : Visibility.Hidden;
            CloudView.Visibility = item.Tag.ToString() == "Cloud" ? Visibility.Visible : Visibility.Hidden;
            GeneralView.Visibility = item.Tag.ToString() == "General" ? Visibility.Visible : Visibility.Hidden;
            NetworkView.Visibility = item.Tag.ToString() == "Network" ? Visibility.Visible : Visibility.Hidden;
            H323View.Visibility = item.Tag.ToString() == "H323" ? Visibility.Visible : Visibility.Hidden;
            SipView.Visibility = item.Tag.ToString() == "Sip" ? Visibility.Visible : Visibility.Hidden;
            AudioVideoView.Visibility = item.Tag.ToString() == "AudioVideo" ? Visibility.Visible : Visibility.Hidden;
            CameraSettingsView.Visibility = item.Tag.ToString() == "CameraSettings" ? Visibility.Visible : Visibility.Hidden;
            PPCIPSettingsView.Visibility = item.Tag.ToString() == "SmartPairingSettings" ? Visibility.Visible : Visibility.Hidden;
        }

        #endregion
    }
}
