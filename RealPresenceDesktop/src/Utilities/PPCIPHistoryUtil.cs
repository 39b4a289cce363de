/*
 * Keeps a newest-first list of PPCIP address history items in a static cache that is mirrored to
 * PPCIPHistory.xml in the user's app data folder. GetHistories reloads the file before returning
 * the cache. AddHistory inserts at the front and rewrites the whole file, while the two remove
 * methods change only the in-memory list. Each item is stored as an XML element with Address and
 * TimeStamp as attributes.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Windows;

namespace RealPresenceDesktop.Utilities
{
    [Serializable]
    public class PPCIPHistroyItem
    {
        private string _address;
        [XmlAttribute]
        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        private string _timestamp;
        [XmlAttribute]
        public string TimeStamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }
    }

    class PPCIPHistoryUtil
    {
        private static List<PPCIPHistroyItem> _cachedHistories = new List<PPCIPHistroyItem>();

        public static List<PPCIPHistroyItem> GetHistories()
        {
            LoadHistories();
            // The returned list is the cache itself, so a caller's edits change it; a missing or
            // unreadable file leaves the previous cache in place.
            return _cachedHistories;
        }

        public static void AddHistory(PPCIPHistroyItem history)
        {
            _cachedHistories.Insert(0, history);
            SaveHistories();
        }

        public static void RemoveLastOne()
        {
            // Only the cache changes, so a later GetHistories reloads the file and brings the item
            // back unless an AddHistory saved in between. On an empty list the index is -1 and
            // RemoveAt throws.
            _cachedHistories.RemoveAt(_cachedHistories.Count-1);
        }

        public static void RemoveHistory(PPCIPHistroyItem history)
        {
            // As with RemoveLastOne, the file is not rewritten; Remove matches by reference
            // because the item type does not override Equals.
            _cachedHistories.Remove(history);
        }

        private static void LoadHistories()
        {
            string s = "";
            try
            {
                string ppcHisotryFile = GetPPCIPHistoryFile();
                if (!File.Exists(ppcHisotryFile))
                {
                    return;
                }
                var reader = new System.IO.StreamReader(ppcHisotryFile);
                s = reader.ReadToEnd();
                reader.Close();
            }
            catch (System.Exception ex)
            {
                LogManager.Exception(ex);
                return;
            }

            var serializer = new XmlSerializer(typeof(List<PPCIPHistroyItem>));
            using (TextReader textReader = new StringReader(s))
            {
                try
                {
                    // DTD processing is prohibited and no resolver is set, so the file cannot pull
                    // in external entities; empty or malformed content throws into the catch
                    // below, which keeps the current cache.
                    var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                    using (XmlReader xmlReader = XmlReader.Create(textReader, settings))
                    {
                        _cachedHistories = (List<PPCIPHistroyItem>)serializer.Deserialize(xmlReader);
                    }
                }
                catch (System.Exception ex)
                {
                    LogManager.Exception(ex);
                }
            }
        }

        private static void SaveHistories()
        {
            string xmlStr = HistoriesToXmlStr();
            try
            {
                string ppcHisotryFile = GetPPCIPHistoryFile();
                var writer = new System.IO.StreamWriter(ppcHisotryFile, false);
                writer.Write(xmlStr);
                writer.Flush();
                writer.Close();
            }
            catch (System.Exception ex)
            {
                LogManager.Exception(ex);
            }
        }

        private static string GetPPCIPHistoryFile()
        {
            // Path.Combine with a single element returns it unchanged, so the file name comes from
            // the literal backslash concatenation.
            return System.IO.Path.Combine(new string[]{ SpecialFolderExtention.GetUserAppDataPath(System.Windows.Application.Current)  + "\\PPCIPHistory.xml"});
        }

        private static string HistoriesToXmlStr()
        {
            string xmlStr = "";
            var serializer = new XmlSerializer(typeof(List<PPCIPHistroyItem>));
            using (TextWriter textWriter = new StringWriter())
            {
                try
                {
                    serializer.Serialize(textWriter, _cachedHistories);
                    xmlStr = textWriter.ToString();
                }
                catch (System.Exception)
                {
                    //Do nothing
                }
            }
            return xmlStr;
        }
    }
}
