/*
 * Empty response: serializing it writes only the DirectoryServiceNotifyResp root element in the
 * response namespace, with no children.
 */
using System;
using System.Xml.Serialization;

namespace RealPresenceDesktop.XMLAPI.response
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/response")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/response", IsNullable=false)]
	[System.SerializableAttribute()]
	public class DirectoryServiceNotifyResp {
	}
}
