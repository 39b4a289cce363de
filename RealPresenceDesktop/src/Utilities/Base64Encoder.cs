/*
 * Converts text to and from Base64, using UTF-8 for the bytes in both directions, so decoding an
 * encoded string gives back the original text as long as it contains no NUL characters.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.Net.Sockets;

namespace RealPresenceDesktop.Utilities
{
    class Base64Encoder
    {
        // Encode
        public static string Encode(string data)
        {
            // For example, "hi" becomes bytes 68 69 and then "aGk="; any failure, including a null
            // input, is rethrown as a plain Exception whose message is "Error in base64Encode"
            // followed directly by the original message.
            try
            {
                byte[] encData_byte = new byte[data.Length];
                encData_byte = System.Text.Encoding.UTF8.GetBytes(data);
                string encodedData = Convert.ToBase64String(encData_byte);
                return encodedData;
            }
            catch (Exception e)
            {
                throw new Exception("Error in base64Encode" + e.Message);
            }
        }
        // Decode
        public static string Decode(string data)
        {
            try
            {
                System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();
                System.Text.Decoder utf8Decode = encoder.GetDecoder();
                // Input that is not valid Base64 throws here and is rethrown below with the
                // base64Decode prefix.
                byte[] todecode_byte = Convert.FromBase64String(data);
                // Counting first sizes the array exactly; bytes that are not valid UTF-8 become
                // replacement characters instead of throwing.
                int charCount = utf8Decode.GetCharCount(todecode_byte, 0, todecode_byte.Length);
                char[] decoded_char = new char[charCount];
                utf8Decode.GetChars(todecode_byte, 0, todecode_byte.Length, decoded_char, 0);
                // NUL characters are removed, so bytes 61 00 62 decode to "ab" rather than to a
                // three-character string.
                string result = new String(decoded_char).Replace("\0", string.Empty);
                return result;
            }
            catch (Exception e)
            {
                throw new Exception("Error in base64Decode" + e.Message);
            }
        }
    }

}
