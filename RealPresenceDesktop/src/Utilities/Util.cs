using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows;

namespace RealPresenceDesktop.Utilities
{
    /// <summary>
    /// Thread check, and the text form in which device objects are kept in preferences.
    /// </summary>
    public class Util
    {
        /// <summary>
        /// True on the UI thread of the application.
        /// </summary>
        public static bool IsMainThread()
        {
            return Application.Current.Dispatcher.CheckAccess();
        }

        /// <summary>
        /// Writes a [Serializable] object as Base64 text. Returns false, with str null, when the
        /// object cannot be serialized.
        /// </summary>
        public static bool SerializeObjToStr(object obj, out string str)
        {
            str = null;
            if (obj == null)
            {
                return false;
            }
            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    new BinaryFormatter().Serialize(stream, obj);
                    str = Convert.ToBase64String(stream.ToArray());
                }
                return true;
            }
            catch (SerializationException e)
            {
                LogManager.Error("Util::SerializeObjToStr - {0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// Reads an object written by SerializeObjToStr. Returns false, with obj null, for empty or
        /// foreign text.
        /// </summary>
        public static bool DeserializeStrToObj(string str, out object obj)
        {
            obj = null;
            if (string.IsNullOrEmpty(str))
            {
                return false;
            }
            try
            {
                using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(str)))
                {
                    obj = new BinaryFormatter().Deserialize(stream);
                }
                return true;
            }
            catch (FormatException e)
            {
                LogManager.Error("Util::DeserializeStrToObj - {0}", e.Message);
                return false;
            }
            catch (SerializationException e)
            {
                LogManager.Error("Util::DeserializeStrToObj - {0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// True when the text is Base64 of UTF-8 text, as Base64Encoder.Encode writes device names.
        /// Plain words that happen to use only Base64 letters, such as "AUTO" or "none", decode to
        /// bytes that are not UTF-8 and give false.
        /// </summary>
        public static bool IsBase64String(string str)
        {
            if (string.IsNullOrEmpty(str) || str.Length % 4 != 0)
            {
                return false;
            }
            try
            {
                byte[] bytes = Convert.FromBase64String(str);
                new UTF8Encoding(false, true).GetString(bytes);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}
