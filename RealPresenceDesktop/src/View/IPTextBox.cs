using System.Windows.Controls;
using System.Windows.Input;

namespace RealPresenceDesktop.View
{
    /// <summary>
    /// Text box for a device IP address. Only digits, '.' and '#' can be typed, which covers the
    /// forms EditContactView accepts: an IPv4 address with up to two "##" extensions, e.g.
    /// "10.0.0.5##1234".
    /// </summary>
    public class IPTextBox : TextBox
    {
        private const string AllowedChars = "0123456789.#";

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            foreach (char c in e.Text)
            {
                if (AllowedChars.IndexOf(c) < 0)
                {
                    e.Handled = true;
                    return;
                }
            }
            base.OnPreviewTextInput(e);
        }
    }
}
