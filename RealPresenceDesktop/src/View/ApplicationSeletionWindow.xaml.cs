/*
 * Holds a window that moves when the user drags it with the left button anywhere on it, and a
 * TextBlock extension that tells whether the text is wider than the room it has.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading;

namespace RealPresenceDesktop.View
{
    public partial class ApplicationSeletionWindow : Window
    {
        public ApplicationSeletionWindow()
        {
            InitializeComponent();
            MouseLeftButtonDown += new MouseButtonEventHandler(ApplicationSeletionWindow_MouseLeftButtonDown);
        }

        void ApplicationSeletionWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be down, which holds here because it runs from the
            // left-button-down handler.
            this.DragMove();
        }
    }
    public static class TextBlockExtensions
    {
        public static bool IsTextTrimmed(this TextBlock textBlock)
        {
            Typeface typeface = new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch);
            FormattedText ft = new FormattedText(textBlock.Text, Thread.CurrentThread.CurrentCulture, textBlock.FlowDirection, typeface, textBlock.FontSize, textBlock.Foreground);
            // Measures the whole text without a width limit and compares it with the inner width.
            // Text 180 wide, ActualWidth 170, padding 5 and 5 gives 180 > 160, so true. Before
            // layout ActualWidth is 0, so any non-empty text counts as trimmed.
            return ft.Width > textBlock.ActualWidth - textBlock.Padding.Left - textBlock.Padding.Right;
        }
    }
}
