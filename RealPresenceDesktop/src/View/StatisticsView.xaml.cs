/*
 * Shows call statistics for a toolbar view model, which becomes the data context. On load the view
 * model is flagged visible and its CallRate and CallType are copied into the two labels.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using RealPresenceDesktop.ViewModel;
using RealPresenceDesktop.Model.Call;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.View
{
    /// <summary>
    /// Interaction logic for StatisticsView.xaml
    /// </summary>
    public partial class StatisticsView : UserControl
    {
        public TalkingViewToolbarViewModel _viewModel;
        public StatisticsView(TalkingViewToolbarViewModel vm)
        {
            InitializeComponent();
            _viewModel = vm;
            this.DataContext = _viewModel;
            this.Loaded += new RoutedEventHandler(StatisticsView_Loaded);
        }

        private void StatisticsView_Loaded(object sender, RoutedEventArgs e)
        {            
            initilize();
        }

        /// <summary>
        /// Content is assigned directly rather than bound, so the labels keep the values read when
        /// this runs.
        /// </summary>
        void initilize()
        {
            _viewModel.StatisticsViewVisiable = true;
            callRate.Content = _viewModel.CallRate;
            callType.Content = _viewModel.CallType;
        }
    }
}
