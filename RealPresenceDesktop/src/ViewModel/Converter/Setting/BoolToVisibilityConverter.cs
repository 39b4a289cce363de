/*
 * Maps a bool to a WPF Visibility, and the converter parameter chooses the mapping. "True_Hidden"
 * inverts it, "False_Collapse" collapses on false, and anything else hides on false. Converting
 * back yields null.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace RealPresenceDesktop.ViewModel.Converter.Setting
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        /**
         * Convert A boolValue to a WPF Visibility value.
         */
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // The unboxing cast throws when the bound value is null or not a bool.
            bool b = (bool)value;

            // Inverted mode: true gives Collapsed and false gives Visible, so the element shows
            // only while the flag is off.
            if (null != parameter && parameter.ToString() == "True_Hidden")
            {
                if (b)
                    return System.Windows.Visibility.Collapsed;
                return System.Windows.Visibility.Visible;
            }
            else if (null != parameter && parameter.ToString() == "False_Collapse")
            {
                if (!b)
                    return System.Windows.Visibility.Collapsed;
                return System.Windows.Visibility.Visible;
            }

            // With no parameter or an unrecognised one, false yields Hidden, which keeps the
            // element's layout space, unlike the two named modes.
            if (b)
                return System.Windows.Visibility.Visible;

            return System.Windows.Visibility.Hidden;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
