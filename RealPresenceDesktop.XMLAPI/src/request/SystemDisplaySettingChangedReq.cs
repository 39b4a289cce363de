/*
 * Request reporting a display size as width and height integers, each written as an unqualified
 * child of the request-namespace root.
 */
using System;
using System.Xml.Serialization;

namespace RealPresenceDesktop.XMLAPI.request
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
	[System.SerializableAttribute()]
	public class SystemDisplaySettingChangedReq {
		
		private int widthField;

		private int heightField;

		/// <summary>
		/// No range check is made here; zero or negative values serialize as given, and both values
		/// are always written.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int width {
			get {
				return this.widthField;
			}
			set {
				this.widthField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int height {
			get {
				return this.heightField;
			}
			set {
				this.heightField = value;
			}
		}
	}
}
