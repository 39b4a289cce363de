/*
 * Request carrying a single RegType value, serialized as an unqualified element under the
 * request-namespace root.
 */
using System;
using System.Xml.Serialization;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.XMLAPI.request
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
	[System.SerializableAttribute()]
	public class UninitStackReq {
		
		private RegType regTypeField;

		/// <summary>
		/// The element is named RegType while the property is regType; incoming XML must use the
		/// capitalized name.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("RegType", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public RegType regType {
			get {
				return this.regTypeField;
			}
			set {
				this.regTypeField = value;
			}
		}
	}
}
