/*
 * Inverts a boolean into a WPF Visibility: true collapses the bound element and false shows it.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace RealPresenceDesktop.ViewModel.Converter.TalkingViewToolbar
{
    #region boolToOppositeVisibilityConverter class

    class BoolToOppositeVisibilityConverter : IValueConverter
    {

        #region IValueConverter Members

        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing throws on null or on a non-bool value. Collapsed, not Hidden, means the
            // element takes no layout space while the value is true.
            bool conditionResult = (bool)value;
            if (conditionResult == true) return Visibility.Collapsed;

            else return Visibility.Visible;
        }

        /// <summary>
        /// The converter is one-way only; pushing a value back throws.
        /// </summary>
        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
    #endregion
}
