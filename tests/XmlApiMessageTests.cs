/*
 * These tests check how the XML API message classes map to XML through XmlSerializer. A dial
 * request is written, its elements are inspected with LINQ to XML, and it is read back.
 * Notifications written by hand with their own prefixes are read into nested schema objects.
 * Reflection then checks that each request class has a response class of matching name and that
 * every public non-schema type can get a serializer.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using RealPresenceDesktop.XMLAPI.request;
using RealPresenceDesktop.XMLAPI.response;
using RealPresenceDesktop.XMLAPI.schema;
using Xunit;

namespace RealPresenceDesktop.Tests
{
    public class XmlApiMessageTests
    {
        /// <summary>
        /// Used to build qualified element names and the notification text; matching is by
        /// namespace URI, so the prefixes in the samples are free to differ.
        /// </summary>
        const string SchemaNs = "http://www.dratavia.com/cmad/xml/schema";
        const string RequestNs = "http://www.dratavia.com/cmad/xml/request";

        /// <summary>
        /// Uses the object's runtime type and returns the whole document text, declaration
        /// included.
        /// </summary>
        static string Write(object message)
        {
            var writer = new StringWriter();
            new XmlSerializer(message.GetType()).Serialize(writer, message);
            return writer.ToString();
        }

        static T Read<T>(string xml)
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));
        }

        [Fact]
        public void SentDialTerminalUsesTheWireNamesAndReadsBack()
        {
            var req = new DialTerminalReq
            {
                callId = "7", address = "10.0.0.9", addressType = AddressType.IPV4,
                rate = 512, callType = CallType.SIP, callMode = CallMode.AUDIO_ONLY
            };
            XElement root = XElement.Parse(Write(req));

            // The root is in the request namespace and callId is in the schema namespace. The
            // other children have no namespace, and the enum properties appear under element names
            // that differ from the property names (addressType as AddressType), holding the enum
            // member name as text.
            Assert.Equal(XName.Get("DialTerminalReq", RequestNs), root.Name);
            Assert.Equal("7", (string)root.Element(XName.Get("callId", SchemaNs)));
            Assert.Equal("10.0.0.9", (string)root.Element("address"));
            Assert.Equal("IPV4", (string)root.Element("AddressType"));
            Assert.Equal("SIP", (string)root.Element("CallType"));
            Assert.Equal("AUDIO_ONLY", (string)root.Element("CallMode"));

            // Reading the parsed element back proves the names written above are the ones the
            // reader expects.
            DialTerminalReq back = Read<DialTerminalReq>(root.ToString());
            Assert.Equal(AddressType.IPV4, back.addressType);
            Assert.Equal(CallMode.AUDIO_ONLY, back.callMode);
            Assert.Equal(512, back.rate);
        }

        [Fact]
        public void ReceivedNotificationsFillNestedSchemaContent()
        {
            string status =
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<n3:TerminalStatusChangedReq xmlns:n3=\"" + RequestNs + "\" xmlns:n2=\"" + SchemaNs + "\">" +
                "<n2:Call><n2:callId>4</n2:callId></n2:Call>" +
                "<n2:TerminalInfo><n2:terminalId>9</n2:terminalId><ipAddress>10.1.1.1</ipAddress><CallType>H323</CallType></n2:TerminalInfo>" +
                "<TerminalStatus>TS_CONNECTED</TerminalStatus></n3:TerminalStatusChangedReq>";
            // Elements in the schema namespace fill the nested Call and TerminalInfo objects; the
            // unqualified TerminalStatus element fills terminalStatus.
            var changed = Read<TerminalStatusChangedReq>(status);
            Assert.Equal("4", changed.Call.callId);
            Assert.Equal("9", changed.TerminalInfo.terminalId);
            Assert.Equal("10.1.1.1", changed.TerminalInfo.ipAddress);
            Assert.Equal(TerminalStatus.TS_CONNECTED, changed.terminalStatus);
            // no DisconnectCause element reads as the first cause
            Assert.Equal(DisconnectCause.ABORTED, changed.disconnectCause);

            string contacts =
                "<n3:ContactsResultNotifyReq xmlns:n3=\"" + RequestNs + "\" xmlns:n2=\"" + SchemaNs + "\">" +
                "<DirectoryServiceErrorCode>DIRECTORY_SERVICE_SUCCESS</DirectoryServiceErrorCode><pattern>al</pattern>" +
                "<n2:DirectoryContact><ldapUserName>Alice</ldapUserName><n2:LdapDevice><sipURL>alice@x</sipURL></n2:LdapDevice></n2:DirectoryContact>" +
                "<n2:DirectoryContact><ldapUserName>Alan</ldapUserName></n2:DirectoryContact></n3:ContactsResultNotifyReq>";
            // The two DirectoryContact siblings become an array in document order; the second has
            // no LdapDevice, and only the first one's is read.
            var result = Read<ContactsResultNotifyReq>(contacts);
            Assert.Equal(DirectoryServiceErrorCode.DIRECTORY_SERVICE_SUCCESS, result.errCode);
            Assert.Equal(new[] { "Alice", "Alan" }, result.DirectoryContact.Select(c => c.ldapUserName).ToArray());
            Assert.Equal("alice@x", result.DirectoryContact[0].LdapDevice[0].sipURL);
        }

        [Fact]
        public void EveryRequestHasItsResponseAndAllSerializersBuild()
        {
            // Covers the assembly that holds DialTerminalReq, leaving out enums.
            var types = typeof(DialTerminalReq).Assembly.GetTypes().Where(t => t.IsPublic && !t.IsEnum).ToList();
            var requests = types.Where(t => t.Namespace == "RealPresenceDesktop.XMLAPI.request").ToList();
            Assert.NotEmpty(requests);
            foreach (Type req in requests)
            {
                // the program builds FooResp from FooReq by name (acks of notifications, replies to requests)
                string resp = "RealPresenceDesktop.XMLAPI.response." + req.Name.Substring(0, req.Name.Length - 3) + "Resp, XMLAPI";
                // Example: DialTerminalReq loses its last three characters, giving DialTerminal,
                // and then becomes RealPresenceDesktop.XMLAPI.response.DialTerminalResp in
                // assembly XMLAPI. Type.GetType returns null when no such type exists, which fails
                // with the class named.
                Assert.True(Type.GetType(resp) != null, "no response class for " + req.Name);
            }
            foreach (Type t in types.Where(t => t.Namespace != "RealPresenceDesktop.XMLAPI.schema"))
            {
                // Building an XmlSerializer throws when a type's XML mapping is invalid, so
                // construction alone is the check. Schema types are not built one by one but are
                // reached through the types that use them.
                new XmlSerializer(t);
            }
        }
    }
}
