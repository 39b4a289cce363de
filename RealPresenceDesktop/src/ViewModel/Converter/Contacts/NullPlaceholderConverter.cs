using System;
using System.Globalization;
using System.Windows.Data;

namespace RealPresenceDesktop.ViewModel.Converter.Contacts
{
    /// <summary>
    /// Contact and device fields hold the literal "(null)" when they have no value. The box shows
    /// that as empty, and an empty box is saved back as "(null)".
    /// </summary>
    public class NullPlaceholderConverter : IValueConverter
    {
        private const string Placeholder = "(null)";

        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return Placeholder.Equals(value) ? string.Empty : value;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return string.IsNullOrEmpty(value as string) ? Placeholder : value;
        }
    }
}
