using System.Windows.Data;
using System.Globalization;

using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.ViewModel.Converter.Setting
{
    class RadioBoolToIntConverter : IValueConverter
    {
        /// <summary>
        /// Checks a radio button when the bound value's text equals the ConverterParameter text.
        /// Both value and parameter must be non-null, or ToString throws.
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            if (value.ToString() == parameter.ToString())
            {
                LogManager.Debug("RadioBoolToIntConverter::Convert - bitrate = {0}", value.ToString());
                return true;
            }

            return false;
        }

        /// <summary>
        /// The checked button writes its parameter back as a string, so the bound source must accept
        /// a string, not an int; the button being unchecked leaves the source alone.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture) 
        {
            if (value is bool && (bool)value)
            {
                return parameter.ToString();
            }

            return Binding.DoNothing;
        }
    }
}
