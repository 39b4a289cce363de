/*
 * A WPF value converter that maps an integer status index to the pack URI of an application icon.
 * The icon family is chosen by the binding's converter parameter: LocalComputer, ConnectLine,
 * Server, InfoListItem or PanelCloseIcon. Convert sends the index to one private lookup per
 * family, and each lookup is a switch over the index. An unknown family or an unmapped index
 * yields an empty string rather than an error, so the bound image shows nothing. Conversion works
 * in one direction only.
 */
#region Using Directives

using System;
using System.Text;
using System.Globalization;
using System.Windows.Data;

#endregion

namespace RealPresenceDesktop.ViewModel.ServerConnectionInformation
{
    class IntToImageConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// The parameter must be a string and the value a boxed int; anything else makes one of the
        /// casts throw InvalidCastException. A null parameter matches no case and returns the empty
        /// string. Example: value 2 with parameter Server returns the offline server icon.
        /// </summary>
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string convertType = (string)parameter;
            int index = (int)value;
            string retVal = "";
            switch (convertType)
            {
                case "LocalComputer":
                    retVal = localComputer(index);
                    break;

                case "ConnectLine":
                    retVal = connectLine(index);
                    break;

                case "Server":
                    retVal = server(index);
                    break;
                case "InfoListItem":
                    retVal = infoListItem(index);
                    break;
                case "PanelCloseIcon":
                    retVal = panelCloseIcon(index);
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Throws on every call, so bindings that use this converter must not write back to their
        /// source.
        /// </summary>
        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

        /// <summary>
        /// Only index 0 has an image; 1, 2 and every other index return the empty string.
        /// </summary>
        private string localComputer(int index)
        {
            string imageStr = "";
            switch (index)
            {
                case 0: // ok
                    imageStr = "pack://application:,,,/Resources/Icons/ServerConnection/server_connection_computer_78x78.png";
                    break;

                case 1: // warning
                    break;

                case 2: // error
                    break;

                default:
                    break;
            }
            
            return imageStr;
        }

        /// <summary>
        /// There are two states: 0 gives the connected-line image and 1 the not-connected image.
        /// Any other index returns empty.
        /// </summary>
        private string connectLine(int index)
        {
            string imageStr = "";
            switch (index)
            {
                case 0: // ok
                    imageStr = "pack://application:,,,/Resources/Icons/ServerConnection/server_connection_connect_line_278x4.png";
                    break;

                case 1: // not connnect/ warning
                    imageStr = "pack://application:,,,/Resources/Icons/ServerConnection/server_connection_not_connect_line_278x20.png";
                    break;

                default:
                    break;
            }

            return imageStr;
        }

        /// <summary>
        /// Indexes 0 to 2 each map to an icon; anything outside that range returns empty.
        /// </summary>
        private string server(int index)
        {
            string imageStr = "";
            switch (index)
            {
                case 0: // ok
                    imageStr = "pack://application:,,,/Resources/Icons/ServerConnection/server_connection_server_ok_78x78.png";
                    break;

                case 1: // warning
                    imageStr = "pack://application:,,,/Resources/Icons/ServerConnection/server_connection_server_warning_78x78.png";
                    break;

                case 2: // error
                    imageStr = "pack://application:,,,/Resources/Icons/ServerConnection/server_connection_server_offline_78x78.png";
                    break;

                default:
                    break;
            }

            return imageStr;
        }

        /// <summary>
        /// Uses the same 0 to 2 range as the server lookup; other indexes return empty.
        /// </summary>
        private string infoListItem(int index)
        {
            string imageStr = "";
            switch (index)
            {
                case 0: // ok
                    imageStr = "pack://application:,,,/Resources/Icons/ServerConnection/infopanel_ok_icon_40x40.png"; 
                    break;

                case 1: // warning
                    imageStr = "pack://application:,,,/Resources/Icons/ServerConnection/infopanel_error_icon_40x40.png";
                    break;

                case 2: // error
                     imageStr = "pack://application:,,,/Resources/Icons/ServerConnection/infopanel_disable_icon_40x40.png";
                    break;

                default:
                    break;
            }

            return imageStr;
        }

        /// <summary>
        /// Indexes 0 and 1 select the not-clicked and clicked close icons; any other index returns
        /// empty.
        /// </summary>
        private string panelCloseIcon(int index)
        {
            string imageStr = "";
            switch (index)
            {
                case 0:
                    imageStr = "pack://application:,,,/Resources/Icons/ServerConnection/server_connection_panel_close_icon_not_clicked_14x15.png";
                    break;

                case 1:
                    imageStr = "pack://application:,,,/Resources/Icons/ServerConnection/server_connection_panel_close_icon_clicked_14x15.png";
                    break;

                default:
                    break;
            }

            return imageStr;
        }
    }
}
