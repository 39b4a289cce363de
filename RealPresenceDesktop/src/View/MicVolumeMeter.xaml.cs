/*
 * Creates its MicVolumeMeterViewModel only when the Loaded event fires, passing the control
 * itself, and installs it as DataContext. The ViewModel property casts DataContext back, so before
 * Loaded it may see a DataContext inherited from a parent element.
 */
using System.Windows.Controls;
using RealPresenceDesktop.Utilities;
using RealPresenceDesktop.ViewModel;

namespace RealPresenceDesktop.View
{
    /// <summary>
    /// MicVolumeMeter.xaml 的交互逻辑
    /// </summary>
    public partial class MicVolumeMeter : UserControl
    {
        public MicVolumeMeter()
        {
            LogManager.DebugMethodEnter();            

            InitializeComponent();

            this.Loaded += new System.Windows.RoutedEventHandler(MicVolumeMeter_Loaded);

            LogManager.DebugMethodExit();
        }

        void MicVolumeMeter_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            LogManager.DebugMethodEnter();

            // A new view model is built on every Loaded event, so if the control is unloaded and
            // loaded again, the earlier instance is replaced.
            MicVolumeMeterViewModel MicVolumeMeterVM = new MicVolumeMeterViewModel(this);
            this.DataContext = MicVolumeMeterVM;

            LogManager.DebugMethodExit();
        }

        public MicVolumeMeterViewModel ViewModel
        {
            get { return (MicVolumeMeterViewModel)DataContext; }
        }
    }
}
