/*
 * Acts as a one-way WPF binding converter. It turns an integer state into the pack URI string of a
 * status bar image, and ConverterParameter chooses the image set.
 */
using System;
using System.Text;
using System.Windows.Data;
using System.Globalization;
namespace RealPresenceDesktop.ViewModel.Statusbar
{
    public class IntToImageConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            // The parameter must be a string and the value a boxed int, or these casts throw. An
            // unknown parameter yields an empty string.
            String arg = (String)parameter;
            int index = (int)value;

            string re = "";
            switch (arg)
            {
                case "IndicatorImage":
                    re = indicatorImage(index);
                    break;
                // The left and right buttons share the same image set.
                case "LeftButtonImage":
                    re = buttonImage(index);
                    break;
                case "RightButtonImage":
                    re = buttonImage(index);
                    break;
                default:
                    break;
            }

            return re;
        }

        /// <summary>
        /// Only source-to-target binding is supported.
        /// </summary>
        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// States 0 to 3 map to server OK, server problem, server not working and network warning
        /// images. Any other value yields an empty string.
        /// </summary>
        private String indicatorImage(int index)
        {
            string image = "";
            switch (index)
            {
                case 0:
                    image = "pack://application:,,,/Resources/Icons/Statusbar/statusbar_server_ok_33x30.png";
                    break;
                case 1:
                    image = "pack://application:,,,/Resources/Icons/Statusbar/statusbar_server_problem_33x30.png";
                    break;
                case 2:
                    image = "pack://application:,,,/Resources/Icons/Statusbar/statusbar_server_not_work_33x30.png";
                    break;
                case 3:
                    image = "pack://application:,,,/Resources/Icons/Statusbar/statusbar_network_warning_icon_33x30.png";
                    break;
            }
            return image;
        }

        /// <summary>
        /// Uses 0 for normal, 1 for hover and 2 for clicked; any other value, such as 5, falls back
        /// to the normal image.
        /// </summary>
        private String buttonImage(int index)
        {
            string image = "";
            switch (index)
            {
                case 0:
                    image = "pack://application:,,,/Resources/Icons/Statusbar/statusbar_normal_button.png";
                    break;
                case 1:
                    image = "pack://application:,,,/Resources/Icons/Statusbar/statusbar_mouse_hover_button.png";
                    break;
                case 2:
                    image = "pack://application:,,,/Resources/Icons/Statusbar/statusbar_clicked_button.png";
                    break;
                default:
                    image = "pack://application:,,,/Resources/Icons/Statusbar/statusbar_normal_button.png";
                    break;
                      
            }
            return image;
        }
    }
}
