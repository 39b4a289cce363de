/*
 * Reconciles the preference store with an XML list of items and default values that is embedded in
 * the assembly. Validate adds only the items the store lacks, using their defaults.
 * RevertToDefaultValue also resets existing items through ChangeValueAndNotify. Both go through
 * IterateAllValuesInXml, which parses each item name to a PreferenceKey, looks up the current
 * item, trims the default and hands all three to the given action. Both methods return true once
 * they finish, and parse or lookup failures surface as exceptions.
 */
using System;
using System.Xml;
using System.IO;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.Model.Preference
{
    public class PreferenceValidator
    {
        /// <summary>
        /// dataXmlFile is a manifest resource name in this assembly, not a path on disk.
        /// </summary>
        public PreferenceValidator(ISettingRetriever preferenceRetriever, IPreferenceStoreManager storeManager, String dataXmlFile)
        {
            _preferenceRetriever = preferenceRetriever;
            _preferemceStoreManager = storeManager;
            _dataXmlFileName = dataXmlFile;
        }

        public bool Validate()
        {
            IterateAllValuesInXml(delegate(PreferenceItem item, PreferenceKey key, String defaultValue)
            {
                if (item == null) // the value do not exist in database
                {
                    item = new PreferenceItem(key, defaultValue);
                    // Adding through the store manager raises PreferenceStoreChanged, so store
                    // subscribers see each default that gets filled in.
                    _preferemceStoreManager.AddPreferenceItem(item);
                }
            });
            return true;
        }

        public bool RevertToDefaultValue()
        {
            IterateAllValuesInXml(delegate(PreferenceItem item, PreferenceKey key, String defaultValue)
            {
                if (item == null) // the value do not exist in database
                {
                    item = new PreferenceItem(key, defaultValue);
                    _preferemceStoreManager.AddPreferenceItem(item);
                }
                else
                {
                    // Existing items are overwritten in place, passing null as the second
                    // argument.
                    item.ChangeValueAndNotify(defaultValue, null);
                }
            });
            return true;
        }



        /// <summary>
        /// Resposible for iterate every (looping) item and its default value in the embedded default value list,
        /// handing each one to the given action
        /// </summary>
        private delegate void IteratorAction(PreferenceItem item, PreferenceKey key, String defaultValue) ;
        private void IterateAllValuesInXml(IteratorAction action)
        {
            using (Stream stream = typeof(PreferenceValidator).Assembly.GetManifestResourceStream(_dataXmlFileName))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(stream);
                // Collects every element named item anywhere in the document, in document order.
                XmlNodeList nodeList = doc.GetElementsByTagName("item");
                foreach (XmlNode node in nodeList)
                {
                    String name = node.Attributes["name"].Value;
                    // The name attribute must exist and match a PreferenceKey member name, since
                    // Enum.Parse is case-sensitive here and throws ArgumentException otherwise.
                    PreferenceKey key = (PreferenceKey)Enum.Parse(typeof(PreferenceKey), name);
                    PreferenceItem item = _preferenceRetriever.GetPreferenceItem(key);

                    // Each item needs a DefaultValue child element, because its InnerText is read
                    // directly.
                    XmlNode defaultValueNode = node.SelectSingleNode("DefaultValue");
                    String defaultValue = defaultValueNode.InnerText;
                    // Example: "\r\n  true\r\n" loses its outer CR/LF here to become "  true", and
                    // the next Trim gives "true".
                    defaultValue = defaultValue.Trim(Environment.NewLine.ToCharArray());
                    defaultValue = defaultValue.Trim();

                    action(item, key, defaultValue);
                }
            }
        }

        #region Data
        private ISettingRetriever _preferenceRetriever;
        private IPreferenceStoreManager _preferemceStoreManager;

        private string _dataXmlFileName;
        #endregion Data
    }
}
