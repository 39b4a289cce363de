/*
 * Picks the toolbar's channel-status icon for a bound EChannelStat value and returns its pack URI
 * as a string, chosen by one if/else chain; the binding is one-way, since ConvertBack throws
 * NotSupportedException.
 */
using System;
using System.Text;
using System.Windows.Data;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.ViewModel.Converter.TalkingViewToolbar
{
    class ChannelStatImageConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing a null value throws here, before any branch is tested.
            EChannelStat stat = (EChannelStat)value;
            String image_source = null;
            if (stat == EChannelStat.COMMON)
            {
                image_source = "pack://application:,,,/Resources/Icons/TalkingToolbar/Lost_common_38x60.png";
            }
            else if (stat == EChannelStat.COMMON_ENCRYPT)
            {
                image_source = "pack://application:,,,/Resources/Icons/TalkingToolbar/Lost_common_encrypted_38x60.png";
            }
            else if (stat == EChannelStat.WORSE)
            {
                image_source = "pack://application:,,,/Resources/Icons/TalkingToolbar/Lost_worse_38x60.png";
            }
            else if (stat == EChannelStat.WORSE_ENCRYPT)
            {
                image_source = "pack://application:,,,/Resources/Icons/TalkingToolbar/Lost_worse_encrypted_38x60.png";
            }
            else if (stat == EChannelStat.GOOD_ENCRYPT)
            {
                image_source = "pack://application:,,,/Resources/Icons/TalkingToolbar/Lost_good_encrypted_38x60.png";
            }
            else
            {
                // Any value not matched above, including one outside the named members, falls
                // through to the plain good icon.
                image_source = "pack://application:,,,/Resources/Icons/TalkingToolbar/Lost_good_38x60.png";
            }
            // A string, not an ImageSource, is returned; an Image.Source binding turns it into an
            // image through WPF's type conversion.
            return image_source;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
