/*
 * Inverts a bound bool for one-way bindings: Convert unboxes the value and returns its negation,
 * so a null or non-bool value throws; ConvertBack always throws NotSupportedException.
 */
using System;
using System.Text;
using System.Windows.Data;

namespace RealPresenceDesktop.ViewModel.Converter.TalkingViewToolbar
{
    class BoolOppositeConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool b = (bool)value;
            return !b;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
