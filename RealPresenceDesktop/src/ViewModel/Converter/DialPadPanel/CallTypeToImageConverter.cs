/*
 * Picks the dial-pad call-type image for a bound CallType. H323 maps to the H.323 pack URI and
 * every other value maps to the SIP one. The result is a plain path string, so the binding target
 * must accept or further convert a string. Converting back throws.
 */
using System;
using System.Text;
using System.Windows.Data;

using RealPresenceDesktop.XMLAPI.schema;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.ViewModel.Converter.DialPadPanel
{
    class CallTypeToImageConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            String strPicPath = null;

            // The unboxing cast throws if the bound value is null or not a CallType, so the
            // binding must always supply one.
            CallType callType = (CallType)value;
            if (callType == CallType.H323)
            {
                strPicPath = "pack://application:,,,/Resources/Icons/DialpadPanel/h323_on_202x40.png";
                LogManager.Debug("CallTypeToImageConverter::Convert - switch to h323_on_202x40.png");
            }
            else
            {
                strPicPath = "pack://application:,,,/Resources/Icons/DialpadPanel/sip_on_202x40.png";
                LogManager.Debug("CallTypeToImageConverter::Convert - switch to sip_on_202x40.png");
            }

            return strPicPath;
        }

        object IValueConverter.ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
