/*
 * Maps an empty SetFeccFlag2UIResp root element in the response namespace to this member-less
 * class; XmlSerializer skips any child elements on read.
 */
using System;
using System.Xml.Serialization;

namespace RealPresenceDesktop.XMLAPI.response
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/response")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/response", IsNullable=false)]
	[System.SerializableAttribute()]
	public class SetFeccFlag2UIResp {
	}
}
