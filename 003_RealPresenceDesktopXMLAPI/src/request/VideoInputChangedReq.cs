using System;
using System.Xml.Serialization;

namespace RealPresenceDesktop.XMLAPI.request
{
	/// <summary>
	/// Each entry becomes its own videoInput element with no wrapper; a null array writes none.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
	[System.SerializableAttribute()]
	public class VideoInputChangedReq {
		
		private string[] videoInputField;

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string[] videoInput {
			get {
				return this.videoInputField;
			}
			set {
				this.videoInputField = value;
			}
		}
	}
}
