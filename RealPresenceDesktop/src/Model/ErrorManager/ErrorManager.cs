/*
 * Builds an in-memory table of error definitions for each instance, read from an XML resource
 * embedded in the assembly and keyed first by category and then by name. The constructor loads the
 * table, and CreateErrorMessage then answers lookups from it, returning null for a null or unknown
 * name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace RealPresenceDesktop.Model.ErrorManager
{
    class ErrorManager : IErrorManager
    {
        private Dictionary<ErrorCatetory, Dictionary<String, ErrorMessage>> _errDict = null;

        public ErrorManager()
        {
            if (_errDict == null)
            {
                LoadDictionary();
            }
        }

        public ErrorMessage CreateErrorMessage(ErrorCatetory catetory, String errorName)
        {
            ErrorMessage msg = null;
            if (errorName != null)
            {
                ErrorMessage value = null;
                // The category indexer cannot miss for a defined enum value, because
                // LoadDictionary creates an inner dictionary for every value of ErrorCatetory
                // before reading any entries.
                if (this._errDict[catetory].TryGetValue(errorName, out value))
                {
                    // The caller gets the same object that is stored in the dictionary.
                    msg = value;
                }
            }
            return msg;
        }

        private void LoadDictionary()
        {
            _errDict = new Dictionary<ErrorCatetory, Dictionary<string, ErrorMessage>>();
            foreach (ErrorCatetory category in Enum.GetValues(typeof(ErrorCatetory)))
            {
                _errDict[category] = new Dictionary<string, ErrorMessage>();
            }
            using (Stream errorTable = typeof(ErrorManager).Assembly
               .GetManifestResourceStream("RealPresenceDesktop.Model.ErrorManager.ErrorTable.xml"))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(errorTable);
                XmlNodeList nodes = doc.GetElementsByTagName("ErrorMessage");
                int i = 1;
                foreach (XmlNode node in nodes)
                {
                    i++;
                    Console.WriteLine("parse item {0}", i);
                    ErrorMessage item = new ErrorMessage();
                    // Each ErrorMessage element needs name, catetory, code, brief and detail
                    // attributes; catetory must match an enum member name and code must parse as
                    // an int, or loading throws.
                    item.Name = node.Attributes["name"].Value;
                    item.Catetory = (ErrorCatetory)Enum.Parse(typeof(ErrorCatetory), node.Attributes["catetory"].Value);
                    item.ErrorCode = int.Parse(node.Attributes["code"].Value);
                    item.BreifMessage = node.Attributes["brief"].Value;
                    item.DetailMessage = node.Attributes["detail"].Value;
                    // Add throws on a second entry with the same name in the same category, so
                    // names must be unique within a category.
                    _errDict[item.Catetory].Add(item.Name, item);
                }
            }
        }

    }
}
