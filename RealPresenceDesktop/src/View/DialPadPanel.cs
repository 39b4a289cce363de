/*
 * Provides a dial pad that edits a number field in place and lets the user choose between H323 and
 * SIP calling. Digit-like button presses are inserted at the caret or replace the selected text,
 * and a backspace-tagged button deletes text. All of these edits go straight to inputNumberField
 * and leave focus on it. A click on the left or right half of the call type switcher sets CallType
 * on the view model. The view model decides whether the switcher is shown, and CallAddress passes
 * straight through to the view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using RealPresenceDesktop.ViewModel;

namespace RealPresenceDesktop.View
{
    /// <summary>
    /// Interaction logic for DialPadPanel.xaml
    /// </summary>
    public partial class DialPadPanel : UserControl
    {
        private DialPadPanelViewModel _viewmodel = null;

        public DialPadPanel()
        {
            InitializeComponent();
            doBinding();
            doInit();
            registerEvents();
        }

        private void doInit()
        {
        }

        private void doBinding()
        {
            DialPadPanelViewModel viewmodel = new DialPadPanelViewModel();
            this.DataContext = viewmodel;
            _viewmodel = viewmodel;
        }

        private void registerEvents()
        {
            this.Loaded += new RoutedEventHandler(DialPadPanel_Loaded);

            this.ViewModel.BothH323AndSipEnabled += new DialPadPanelViewModel.bothH323AndSipEnabledEventHandler(ViewModel_BothH323AndSipEnabled);
            // Passing true for handledEventsToo means this handler still runs even when the
            // switcher, as a Button, marks the mouse-up event as handled.
            callTypeSwitcher.AddHandler(Button.MouseLeftButtonUpEvent, new MouseButtonEventHandler(CallType_MouseLeftButtonUp), true);
            this.IsEnabledChanged += new DependencyPropertyChangedEventHandler(DialPadPanel_IsEnabledChanged);
        }

        private void DialPadPanel_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Runs on every enable change, in either direction. The focus step inside
            // ResetDialPadPanel only takes effect once the panel is enabled.
            ResetDialPadPanel();
        }

        private void DialPadPanel_Loaded(object sender, RoutedEventArgs e)
        {
            ResetDialPadPanel();
            // The field is reset before the view model initializes its UI state.
            this.ViewModel.initializeUI();
        }

        private void ViewModel_BothH323AndSipEnabled(object sender, H323AndSipEnabledEventArgs e)
        {
            // Collapsed removes the switcher from layout, so it takes no space when only one
            // protocol is available.
            callTypeSwitcher.Visibility = e.BothEnabled ? Visibility.Visible : Visibility.Collapsed;
        }

        public void ResetDialPadPanel()
        {
            if (!inputNumberField.Focusable)
            {
                inputNumberField.Focusable = true;
            }

            // Only this Focus call is conditional; callButton always becomes the default button,
            // so Enter in the panel triggers it.
            if (this.IsEnabled && this.IsVisible)
            inputNumberField.Focus();
            callButton.IsDefault = true;
        }

        private bool appendNumber(string str)
        {
            bool isSuccess = false;
            string selectedStr = inputNumberField.SelectedText;
            int index = inputNumberField.CaretIndex;
            string oldText = inputNumberField.Text;

            // Button input stops once the text reaches 60 characters. This check runs before any
            // selected text is removed, so at 60 characters even replacing a selection is refused.
            if (oldText.Length >= 60)
                return isSuccess;

            if (selectedStr.Length > 0)
            {
                index = inputNumberField.SelectionStart;
                oldText = oldText.Remove(index, selectedStr.Length);
            }

            // The new text goes in at the caret. Example: text "123" with the caret at 1 and str
            // "4" gives left "14" and right "23", so the text becomes "1423" with the caret at 2.
            string leftText = oldText.Substring(0, index);
            string rightText = oldText.Substring(index, oldText.Length - index);

            leftText += str;

            inputNumberField.Text = leftText + rightText; //new text
            inputNumberField.Select(leftText.Length, 0); //collapse selection
            inputNumberField.Focus();
            return isSuccess;
        }

        private bool removeNumber()
        {
            bool isSuccess = false;
            int index = inputNumberField.CaretIndex;
            string oldText = inputNumberField.Text;
            string selectedStr = inputNumberField.SelectedText;

            // If text is selected, the whole selection is deleted and the caret is placed where
            // the selection started.
            if (selectedStr.Length > 0)
            {
                index = inputNumberField.SelectionStart;
                oldText = oldText.Remove(index, selectedStr.Length);
                inputNumberField.Text = oldText;
                inputNumberField.Select(index, 0);
                inputNumberField.Focus();
            }
            else
            {
                if (index > 0)
                {
                    // Deletes the character just before the caret. Example: "1234" with the caret
                    // at 2 gives "1" plus "34", which is "134" with the caret at 1.
                    string leftText = oldText.Substring(0, index - 1);
                    string rightText = oldText.Substring(index, oldText.Length - index);
                    inputNumberField.Text = leftText + rightText;
                    inputNumberField.Select(leftText.Length, 0);
                    inputNumberField.Focus();
                }
                else
                {
                    // At the start of the field there is nothing to delete, so only the caret and
                    // focus are reset.
                    inputNumberField.Select(0, 0);
                    inputNumberField.Focus();
                }
            }
            return isSuccess;
        }

        private bool showKeyboard()
        {
            bool isSuccess = false;
            
            return isSuccess;            
        }

        private void button_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            string content = btn.Content as string;

            // The button's Content string is the character to insert. Any other content, including
            // a non-string or null content, falls through to the default case and inserts nothing.
            switch (content)
            {
                case "0":
                case "1":
                case "2":
                case "3":
                case "4":
                case "5":
                case "6":
                case "7":
                case "8":
                case "9":
                case ".":
                case "#":
                    appendNumber(content);
                    break;
                default:
                    break;
            }

            if (btn.Tag != null)
            {
                // The backspace button is identified by its Tag, compared after trimming
                // whitespace and with case taken into account.
                if (String.Compare("NumberBackspaceButton", btn.Tag.ToString().Trim()) == 0)
                {
                    removeNumber();
                }
            }
        }

        private void CallType_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            /*
                calltypeSetting
                |-------|-------|
                | H323  | SIP   |
                |-------|-------|
            */
            double callTypeSwitcherWidth = callTypeSwitcher.ActualWidth;
            double callTypeSwitcherHeight = callTypeSwitcher.ActualHeight;

            // The position is measured relative to the switcher. Example: with a width of 200, a
            // click at X 80 selects H323, while a click at X 100 or beyond selects SIP.
            if (e.GetPosition(sender as IInputElement).X < (callTypeSwitcherWidth / 2))
            {
                this.ViewModel.CallType = XMLAPI.schema.CallType.H323;
            }
            else
            {
                this.ViewModel.CallType = XMLAPI.schema.CallType.SIP;
            }
        }

        public DialPadPanelViewModel ViewModel
        {
            get { return _viewmodel; }
        }

        /// <summary>
        /// Both the getter and the setter go straight to the view model's CallAddress; this control
        /// stores no copy of its own.
        /// </summary>
        public string CallAddress
        {
            set
            {
                this.ViewModel.CallAddress = value;
            }
            get
            {
                return this.ViewModel.CallAddress;
            }
        }
    }
}
