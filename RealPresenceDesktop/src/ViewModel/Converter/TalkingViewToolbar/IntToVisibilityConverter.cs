/*
 * Shows an element only for a positive count: values above zero give Visible, while zero and
 * negatives give Hidden, which still reserves layout space; ConvertBack throws
 * NotSupportedException.
 */
using System;
using System.Text;
using System.Windows.Data;
using System.Windows;

namespace RealPresenceDesktop.ViewModel.Converter.TalkingViewToolbar
{
    class IntToVisibilityConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value throws on unboxing.
            int i = (int)value;
            if (i > 0)
                return Visibility.Visible;
            else
                return Visibility.Hidden;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
