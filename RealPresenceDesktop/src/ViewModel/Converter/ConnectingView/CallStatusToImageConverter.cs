/*
 * Convert returns null for every value, so a binding through it gets no image whatever the call
 * status. ConvertBack throws NotSupportedException, so the converter only suits one-way bindings.
 */
namespace RealPresenceDesktop.ViewModel.Converter.ConnectingView
{
    using System;
    using System.Windows.Data;
    using RealPresenceDesktop.Model.Call;

    class CallStatusToImageConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
