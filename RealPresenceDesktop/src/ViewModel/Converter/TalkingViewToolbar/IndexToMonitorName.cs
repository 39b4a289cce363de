/*
 * Formats a bound monitor index into the localized text stored under a resource key, for display
 * in the toolbar; the conversion is one-way, as ConvertBack throws NotSupportedException.
 */
using RealPresenceDesktop.Utilities;
using System;
using System.Text;
using System.Windows.Data;

namespace RealPresenceDesktop.ViewModel.Converter.TalkingViewToolbar
{
    class IndexToMonitorName : IValueConverter
    {

        /// <summary>
        /// Puts the index into the localized "CALLENIA_TOOLBAR_MONITORSHARE" format; e.g. 2 fills
        /// placeholder {0} with "2".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast requires a boxed int; a null or other type throws here.
            int i = (int)value;
            string s = String.Format(StringUtils.GetString("CALLENIA_TOOLBAR_MONITORSHARE"), i);
            return s;
        }


        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
