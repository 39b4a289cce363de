/*
 * Acts as a one-way binding converter that shortens a string longer than 15 characters to its
 * first 15 followed by "...", so a 20-character value becomes 18 characters. Null is returned
 * unchanged, and a non-string value throws on the cast.
 */
using System;
using System.Windows.Data;

namespace RealPresenceDesktop.ViewModel.Statusbar
{
    public class NumberSizeConverter : IValueConverter
    {
        public object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            string strValue=string.Empty;
            if (value != null)
            {
                 strValue = (string)value;
                if (strValue.Length > 15)
                {
                    strValue = strValue.Substring(0, 15) + "...";
                }
            }
            else
            {
                return value;
            }

            return strValue;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
