/*
 * Shows an element only when the bound value has non-empty text. Null, an empty string, or any
 * object whose ToString returns an empty string gives Collapsed, so the element takes no layout
 * space. Converting back throws.
 */
using System;
using System.Text;

using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace RealPresenceDesktop.ViewModel.Converter.DialPadPanel
{
    class StringToVisibilityConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility visibility = Visibility.Collapsed;
            if ( null != value && !string.IsNullOrEmpty(value.ToString()) )
                visibility = Visibility.Visible;

            return visibility;
        }

        object IValueConverter.ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
