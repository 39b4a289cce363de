using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using RealPresenceDesktop.Utilities;
using System.Globalization;

namespace RealPresenceDesktop.View.AppShareWindow
{
    /// <summary>
    /// Maps true to Visible and false to Hidden, which still reserves layout space. The cast throws
    /// on null or a non-bool value.
    /// </summary>
    public class BooleanToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool type = (bool)value;
            Visibility visibility = Visibility.Visible;
            if (type)
            {
                visibility = Visibility.Visible;
            }
            else
            {
                visibility = Visibility.Hidden;
            }
            return visibility;
        }

        /// <summary>
        /// There is no conversion back; the binding receives null.
        /// </summary>
        public object ConvertBack(object value, Type targetType,
        object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }

    /// <summary>
    /// Same as the converter above, except false gives Collapsed, so the element takes no layout
    /// space.
    /// </summary>
    public class BooleanToCollapsedConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool type = (bool)value;
            Visibility visibility = Visibility.Visible;
            if (type)
            {
                visibility = Visibility.Visible;
            }
            else
            {
                visibility = Visibility.Collapsed;
            }
            return visibility;
        }

        public object ConvertBack(object value, Type targetType,
        object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }

    /// <summary>
    /// Inverted: true gives Hidden, which keeps layout space, and false gives Visible. The cast
    /// throws on null or a non-bool value.
    /// </summary>
    public class BooleanToVisibilityRevertConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool type = (bool)value;
            Visibility visibility = Visibility.Visible;
            if (type)
            {
                visibility = Visibility.Hidden;
            }
            else
            {
                visibility = Visibility.Visible;
            }
            return visibility;
        }

        public object ConvertBack(object value, Type targetType,
        object parameter, CultureInfo culture)
        {
            return null;
        }
        
        #endregion
    }
}
