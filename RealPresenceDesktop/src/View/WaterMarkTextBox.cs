/*
 * Extends TextBox with a string WaterMark dependency property, empty by default, which styles and
 * bindings can target like any other property.
 */
using System.Windows;
using System.Windows.Controls;

namespace RealPresenceDesktop.View
{
    public class WaterMarkTextBox: TextBox
    {
        /// <summary>
        /// The property is registered as attached, but the instance wrapper below reads and writes
        /// it through GetValue and SetValue.
        /// </summary>
        public static readonly DependencyProperty WaterMarkProperty =
            DependencyProperty.RegisterAttached("WaterMark", typeof(string),
                 typeof(WaterMarkTextBox), new FrameworkPropertyMetadata(string.Empty));

        public  string WaterMark
        {
            get
            {
                return (string)GetValue(WaterMarkProperty);
            }
            set
            {
                SetValue(WaterMarkProperty, value);
            }

        }

    }
}
