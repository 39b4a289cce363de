// A stand-in for the native service engine, which can't be had here: the XML of its messages, written and
// read with XmlSerializer the same way as the program's XMLUtils, with the message classes of XMLAPI.
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ServiceEngineStub
{
    static class XmlMessages
    {
        public const string N2 = "n2";
        public const string N3 = "n3";
        public const string N4 = "n4";
        public const string SchemaNs = "http://www.dratavia.com/cmad/xml/schema";
        public const string RequestNs = "http://www.dratavia.com/cmad/xml/request";
        public const string ResponseNs = "http://www.dratavia.com/cmad/xml/response";

        private static readonly Assembly XmlApi = typeof(RealPresenceDesktop.XMLAPI.request.CreateCallReq).Assembly;

        public static byte[] Write(object obj, string prefix, string ns)
        {
            XmlSerializer serializer = new XmlSerializer(obj.GetType());
            using (MemoryStream stream = new MemoryStream())
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = new UTF8Encoding(false);
                settings.NewLineChars = "\r\n";
                settings.ConformanceLevel = ConformanceLevel.Document;
                using (XmlWriter writer = XmlWriter.Create(stream, settings))
                {
                    XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                    namespaces.Add(prefix, ns);
                    serializer.Serialize(writer, obj, namespaces);
                }
                return stream.ToArray();
            }
        }

        public static object Read(string xml, XmlSerializer serializer)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
            {
                return serializer.Deserialize(reader);
            }
        }

        public static string RootName(string xml)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                reader.MoveToContent();
                return reader.LocalName;
            }
        }

        /// <summary>
        /// The request class named by the root element, read from the XML; throws when XMLAPI has no such class.
        /// </summary>
        public static object ReadRequest(string name, string xml)
        {
            Type type = XmlApi.GetType("RealPresenceDesktop.XMLAPI.request." + name, true);
            return Read(xml, new XmlSerializer(type));
        }

        /// <summary>
        /// FooReq -> a new FooResp.
        /// </summary>
        public static object CreateResponse(object request)
        {
            string name = request.GetType().Name;
            return Activator.CreateInstance(XmlApi.GetType("RealPresenceDesktop.XMLAPI.response." + name.Substring(0, name.Length - 3) + "Resp", true));
        }

        public static byte[] EmptyResponse(string requestName)
        {
            string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<" + N4 + ":" + requestName.Substring(0, requestName.Length - 3)
                + "Resp xmlns:" + N4 + "=\"" + ResponseNs + "\" />";
            return new UTF8Encoding(false).GetBytes(xml);
        }
    }
}
