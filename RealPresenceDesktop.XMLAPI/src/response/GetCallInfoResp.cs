/*
 * Response wrapping a single Call element from the schema namespace.
 */
using System;
using System.Xml.Serialization;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.XMLAPI.response
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/response")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/response", IsNullable=false)]
	[System.SerializableAttribute()]
	public class GetCallInfoResp {
		
		private Call callField;

		[System.Xml.Serialization.XmlElementAttribute("Call", Namespace="http://www.dratavia.com/cmad/xml/schema")]
		public Call Call {
			get {
                // Reading Call never yields null: an empty Call is created on first access, so
                // callers need no null check, and serializing an unset response still writes an
                // empty Call element.
                if (this.callField == null)
                {
                    this.callField = new Call();
                }
				return this.callField;
			}
			set {
				this.callField = value;
			}
		}
	}
}
