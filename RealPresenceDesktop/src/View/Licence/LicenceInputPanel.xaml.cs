/*
 * A WPF panel where a licence number is entered across four boxes and an activation key across
 * five, all bound to a view model it creates as its DataContext. The constructor stores itself in
 * a static field, and that field is what Instance() returns. Pastes into the first box of each
 * group go to handlers that split the clipboard text on hyphens and spread the segments over the
 * view model's fields. When the panel loads, ViewUtils rescales its fixed base size and the view
 * model's font and text box dimensions.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RealPresenceDesktop.ViewModel;
using RealPresenceDesktop.ViewModel.Licence;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.View.Licence
{
    public partial class LicenceInputPanel : UserControl
    {
        /// <summary>
        /// Holds the most recently constructed panel, because every constructor call overwrites it.
        /// </summary>
        private static LicenceInputPanel inputPanel;

        /// <summary>
        /// The new instance is not assigned here because the constructor stores itself in
        /// inputPanel. Later calls return that panel, or whichever panel was constructed after it.
        /// </summary>
        public static LicenceInputPanel Instance()
        {
            if (inputPanel == null)
                new LicenceInputPanel();

            return inputPanel;
        }
        /// <summary>
        /// This is the same object set as DataContext in doBinding, and it is exposed through
        /// ViewModel for the paste handlers.
        /// </summary>
        private LicenceInputViewModel _viewmodel = null;

        public LicenceInputPanel()
        {
            this.InitializeComponent();

            // Instance() depends on this assignment, since it discards the reference returned by
            // new.
            inputPanel = this;

            // Binding runs before the handlers are registered, so ViewModel is already set by the
            // time any paste handler can run.
            this.doBinding();
            this.registerEvents();
        }

        private void doBinding()
        {
            LicenceInputViewModel viewmodel = new LicenceInputViewModel();
            this.DataContext = viewmodel;
            this._viewmodel = viewmodel;
        }

        private void registerEvents()
        {
            // Only the first box of each group gets a pasting handler, so a paste into any other
            // box uses the normal text box behaviour.
            DataObject.AddPastingHandler(licenceNumber1, OnPasteForLicenceNumber);
            DataObject.AddPastingHandler(activationKey1, OnPasteForActiveKey);
            // Layout is deferred to Loaded rather than done in the constructor.
            this.Loaded += LicenceInputPanel_Loaded;
        }
        private void LicenceInputPanel_Loaded(object sender, RoutedEventArgs e)
        {
            setViewLayout();
        }
        private void setViewLayout()
        {
            WPFWindow viewWindow = ViewUtils.WPFWindow();
            // The base size of 800 by 486 is passed through ViewUtils.ConvertCoordinates, and the
            // panel takes its dimensions from the converted tSize.
            Size size = new Size(800, 486);
            Size tSize = new Size();
            ViewUtils.ConvertCoordinates(size, ref tSize);
            this.Width = tSize.Width;
            this.Height = tSize.Height;

            // One variable is reused for all three conversions, and each view model property
            // receives whatever ConvertSize leaves in it.
            int result = -1;
            LicenceInputViewModel viewmodel = this.DataContext as LicenceInputViewModel;
            ViewUtils.ConvertSize(viewmodel.MFontSize, ref result);
            viewmodel.MFontSize = result;

            ViewUtils.ConvertSize(viewmodel.MTextBoxWidth, ref result);
            viewmodel.MTextBoxWidth = result;

            ViewUtils.ConvertSize(viewmodel.MTextBoxHeigth, ref result);
            viewmodel.MTextBoxHeigth = result;
        }


        /// <summary>
        /// Fills ActivationKey1 to ActivationKey5 in order from the hyphen-separated segments, each
        /// passed through ExceptBlanks. Fields without a segment are cleared, and segments after
        /// the fifth are ignored. For example, "AB12-CD34-EF56" sets keys 1 to 3 and empties keys 4
        /// and 5.
        /// </summary>
        private void OnPasteForActiveKey(object sender, DataObjectPastingEventArgs e)
        {                        
            var isText = e.SourceDataObject.GetDataPresent(DataFormats.Text, true);
            // Non-text data returns before the command is cancelled, so the default paste goes
            // ahead.
            if (!isText) return;            
            var text = e.SourceDataObject.GetData(DataFormats.Text) as string;
            
            // RemoveEmptyEntries drops empty pieces, so "AB--CD" yields two segments, not three.
            string[] values = text.Split(new char[]{'-'} , StringSplitOptions.RemoveEmptyEntries );

            // Text made only of hyphens produces zero segments, which clears all five fields.
            if (values.Length < 1)
            {
                this.ViewModel.ActivationKey1 = string.Empty;
                this.ViewModel.ActivationKey2 = string.Empty;
                this.ViewModel.ActivationKey3 = string.Empty;
                this.ViewModel.ActivationKey4 = string.Empty;
                this.ViewModel.ActivationKey5 = string.Empty;
            }
            else if (values.Length < 2)
            {                
                this.ViewModel.ActivationKey1 = values[0].ExceptBlanks();
                this.ViewModel.ActivationKey2 = string.Empty;
                this.ViewModel.ActivationKey3 = string.Empty;
                this.ViewModel.ActivationKey4 = string.Empty;
                this.ViewModel.ActivationKey5 = string.Empty;
            }
            else if (values.Length < 3)
            {                
                this.ViewModel.ActivationKey1 = values[0].ExceptBlanks();
                this.ViewModel.ActivationKey2 = values[1].ExceptBlanks();
                this.ViewModel.ActivationKey3 = string.Empty;
                this.ViewModel.ActivationKey4 = string.Empty;
                this.ViewModel.ActivationKey5 = string.Empty;
            }
            else if (values.Length < 4)
            {
                this.ViewModel.ActivationKey1 = values[0].ExceptBlanks();
                this.ViewModel.ActivationKey2 = values[1].ExceptBlanks();
                this.ViewModel.ActivationKey3 = values[2].ExceptBlanks();
                this.ViewModel.ActivationKey4 = string.Empty;
                this.ViewModel.ActivationKey5 = string.Empty;
            }
            else if (values.Length < 5)
            {
                this.ViewModel.ActivationKey1 = values[0].ExceptBlanks();
                this.ViewModel.ActivationKey2 = values[1].ExceptBlanks();
                this.ViewModel.ActivationKey3 = values[2].ExceptBlanks();
                this.ViewModel.ActivationKey4 = values[3].ExceptBlanks();
                this.ViewModel.ActivationKey5 = string.Empty;
            }
            else
            {
                this.ViewModel.ActivationKey1 = values[0].ExceptBlanks();
                this.ViewModel.ActivationKey2 = values[1].ExceptBlanks();
                this.ViewModel.ActivationKey3 = values[2].ExceptBlanks();
                this.ViewModel.ActivationKey4 = values[3].ExceptBlanks();
                this.ViewModel.ActivationKey5 = values[4].ExceptBlanks();
            }
            
            // The segments are already in the view model, so the raw pasted string is kept out of
            // the box.
            e.CancelCommand();
            e.Handled = true;
        }

        /// <summary>
        /// Works the same way as the activation key handler but fills four licence fields. For
        /// example, "1111-2222-3333-4444-5555" fills all four fields and drops "5555".
        /// </summary>
        private void OnPasteForLicenceNumber(object sender, DataObjectPastingEventArgs e)
        {
            var isText = e.SourceDataObject.GetDataPresent(DataFormats.Text, true);
            if (!isText) return;
            var text = e.SourceDataObject.GetData(DataFormats.Text) as string;

            string[] values = text.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);

            if (values.Length < 1)
            {
                this.ViewModel.LicenceNumber4 = string.Empty;
                this.ViewModel.LicenceNumber3 = string.Empty;
                this.ViewModel.LicenceNumber2 = string.Empty;
                this.ViewModel.LicenceNumber1 = string.Empty;
            }
            else if (values.Length < 2)
            {
                this.ViewModel.LicenceNumber1 = values[0].ExceptBlanks();
                this.ViewModel.LicenceNumber4 = string.Empty;
                this.ViewModel.LicenceNumber3 = string.Empty;
                this.ViewModel.LicenceNumber2 = string.Empty;

            }
            else if (values.Length < 3)
            {
                this.ViewModel.LicenceNumber1 = values[0].ExceptBlanks();
                this.ViewModel.LicenceNumber2 = values[1].ExceptBlanks();
                this.ViewModel.LicenceNumber4 = string.Empty;
                this.ViewModel.LicenceNumber3 = string.Empty;
            }
            else if (values.Length < 4)
            {
                this.ViewModel.LicenceNumber1 = values[0].ExceptBlanks();
                this.ViewModel.LicenceNumber2 = values[1].ExceptBlanks();
                this.ViewModel.LicenceNumber3 = values[2].ExceptBlanks();
                this.ViewModel.LicenceNumber4 = string.Empty;
            }
            else
            {
                this.ViewModel.LicenceNumber1 = values[0].ExceptBlanks();
                this.ViewModel.LicenceNumber2 = values[1].ExceptBlanks();
                this.ViewModel.LicenceNumber3 = values[2].ExceptBlanks();
                this.ViewModel.LicenceNumber4 = values[3].ExceptBlanks();
            }
            
            e.CancelCommand();
            e.Handled = true;
        }

        /// <summary>
        /// Returns the view model created in doBinding, which is null only before the constructor
        /// reaches doBinding.
        /// </summary>
        public LicenceInputViewModel ViewModel
        {
            get
            {
                return _viewmodel;
            }
        }
    }
}
