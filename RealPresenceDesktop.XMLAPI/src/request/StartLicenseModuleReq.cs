/*
 * Empty request: serializing it writes only the StartLicenseModuleReq root element in the request
 * namespace, with no child elements.
 */
using System;
using System.Xml.Serialization;

namespace RealPresenceDesktop.XMLAPI.request
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
	[System.SerializableAttribute()]
	public class StartLicenseModuleReq {
	}
}
