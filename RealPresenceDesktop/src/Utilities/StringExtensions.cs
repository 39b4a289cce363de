using System.Linq;

namespace RealPresenceDesktop.Utilities
{
    public static class StringExtensions
    {
        /// <summary>
        /// The text with every white-space character removed, e.g. " AB 12\t" gives "AB12".
        /// </summary>
        public static string ExceptBlanks(this string value)
        {
            return new string(value.Where(c => !char.IsWhiteSpace(c)).ToArray());
        }
    }
}
