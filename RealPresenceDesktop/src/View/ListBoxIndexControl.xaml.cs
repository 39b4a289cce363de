/*
 * A user control that re-raises a click on its index button and a mouse entry on its back element
 * as two public events, passing on the original sender and arguments.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace RealPresenceDesktop.View
{
	public partial class ListBoxIndexControl : UserControl
	{
		public ListBoxIndexControl()
		{

			this.InitializeComponent();
		}

		public event RoutedEventHandler IndexButtonClicked;
		public event RoutedEventHandler IndexButtonMouseOver;

		private void indexButton_Click(object sender, RoutedEventArgs e)
		{
			if (IndexButtonClicked != null) IndexButtonClicked(sender, e);
		}

        private void back_MouseEnter(object sender, MouseEventArgs e)
        {
            if (IndexButtonMouseOver != null) IndexButtonMouseOver(sender, e);
        }
    }
}
