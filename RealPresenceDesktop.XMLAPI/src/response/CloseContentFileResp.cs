/*
 * Response carrying one integer result code, ret, as an unqualified child of the
 * response-namespace root.
 */
using System;
using System.Xml.Serialization;

namespace RealPresenceDesktop.XMLAPI.response
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/response")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/response", IsNullable=false)]
	[System.SerializableAttribute()]
	public class CloseContentFileResp {
		
		private int retField;

		/// <summary>
		/// ret is always written when serializing; if the element is absent on input, it reads as
		/// zero.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int ret {
			get {
				return this.retField;
			}
			set {
				this.retField = value;
			}
		}
	}
}
