/*
 * Response carrying camera properties as one unparsed string, properties.
 */
using System;
using System.Xml.Serialization;

namespace RealPresenceDesktop.XMLAPI.response
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/response")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/response", IsNullable=false)]
	[System.SerializableAttribute()]
	public class GetCameraPropertiesResp {
		
		private string propertiesField;

		/// <summary>
		/// Any structure inside the string is left to callers to interpret; a missing element
		/// leaves it null.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string properties {
			get {
				return this.propertiesField;
			}
			set {
				this.propertiesField = value;
			}
		}
	}
}
