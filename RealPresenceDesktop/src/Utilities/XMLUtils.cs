/*
 * Converts objects to XML bytes and XML strings back to objects with XmlSerializer, and turns
 * incoming request messages into typed objects. CreateRequestObject reads the root element's name,
 * finds the matching request class in the XMLAPI assembly and passes the body to XmlToObj.
 * CreateResponseObjectFromRequest builds the matching response class from a request object's type
 * name. ObjToXml writes one namespace prefix taken from the shared nsDic map, and both conversions
 * log how many milliseconds they took.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace RealPresenceDesktop.Utilities
{
    class XMLUtils
    {
        public const string N1 = "n1";
        public const string N2 = "n2";
        public const string N3 = "n3";
        public const string N4= "n4";

        /// <summary>
        /// Maps prefix constants to namespace URIs; N1 has no entry, so only N2, N3 and N4 can be
        /// passed to ObjToXml.
        /// </summary>
        private static Dictionary<string, string> nsDic = new Dictionary<string,string>
        {
            {N2, "http://www.dratavia.com/cmad/xml/schema"},
            {N3, "http://www.dratavia.com/cmad/xml/request"},
            {N4, "http://www.dratavia.com/cmad/xml/response"}
        };

        /// <summary>
        /// Returns UTF-8 bytes without a byte order mark; strNameSpace must be a key of nsDic,
        /// otherwise the lookup throws KeyNotFoundException before anything is serialized.
        /// </summary>
        public static byte[] ObjToXml(object obj, string strNameSpace)
        {
            int startTimeToSerialize = Environment.TickCount;
            XmlSerializer selz = new XmlSerializer(obj.GetType());
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                XmlWriterSettings xmlSettings = new XmlWriterSettings();
                xmlSettings.Encoding = new System.Text.UTF8Encoding(false);
                xmlSettings.NewLineChars = "\r\n";
                xmlSettings.ConformanceLevel = ConformanceLevel.Document;
                using (XmlWriter xmlWriter = XmlWriter.Create(stream, xmlSettings))
                {
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    ns.Add(strNameSpace, nsDic[strNameSpace]);
                    selz.Serialize(xmlWriter, obj, ns);
                }
                // The writer has already been disposed, which flushes it, so ToArray below returns
                // the complete document.
                int costTime = Environment.TickCount - startTimeToSerialize;
                
                LogManager.Debug("Serialize {0} cost {1}ms", obj.GetType().ToString(), costTime);
                return stream.ToArray();
            }
        }

        public static object XmlToObj(string sXml, Type type)
        {
            int startTimeToDeserialize = Environment.TickCount;
            XmlSerializer dslz = new XmlSerializer(type);
            StringReader reader = null;
            reader = new StringReader(sXml);
            object obj = null;
            try
            {
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                // With DTDs prohibited, a document containing a DOCTYPE fails to parse;
                // Deserialize reports that as InvalidOperationException, which is caught below,
                // and the method then returns null.
                readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                readerSettings.XmlResolver = null;
                using (XmlReader xmlReader = XmlReader.Create(reader, readerSettings))
                {
                    obj = dslz.Deserialize(xmlReader);
                }
            }
            catch(InvalidOperationException e)
            {
                LogManager.Error("XML Deserialize failed. {0} {1}", e.Message, sXml);
            }
                
            int costTime = Environment.TickCount - startTimeToDeserialize;
            if (obj != null)
            {
                LogManager.Debug("Unserialize {0} cost {1}ms", obj.GetType().ToString(),costTime);
            }
            else
            {
                LogManager.Debug("Unserialize sXml failed, obj is null.");
            }
            return obj;
        }

        public static object CreateRequestObject(int msgId, int msgLen, string msgBody)
        {
            string msgType = null;
            
            try
            {
                // Only the first element at depth 0 is sought; msgType stays null when the body is
                // empty or breaks before its root, and errors later in the body are left for
                // XmlToObj to handle.
                XmlReader rd = XmlReader.Create(new StringReader(msgBody));

                while (rd.Read())
                {
                    if (rd.Depth == 0 && rd.NodeType == XmlNodeType.Element)
                    {
                        msgType = rd.LocalName;
                        break;
                    }
                }
            }
            catch (XmlException e)
            {
                LogManager.Debug("xml exception: {0}", e);
            }

            if (null == msgType)
            {
                LogManager.Debug("=====> error: get request type failed!!!");
                return null;
            }

            // The root element's local name must equal a class name in the XMLAPI request
            // namespace. Otherwise GetType returns null and this method returns null.
            string strType = "RealPresenceDesktop.XMLAPI.request." + msgType + ", XMLAPI";
            Type type = Type.GetType(strType);
            if (null == type)
            {
                LogManager.Debug("=====> error: unknown request type {0}", msgType);
                return null;
            }
            return XmlToObj(msgBody, type);
        }

        public static object CreateResponseObjectFromRequest(object request)
        {
            string strType = request.GetType().Name;
            // Drops the last three characters of the request class name and appends Resp, so
            // LoginReq becomes LoginResp; a name shorter than three characters makes Substring
            // throw.
            string respType = "RealPresenceDesktop.XMLAPI.response." + strType.Substring(0, strType.Length - 3)
                + "Resp, XMLAPI";
            // If no such class exists, Type.GetType returns null and Activator.CreateInstance
            // throws ArgumentNullException; the class also needs a public parameterless
            // constructor.
            return Activator.CreateInstance(Type.GetType(respType));
        }
    }
}
