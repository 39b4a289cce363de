/*
 * Maps a boolean to a WPF Visibility: true shows the bound element and false collapses it.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace RealPresenceDesktop.ViewModel.Converter.TalkingViewToolbar
{
    #region boolToVisibilityConverter class

    class BoolToVisibilityConverter : IValueConverter
    {

        #region IValueConverter Members

        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing throws on null or on a non-bool value. The parameter is ignored, and
            // Collapsed frees the element's layout space.
            bool conditionResult = (bool)value;
            if (conditionResult == false) return Visibility.Collapsed;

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
